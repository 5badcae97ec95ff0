/*
 * Builds the lists of selectable times that fill a Windows Forms time menu, with one subclass per
 * kind of weather, UV, dust or ocean image. Each subclass turns the current clock into display
 * labels and request command strings. A caller hands the base class a list with Set, calls Update
 * to refill it from DateTime.Now, and then calls SetTimeMenu to load those entries into a menu
 * with a shared Click handler and check one default. GetDefaultTimeCommand reads the command of
 * that same default entry. Update must run before the other two, because every subclass reads a
 * fixed index that exists only once its list is filled.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Velsavex.WindowsMobile.WM6DeAmedas
{
    /// <summary>
    /// メニューリスト管理クラス
    /// </summary>
    public class ListMenuItemTime
    {
        //-----------------------------
        //　メンバ関数
        //-----------------------------
        /// <summary>
        /// 時刻リストをセットする
        /// </summary>
        /// <param name="tList"></param>
        public void Set(List<MenuItemTime> tList)
        {
            // The list is kept by reference, not copied, so every later Update clears and refills
            // the caller's own list.
            timeList = tList;
        }

        /// <summary>
        /// リストを時刻に合わせて更新する
        /// </summary>
        public virtual void Update()
        {
            // Subclasses call this first so each refill starts empty; otherwise new entries would
            // be appended after old ones and the fixed default indexes would point at stale times.
            timeList.Clear();
        }

        /// <summary>
        /// メニューを作る
        /// </summary>
        /// <param name="menu">メニューを作る時刻メニュー</param>
        public virtual void SetTimeMenu(Menu menu, System.EventHandler eh)
        {
            // Existing entries are removed so repeated calls rebuild the menu instead of growing
            // it.
            menu.MenuItems.Clear();

            foreach (MenuItemTime mit in timeList)
            {
                // The list's own objects are added after the clear, so timeList[n] and
                // menu.MenuItems[n] are the same object; subclasses rely on this when they check
                // an entry through either one.
                int i = menu.MenuItems.Add(mit);
                // Every item gets the same handler, so the handler can tell items apart only
                // through its sender argument.
                menu.MenuItems[i].Click += new System.EventHandler(eh);

            }

            // Clears all check marks, including those in nested submenus, so the subclass override
            // can then set exactly one default check.
            ClearMenuCheck(menu);
        }

        /// <summary>
        /// 初期表示の時刻コマンドを取得
        /// </summary>
        /// <returns>時刻コマンド</returns>
        public virtual string GetDefaultTimeCommand() { return null; }

        /// <summary>
        /// メニューのチェックを再帰的に外す
        /// </summary>
        /// <param name="menuItem">メニューアイテム</param>
        protected void ClearMenuCheck(Menu menuItem)
        {
            foreach (MenuItem menu in menuItem.MenuItems)
            {
                if (menu.Checked)
                    menu.Checked = false;
                // Recursion descends only into items that have children, so it stops at leaf
                // items.
                if (menu.MenuItems.Count != 0)
                    this.ClearMenuCheck(menu);
            }
        }

        //-----------------------------
        //　メンバ変数
        //-----------------------------
        /// <summary>
        /// 時刻リスト
        /// </summary>
        protected List<MenuItemTime> timeList = new List<MenuItemTime>();
    }

    /// <summary>
    /// 通常描画用のメニューリスト
    /// </summary>
    public class TimeListNormal : ListMenuItemTime
    {
        /// <summary>
        /// 現在時刻から12個分のメニューを取得
        /// </summary>
        public override void Update()
        {
            base.Update();

            //現在時刻
            System.DateTime nowTime = System.DateTime.Now;
            // Shifting back 20 minutes before truncating to the hour delays each new hour by 20
            // minutes: at 10:15 the list starts at 09:00, and at 10:25 it starts at 10:00.
            nowTime = nowTime.Subtract(new System.TimeSpan(0, 20, 0));
            System.DateTime baseTime = new System.DateTime(nowTime.Year, nowTime.Month, nowTime.Day, nowTime.Hour, 0, 0);

            // Twelve hourly entries, newest first; from a 09:00 base the last is 22:00 of the
            // previous day, and DateTime handles the date change.
            for (int i = 0; i < 12; i++)
            {
                System.DateTime tTime = baseTime.Subtract(new System.TimeSpan(i, 0, 0));
                // The command is the minute-precision timestamp plus the suffix -00 used for
                // observed times.
                string tTimeCommand = tTime.ToString("yyyyMMddHHmm") + "-00";
                timeList.Add(new MenuItemTime(tTime.ToString("HH:mm"), tTimeCommand));
            }
        }

        /// <summary>
        /// 通常気象要素描画用のメニューを作る
        /// </summary>
        /// <param name="menu">メニューを作る時刻メニュー</param>
        public override void SetTimeMenu(Menu menu, System.EventHandler eh)
        {
            base.SetTimeMenu(menu, eh);
            // Checking timeList[0] also checks the first menu item, because both refer to the same
            // object.
            timeList[0].Checked = true;          // 今現在に最も近い時刻のチェック
        }

        /// <summary>
        /// 現在時刻送信コマンド
        /// </summary>
        /// <returns></returns>
        public override string GetDefaultTimeCommand()
        {
            return timeList[0].TimeCommand;
        }
    }

    /// <summary>
    /// 予想気象要素を含めたメニューリスト
    /// </summary>
    public class TimeListPrec : ListMenuItemTime
    {
        /// <summary>
        /// 現在時刻から24個＋予想6個のメニューを取得
        /// </summary>
        public override void Update()
        {
            base.Update();
            
            //現在時刻
            System.DateTime nowTime = System.DateTime.Now;
            // The observed series lags one hour behind the clock.
            nowTime = nowTime.Subtract(new System.TimeSpan(0, 60, 0));
            // Rounds down to a half hour; seconds are kept, but the command format drops them. At
            // 10:40 the shifted time is 09:40, baseTime is 09:30 and baseTimeH is 09:00.
            System.DateTime baseTime = nowTime.Subtract(new System.TimeSpan(0, nowTime.Minute % 30, 0));
            System.DateTime baseTimeH = new System.DateTime(nowTime.Year, nowTime.Month, nowTime.Day, nowTime.Hour, 0, 0);

            // Six forecast entries come first, the furthest ahead at the top: from a 09:30 base
            // the labels run 15:30, 14:30, down to 10:30, so index 6 is the first observed entry.
            for (int i = 6; i > 0; i--)
            {
                System.DateTime tTime = baseTime.Add(new System.TimeSpan(0, 60 * i, 0));
                // All forecast commands share the base timestamp and differ only in the suffix -06
                // to -01, the hours ahead; only the label shows the target time.
                string tTimeCommand = baseTime.ToString("yyyyMMddHHmm") + "-0" + i.ToString();
                timeList.Add(new MenuItemTime(tTime.ToString("HH:mm(予想)"), tTimeCommand));
            }

            // Twenty-four observed entries step back 30 minutes at a time from the whole hour, so
            // from 09:00 they end at 21:30 of the previous day; the half-hour baseTime is not used
            // here.
            for (int i = 0; i < 24; i++)
            {
                System.DateTime tTime = baseTimeH.Subtract(new System.TimeSpan(0, 30 * i, 0));
                string tTimeCommand = tTime.ToString("yyyyMMddHHmm") + "-00";
                timeList.Add(new MenuItemTime(tTime.ToString("HH:mm"), tTimeCommand));
            }
        }

        /// <summary>
        /// 予想込み気象要素描画用のメニューを作る
        /// </summary>
        /// <param name="menu">メニューを作る時刻メニュー</param>
        public override void SetTimeMenu(Menu menu, System.EventHandler eh)
        {
            base.SetTimeMenu(menu,eh);
            // Index 6 is the newest observed entry, right after the six forecasts; a list with
            // fewer than seven entries would make this throw.
            menu.MenuItems[6].Checked = true;         // 今現在時刻のチェック
        }

        /// <summary>
        /// 現在時刻送信コマンド
        /// </summary>
        /// <returns></returns>
        public override string GetDefaultTimeCommand()
        {
            return timeList[6].TimeCommand;
        }
    }

    /// <summary>
    /// 予想気象要素を含めたメニューリスト
    /// </summary>
    public class TimeListNowCast : ListMenuItemTime
    {
        /// <summary>
        /// 現在時刻から12個＋予想6個のメニューを取得
        /// </summary>
        public override void Update()
        {
            base.Update();

            //現在時刻
            System.DateTime nowTime = System.DateTime.Now;
            // Uses the same 20-minute lag as the hourly list but rounds down to ten minutes: at
            // 10:27 the shifted time is 10:07 and baseTime is 10:00.
            nowTime = nowTime.Subtract(new System.TimeSpan(0, 20, 0));
            System.DateTime baseTime = nowTime.Subtract(new System.TimeSpan(0, nowTime.Minute % 10, 0));
            // Rebuilds the ten-minute time with zero seconds. The minute comes from baseTime,
            // which stays in nowTime's hour because only the minute's last digit was removed.
            System.DateTime baseTimeH = new System.DateTime(nowTime.Year, nowTime.Month, nowTime.Day, nowTime.Hour, baseTime.Minute, 0);

            // Six forecasts ten minutes apart, from 11:00 down to 10:10 for a 10:00 base, all with
            // the base timestamp and suffixes -06 to -01.
            for (int i = 6; i > 0; i--)
            {
                System.DateTime tTime = baseTime.Add(new System.TimeSpan(0, 10 * i, 0));
                string tTimeCommand = baseTime.ToString("yyyyMMddHHmm") + "-0" + i.ToString();
                timeList.Add(new MenuItemTime(tTime.ToString("HH:mm(予想)"), tTimeCommand));
            }

            // Twelve observed entries reach back in ten-minute steps: 10:00, 09:50, down to 08:10.
            for (int i = 0; i < 12; i++)
            {
                System.DateTime tTime = baseTimeH.Subtract(new System.TimeSpan(0, 10 * i, 0));
                string tTimeCommand = tTime.ToString("yyyyMMddHHmm") + "-00";
                timeList.Add(new MenuItemTime(tTime.ToString("HH:mm"), tTimeCommand));
            }
        }

        /// <summary>
        /// 予想込み気象要素描画用のメニューを作る
        /// </summary>
        /// <param name="menu">メニューを作る時刻メニュー</param>
        public override void SetTimeMenu(Menu menu, System.EventHandler eh)
        {
            base.SetTimeMenu(menu, eh);
            // Index 6 is the newest observed time, 10:00 in the example above.
            menu.MenuItems[6].Checked = true;         // 今現在時刻のチェック
        }

        /// <summary>
        /// 現在時刻送信コマンド
        /// </summary>
        /// <returns></returns>
        public override string GetDefaultTimeCommand()
        {
            return timeList[6].TimeCommand;
        }
    }

    /// <summary>
    /// 紫外線情報を含んだメニューリスト
    /// </summary>
    public class TimeListUv : ListMenuItemTime
    {
        /// <summary>
        /// UV全時間帯メニューを取得
        /// </summary> 
        public override void Update()
        {
            base.Update();
            
            System.DateTime nowTime = System.DateTime.Now;
            // Hours 19 to 5 count as night; 18:xx still takes the daytime branch.
            if (nowTime.Hour > 18 || nowTime.Hour < 6)
            {
                // Going back six hours moves early-morning times onto the previous date. 02:00
                // becomes 20:00 of the day before and 22:00 becomes 16:00 of the same day, so both
                // use the same evening's date.
                nowTime -= new System.TimeSpan(6, 0, 0);
                for (int i = 6; i <= 18; i++)
                {
                    // The literal 1800 replaces the clock time in the format, and the suffix
                    // counts hours from 06:00: -00 for the 06:00 label up to -12 for 18:00.
                    string tTimeCommand = nowTime.ToString("yyyyMMdd1800") + "-" + (i-6).ToString("D2");
                    timeList.Add(new MenuItemTime(i.ToString("D2") + ":00", tTimeCommand));
                }
            }
            else
            {
                for (int i = 6; i <= 18; i++)
                {
                    // By day the base is today's 06:00, with the same 13 labels and suffixes.
                    string tTimeCommand = nowTime.ToString("yyyyMMdd0600") + "-" + (i-6).ToString("D2");
                    timeList.Add(new MenuItemTime(i.ToString("D2") + ":00", tTimeCommand));
                }
            }
        }
       
        /// <summary>
        /// メニューを作る
        /// </summary>
        /// <param name="menu">メニューを作る時刻メニュー</param>
        public override void SetTimeMenu(Menu menu, System.EventHandler eh)
        {
            base.SetTimeMenu(menu, eh);
            // Index 6 is the 12:00 entry whatever the hour.
            menu.MenuItems[6].Checked = true;         // 今現在時刻のチェック
        }

        /// <summary>
        /// 現在時刻送信コマンド
        /// </summary>
        /// <returns></returns>
        public override string GetDefaultTimeCommand()
        {
            return timeList[6].TimeCommand;
        }
    }

    /// <summary>
    /// UV細かい予報を含んだメニューリスト
    /// </summary>
    public class TimeListUvFineForecast : ListMenuItemTime
    {
        /// <summary>
        /// UV全時間帯メニューを取得
        /// </summary>
        public override void Update()
        {
            base.Update();
            
            System.DateTime nowTime = System.DateTime.Now;
            if (nowTime.Hour > 18 || nowTime.Hour < 6)
            {
                nowTime -= new System.TimeSpan(6, 0, 0);
                for (int i = 6; i <= 18; i++)
                {
                    // At night the base is 06:00 of the shifted date, and i + 7 makes the suffix
                    // run from -13 for the 06:00 label to -25 for 18:00. At 03:00 this is the
                    // previous day's 06:00 base.
                    string tTimeCommand = nowTime.ToString("yyyyMMdd0600") + "-" + (i + 7).ToString("D2");
                    timeList.Add(new MenuItemTime(i.ToString("D2") + ":00", tTimeCommand));
                }
            }
            else
            {
                for (int i = 6; i <= 18; i++)
                {
                    // By day the entries match the daytime UV list: today's 06:00 base with
                    // suffixes -00 to -12.
                    string tTimeCommand = nowTime.ToString("yyyyMMdd0600") + "-" + (i - 6).ToString("D2");
                    timeList.Add(new MenuItemTime(i.ToString("D2") + ":00", tTimeCommand));
                }
            }
        }

        /// <summary>
        /// メニューを作る
        /// </summary>
        /// <param name="menu">メニューを作る時刻メニュー</param>
        public override void SetTimeMenu(Menu menu, System.EventHandler eh)
        {
            base.SetTimeMenu(menu, eh);
            // Index 6 is the 12:00 label in both branches, with suffix -06 by day and -19 at
            // night.
            menu.MenuItems[6].Checked = true;         // 今現在時刻のチェック
        }

        /// <summary>
        /// 現在時刻送信コマンド
        /// </summary>
        /// <returns></returns>
        public override string GetDefaultTimeCommand()
        {
            return timeList[6].TimeCommand;
        }
    }

    /// <summary>
    /// UV解析画像メニュー作成
    /// </summary>
    public class TimeListUvAnalysis : ListMenuItemTime
    {
        /// <summary>
        /// 表示可能なUV解析画像コマンドのメニュー取得
        /// </summary>
        public override void Update()
        {
            base.Update();
            
            // Always uses yesterday's date, whatever the current hour.
            System.DateTime nowTime = System.DateTime.Now - new System.TimeSpan(24, 0, 0);
            // Nine entries with suffixes -02 to -10 and labels six hours later, 08:00 to 16:00.
            for (int i = 2; i <= 10; i++)
            {
                string tTimeCommand = nowTime.ToString("yyyyMMdd1800") + "-" + i.ToString("D2");
                timeList.Add(new MenuItemTime((i + 6).ToString("D2") + ":00", tTimeCommand));
            }
        }

        /// <summary>
        /// メニューを作る
        /// </summary>
        /// <param name="menu">メニューを作る時刻メニュー</param>
        public override void SetTimeMenu(Menu menu, System.EventHandler eh)
        {
            base.SetTimeMenu(menu, eh);
            // Index 4 is i = 6, the 12:00 label with suffix -06.
            menu.MenuItems[4].Checked = true;         // 今時刻のチェック
        }

        /// <summary>
        /// 現在時刻送信コマンド
        /// </summary>
        /// <returns></returns>
        public override string GetDefaultTimeCommand()
        {
            return timeList[4].TimeCommand;
        }
    }

    /// <summary>
    /// 黄砂実況図メニュー作成
    /// </summary>
    public class TimeListKosa : ListMenuItemTime
    {
        /// <summary>
        /// 表示可能な黄砂実況図コマンドのメニュー取得
        /// </summary>
        public override void Update()
        {
            base.Update();

            for (int i = 0; i < 7; i++)
            {
                // Seven days, today first, each 24 hours further back; only the date matters,
                // since the format fixes the time at 0000.
                System.DateTime tTime = System.DateTime.Now - new System.TimeSpan(24*i, 0, 0);
                string tTimeCommand = tTime.ToString("yyyyMMdd0000") + "-00";
                // ToShortDateString follows the device culture, so the label layout can vary while
                // the command does not.
                timeList.Add(new MenuItemTime(tTime.ToShortDateString(), tTimeCommand));
            }
        }

        /// <summary>
        /// メニューを作る
        /// </summary>
        /// <param name="menu">メニューを作る時刻メニュー</param>
        public override void SetTimeMenu(Menu menu, System.EventHandler eh)
        {
            base.SetTimeMenu(menu, eh);
            menu.MenuItems[0].Checked = true;         // 今時刻のチェック
        }

        /// <summary>
        /// 現在時刻送信コマンド
        /// </summary>
        /// <returns></returns>
        public override string GetDefaultTimeCommand()
        {
            return timeList[0].TimeCommand;
        }

    }

    /// <summary>
    /// 黄砂予測図メニュー作成
    /// </summary>
    public class TimeListKosaYosoku : ListMenuItemTime
    {
        /// <summary>
        /// 表示可能な黄砂予測図コマンドのメニュー取得
        /// </summary>
        public override void Update()
        {
            base.Update();

            System.DateTime tTime = System.DateTime.Now;
            System.DateTime baseTime = new System.DateTime(tTime.Year, tTime.Month, tTime.Day, tTime.Hour, 0, 0);
            // Picks the next slot among 03, 09, 15 and 21. Hours 21 to 23 go to 03:00 the next
            // day, 15 to 20 to 21:00, 9 to 14 to 15:00, 3 to 8 to 09:00, and 0 to 2 to 03:00.
            if (baseTime.Hour >= 21)
            {
                // Adding a day before building the date lets DateTime roll over month and year
                // ends.
                tTime = tTime.Add(new System.TimeSpan(1, 0, 0, 0));
                baseTime = new System.DateTime(tTime.Year, tTime.Month, tTime.Day, 3, 0, 0);
            }
            else if(baseTime.Hour>=15)
            {
                baseTime = new System.DateTime(tTime.Year, tTime.Month, tTime.Day, 21, 0, 0);
            }
            else if (baseTime.Hour >= 9)
            {
                baseTime = new System.DateTime(tTime.Year, tTime.Month, tTime.Day, 15, 0, 0);
            }
            else if (baseTime.Hour >= 3)
            {
                baseTime = new System.DateTime(tTime.Year, tTime.Month, tTime.Day, 9, 0, 0);
            }
            else if (baseTime.Hour >= 0)
            {
                // An hour is never negative, so this branch catches every remaining hour, 0 to 2.
                baseTime = new System.DateTime(tTime.Year, tTime.Month, tTime.Day, 3, 0, 0);
            }

            // Eleven forecast times six hours apart cover 60 hours; from 21:00 the last one is
            // 09:00 three days later.
            for (int i = 0; i < 11; i++)
            {
                System.DateTime tTime2 = baseTime.Add(new System.TimeSpan(6 * i, 0, 0));
                string tTimeCommand = tTime2.ToString("yyyyMMddHHmm") + "-00";
                timeList.Add(new MenuItemTime(tTime2.ToString("yyyy/MM/dd-HH:mm(予測)"), tTimeCommand));
            }
        }

        /// <summary>
        /// メニューを作る
        /// </summary>
        /// <param name="menu">メニューを作る時刻メニュー</param>
        public override void SetTimeMenu(Menu menu, System.EventHandler eh)
        {
            base.SetTimeMenu(menu, eh);
            menu.MenuItems[0].Checked = true;         // 今時刻のチェック
        }

        /// <summary>
        /// 現在時刻送信コマンド
        /// </summary>
        /// <returns></returns>
        public override string GetDefaultTimeCommand()
        {
            return timeList[0].TimeCommand;
        }
    }

    /// <summary>
    /// 海洋観測情報メニューを作る
    /// </summary>
    public class TimeListObserve : ListMenuItemTime
    {
        /// <summary>
        /// 表示可能な海洋観測情報コマンドのメニューを取得
        /// </summary>
        public override void Update()
        {
            base.Update();

            System.DateTime t_time = System.DateTime.Now - new System.TimeSpan(3, 0, 0);
            // Rounds the three-hour-old time down to a multiple of three hours: at 10:20 the
            // shifted time is 07:20, giving 06:00.
            System.DateTime baseTime = new System.DateTime(t_time.Year, t_time.Month, t_time.Day, t_time.Hour - t_time.Hour%3, 0, 0);
            // Seven entries reach 18 hours back: 06:00, 03:00 and 00:00, then 21:00, 18:00, 15:00
            // and 12:00 of the previous day.
            for (int i = 0; i < 7; i++)
            {
                System.DateTime tTime = baseTime - new System.TimeSpan(3 * i, 0, 0);
                // Commands use a two-digit year and the hour only, with no suffix, unlike the
                // weather lists.
                string tTimeCommand = tTime.ToString("yyMMddHH");
                timeList.Add(new MenuItemTime(tTime.ToString("MM/dd/HH:mm"), tTimeCommand));
            }
        }

        /// <summary>
        /// 海洋観測情報のメニューを作る
        /// </summary>
        /// <param name="menu">メニューを作る時刻メニュー</param>
        public override void SetTimeMenu(Menu menu, System.EventHandler eh)
        {
            base.SetTimeMenu(menu, eh);
            menu.MenuItems[0].Checked = true;          // 今現在に最も近い時刻のチェック
        }

        /// <summary>
        /// 現在時刻送信コマンド
        /// </summary>
        /// <returns></returns>
        public override string GetDefaultTimeCommand()
        {
            return timeList[0].TimeCommand;
        }
    }

    /// <summary>
    /// 海洋観測情報(アジア)メニュー
    /// </summary>
    public class TimeListObserveAsia : ListMenuItemTime
    {
        /// <summary>
        /// 表示可能な海洋観測情報コマンドのメニューを取得
        /// </summary>
        public override void Update()
        {
            base.Update();

            System.DateTime t_time = (System.DateTime.Now - new System.TimeSpan(3, 0, 0));
            System.DateTime baseTime = t_time;
            int hour;
            hour = baseTime.Hour;
            // Snaps to 03, 09, 15 or 21 within the six-hour block of the shifted time, so the hour
            // never passes 21. At 10:20 the shifted 07:20 gives 6 + 3 = 09:00.
            hour = hour - hour % 6 + 3;
            // With a three-hour shift and a three-hour offset, the base is never after the current
            // time and is less than six hours before it.
            baseTime =  new System.DateTime(baseTime.Year, baseTime.Month, baseTime.Day, hour, 0, 0);

            // Four entries six hours apart, reaching 18 hours back from the base.
            for (int i = 0; i < 4; i++)
            {
                System.DateTime tTime = baseTime - new System.TimeSpan(6 * i, 0, 0);
                string tTimeCommand = tTime.ToString("yyMMddHH");
                timeList.Add(new MenuItemTime(tTime.ToString("MM/dd/HH:mm"), tTimeCommand));
            }
        }

        /// <summary>
        /// 海洋観測情報のメニューを作る
        /// </summary>
        /// <param name="menu">メニューを作る時刻メニュー</param>
        public override void SetTimeMenu(Menu menu, System.EventHandler eh)
        {
            base.SetTimeMenu(menu, eh);
            menu.MenuItems[0].Checked = true;          // 今現在に最も近い時刻のチェック
        }

        /// <summary>
        /// 現在時刻送信コマンド
        /// </summary>
        /// <returns></returns>
        public override string GetDefaultTimeCommand()
        {
            return timeList[0].TimeCommand;
        }
    }
    
    /// <summary>
    /// 海洋観測情報(24時間周期)メニュー
    /// </summary>
    public class TimeListObserve24 : ListMenuItemTime
    {
        /// <summary>
        /// 表示可能な海洋観測情報コマンドのメニューを取得
        /// </summary>
        public override void Update()
        {
            base.Update();
               
            // The two spans add up to a 12-hour shift back.
            System.DateTime t_time = (System.DateTime.Now - new System.TimeSpan(3, 0, 0) - new System.TimeSpan(9, 0, 0));
            System.DateTime baseTime = t_time;
            int hour;
            hour = baseTime.Hour;
            // Snaps to 09 or 21 within the twelve-hour block of the shifted time, so the base
            // falls at least 3 and less than 15 hours before now. At 10:20 the shifted 22:20 of
            // the previous day gives 21:00 of that day.
            hour = hour - hour % 12 + 9;
            baseTime = new System.DateTime(baseTime.Year, baseTime.Month, baseTime.Day, hour, 0, 0);

            // Four entries twelve hours apart alternate between 21:00 and 09:00, reaching 36 hours
            // back from the base.
            for (int i = 0; i < 4; i++)
            {
                System.DateTime tTime = baseTime - new System.TimeSpan(12 * i, 0, 0);
                string tTimeCommand = tTime.ToString("yyMMddHH");
                timeList.Add(new MenuItemTime(tTime.ToString("MM/dd/HH:mm"), tTimeCommand));
            }
        }

        /// <summary>
        /// 海洋観測情報のメニューを作る
        /// </summary>
        /// <param name="menu">メニューを作る時刻メニュー</param>
        public override void SetTimeMenu(Menu menu, System.EventHandler eh)
        {
            base.SetTimeMenu(menu, eh);
            menu.MenuItems[0].Checked = true;          // 今現在に最も近い時刻のチェック
        }

        /// <summary>
        /// 現在時刻送信コマンド
        /// </summary>
        /// <returns></returns>
        public override string GetDefaultTimeCommand()
        {
            // Index 0 is the newest slot, the same entry SetTimeMenu checks.
            return timeList[0].TimeCommand;
        }
    }
}
