/*
 * Fills menu trees with MenuItemType entries for weather images, earthquake index pages and the
 * tsunami event list. Each Set method adds to the MenuItem it is given and uses the index returned
 * by Add to reach each new submenu. Time lists come from the MenuTimeHander given to the
 * constructor, and items built from the same field share one list object. Every item, headers
 * included, gets the same handler eh, which can tell items apart only by their flags, text and URL
 * template.
 */
using System;
using System.Windows.Forms;

namespace Velsavex.WindowsMobile.WM6DeAmedas
{
	/// <summary>
	/// メニューの作成および、リストの取得クラス
	/// </summary>
	public class MenuForType
	{
		//時刻タイプ（url文字列の最後方）
		//{0}のところを置き換える
		//最初からインスタンス化しておかないと、NullReference例外が発生してハマる
		private MenuTimeHander menuTimeHander;

		//コンストラクタ
		public MenuForType(MenuTimeHander mth)
		{
			// The handler is stored as given. A null here makes SetAmedasMenu throw when it reads
			// a time list field, while the earthquake and tsunami methods never touch it.
			this.menuTimeHander = mth;
		}

		//MainM6
		public void SetAmedasMenu(MenuItem mi, EventHandler eh)
		{
			//天気予報トップメニュー
			int cntTenki = mi.MenuItems.Add(new MenuItemType("天気予報", false, false, null, eh, null));

			//天気予報サブメニュー（イベントではURLリスト文字列を検出していない）
			mi.MenuItems[cntTenki].MenuItems.Add(new MenuItemType("天気予報", true, false, null, eh, @"http://www.jma.go.jp/jp/yoho/images/g1/{0}_telop_today.png"));
			// Like the item above, the forecast items set LocationMenu but not TimeMenu and carry
			// no time list. Their templates have a single {0} slot, and the three differ only in
			// the final file-name part.
			mi.MenuItems[cntTenki].MenuItems.Add(new MenuItemType("天気予報(翌日)", true, false, null, eh, @"http://www.jma.go.jp/jp/yoho/images/g1/{0}_telop_tomorrow.png"));
			mi.MenuItems[cntTenki].MenuItems.Add(new MenuItemType("天気予報(翌々日)", true, false, null, eh, @"http://www.jma.go.jp/jp/yoho/images/g1/{0}_telop_aftomorrow.png"));
					
			//局地降水
			//【TIMES】						
			//date           datetime-utc 
			//date           datetime     
			//date           hour-jst	

			mi.MenuItems.Add(new MenuItemType("解析雨量・降水短時間予報", true, true, this.menuTimeHander.timeListPrec, eh, @"http://www.jma.go.jp/jp/radame/imgs/prec/{0}/{1}.png"));

			//レーダー・ナウキャスト
			//【TIMES】						
			//date(錠前8桁)
			//01(降水)
			//04(雷)
			//05(竜巻)
			int cntRaderCast = mi.MenuItems.Add(new MenuItemType("レーダー・ナウキャスト", false, false, null, eh, null));
			
			// All three nowcast items share the same flags, the same time list and an identical
			// three-slot template. Text is the only field that differs, so whatever fills {2}
			// cannot read it from UrlString.
			mi.MenuItems[cntRaderCast].MenuItems.Add(new MenuItemType("レーダー・ナウキャスト・降水", true, true, this.menuTimeHander.timeListNowCast, eh, @"http://www.jma.go.jp/jp/radnowc/imgs/{2}/{0}/{1}.png"));
			mi.MenuItems[cntRaderCast].MenuItems.Add(new MenuItemType("レーダー・ナウキャスト・雷", true, true, this.menuTimeHander.timeListNowCast, eh, @"http://www.jma.go.jp/jp/radnowc/imgs/{2}/{0}/{1}.png"));
			mi.MenuItems[cntRaderCast].MenuItems.Add(new MenuItemType("レーダー・ナウキャスト・竜巻", true, true, this.menuTimeHander.timeListNowCast, eh, @"http://www.jma.go.jp/jp/radnowc/imgs/{2}/{0}/{1}.png"));

			//気象衛星
			//【TIMES】						
			//date-utc           datetime-utc 
			//date-utc           datetime     
			//date-utc           hour-jst
			int cntWeather = mi.MenuItems.Add(new MenuItemType("気象衛星", false, false, null, eh, null));

			//気象衛星の中に全球・北半球・日本
			//全球
			int cntWeatherZen = mi.MenuItems[cntWeather].MenuItems.Add(new MenuItemType("気象衛星/全球", false, false, null, eh, null));
			// Satellite items set TimeMenu but not LocationMenu and use only {0}. The three views
			// differ in the band folder, and the regions differ in the number folder after imgs_c.
			mi.MenuItems[cntWeather].MenuItems[cntWeatherZen].MenuItems.Add(new MenuItemType("気象衛星/全球/赤外線", false, true, this.menuTimeHander.timeListNormal, eh, @"http://www.jma.go.jp/jp/gms/imgs_c/6/infrared/1/{0}.png"));
			mi.MenuItems[cntWeather].MenuItems[cntWeatherZen].MenuItems.Add(new MenuItemType("気象衛星/全球/可視光", false, true, this.menuTimeHander.timeListNormal, eh, @"http://www.jma.go.jp/jp/gms/imgs_c/6/visible/1/{0}.png"));
			mi.MenuItems[cntWeather].MenuItems[cntWeatherZen].MenuItems.Add(new MenuItemType("気象衛星/全球/水蒸気", false, true, this.menuTimeHander.timeListNormal, eh, @"http://www.jma.go.jp/jp/gms/imgs_c/6/watervapor/1/{0}.png"));
			
			//北半球
			int cntWeatherHokubanku = mi.MenuItems[cntWeather].MenuItems.Add(new MenuItemType("気象衛星/北半球", false, false, null, eh, null));
			// These are the same three bands as the group above, under a different number folder.
			mi.MenuItems[cntWeather].MenuItems[cntWeatherHokubanku].MenuItems.Add(new MenuItemType("気象衛星/北半球/赤外線", false, true, this.menuTimeHander.timeListNormal, eh, @"http://www.jma.go.jp/jp/gms/imgs_c/5/infrared/1/{0}.png"));
			mi.MenuItems[cntWeather].MenuItems[cntWeatherHokubanku].MenuItems.Add(new MenuItemType("気象衛星/北半球/可視光", false, true, this.menuTimeHander.timeListNormal, eh, @"http://www.jma.go.jp/jp/gms/imgs_c/5/visible/1/{0}.png"));
			mi.MenuItems[cntWeather].MenuItems[cntWeatherHokubanku].MenuItems.Add(new MenuItemType("気象衛星/北半球/水蒸気", false, true, this.menuTimeHander.timeListNormal, eh, @"http://www.jma.go.jp/jp/gms/imgs_c/5/watervapor/1/{0}.png"));

			//日本
			int cntWeatherJapan = mi.MenuItems[cntWeather].MenuItems.Add(new MenuItemType("気象衛星/日本", false, false, null, eh, null));
			mi.MenuItems[cntWeather].MenuItems[cntWeatherJapan].MenuItems.Add(new MenuItemType("気象衛星/日本/赤外線", false, true, this.menuTimeHander.timeListNormal, eh, @"http://www.jma.go.jp/jp/gms/imgs_c/0/infrared/1/{0}.png"));
			mi.MenuItems[cntWeather].MenuItems[cntWeatherJapan].MenuItems.Add(new MenuItemType("気象衛星/日本/可視光", false, true, this.menuTimeHander.timeListNormal, eh, @"http://www.jma.go.jp/jp/gms/imgs_c/0/visible/1/{0}.png"));
			mi.MenuItems[cntWeather].MenuItems[cntWeatherJapan].MenuItems.Add(new MenuItemType("気象衛星/日本/水蒸気", false, true, this.menuTimeHander.timeListNormal, eh, @"http://www.jma.go.jp/jp/gms/imgs_c/0/watervapor/1/{0}.png"));

			//アメダス
			//【TIMES】						
			//date-utc           datetime-utc 
			//date-utc           datetime     
			//date-utc           hour-jst
			int cntAmedas = mi.MenuItems.Add(new MenuItemType("アメダス", false, false, null, eh, null));
			// AMeDAS items set both flags and fill {0} and {1}. They differ only in the folder
			// after imgs, and all five share timeListNormal with the satellite and wind profiler
			// items.
			mi.MenuItems[cntAmedas].MenuItems.Add(new MenuItemType("降水量", true, true, this.menuTimeHander.timeListNormal, eh, @"http://www.jma.go.jp/jp/amedas/imgs/rain/{0}/{1}.png"));
			mi.MenuItems[cntAmedas].MenuItems.Add(new MenuItemType("気温", true, true, this.menuTimeHander.timeListNormal, eh, @"http://www.jma.go.jp/jp/amedas/imgs/temp/{0}/{1}.png"));
			mi.MenuItems[cntAmedas].MenuItems.Add(new MenuItemType("日照時間", true, true, this.menuTimeHander.timeListNormal, eh, @"http://www.jma.go.jp/jp/amedas/imgs/sun/{0}/{1}.png"));
			mi.MenuItems[cntAmedas].MenuItems.Add(new MenuItemType("風向・風速", true, true, this.menuTimeHander.timeListNormal, eh, @"http://www.jma.go.jp/jp/amedas/imgs/wind/{0}/{1}.png"));
			mi.MenuItems[cntAmedas].MenuItems.Add(new MenuItemType("積雪深", true, true, this.menuTimeHander.timeListNormal, eh, @"http://www.jma.go.jp/jp/amedas/imgs/snow/{0}/{1}.png"));

			//台風(定型時刻)
			mi.MenuItems.Add(new MenuItemType("台風", false, false, null, eh, @"http://www.jma.go.jp/jp/typh/images/wide/all-00.png"));

			//警報(メニューから選択して警報の種類を選択する必要がある)
			//土地名リスト(大雨、洪水、波浪、強風、、、)を取得後、土地名リストを選択後、該当地域の地図を表示する。
			//土地情報は市区町村情報を転用する。
			int cntKeihou = mi.MenuItems.Add(new MenuItemType("警報", false, false, null, eh, null));

			// Warning items set LocationMenu only and carry no time list. Each one differs only in
			// the fixed file name after the {0} folder, paired with its label.
			mi.MenuItems[cntKeihou].MenuItems.Add(new MenuItemType("警報/すべて", true, false, null, eh, @"http://www.jma.go.jp/jp/warn/imgs/{0}/99.png"));
			mi.MenuItems[cntKeihou].MenuItems.Add(new MenuItemType("警報/大雨", true, false, null, eh, @"http://www.jma.go.jp/jp/warn/imgs/{0}/02.png"));
			mi.MenuItems[cntKeihou].MenuItems.Add(new MenuItemType("警報/洪水", true, false, null, eh, @"http://www.jma.go.jp/jp/warn/imgs/{0}/03.png"));
			mi.MenuItems[cntKeihou].MenuItems.Add(new MenuItemType("警報/暴風(強風)", true, false, null, eh, @"http://www.jma.go.jp/jp/warn/imgs/{0}/04.png"));
			mi.MenuItems[cntKeihou].MenuItems.Add(new MenuItemType("警報/波浪", true, false, null, eh, @"http://www.jma.go.jp/jp/warn/imgs/{0}/06.png"));
			mi.MenuItems[cntKeihou].MenuItems.Add(new MenuItemType("警報/雷", true, false, null, eh, @"http://www.jma.go.jp/jp/warn/imgs/{0}/08.png"));
			mi.MenuItems[cntKeihou].MenuItems.Add(new MenuItemType("警報/濃霧", true, false, null, eh, @"http://www.jma.go.jp/jp/warn/imgs/{0}/10.png"));
			mi.MenuItems[cntKeihou].MenuItems.Add(new MenuItemType("警報/低温", true, false, null, eh, @"http://www.jma.go.jp/jp/warn/imgs/{0}/13.png"));

			//海上警報(定型時刻)
			mi.MenuItems[cntKeihou].MenuItems.Add(new MenuItemType("海上警報", false, false, null, eh, @"http://www.jma.go.jp/jp/seawarn/images/seawarn.png"));

			//紫外線(時刻はいろいろ？)
			int cntUv = mi.MenuItems.Add(new MenuItemType("紫外線", false, false, null, eh, null));

			// All UV items set both flags and fill {0} and {1}, but each takes a different time
			// list from the handler.
			mi.MenuItems[cntUv].MenuItems.Add(new MenuItemType("予測：今日・明日の紫外線", true, true, this.menuTimeHander.timeListUvTod, eh, @"http://www.jma.go.jp/jp/uv/imgs/uv_color/forecast/{0}/{1}.png"));
			mi.MenuItems[cntUv].MenuItems.Add(new MenuItemType("予測：今日・明日の晴天時紫外線", true, true, this.menuTimeHander.timeListUvFineForecastTod, eh, @"http://www.jma.go.jp/jp/uv/imgs/uv_color/fine_forecast/{0}/{1}.png"));
			mi.MenuItems[cntUv].MenuItems.Add(new MenuItemType("解析：昨日の紫外線", true, true, this.menuTimeHander.timeListUvAnalysis, eh, @"http://www.jma.go.jp/jp/uv/imgs/uv_color/analysis/{0}/{1}.png"));

			//天気図
			//【TIMES】						
			//date-utc           datetime-utc 
			//date-utc           datetime     
			//date-utc           hour-jst
			int cntWeatherMap = mi.MenuItems.Add(new MenuItemType("天気図", false, false, null, eh, null));
			// Weather map items set TimeMenu only. The 24-hour and 48-hour forecast maps share
			// timeListObserve24 and differ only in their folder name.
			mi.MenuItems[cntWeatherMap].MenuItems.Add(new MenuItemType("実況天気図", false, true, this.menuTimeHander.timeListObserve, eh, @"http://www.jma.go.jp/jp/g3/images/observe/{0}.png"));
			mi.MenuItems[cntWeatherMap].MenuItems.Add(new MenuItemType("24時間予報図", false, true, this.menuTimeHander.timeListObserve24, eh, @"http://www.jma.go.jp/jp/g3/images/24h/{0}.png"));
			mi.MenuItems[cntWeatherMap].MenuItems.Add(new MenuItemType("48時間予報図", false, true, this.menuTimeHander.timeListObserve24, eh, @"http://www.jma.go.jp/jp/g3/images/48h/{0}.png"));
			mi.MenuItems[cntWeatherMap].MenuItems.Add(new MenuItemType("実況天気図（アジア）", false, true, this.menuTimeHander.timeListObserveAsia, eh, @"http://www.jma.go.jp/jp/g3/images/asia/{0}.png"));

			//その他
			//【TIMES】						
			//date-utc           datetime-utc 
			//date-utc           datetime     
			//date-utc           hour-jst
			int cntSonota = mi.MenuItems.Add(new MenuItemType("その他", false, false, null, eh, null));
			// The two dust forecast items below share timeListKosaYosoku and differ only in the
			// 192 or 193 folder.
			mi.MenuItems[cntSonota].MenuItems.Add(new MenuItemType("ウィンドプロファイラ", false, true, this.menuTimeHander.timeListNormal, eh, @"http://www.jma.go.jp/jp/windpro/imgs/000/{0}.png"));//ウィンドプロファイラ
			mi.MenuItems[cntSonota].MenuItems.Add(new MenuItemType("黄砂観測実況図", false, true, this.menuTimeHander.timeListKosa, eh, @"http://www.jma.go.jp/jp/kosa/imgs/000/{0}.png"));
			mi.MenuItems[cntSonota].MenuItems.Add(new MenuItemType("黄砂予測図（地表付近の黄砂の濃度）", false, true, this.menuTimeHander.timeListKosaYosoku, eh, @"http://www.jma.go.jp/jp/kosafcst/imgs/000/192/fcst/{0}.png"));
			mi.MenuItems[cntSonota].MenuItems.Add(new MenuItemType("黄砂予測図（大気中の黄砂の総量）", false, true, this.menuTimeHander.timeListKosaYosoku, eh, @"http://www.jma.go.jp/jp/kosafcst/imgs/000/193/fcst/{0}.png"));
		}

		//EarthquakeMain
		public void SetEarthQuakeMenu(MenuItem mi, EventHandler eh)
		{
			//★(地震に関する情報)
			int cntEarthquake = mi.MenuItems.Add(new MenuItemType("地震・津波情報", false, false, null, eh, @""));//トップメニューには情報はない

			// Earthquake items set neither flag, hold no time list and carry a complete index page
			// address with no placeholders. Their header above holds an empty string where other
			// headers hold null.
			mi.MenuItems[cntEarthquake].MenuItems.Add(new MenuItemType("地震情報（震度速報）", false, false, null, eh, @"http://www.jma.go.jp/jp/quake/quake_sindo_index.html"));
			mi.MenuItems[cntEarthquake].MenuItems.Add(new MenuItemType("地震情報（震源に関する情報）", false, false, null, eh, @"http://www.jma.go.jp/jp/quake/quake_singen_index.html"));
			mi.MenuItems[cntEarthquake].MenuItems.Add(new MenuItemType("地震情報（震源・震度に関する情報）", false, false, null, eh, @"http://www.jma.go.jp/jp/quake/quake_singendo_index.html"));
			mi.MenuItems[cntEarthquake].MenuItems.Add(new MenuItemType("地震情報（各地の震度に関する情報）", false, false, null, eh, @"http://www.jma.go.jp/jp/quake/quake_local_index.html"));
			// This is the only address here ending in the foreign index name, which is the suffix
			// EarthQuake's constructor tests to choose the foreign image folder.
			mi.MenuItems[cntEarthquake].MenuItems.Add(new MenuItemType("地震情報（遠地地震に関する情報）", false, false, null, eh, @"http://www.jma.go.jp/jp/quake/quake_foreign_index.html"));
		}

		//EarthquakeMain
		public void SetTsunamiMenu(MenuItem mi, EventHandler eh)
		{
			//TsunamiMain
			//津波
			mi.MenuItems.Add(new MenuItemType("津波予報：津波警報・注意報", false, false, null, eh, @"http://www.jma.go.jp/jp/tsunami/event_list.html"));

		}
	}
}
