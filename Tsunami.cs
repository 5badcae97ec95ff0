/*
 * Parses one tsunami event row into announcement text, magnitude and place. It then follows the
 * row's link to the event page to find its map image, so constructing each object makes a blocking
 * web request. Get returns the collected strings in a fixed order.
 */
using System;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

//<td class='day'><a href="../../jp/tsunami/p2008081812.html">2008年08月18日12時頃気象庁発表</a></td><td class='area'><a href="../../jp/tsunami/p2008021812_area/381531.html">平成２０年岩手・宮城内陸地震</a>　M7.2　&nbsp;&nbsp;&nbsp;</td></tr>
//<td class='day'><a href="../../jp/tsunami/p2008072636.html">2008年07月26日03時頃気象庁発表</a></td><td class='area'><a href="../../jp/tsunami/p2008072636_area/381513.html">択捉島付近</a>　M6.7　&nbsp;&nbsp;&nbsp;</td></tr>

//日本列島近辺で大規模な地震が発生した場合に発表される「津波予報」に関する情報
//http://www.jma.go.jp/jp/tsunami/event_list.html
namespace Velsavex.WindowsMobile.WM6DeAmedas
{
	public class Tsunami
	{
		/// <summary>
		/// 01)発表日時
		/// 02)マグニチュード
		/// 03)土地
		/// 04)絵図
		/// 05)URL
		/// </summary>
		private string basePageUrl;

		private string announce;
		private string magnitude;
		private string url;
		private string location;

		private Regex regAnnounce = new Regex("(?<=>).*?年.*?月.*?日.*?時.*?(?=</)");
		/// <summary>
		/// In a row from ListTsunami the text starts after the first href=, so this lookbehind
		/// first meets the area link. Greedy .* then runs to the last html"&gt; on the line and
		/// takes that link's relative path.
		/// </summary>
		private Regex regUrl = new Regex("(?<=a href=\").*html(?=\">)");
		private Regex regMagnitude = new Regex("M[0-9][．.]?[0-9]?");
		/// <summary>
		/// The .NET lookbehind here is variable-length, so the place name is the text between the
		/// area link's closing html"&gt; and the last &lt;/a&gt;.
		/// </summary>
		private Regex regLocation = new Regex("(?<=area.*html\">).*(?=</a>)");

		public Tsunami(string basePage, string line)
		{
			this.basePageUrl = basePage;

			this.announce = regAnnounce.Match(line).ToString();
			this.magnitude = regMagnitude.Match(line).ToString();
			this.location = regLocation.Match(line).ToString();

			this.url = regUrl.Match(line).ToString();
			this.url = @"http://www.jma.go.jp/jp/tsunami/" + this.url;	//<a href>タグから開く

			string page = this.url;
			this.url = GetPictureUrl(this.url);

			// The image src is relative, so it is resolved against the event page. If no image
			// matched, the empty string resolves to the event page itself.
			this.url = new Uri(new Uri(page), this.url).ToString();	//全URL（絵図のページから）
		}

		public string GetPictureUrl(string url)
		{
			Regex reg = null;

			WebRequest request = WebRequest.Create(url);
			// The timeout is in milliseconds, so 60000 allows one minute for the event page.
			request.Timeout = 60000;
			using (WebResponse response = request.GetResponse())
			{
				using (System.IO.Stream htmlStream = response.GetResponseStream())
				{
					using (StreamReader sr = new StreamReader(htmlStream, Encoding.GetEncoding("Shift_JIS")))
					{
						string html = sr.ReadToEnd();

						// Only a png src followed directly by the AreaMap usemap attribute counts;
						// any other image on the page is ignored.
						reg = new Regex("(?<=<img src=\").*png(?=\" usemap=\"#AreaMap\">)");
						
						Match match = reg.Match(html);
						if (match.Success == true)
						{
							return match.Value;
						}
						else
						{
							return "";
						}
					}
				}
			}
		}

		/// <summary>
		/// Callers read the result by position: 0 announcement, 1 place, 2 magnitude, 3 image
		/// address.
		/// </summary>
		public string[] Get()
		{
			string[] res = new string[4];
			res[0] = this.announce;
			res[1] = this.location;
			res[2] = this.magnitude;
			res[3] = this.url;

			return res;
		}
	}
}
