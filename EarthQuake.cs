/*
 * Turns one earthquake table row from an index page into strings for the announcement, time,
 * location, magnitude and seismic intensity, and derives a map image address from the row's link.
 * The constructor does all of this once, using one regex per field. Get then hands the fields back
 * in a fixed order.
 */
using System;
using System.Text.RegularExpressions;

//<tr><td nowrap><a href="2042354_58.html">震度３</a> </td><td nowrap>兵庫県南部  １８日１１時４８分頃</td><td nowrap>淡路島付近</td><td nowrap>Ｍ４．１</td>
//<tr><td nowrap><a href="2046164_58.html">震度２</a> </td><td nowrap>和歌山県南方沖 １８日１０時４８分頃</td><td nowrap>紀伊水道</td><td nowrap>Ｍ４．１</td>
//<tr><td><a href="2049974_19.html">震度２</a> 埼玉秩父</td><td>１８日１０時２２分頃</td><td>秩父地方</td><td>Ｍ２．２</td></tr>
//<tr><td nowrap><a href="2056503_01.html">震度３</a> </td><td nowrap>石川県能登地方 １８日００時５４分頃</td><td nowrap>石川県能登地方</td><td nowrap>Ｍ３．７</td>

//地震情報
namespace Velsavex.WindowsMobile.WM6DeAmedas
{
	public class EarthQuake
	{
		private string basePageUrl;

		private string announce;
		private string url;
		private string time;
		private string shindo;
		private string magnitude;
		private string location;

		private Regex regAnnounce = new Regex("(?<=.html>).*分(?=</a>)");
		private Regex regUrl = new Regex("[0-9_]+\\.html");
		private Regex regTime = new Regex("[　０-９]+日[０-９]+時[０-９]+分頃");
		private Regex regShindo = new Regex("震度[０-９]");
		/// <summary>
		/// This pattern takes a full-width Ｍ and a digit, then an optional full-width point and
		/// digit, so both Ｍ４．１ and Ｍ４ match whole.
		/// </summary>
		private Regex regMagnitude = new Regex("Ｍ[０-９][．]?[０-９]?");
		private Regex regLocation = new Regex("(?<=頃</td><td nowrap>).*(?=</td><td nowrap>Ｍ)");

		public EarthQuake(string basePage, string line)
		{
			this.basePageUrl = basePage;

			// A pattern that finds nothing leaves its field as an empty string, not null.
			this.announce = regAnnounce.Match(line).ToString();
			this.time = regTime.Match(line).ToString();
			this.shindo = regShindo.Match(line).ToString();
			this.magnitude = regMagnitude.Match(line).ToString();
			this.location = regLocation.Match(line).ToString();
			
			this.url = regUrl.Match(line).ToString();
			// Take a row linking 2042354_58.html: the page name is joined to the quake directory.
			// The map helpers below then swap html for png and insert images/japan/ or
			// images/foreign/, which gives images/japan/2042354_58.png.
			string page = @"http://www.jma.go.jp/jp/quake/" + url;

			// Only a base page ending in the foreign index name selects the foreign image folder;
			// any other base page falls through to the japan folder.
			if (basePageUrl.EndsWith("quake_foreign_index.html") )
			{
				this.url = GetMapForeign(page);
			}
			else
			{
				this.url = GetMapJapan(page);
			}
		}

		/// <summary>
		/// Callers read the result by position: 0 announcement, 1 time, 2 location, 3 magnitude, 4
		/// intensity, 5 image address.
		/// </summary>
		public string[] Get()
		{
			string[] res = new string[6];
			res[0] = this.announce;
			res[1] = this.time;
			res[2] = this.location;
			res[3] = this.magnitude;
			res[4] = this.shindo;
			res[5] = this.url;

			return res;
		}

		//国内地震情報を取得
		private string GetMapJapan(string url)
		{
			return url.Replace("html", "png").Replace("jp/quake/", "jp/quake/images/japan/");	//html -> png
		}

		//海外地震情報を取得
		private string GetMapForeign(string url)
		{
			return url.Replace("html", "png").Replace("jp/quake/", "jp/quake/images/foreign/");	//html -> png
		}
	}
}
