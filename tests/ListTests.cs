/*
 * Drives the running form through its type menu to check the list-style pages for earthquakes and
 * tsunamis. Each list fills a ListView with one row per event, and selecting a row loads that
 * row's map from the test site. A list page that cannot be fetched shows its error in a dialog and
 * leaves the map view in place. Each test runs inside Ui.Run and reaches controls and menus
 * through the Ui helpers.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Velsavex.WindowsMobile.WM6DeAmedas.Tests
{
    public class ListTests
    {
        /// <summary>
        /// Flattens one ListView row into its subitem texts in column order, so a whole row can be
        /// compared against a single expected array.
        /// </summary>
        static string[] Row(ListView list, int index)
        {
            return list.Items[index].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();
        }

        [Fact]
        public void EarthquakeListsShowTheirRowsAndAPickedRowsMap()
        {
            Ui.Run(() =>
            {
                FormMain form = Ui.Start();
                ListView list = Ui.List(form, "listViewEarthQuake");
                MenuItem quakes = Ui.Item(form, "種類", "地震・津波情報");
                // The Select runs lazily while Assert.Equal enumerates it, so the five children
                // are clicked in menu order and each row count is read right after its own click.
                Assert.Equal(new[] { 2, 2, 3, 2, 2 }, quakes.MenuItems.Cast<MenuItem>().Select(m => { m.PerformClick(); return list.Items.Count; }));

                // Returns to the first list so the checks below start from its rows: the list is
                // visible and the picture hidden until a row is picked.
                quakes.MenuItems[0].PerformClick();
                Assert.True(list.Visible);
                Assert.False(Ui.Picture(form).Visible);
                Assert.Equal(new[] { "１８日１１時５０分", "１８日１１時４８分頃", "淡路島付近", "Ｍ４．１", "震度３",
                    "http://www.jma.go.jp/jp/quake/images/japan/2042354_42.png" }, Row(list, 0));
                // Ui.Load returns the requested URL, which is the row's last-column address moved
                // onto the test site.
                Assert.Equal(Ui.Site + "quake/images/japan/2042354_42.png", Ui.Load(form, () => list.Items[0].Selected = true));
                Assert.True(Ui.Picture(form).Visible);

                // The fifth list is checked on its second row, whose map lives in a different
                // folder from the first list's.
                quakes.MenuItems[4].PerformClick();
                Assert.Equal(Ui.Site + "quake/images/foreign/2080202_01.png", Ui.Load(form, () => list.Items[1].Selected = true));
            });
        }

        [Fact]
        public void TsunamiListShowsEventsAndAPickedEventsAreaMap()
        {
            Ui.Run(() =>
            {
                FormMain form = Ui.Start();
                ListView list = Ui.List(form, "listViewTsunami");
                Ui.Item(form, "種類", "津波予報：津波警報・注意報").PerformClick();
                Assert.True(list.Visible);
                Assert.Equal(2, list.Items.Count);
                // Its area page names the map two folders up.
                Assert.Equal(new[] { "2008年07月26日03時頃気象庁発表", "択捉島付近", "M6.7", "http://www.jma.go.jp/jp/tsunami/images/381513.png" }, Row(list, 1));
                Assert.Equal(Ui.Site + "tsunami/images/381513.png", Ui.Load(form, () => list.Items[1].Selected = true));
            });
        }

        [Fact]
        public void MissingListPageShowsTheErrorAndKeepsTheView()
        {
            Ui.Run(() =>
            {
                // Saving this type before FormMain is built makes the form request the local list
                // as soon as it is shown.
                new ConfigFile().WriteConfigFile("地震情報（各地の震度に関する情報）", "全国", false, 6);
                var form = new FormMain();
                string page = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "site/jp/quake/quake_local_index.html");
                // Moving the fixture page away makes its request fail; the finally block puts it
                // back so later tests still find it.
                File.Move(page, page + ".away");
                try
                {
                    // As the saved type at start, and from its menu.
                    string message = null;
                    // Registered before Show because the error dialog already appears during
                    // startup.
                    Ui.OnDialog(dialog => { message = Ui.MessageText(dialog); Ui.Answer(dialog, DialogResult.OK); });
                    form.Show();
                    Ui.WaitFor(() => message != null, "start");
                    Assert.Contains("404", message);
                    message = null;
                    Ui.OnDialog(dialog => { message = Ui.MessageText(dialog); Ui.Answer(dialog, DialogResult.OK); });
                    Ui.Item(form, "種類", "地震・津波情報", "地震情報（各地の震度に関する情報）").PerformClick();
                    Assert.Contains("404", message);
                    // The failed list does not switch the form to list view.
                    Assert.True(Ui.Picture(form).Visible);
                }
                finally
                {
                    File.Move(page + ".away", page);
                }
                // With the page restored, the same form can still load a map type.
                Assert.Equal(Ui.Site + "typh/images/wide/all-00.png", Ui.Load(form, Ui.Item(form, "種類", "台風").PerformClick));
            });
        }
    }
}
