/*
 * Checks the map side of the form: its start state, the image URL each map type requests, how
 * region and time choices change that URL, and cancelling a slow load. Ui.Load runs an action and
 * returns the URL of the image request it causes, which is compared against paths on Ui.Site.
 * Ui.Requests lists the requests served so far and is used both to read the latest request and to
 * prove that no new one was made.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Velsavex.WindowsMobile.WM6DeAmedas.Tests
{
    public class MapTests
    {
        [Fact]
        public void StartShowsTheDefaultMapWithMenusBuilt()
        {
            Ui.Run(() =>
            {
                FormMain form = Ui.Start();
                // On start the form requests the default forecast map for the whole country, whose
                // region code in the path is 000.
                Assert.Equal(Ui.Site + "yoho/images/g1/000_telop_today.png", Ui.Requests().Last());
                Assert.Equal(new System.Drawing.Size(640, 480), Ui.Picture(form).original.Size);
                Ui.AssertShown(Ui.Picture(form));
                Assert.Equal(12, Ui.Item(form, "種類").MenuItems.Count);
                Assert.Equal(19, Ui.Item(form, "メニュー", "地方").MenuItems.Count);
                Assert.True(Ui.Item(form, "種類", "天気予報", "天気予報").Checked);
                Assert.True(Ui.Item(form, "メニュー", "地方", "全国").Checked);
            });
        }

        [Fact]
        public void EveryTypeLoadsItsOwnMapInEachUrlForm()
        {
            Ui.Run(() =>
            {
                FormMain form = Ui.Start();
                // Switching to 関東地方 first makes every region-dependent URL below carry its code
                // 206.
                Ui.Load(form, () => Ui.Item(form, "メニュー", "地方", "関東地方").PerformClick());
                var urls = new Dictionary<string, string>();
                // Only leaves whose UrlString ends in .png are map types; the list types are left
                // out. Results are keyed by leaf text, so a repeated text would overwrite an entry
                // and lower the count checked below.
                foreach (MenuItemType leaf in Leaves(Ui.Item(form, "種類")).Where(l => l.UrlString.EndsWith(".png")))
                    urls[leaf.Text] = Ui.Load(form, leaf.PerformClick);

                Assert.Equal(42, urls.Count);
                // Every map type must request a different image.
                Assert.Equal(urls.Count, urls.Values.Distinct().Count());
                // A URL ending in "/.png" would mean its file-name part came out empty.
                Assert.DoesNotContain(urls.Values, u => u.EndsWith("/.png"));
                // Region and time, time only, region only, neither.
                Assert.Matches("^" + Ui.Site + @"amedas/imgs/temp/206/\d{12}-00\.png$", urls["気温"]);
                Assert.Matches("^" + Ui.Site + @"gms/imgs_c/0/infrared/1/\d{12}-00\.png$", urls["気象衛星/日本/赤外線"]);
                Assert.Equal(Ui.Site + "warn/imgs/206/02.png", urls["警報/大雨"]);
                Assert.Equal(Ui.Site + "typh/images/wide/all-00.png", urls["台風"]);
                Assert.Matches("^" + Ui.Site + @"radnowc/imgs/radar/206/\d{12}-00\.png$", urls["レーダー・ナウキャスト・降水"]);
                Assert.Matches("^" + Ui.Site + @"radnowc/imgs/thunder/206/", urls["レーダー・ナウキャスト・雷"]);
                Assert.Matches("^" + Ui.Site + @"uv/imgs/uv_color/forecast/206/\d{12}-06\.png$", urls["予測：今日・明日の紫外線"]);
            });
        }

        /// <summary>
        /// Depth-first walk that yields items without children and recurses into every item, so
        /// each leaf is yielded once in menu order. The cast throws if a leaf is not a
        /// MenuItemType.
        /// </summary>
        static IEnumerable<MenuItemType> Leaves(MenuItem menu)
        {
            foreach (MenuItem item in menu.MenuItems)
            {
                if (item.MenuItems.Count == 0) yield return (MenuItemType)item;
                foreach (MenuItemType leaf in Leaves(item)) yield return leaf;
            }
        }

        [Fact]
        public void RegionChangeReloadsTheMapForThatRegion()
        {
            Ui.Run(() =>
            {
                FormMain form = Ui.Start();
                Assert.Equal(Ui.Site + "yoho/images/g1/211_telop_today.png", Ui.Load(form, () => Ui.Item(form, "メニュー", "地方", "近畿地方").PerformClick()));
                Assert.True(Ui.Item(form, "メニュー", "地方", "近畿地方").Checked);
                Assert.False(Ui.Item(form, "メニュー", "地方", "全国").Checked);
            });
        }

        [Fact]
        public void TimeChangeReloadsThatTimeAndNowcastSwapsOnForecastTimes()
        {
            Ui.Run(() =>
            {
                FormMain form = Ui.Start();
                Ui.Load(form, Ui.Item(form, "種類", "アメダス", "降水量").PerformClick);
                // Picks the fourth time entry so the check does not just match the default time.
                var time = (MenuItemTime)Ui.Item(form, "メニュー", "時間").MenuItems[3];
                Assert.Equal(Ui.Site + "amedas/imgs/rain/000/" + time.TimeCommand + ".png", Ui.Load(form, time.PerformClick));
                Assert.True(time.Checked);

                // Opening the main menu rebuilds the time list; the chosen time stays for a region change.
                typeof(MenuItem).GetMethod("OnPopup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Ui.Item(form, "メニュー"), new object[] { System.EventArgs.Empty });
                Assert.Equal(Ui.Site + "amedas/imgs/rain/206/" + time.TimeCommand + ".png", Ui.Load(form, Ui.Item(form, "メニュー", "地方", "関東地方").PerformClick));
                Assert.True(Ui.Item(form, "メニュー", "時間").MenuItems[3].Checked);

                // For the nowcast type the time list mixes forecast and observed entries, which
                // are served from different folders.
                Ui.Load(form, Ui.Item(form, "種類", "レーダー・ナウキャスト", "レーダー・ナウキャスト・降水").PerformClick);
                Menu times = Ui.Item(form, "メニュー", "時間");
                var forecast = (MenuItemTime)times.MenuItems[0];
                Assert.EndsWith("(予想)", forecast.Text);
                // Entry 0 is a forecast time marked "(予想)" and loads from the nowcast folder.
                Assert.Equal(Ui.Site + "radnowc/imgs/nowcast/206/" + forecast.TimeCommand + ".png", Ui.Load(form, forecast.PerformClick));
                var observed = (MenuItemTime)times.MenuItems[8];
                // Entry 8 is an observed time and loads from the radar folder.
                Assert.Equal(Ui.Site + "radnowc/imgs/radar/206/" + observed.TimeCommand + ".png", Ui.Load(form, observed.PerformClick));
            });
        }

        [Fact]
        public void ANewRequestOrExitDuringALoadAsksAndYesStopsIt()
        {
            Ui.Run(() =>
            {
                FormMain form = Ui.Start();
                Control progress = form.Controls["progressBar1"];
                // The same interruption is tried twice: first by choosing another type, then by
                // choosing exit.
                foreach (string[] next in new[] { new[] { "種類", "台風" }, new[] { "メニュー", "終了" } })
                {
                    // The server delay keeps the load running long enough to be interrupted.
                    Ui.Server.Delay = 3000;
                    Ui.Item(form, "種類", "アメダス", "気温").PerformClick();
                    Ui.WaitFor(() => progress.Visible, "progress");
                    System.Drawing.Image shown = Ui.Picture(form).original;
                    string question = null, stopped = null;
                    // The two handlers are registered in the order the dialogs are expected: the
                    // question is answered Yes, then the stop notice is acknowledged.
                    Ui.OnDialog(dialog => { question = Ui.MessageText(dialog); Ui.Answer(dialog, DialogResult.Yes); });
                    Ui.OnDialog(dialog => { stopped = Ui.MessageText(dialog); Ui.Answer(dialog, DialogResult.OK); });
                    // The interrupting click must not send a request of its own, so the count is
                    // taken before it.
                    int count = Ui.Requests().Count;
                    Ui.Item(form, next).PerformClick();
                    Ui.WaitFor(() => stopped != null && !Ui.Loading(form), "abort");
                    Assert.Equal("処理を中止しますか？", question);
                    Assert.False(progress.Visible);
                    // The cancelled load leaves the previous image object in place.
                    Assert.Same(shown, Ui.Picture(form).original);
                    Assert.Equal(count, Ui.Requests().Count);
                    // Answering Yes during exit stops the load but does not close the form.
                    Assert.False(form.IsDisposed);
                }
            });
        }
    }
}
