/*
 * Checks how the map view reacts to input and how each time list builds its menu. Protected input
 * handlers on the form and the picture are invoked through reflection, and private fields of
 * PictureBoxWeb are read the same way to check zoom and pan. The theory builds every time-list
 * type twice into a fresh menu. It then checks the entry count, which entry is checked, and the
 * shape of its time command.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Velsavex.WindowsMobile.WM6DeAmedas.Tests
{
    public class ViewTests
    {
        /// <summary>
        /// Invokes a protected Control handler such as OnKeyDown, so tests can feed key and mouse
        /// events without real input.
        /// </summary>
        static object Call(Control control, string method, EventArgs e)
        {
            return typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        /// <summary>
        /// Reads a private instance field of PictureBoxWeb by name, so renaming one of those fields
        /// makes the calls below fail.
        /// </summary>
        static T Field<T>(PictureBoxWeb picture, string name)
        {
            return (T)typeof(PictureBoxWeb).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(picture);
        }

        [Fact]
        public void EnterAndDoubleClickCycleTheZoomAndArrowsAndDragPan()
        {
            Ui.Run(() =>
            {
                FormMain form = Ui.Start();
                PictureBoxWeb picture = Ui.Picture(form);
                Ui.AssertShown(picture);
                // The fit scale is the larger zoom at which the whole 640×480 map still fits both
                // sides of the box; a 320×320 box, for example, gives min(0.5, 0.667) = 0.5.
                float fit = Math.Min(picture.Width / 640f, picture.Height / 480f);
                // The zoom cycle goes half, quarter, eighth, fit, then back to full size.
                float[] scales = { 0.5f, 0.25f, 0.125f, fit, 1f };
                for (int i = 0; i < scales.Length; i++)
                {
                    // Enter and double-click take turns.
                    if (i % 2 == 0) Call(form, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                    else Call(picture, "OnDoubleClick", EventArgs.Empty);
                    Assert.Equal(scales[i], Field<float>(picture, "s"));
                    Ui.AssertShown(picture);
                }

                // Each arrow key pans by 20 pixels, so Right then Down moves sx and sy from 0 to
                // 20.
                Call(form, "OnKeyDown", new KeyEventArgs(Keys.Right));
                Call(form, "OnKeyDown", new KeyEventArgs(Keys.Down));
                Assert.Equal(new[] { 20, 20 }, new[] { Field<int>(picture, "sx"), Field<int>(picture, "sy") });
                Ui.AssertShown(picture);

                // A 20-pixel drag to the right eases out over the timer's ticks: 5, 3, 3, 2, 1, 1, 1, 1.
                Call(picture, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 100, 100, 0));
                Call(picture, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 120, 100, 0));
                // The ticks add up to 5+3+3+2+1+1+1+1 = 17, so sx eases from 20 down to 3 and the
                // wait ends once the last tick has landed.
                Ui.WaitFor(() => Field<int>(picture, "sx") == 3, "drag");
                Ui.AssertShown(picture);

                // A fixed zoom magnifies by its own factor: at 200% half the map fills the map's size.
                picture.ScaleImage(PictureBoxWeb.EnumScale.p200);
                // The source width is 640/2 = 320, drawn into a destination 640 wide.
                Assert.Equal(new[] { 320, 640 }, new[] { Field<int>(picture, "sWidth"), Field<int>(picture, "destWidth") });
                Ui.AssertShown(picture);
            });
        }

        [Fact]
        public void MapMenuCopiesTheShownMap()
        {
            Ui.Run(() =>
            {
                FormMain form = Ui.Start();
                ContextMenu menu = Ui.Picture(form).ContextMenu;
                Assert.Equal(new[] { "Copy", "場所を指定して保存" }, menu.MenuItems.Cast<MenuItem>().Select(m => m.Text));
                // Clearing first keeps an earlier copy from satisfying the size check.
                Clipboard.Clear();
                menu.MenuItems[0].PerformClick();
                Assert.Equal(new Size(640, 480), ClipboardImage().Size);
            });
        }

        /// <summary>
        /// Mono's X11 clipboard keeps a copied image on the owner's side, where Clipboard.GetImage
        /// does not reach it.
        /// </summary>
        static Image ClipboardImage()
        {
            // Reaches into Mono's X11 backend type by name, which only exists when that backend is
            // in use.
            Type x11 = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUIX11");
            object data = x11.GetField("Clipboard", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            return (Image)data.GetType().GetField("image_source", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(data);
        }

        /// <summary>
        /// Each row gives a time-list type, its expected entry count, the index of its default
        /// entry and a pattern for that entry's time command.
        /// </summary>
        [Theory]
        [InlineData(typeof(TimeListNormal), 12, 0, @"^\d{10}00-00$")]
        [InlineData(typeof(TimeListPrec), 30, 6, @"^\d{10}00-00$")]
        [InlineData(typeof(TimeListNowCast), 18, 6, @"^\d{11}0-00$")]
        [InlineData(typeof(TimeListUv), 13, 6, @"^\d{8}(06|18)00-06$")]
        [InlineData(typeof(TimeListUvFineForecast), 13, 6, @"^\d{8}0600-(06|19)$")]
        [InlineData(typeof(TimeListUvAnalysis), 9, 4, @"^\d{8}1800-06$")]
        [InlineData(typeof(TimeListKosa), 7, 0, @"^\d{8}0000-00$")]
        [InlineData(typeof(TimeListKosaYosoku), 11, 0, @"^\d{8}(03|09|15|21)00-00$")]
        [InlineData(typeof(TimeListObserve), 7, 0, @"^\d{6}(00|03|06|09|12|15|18|21)$")]
        [InlineData(typeof(TimeListObserve24), 4, 0, @"^\d{6}(09|21)$")]
        [InlineData(typeof(TimeListObserveAsia), 4, 0, @"^\d{6}(03|09|15|21)$")]
        public void EachTimeListChecksAndSendsItsDefaultEntry(Type type, int count, int index, string command)
        {
            var list = (ListMenuItemTime)Activator.CreateInstance(type);
            var menu = new MenuItem();
            // Running Update and SetTimeMenu twice on the same menu checks that the second build
            // does not double the entries.
            for (int i = 0; i < 2; i++)
            {
                // A rebuild replaces the entries instead of adding to them.
                list.Update();
                list.SetTimeMenu(menu, (s, e) => { });
            }
            Assert.Equal(count, menu.MenuItems.Count);
            // Exactly one entry is checked, and it is the default index.
            Assert.Equal(new[] { index }, Enumerable.Range(0, count).Where(i => menu.MenuItems[i].Checked));
            // The default command comes from the checked entry itself, so the menu and the initial
            // request agree.
            Assert.Equal(((MenuItemTime)menu.MenuItems[index]).TimeCommand, list.GetDefaultTimeCommand());
            Assert.Matches(command, list.GetDefaultTimeCommand());
        }
    }
}
