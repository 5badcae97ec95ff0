/*
 * Downloads an earthquake index page, decodes it as Shift_JIS and appends one EarthQuake per
 * matching table row. Nothing is cleared, so repeated calls accumulate rows.
 */
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

namespace Velsavex.WindowsMobile.WM6DeAmedas
{
	/// <summary>
	/// 地震情報のリストを返す
	/// </summary>
	class ListEarthQuake : List<EarthQuake>
	{
		public void GetInfo(string url)
		{
			Regex reg = null;

			WebRequest request = WebRequest.Create(url);
			using (WebResponse response = request.GetResponse())
			{
				using (System.IO.Stream htmlStream = response.GetResponseStream())
				{
					using (StreamReader sr = new StreamReader(htmlStream, Encoding.GetEncoding("Shift_JIS")))
					{
						string html = sr.ReadToEnd();

						// Because '.' stops at a line break, a row must sit on one line. The text
						// handed on starts at the href value's opening quote.
						reg = new Regex("(?<=<tr><td nowrap><a href=).*(?=</td></tr>)");
						MatchCollection mc = reg.Matches(html);

						foreach (Match match in mc)
						{
							EarthQuake earthQuake = new EarthQuake(url, match.ToString());
							this.Add(earthQuake);
						}
					}
				}
			}
		}
	}
}
