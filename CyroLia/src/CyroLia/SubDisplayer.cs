/*
 * Renders subtitle text into a layered overlay window (PerPixelAlphaForm) as centered, outlined
 * and shadowed lines. setText splits the text into at most two lines and renders each into a fixed
 * 2000×100 bitmap with drawText. It then scales both onto a bitmap the size of the overlay and
 * hands that bitmap to the form. resize() repeats only the scaling step, using the cached line
 * bitmaps. clear() shows a one-pixel image and sets clearText, which turns resize() into a no-op
 * and makes the next setText reapply the size saved by setSize.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using CyroLia.Properties;

namespace CyroLia
{
    public class SubDisplayer
    {
        #region Variables

        /// <summary>
        /// Setting either flag makes showWhenHidden do nothing; hide() sets this one.
        /// </summary>
        public bool tempHide;
        public bool permHide;

        internal string line1Text = "";
        internal string line2Text = "";

        /// <summary>
        /// line1Bitmap and line2Bitmap hold the last rendered line images so resize() can rescale
        /// them without redrawing the text; emptyBitmap is the one-pixel image shown when the text
        /// is cleared.
        /// </summary>
        Bitmap line1Bitmap = new Bitmap(2000, 100), line2Bitmap = new Bitmap(2000, 100), emptyBitmap = new Bitmap(1, 1);

        PerPixelAlphaForm alphaForm = new PerPixelAlphaForm();
        /// <summary>
        /// The last size passed to setSize; setText reapplies it when it leaves the cleared state.
        /// </summary>
        Size prevSize = new Size(100, 100);
        /// <summary>
        /// True while the overlay shows emptyBitmap instead of text; clear() and resize() do
        /// nothing in that state.
        /// </summary>
        bool clearText = true;

        #endregion

        #region Constructors

        public SubDisplayer() 
        {
            alphaForm.ShowInTaskbar = false;
        }

        #endregion

        #region Methods

        internal void showWhenHidden(int handle)
        {
            // Returns without showing while either hide flag is set, so the overlay stays hidden
            // until the caller clears the flag.
            if (tempHide || permHide)
                return;
            alphaForm.Show();
            alphaForm.ShowInactiveTopmost(handle, true);
        }

        internal void hide()
        {
            tempHide = true;
            alphaForm.Hide();
        }

        internal void setSize(Size size)
        {
            prevSize = size;
            alphaForm.Size = size;
        }

        internal void setLocation(Point location)
        {
            alphaForm.Location = location;
        }

        internal IntPtr getWindowHandle()
        {
            return alphaForm.Handle;
        }

        internal void clear()
        {
            // If the overlay is already cleared, the empty image is not sent again.
            if (clearText)
                return;

                clearText = true;
                alphaForm.SetBitmap(emptyBitmap);
        }

        internal void setText(string text)
        {
            // On leaving the cleared state, the last size given to setSize is restored before the
            // overlay's dimensions are read below.
            if (clearText)
                setSize(prevSize);

            clearText = false;

            if (text.Contains("\n"))
            {
                line1Text = text.Substring(0, text.IndexOf("\n"));
                line2Text = text.Substring(text.IndexOf("\n") + 1);
                line2Text = line2Text.Replace("\n", " ");
            }
            else
            {
                line1Text = text;
                line2Text = "";
            }

            Bitmap b = new Bitmap(alphaForm.Width, alphaForm.Height);
            Graphics g = Graphics.FromImage(b);
            g.Clear(Color.Transparent);

            g.InterpolationMode = InterpolationMode.HighQualityBicubic;

            if (line2Text.Length < 1)
            {
                line2Text = line1Text;
                line1Text = "";
            }

            drawText(line1Bitmap, line1Text, Settings.Default.SubtitleBorderThickness);
            g.DrawImage(line1Bitmap, 0, 0, alphaForm.Width, alphaForm.Width / 20);

            drawText(line2Bitmap, line2Text, Settings.Default.SubtitleBorderThickness);
            g.DrawImage(line2Bitmap, 0, alphaForm.Width / 30, alphaForm.Width, alphaForm.Width / 20);

            g.Dispose();
            alphaForm.SetBitmap(b);
            b.Dispose();
        }

        /// <summary>
        /// Draws text into bm as a glyph path. The shadow is drawn first at the shadow offset. The
        /// path is then moved back, and the border and fill are drawn over the shadow, centered
        /// horizontally. The font size is twice the configured size, and the font, colors, offsets
        /// and pen width come from Settings.Default.
        /// </summary>
        private void drawText(Bitmap bm, string text, int border)
        {
            if (text != null)
            {
                // Only one style survives, because each check that finds its tag overwrites fs:
                // italic beats underline, and underline beats bold. For example, "<b><i>x</i></b>"
                // renders "x" in italic only.
                FontStyle fs = FontStyle.Regular;
                string returnStr = checkBold(text);
                if (returnStr != null)
                {
                    text = returnStr;
                    fs = FontStyle.Bold;
                }
                returnStr = checkUnderline(text);
                if (returnStr != null)
                {
                    text = returnStr;
                    fs = FontStyle.Underline;
                }
                returnStr = checkItalic(text);
                if (returnStr != null)
                {
                    text = returnStr;
                    fs = FontStyle.Italic;
                }
                
                Graphics g = Graphics.FromImage(bm);
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.Clear(Color.Transparent);

                StringFormat stringFormat = new StringFormat();
                GraphicsPath path = new GraphicsPath();
                g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                path.AddString(text, Settings.Default.SubtitleFont.FontFamily, (int)fs,
                             Settings.Default.SubtitleFont.Size * 2,
                             new Point(Settings.Default.SubtitleShadowX, Settings.Default.SubtitleShadowY), stringFormat);

                int width = 0;
                // An empty string produces no path points, so width stays 0.
                if (path.PointCount > 0)
                    width = (int)path.GetBounds().Width;

                Matrix matrix = new Matrix();
                // Centers the path horizontally only: for the 2000-pixel bitmap and an
                // 800-pixel-wide path, middle is 600.
                int middle = (bm.Width - width) / 2;
                matrix.Translate(middle, 0);
                path.Transform(matrix);
                Pen shadowPen = new Pen(Settings.Default.SubtitleShadowColor, border) { LineJoin = LineJoin.Round };
                g.DrawPath(shadowPen, path);

                SolidBrush shadowBrush = new SolidBrush(Settings.Default.SubtitleShadowColor);

                g.FillPath(shadowBrush, path);
                
                Matrix matrix2 = new Matrix();
                // Undoing the shadow offset moves the path back, so the border and text are drawn
                // over the shadow and the shadow shows offset by (SubtitleShadowX,
                // SubtitleShadowY).
                matrix2.Translate(-Settings.Default.SubtitleShadowX, -Settings.Default.SubtitleShadowY);
                path.Transform(matrix2);

                Pen borderPen = new Pen(Settings.Default.SubtitleBorderColor, border);
                borderPen.LineJoin = LineJoin.Round;
                g.DrawPath(borderPen, path);

                SolidBrush textBrush = new SolidBrush(Settings.Default.SubtitleTextColor);

                g.FillPath(textBrush, path);
                path.Dispose();
                borderPen.Dispose();
                textBrush.Dispose();
                shadowPen.Dispose();
                shadowBrush.Dispose();
                matrix.Dispose();
                matrix2.Dispose();
                stringFormat.Dispose();
                g.Dispose();

            }
            else
            {
                bm.Dispose();
                bm = new Bitmap(1, 1);
            }
        }

        /// <summary>
        /// Removes the first "&lt;i&gt;", the first "&lt;/i&gt;" and the first "{y:i}" from the
        /// text, found case-insensitively through ToLower. It returns the stripped text, or null
        /// when none of them was present, which drawText reads as "not italic".
        /// </summary>
        private string checkItalic(string text)
        {
            bool found = false;
            int index = text.ToLower().IndexOf("<i>");
            if (index > -1)
            {
                text = text.Remove(index, 3);
                found = true;
            }

            index = text.ToLower().IndexOf("</i>");
            if (index > -1)
            {
                text = text.Remove(index, 4);
                found = true;
            }

            index = text.ToLower().IndexOf("{y:i}");
            if (index > -1)
            {
                text = text.Remove(index, 5);
                found = true;
            }

            if (found)
                return text;

            return null;
        }

        /// <summary>
        /// Works like checkItalic, but for "&lt;b&gt;", "&lt;/b&gt;" and "{y:b}".
        /// </summary>
        private string checkBold(string text)
        {
            bool found = false;
            int index = text.ToLower().IndexOf("<b>");
            if (index > -1)
            {
                text = text.Remove(index, 3);
                found = true;
            }

            index = text.ToLower().IndexOf("</b>");
            if (index > -1)
            {
                text = text.Remove(index, 4);
                found = true;
            }

            index = text.ToLower().IndexOf("{y:b}");
            if (index > -1)
            {
                text = text.Remove(index, 5);
                found = true;
            }

            if (found)
                return text;

            return null;
        }

        /// <summary>
        /// Follows the same pattern for underline, but IndexOf runs on the text as is, so only the
        /// lowercase "&lt;u&gt;", "&lt;/u&gt;" and "{y:u}" are stripped.
        /// </summary>
        private string checkUnderline(string text)
        {
            bool found = false;
            int index = text.IndexOf("<u>");
            if (index > -1)
            {
                text = text.Remove(index, 3);
                found = true;
            }

            index = text.IndexOf("</u>");
            if (index > -1)
            {
                text = text.Remove(index, 4);
                found = true;
            }

            index = text.IndexOf("{y:u}");
            if (index > -1)
            {
                text = text.Remove(index, 5);
                found = true;
            }

            if (found)
                return text;

            return null;
        }

        /// <summary>
        /// Rescales the cached line bitmaps to the current overlay size without rendering the text
        /// again.
        /// </summary>
        internal void resize()
        {
            if (clearText)
                return;

            Bitmap b = new Bitmap(alphaForm.Width, alphaForm.Height);
            Graphics g = Graphics.FromImage(b);
            g.Clear(Color.Transparent);

            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            
            if (line2Text.Length < 1)
            {
                line2Text = line1Text;
                line1Text = "";
            }

            if (line1Bitmap != null)
            {
                g.DrawImage(line1Bitmap, 0, 0, alphaForm.Width, alphaForm.Width / 20);
                g.DrawImage(line2Bitmap, 0, alphaForm.Width / 30, alphaForm.Width, alphaForm.Width / 20);
            }

            g.Dispose();
            alphaForm.SetBitmap(b);
            b.Dispose();
        }

        internal void close()
        {
            alphaForm.Close();
        }

        internal void show(int ownerHandle, bool topMost)
        {
            // Unlike showWhenHidden, this does not check tempHide or permHide.
            alphaForm.ShowInactiveTopmost(ownerHandle,topMost);
        }

        #endregion
    }
}
