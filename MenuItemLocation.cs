/*
 * A menu item that carries a region code alongside its displayed name, so a click handler shared
 * by many items can read LocationCode from the clicked item.
 */
using System;
using System.Windows.Forms;

namespace Velsavex.WindowsMobile.WM6DeAmedas
{
    /// <summary>
    /// 地方名称のメニューアイテムに地方コードを持たせたクラス
    /// </summary>
    public class MenuItemLocation : MenuItem
    {
        private string locationCode;

        public string LocationCode
        {
            get { return locationCode; }
            set { locationCode = value; }
        }

        public MenuItemLocation(string locCode, string name, EventHandler eh)
        {
            locationCode = locCode;
            Text = name;
            this.Click += new EventHandler(eh);
        }
    }
}
