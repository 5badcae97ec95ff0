/*
 * Checks through a running FormMain that saved maps are reused, that a damaged one is reported as
 * an error, that cleanup removes only old files, that some map types are fetched every time, and
 * what the version check says for a matching and for a newer server version.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Velsavex.WindowsMobile.WM6DeAmedas.Tests
{
    public class CacheAndUpdateTests
    {
        static string Saved(string request)
        {
            return Ui.AppDirectory + new Uri(request.Substring(4)).LocalPath;
        }

        [Fact]
        public void SavedMapsAreShownFromTheCacheAndCleanupRemovesOldOnes()
        {
            Ui.Run(() =>
            {
                new ConfigFile().WriteConfigFile("気温", "全国", true, 6);
                FormMain form = Ui.Start();
                string old = Saved(Ui.Requests()[Ui.Requests().Count - 1]);
                Assert.True(File.Exists(old));
                // Null means no new request was logged, so the second click on the same type was
                // served from the saved file.
                Assert.Null(Ui.Load(form, Ui.Item(form, "種類", "アメダス", "気温").PerformClick));
                Assert.Equal("", Ui.Picture(form).FileName);

                // A saved file that does not decode is reported, and the program goes on.
                File.WriteAllText(old, "not a map");
                string error = null;
                Ui.OnDialog(dialog => { error = dialog.Text; Ui.Answer(dialog, DialogResult.OK); });
                Ui.Item(form, "種類", "アメダス", "気温").PerformClick();
                Ui.WaitFor(() => error != null, "error");
                Assert.Equal("エラー", error);

                string fresh = Saved(Ui.Load(form, Ui.Item(form, "種類", "アメダス", "降水量").PerformClick));
                // Dating the first map two minutes back makes it old enough for the cleanup item,
                // while the fresh map, just written, stays.
                File.SetLastWriteTime(old, DateTime.Now.AddMinutes(-2));
                Ui.Item(form, "メニュー", "古い画像を削除").PerformClick();
                Assert.False(File.Exists(old));
                Assert.True(File.Exists(fresh));
            });
        }

        [Fact]
        public void ForecastWarningSeaWarningAndTyphoonMapsAreAlwaysFetched()
        {
            Ui.Run(() =>
            {
                new ConfigFile().WriteConfigFile("天気予報", "全国", true, 6);
                FormMain form = Ui.Start();
                foreach (string[] path in new[] { new[] { "種類", "天気予報", "天気予報" }, new[] { "種類", "警報", "警報/大雨" },
                    new[] { "種類", "警報", "海上警報" }, new[] { "種類", "台風" } })
                {
                    string first = Ui.Load(form, Ui.Item(form, path).PerformClick);
                    Assert.True(File.Exists(Saved(first)));
                    // Load returns non-null only when a new request was made, so equality here
                    // means the same address was fetched again instead of read from disk.
                    Assert.Equal(first, Ui.Load(form, Ui.Item(form, path).PerformClick));
                }
            });
        }

        [Fact]
        public void UpdateCheckSaysWhetherThisVersionIsTheLatest()
        {
            Ui.Run(() =>
            {
                FormMain form = Ui.Start();
                string version = typeof(FormMain).Assembly.GetName().Version.ToString();
                string message = null;
                Ui.OnDialog(dialog => { message = Ui.MessageText(dialog); Ui.Answer(dialog, DialogResult.OK); });
                Ui.Server.LatestVersion = version;
                Ui.Item(form, "メニュー", "最新のバージョンを確認").PerformClick();
                Assert.Equal("最新のバージョン Ver." + version + " です。", message);

                // Each OnDialog handler serves exactly one dialog, so a new one is queued before
                // the second check.
                Ui.OnDialog(dialog => { message = Ui.MessageText(dialog); Ui.Answer(dialog, DialogResult.Cancel); });
                Ui.Server.LatestVersion = "99.0.0.0";
                Ui.Item(form, "メニュー", "最新のバージョンを確認").PerformClick();
                Assert.StartsWith("最新のバージョンではありません。最新のバージョンは Ver.99.0.0.0 です。", message);
            });
        }
    }
}
