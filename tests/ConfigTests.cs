/*
 * Covers the settings round trip: the dialog shows the current values, writes what OK confirms,
 * ConfigFile reads it back and FormMain starts on it, while Cancel writes nothing. It also pins
 * how reading stops at a damaged element, what a start does with a type that no menu holds, and
 * the About labels. Each body runs inside Ui.Run, whose cleanup deletes config.xml, so every test
 * begins from the defaults.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Velsavex.WindowsMobile.WM6DeAmedas.Tests
{
    public class ConfigTests
    {
        [Fact]
        public void SettingsDialogWritesConfigThatIsReadBack()
        {
            Ui.Run(() =>
            {
                // The menus are built as FormMain.CreateMenuForType and CreateLocationMenu build them.
                var type = new MenuItem("種類");
                var location = new MenuItem("地方");
                var menus = new MenuForType(new MenuTimeHander());
                System.EventHandler none = (s, e) => { };
                menus.SetAmedasMenu(type, none);
                menus.SetEarthQuakeMenu(type, none);
                menus.SetTsunamiMenu(type, none);
                new MenuLocation().Set(location, none);
                var config = new ConfigFile();

                // ShowDialog below returns only after this handler, run from inside the modal
                // loop, answers the dialog.
                Ui.OnDialog(dialog =>
                {
                    ComboBox[] combos = dialog.Controls.OfType<ComboBox>().ToArray();
                    // With no config.xml present, the defaults are 天気予報 and 全国.
                    Assert.Equal("天気予報", combos[0].Text);
                    Assert.Equal("全国", combos[1].Text);
                    Assert.Contains("地震情報（遠地地震に関する情報）", combos[0].Items.Cast<string>());
                    // The group item アメダス has submenus, so only its leaves, such as 気温, are
                    // offered.
                    Assert.DoesNotContain("アメダス", combos[0].Items.Cast<string>());
                    Assert.Equal(19, combos[1].Items.Count);
                    combos[0].SelectedItem = "気温";
                    combos[1].SelectedItem = "関東地方";
                    dialog.Controls.OfType<CheckBox>().Single().Checked = true;
                    dialog.Controls.OfType<NumericUpDown>().Single().Value = 9;
                    Ui.Answer(dialog, DialogResult.OK);
                });
                new FormConfig(location, type, config).ShowDialog();

                var read = new ConfigFile();
                read.ReadConfigFile();
                // FontSize reads back as the decimal 9m, the value the NumericUpDown passed.
                Assert.Equal(new object[] { "気温", "関東地方", true, 9m }, new object[] { read.TypeName, read.LocationName, read.Save, read.FontSize });

                // The next start shows the saved type and region.
                FormMain form = Ui.Start();
                Assert.True(Ui.Item(form, "種類", "アメダス", "気温").Checked);
                Assert.True(Ui.Item(form, "メニュー", "地方", "関東地方").Checked);
                // The last request of the start is the temperature map for the saved region, with
                // a twelve-digit time in its name.
                Assert.Matches(@"/jp/amedas/imgs/temp/206/\d{12}-00\.png$", Ui.Requests().Last());
            });
        }

        [Fact]
        public void CancelLeavesConfigUnwritten()
        {
            Ui.Run(() =>
            {
                var type = new MenuItem("種類");
                var location = new MenuItem("地方");
                new MenuLocation().Set(location, (s, e) => { });
                Ui.OnDialog(dialog => Ui.Answer(dialog, DialogResult.Cancel));
                new FormConfig(location, type, new ConfigFile()).ShowDialog();
                // Nothing else writes config.xml here, so its absence shows that Cancel skipped
                // WriteConfigFile.
                Assert.False(File.Exists(Path.Combine(Ui.AppDirectory, "config.xml")));
            });
        }

        [Fact]
        public void ReadingStopsAtTheFirstBadElement()
        {
            Ui.Run(() =>
            {
                // A fractional font size can be written but not read back as an int.
                new ConfigFile().WriteConfigFile("台風", "四国地方", true, 6.5m);
                var read = new ConfigFile();
                read.ReadConfigFile();
                // 6.5 cannot be read as an int, so FontSize keeps the value 6, the same one the
                // damaged file below leaves.
                Assert.Equal(new object[] { "台風", "四国地方", true, 6m }, new object[] { read.TypeName, read.LocationName, read.Save, read.FontSize });

                // A damaged file keeps the fields read before the damage.
                File.WriteAllText(Path.Combine(Ui.AppDirectory, "config.xml"), "<configuration><種類>台風</種類><地域>");
                read = new ConfigFile();
                read.ReadConfigFile();
                // Reading ends inside the unclosed 地域 element, so only 種類 is taken; region, save
                // and font size keep 全国, false and 6.
                Assert.Equal(new object[] { "台風", "全国", false, 6m }, new object[] { read.TypeName, read.LocationName, read.Save, read.FontSize });
            });
        }

        [Fact]
        public void ASavedTypeThatNoMenuHasStartsOnTheForecastMap()
        {
            Ui.Run(() =>
            {
                foreach (string type in new[] { "地震情報（旧）", "アメダス（旧）" })
                {
                    new ConfigFile().WriteConfigFile(type, "全国", false, 6);
                    // Disposing each form leaves no FormMain open for the next start.
                    Ui.Start().Dispose();
                    // Neither saved name matches a menu item, so the start ends on the nationwide
                    // forecast image.
                    Assert.Equal(Ui.Site + "yoho/images/g1/000_telop_today.png", Ui.Requests().Last());
                }
            });
        }

        [Fact]
        public void AboutShowsNameAndVersion()
        {
            Ui.Run(() =>
            {
                string[] texts = null;
                Ui.OnDialog(dialog =>
                {
                    texts = dialog.Controls.OfType<Label>().Select(l => l.Text).ToArray();
                    Ui.Answer(dialog, DialogResult.OK);
                });
                new FormAbout().ShowDialog();
                Assert.Contains("WM6DeAmedas", texts);
                // The label builds the same string from the assembly, so the check holds for any
                // version number.
                Assert.Contains("Ver." + typeof(FormMain).Assembly.GetName().Version, texts);
            });
        }
    }
}
