/*
 * A menu item that carries flags, a URL template and a shared time list, which a click handler can
 * read back from the sender. The constructor wires the given handler to Click.
 */
using System;
using System.Windows.Forms;

namespace Velsavex.WindowsMobile.WM6DeAmedas
{
	/// <summary>
	/// メニューアイテムのタイプ
	/// 
	/// timeMenu = true:郡市区町村メニューを時刻メニュー更新
	/// </summary>
	public class MenuItemType : System.Windows.Forms.MenuItem
	{
		private bool timeMenu;
		public bool TimeMenu { get { return this.timeMenu; } set { this.timeMenu = value; } }

		private bool locationMenu;
		public bool LocationMenu { get { return this.locationMenu; } set { this.locationMenu = value; } }

		private string urlString;
		public string UrlString { get { return this.urlString; } set { this.urlString = value; } }

		private ListMenuItemTime timeList;
		public ListMenuItemTime TimeList { get { return this.timeList; } set { this.timeList = value; } }

		//コンストラクタ
		public MenuItemType(string name, bool loc, bool time, ListMenuItemTime tList, EventHandler eh, string urlStr)
		{
			this.Text = name;
			// The constructor takes loc before time. Swapping the two arguments silently swaps
			// LocationMenu and TimeMenu.
			this.locationMenu = loc;
			this.timeMenu = time;
			this.urlString = urlStr;
			this.timeList = tList;
			this.Click += new EventHandler(eh);
		}
	}
}
