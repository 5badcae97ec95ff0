/*
 * A PictureBox subclass that paints a chosen source window of a held image, scaled by a factor and
 * centred in the control. SetImage swaps the image. ScaleImage sets the factor through GetScale,
 * recomputes the source window and destination size, then repaints. The Move methods shift that
 * window. ScaleImage must follow SetImage, because every scale path reads the image's size. Until
 * it runs, the destination size is zero.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Velsavex.WindowsMobile.WM6DeAmedas
{
    public class PictureBoxWeb : PictureBox
    {
        private int destWidth;
        private int destHeight;
        private string fileName;
        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public void SetImage(string fName, Image img)
        {
            // The previous image is disposed, so the control owns every image it is given. The
            // window and scale are left as they were until ScaleImage is called.
            if (original != null) original.Dispose();
            original = img;
            FileName = fName;
        }

        int sx = 0;
        int sy = 0;
        int sWidth = 0;
        int sHeight = 0;

        float s = 1;

        public Image original = null;

        public PictureBoxWeb()
        {
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            if (original == null) return;

            // The destination is centred. When it is larger than the control, its origin goes
            // negative and the edges are clipped.
            Rectangle rcDest = new Rectangle((Width - destWidth) / 2, (Height - destHeight) / 2, destWidth, destHeight);

            pe.Graphics.DrawImage(original, rcDest, sx, sy, sWidth, sHeight, GraphicsUnit.Pixel, new ImageAttributes());
            base.OnPaint(pe);
        }

        public enum EnumScale { 内接, 外接, p150, p200, p400, SCALE_100, SCALE_50, SCALE_25, SCALE_12, None };

        public void ScaleImage(EnumScale eScale)
        {
            s = GetScale(eScale);

            // The three zoom percentages keep the centre of the current window. Every other choice
            // resets the window to the whole image.
            if (eScale == EnumScale.p150 || eScale == EnumScale.p200 || eScale == EnumScale.p400) CalcSource(); else CalcSourceInOut();
            CalcDestination();

            Invalidate();
        }

        private void CalcSourceInOut()
        {
            sx = sy = 0;
            sWidth = original.Width;
            sHeight = original.Height;
        }

        private void CalcSource()
        {
            int xc = sx + sWidth / 2;
            int yc = sy + sHeight / 2;

            // The window size comes from the whole image divided by s, so a repeated zoom does not
            // compound. For example, with a 200x100 image showing fully and s=2, the centre is
            // (100,50), which gives the window 50,25,100,50.
            int x = (int)(xc - original.Width / s / 2);
            int y = (int)(yc - original.Height / s / 2);
            int w = (int)(original.Width / s);
            int h = (int)(original.Height / s);

            sx = x;
            sy = y;
            sWidth = w;
            sHeight = h;
        }

        private void CalcDestination()
        {
            // The source window magnified by s; for the fit and fixed percentages the window is
            // the whole image. OnPaint centres it, so it may be larger than the control and start
            // at negative coordinates.
            destWidth = (int)(sWidth * s);
            destHeight = (int)(sHeight * s);
        }

        public float GetScale(EnumScale eScale)
        {
            // Any value not listed in the switch leaves the scale at 0.
            float scale = 0;
            switch (eScale)
            {
                case EnumScale.内接: scale = Math.Min(Width / (float)original.Width, Height / (float)original.Height); break;
                case EnumScale.外接: scale = Math.Max(Width / (float)original.Width, Height / (float)original.Height); break;
                case EnumScale.p150: scale = 1.5f; break;
                case EnumScale.p200: scale = 2.00f; break;
                case EnumScale.p400: scale = 4.00f; break;
                case EnumScale.SCALE_100: scale = 1.00f; break;
                case EnumScale.SCALE_50: scale = 0.50f; break;
                case EnumScale.SCALE_25: scale = 0.25f; break;
                case EnumScale.SCALE_12: scale = 0.125f; break;
                case EnumScale.None: scale = 1.00f; break;
            }
            return scale;
        }

        /// <summary>
        /// A 20-pixel screen step becomes 20/s source pixels, truncated. At s=4 that is 5 pixels,
        /// and above s=20 it is 0.
        /// </summary>
        public void MoveRight() { sx += (int)(20 / s); Invalidate(); }
        public void MoveLeft() { sx -= (int)(20 / s); Invalidate(); }
        public void MoveUp() { sy -= (int)(20 / s); Invalidate(); }
        public void MoveDown() { sy += (int)(20 / s); Invalidate(); }
        /// <summary>
        /// The offsets are subtracted, so the image follows a drag in the same direction.
        /// </summary>
        public void Move(int x, int y) { sx -= (int)(x / s); sy -= (int)(y / s); Invalidate(); }
    }
}
