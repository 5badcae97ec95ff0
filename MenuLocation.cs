/*
 * Fills a parent menu with one MenuItemLocation per region, each pairing a three-digit code with
 * its Japanese name and all wired to the same click handler.
 */
using System;
using System.Windows.Forms;

namespace Velsavex.WindowsMobile.WM6DeAmedas
{
    public class MenuLocation
    {
        /// <summary>
        /// Items are appended after any that mi already has, in the listed order; calling Set twice
        /// adds the whole list again, since nothing checks for existing entries.
        /// </summary>
        public void Set(MenuItem mi, EventHandler eh)
        {
            // The nationwide entry comes first with code 000, and its name matches ConfigFile's
            // default region name.
            mi.MenuItems.Add(new MenuItemLocation("000", "全国", eh));
            mi.MenuItems.Add(new MenuItemLocation("201", "北海道地方(北西部)", eh));
            mi.MenuItems.Add(new MenuItemLocation("202", "北海道地方(東部)", eh));
            mi.MenuItems.Add(new MenuItemLocation("203", "北海道地方(南西部)", eh));
            mi.MenuItems.Add(new MenuItemLocation("204", "東北地方(北部)", eh));
            mi.MenuItems.Add(new MenuItemLocation("205", "東北地方(南部)", eh));
            mi.MenuItems.Add(new MenuItemLocation("206", "関東地方", eh));
            mi.MenuItems.Add(new MenuItemLocation("207", "甲信地方", eh));
            mi.MenuItems.Add(new MenuItemLocation("208", "北陸地方(東部)", eh));
            mi.MenuItems.Add(new MenuItemLocation("209", "北陸地方(西部)", eh));
            mi.MenuItems.Add(new MenuItemLocation("210", "東海地方", eh));
            mi.MenuItems.Add(new MenuItemLocation("211", "近畿地方", eh));
            mi.MenuItems.Add(new MenuItemLocation("212", "中国地方", eh));
            mi.MenuItems.Add(new MenuItemLocation("213", "四国地方", eh));
            mi.MenuItems.Add(new MenuItemLocation("214", "九州地方(北部)", eh));
            mi.MenuItems.Add(new MenuItemLocation("215", "九州地方(南部)", eh));
            mi.MenuItems.Add(new MenuItemLocation("216", "奄美地方", eh));
            mi.MenuItems.Add(new MenuItemLocation("217", "沖縄・大東島地方", eh));
            // The codes go from 217 straight to 219, so the list holds 19 entries in all.
            mi.MenuItems.Add(new MenuItemLocation("219", "宮古・八重山地方", eh));
        }
    }
}
