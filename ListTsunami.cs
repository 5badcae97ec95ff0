/*
 * Downloads the tsunami event list, puts each table row on its own line and builds a Tsunami per
 * row. Each Tsunami fetches its own event page, so n rows cost n+1 requests.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

namespace Velsavex.WindowsMobile.WM6DeAmedas
{
	/// <summary>
	/// 津波予報のリストを返す
	/// </summary>
	class ListTsunami : List<Tsunami>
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

						html = html.Replace("\n", "\r\n");
						// A break after every row end stops the greedy .* in the row pattern from
						// running across several rows that share one line.
						html = html.Replace("</td></tr>", "</td></tr>\r\n"); 

						reg = new Regex("(?<=<td class='day'><a href=).*(?=</td></tr>)");
						MatchCollection mc = reg.Matches(html);

						foreach (Match match in mc)
						{
							Tsunami tsunami = new Tsunami(url, match.ToString());
							this.Add(tsunami);
						}
					}
				}
			}
		}
	}
}
