using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Velsavex.WindowsMobile.WM6DeAmedas.Stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Velsavex.WindowsMobile.WM6DeAmedas.Tests
{
    /// <summary>
    /// Runs every test body on one long-lived UI thread, with the stand-in server as the proxy,
    /// and drives the program's own forms the way a user does.
    /// </summary>
    static class Ui
    {
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        public static readonly StubServer Server = new StubServer(0);
        public static readonly string AppDirectory = ConfigFile.GetCurrentDirectory();
        /// <summary>How the stand-in logs a GET of the weather site.</summary>
        public const string Site = "GET http://www.jma.go.jp/jp/";

        static Ui()
        {
            Server.Start();
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + Server.Port);
            var thread = new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static void Run(Action body)
        {
            Exception error = null;
            var done = new ManualResetEvent(false);
            work.Add(() =>
            {
                if (dialogTimer == null)
                {
                    dialogTimer = new System.Windows.Forms.Timer { Interval = 50 };
                    dialogTimer.Tick += WatchDialogs;
                    dialogTimer.Start();
                }
                unexpected = null;
                handlers.Clear();
                try
                {
                    body();
                    if (unexpected != null) throw new Exception("unexpected dialog " + unexpected);
                }
                catch (Exception e) { error = e; }
                finally
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
                    File.Delete(Path.Combine(AppDirectory, "config.xml"));
                    if (Directory.Exists(Path.Combine(AppDirectory, "jp"))) Directory.Delete(Path.Combine(AppDirectory, "jp"), true);
                    Server.Delay = 0;
                    done.Set();
                }
            });
            done.WaitOne();
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        public static void WaitFor(Func<bool> condition, string what)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!condition())
            {
                if (unexpected != null) throw new Exception("unexpected dialog " + unexpected);
                if (DateTime.Now > end) throw new TimeoutException(what);
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Handles the next dialog that opens (a MessageBox or a form shown with ShowDialog)
        /// from inside its modal loop.
        /// </summary>
        public static void OnDialog(Action<Form> handle)
        {
            handlers.Enqueue(handle);
        }

        static readonly Queue<Action<Form>> handlers = new Queue<Action<Form>>();
        static readonly HashSet<Form> handled = new HashSet<Form>();
        static string unexpected;
        static System.Windows.Forms.Timer dialogTimer;

        /// <summary>
        /// A dialog that no test expects is answered with its first button, and fails the test.
        /// </summary>
        static void WatchDialogs(object sender, EventArgs e)
        {
            Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is FormMain) && f.Visible && !handled.Contains(f));
            if (dialog == null) return;
            handled.Add(dialog);
            if (handlers.Count > 0)
            {
                handlers.Dequeue()(dialog);
                return;
            }
            unexpected = dialog.Text + ": " + MessageText(dialog);
            dialog.Controls.OfType<Button>().First().PerformClick();
        }

        public static string MessageText(Form messageBox)
        {
            FieldInfo text = messageBox.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return text == null ? "" : (string)text.GetValue(messageBox);
        }

        public static void Answer(Form dialog, DialogResult result)
        {
            Button button = dialog.Controls.OfType<Button>().FirstOrDefault(b => b.DialogResult == result);
            if (button != null) button.PerformClick(); else dialog.DialogResult = result;
        }

        /// <summary>
        /// Opens FormMain as Program does and waits for the first map or list.
        /// </summary>
        public static FormMain Start()
        {
            var form = new FormMain();
            form.Show();
            WaitFor(() => (Picture(form).original != null && !Loading(form)) || List(form, "listViewEarthQuake").Visible || List(form, "listViewTsunami").Visible, "start");
            return form;
        }

        public static MenuItem Item(Form form, params string[] path)
        {
            Menu menu = form.Menu;
            foreach (string text in path)
                menu = menu.MenuItems.Cast<MenuItem>().First(i => i.Text == text);
            return (MenuItem)menu;
        }

        public static PictureBoxWeb Picture(Form form)
        {
            return form.Controls.OfType<PictureBoxWeb>().Single();
        }

        public static ListView List(Form form, string name)
        {
            return (ListView)form.Controls[name];
        }

        /// <summary>
        /// Does what starts a map load and waits until the new map is shown; returns the request
        /// it made, or null when the map came from the cache.
        /// </summary>
        public static string Load(Form form, Action start)
        {
            PictureBoxWeb picture = Picture(form);
            Image before = picture.original;
            int count = Requests().Count;
            start();
            WaitFor(() => picture.original != before && !Loading(form), "map");
            List<string> requests = Requests();
            return requests.Count > count ? requests.Last() : null;
        }

        /// <summary>
        /// The active flag of FormMain's running loader, cleared after the progress bar hides.
        /// </summary>
        public static bool Loading(Form form)
        {
            object loader = form.GetType().GetField("loadImageThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            return loader != null && (bool)loader.GetType().GetField("active").GetValue(loader);
        }

        /// <summary>
        /// Waits until what the screen shows of the picture box equals what its OnPaint draws.
        /// </summary>
        public static void AssertShown(PictureBoxWeb picture)
        {
            using (var painted = new Bitmap(picture.Width, picture.Height))
            using (var screen = new Bitmap(picture.Width, picture.Height))
            using (Graphics g = Graphics.FromImage(screen))
            {
                picture.DrawToBitmap(painted, new Rectangle(Point.Empty, picture.Size));
                WaitFor(() =>
                {
                    g.CopyFromScreen(picture.PointToScreen(Point.Empty), Point.Empty, picture.Size);
                    for (int y = 0; y < picture.Height; y += 7)
                        for (int x = 0; x < picture.Width; x += 7)
                            if (painted.GetPixel(x, y) != screen.GetPixel(x, y)) return false;
                    return true;
                }, "the map as painted, on screen");
            }
        }

        public static List<string> Requests()
        {
            lock (Server.Requests) return new List<string>(Server.Requests);
        }
    }
}
