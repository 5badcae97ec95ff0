using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Velsavex.WindowsMobile.WM6DeAmedas.Tests
{
    /// <summary>
    /// Runs every test body on one long-lived UI thread,
    /// and drives the program's own forms the way a user does.
    /// </summary>
    static class Ui
    {
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        public static readonly string AppDirectory = ConfigFile.GetCurrentDirectory();

        static Ui()
        {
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
                try { body(); }
                catch (Exception e) { error = e; }
                finally
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
                    File.Delete(Path.Combine(AppDirectory, "config.xml"));
                    if (Directory.Exists(Path.Combine(AppDirectory, "jp"))) Directory.Delete(Path.Combine(AppDirectory, "jp"), true);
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
            var known = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !known.Contains(f) && f.Visible);
                if (dialog == null) return;
                timer.Stop();
                handle(dialog);
            };
            timer.Start();
        }

        public static string MessageText(Form messageBox)
        {
            return (string)messageBox.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(messageBox);
        }

        public static void Answer(Form dialog, DialogResult result)
        {
            dialog.Controls.OfType<Button>().First(b => b.DialogResult == result).PerformClick();
        }
    }
}
