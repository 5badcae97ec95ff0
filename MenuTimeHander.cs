/*
 * Holds one instance of each time-list type so that menu items built from this object can share
 * them by reference.
 */
namespace Velsavex.WindowsMobile.WM6DeAmedas
{
	/// <summary>
	/// メニューサブアイテムの違いを吸収するクラス
	/// </summary>
	public class MenuTimeHander
	{
		/// <summary>
		/// Each field is created once per handler instance, so items given the same field share one
		/// list object. Reassigning a field later does not change items that already hold the old
		/// list.
		/// </summary>
		public ListMenuItemTime timeListNormal = new TimeListNormal();	//平面通常
		public ListMenuItemTime timeListPrec = new TimeListPrec();	//解析雨量・降水短時間予報
		public ListMenuItemTime timeListNowCast = new TimeListNowCast();	//レーダー・ナウキャスト

		public ListMenuItemTime timeListUvTod = new TimeListUv();	//予測：今日・明日の紫外線
		public ListMenuItemTime timeListUvFineForecastTod = new TimeListUvFineForecast();		//予測：今日・明日の晴天時紫外線
		public ListMenuItemTime timeListUvAnalysis = new TimeListUvAnalysis();	//解析：昨日の紫外線

		public ListMenuItemTime timeListKosa = new TimeListKosa();		//黄砂観測実況図

		public ListMenuItemTime timeListKosaYosoku = new TimeListKosaYosoku();	//黄砂予測図（地表付近の黄砂の濃度、大気中の黄砂の総量）

		public ListMenuItemTime timeListObserve = new TimeListObserve();	//実況天気図
		public ListMenuItemTime timeListObserve24 = new TimeListObserve24();	//24時間予報図、48時間予報図
		public ListMenuItemTime timeListObserveAsia = new TimeListObserveAsia();	//実況天気図（アジア）
	}
}
