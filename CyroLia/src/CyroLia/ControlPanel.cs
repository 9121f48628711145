/*
 * Draws a skinned media control bar and turns mouse input on it into player events. Every skin
 * rectangle goes through leftRect, rightRect or stretchRect, measured against backRect, and both
 * OnPaint and the hit tests use that mapping, so each item is drawn and clicked at the same offset
 * from the panel's edges. A mouse down starts a seek or volume drag, or moves the button under the
 * pointer to a pressed state. A mouse up ends any drag and raises the event of each pressed
 * button, while moves with no button held only refresh hover states and the cursor. The owner
 * feeds state back through setProgress, volumeChange, setFullscreen and the internal state fields.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyroLia
{
    /// <summary>
    /// The skinned bottom panel: transport buttons, seek and volume bars, the track title and the
    /// two times. Skin rectangles are in the skin's coordinates and are mapped relative to the
    /// background rectangle.
    /// </summary>
    public class ControlPanel : UserControl
    {
        /// <summary>
        /// The numeric order matters: drawButton uses the value times two as an index into its
        /// image and rectangle pairs, and press treats every value from ACTIVE up as an activated
        /// state.
        /// </summary>
        internal enum ButtonState
        {
            STANDARD = 0,
            HOVER = 1,
            PRESSED = 2,
            ACTIVE = 3,
            ACTIVEHOVER = 4,
            ACTIVEPRESSED = 5
        }

        /// <summary>
        /// Each event is checked for null before it is raised, so a missing subscriber is skipped.
        /// OnMouseUp raises the button events, seekTo raises SeekChange, and volumeChange raises
        /// VolumeChange.
        /// </summary>
        public delegate void OpenEventDelegate(object sender, EventArgs e);
        public event OpenEventDelegate OpenEvent;
        public delegate void SeekChangeDelegate(object sender, double position);
        public event SeekChangeDelegate SeekChange;
        public delegate void VolumeChangeDelegate(object sender, int volume);
        public event VolumeChangeDelegate VolumeChange;
        public delegate void ShowPlaylistDelegate(object sender, EventArgs e);
        public event ShowPlaylistDelegate ShowPlaylist;
        public delegate void HidePlaylistDelegate(object sender, EventArgs e);
        public event HidePlaylistDelegate HidePlaylist;
        public delegate void PlayEventDelegate(object sender, EventArgs e);
        public event PlayEventDelegate PlayEvent;
        public delegate void PauseEventDelegate(object sender, EventArgs e);
        public event PauseEventDelegate PauseEvent;
        public delegate void StopEventDelegate(object sender, EventArgs e);
        public event StopEventDelegate StopEvent;
        public delegate void SkipForwardDelegate(object sender, EventArgs e);
        public event SkipForwardDelegate SkipForward;
        public delegate void SkipBackwardDelegate(object sender, EventArgs e);
        public event SkipBackwardDelegate SkipBackward;
        public delegate void ShowInfoEventDelegate(object sender, EventArgs e);
        public event ShowInfoEventDelegate ShowInfoEvent;
        public delegate void HideInfoEventDelegate(object sender, EventArgs e);
        public event HideInfoEventDelegate HideInfoEvent;
        public delegate void ShowSettingsEventDelegate(object sender, EventArgs e);
        public event ShowSettingsEventDelegate ShowSettingsEvent;
        public delegate void fastForwardDelegate(object sender, EventArgs e);
        public event fastForwardDelegate fastForward;
        public delegate void rewindDelegate(object sender, EventArgs e);
        public event rewindDelegate rewind;

        /// <summary>
        /// Skin images come in sets: the plain image, H for hover and P for pressed, plus A, AH and
        /// AP for the activated look. OnPaint passes each set to drawButton in exactly that order.
        /// </summary>
        internal Image deco1Image = new Bitmap(1, 1);
        internal Image deco2Image = new Bitmap(1, 1);
        internal Image dragImage = new Bitmap(1, 1);
        internal Image ejectHImage = new Bitmap(1, 1);
        internal Image ejectImage = new Bitmap(1, 1);
        internal Image ejectPImage = new Bitmap(1, 1);
        internal Image fastforwardHImage = new Bitmap(1, 1);
        internal Image fastforwardImage = new Bitmap(1, 1);
        internal Image fastforwardPImage = new Bitmap(1, 1);
        internal Image infoAHImage = new Bitmap(1, 1);
        internal Image infoAImage = new Bitmap(1, 1);
        internal Image infoAPImage = new Bitmap(1, 1);
        internal Image infoHImage = new Bitmap(1, 1);
        internal Image infoImage = new Bitmap(1, 1);
        internal Image infoPImage = new Bitmap(1, 1);
        internal Image muteIconImage = new Bitmap(1, 1);
        internal Image playAHImage = new Bitmap(1, 1);
        internal Image playAImage = new Bitmap(1, 1);
        internal Image playAPImage = new Bitmap(1, 1);
        internal Image playHImage = new Bitmap(1, 1);
        internal Image playImage = new Bitmap(1, 1);
        internal Image playPImage = new Bitmap(1, 1);
        internal Image playlistAHImage = new Bitmap(1, 1);
        internal Image playlistAImage = new Bitmap(1, 1);
        internal Image playlistAPImage = new Bitmap(1, 1);
        internal Image playlistHImage = new Bitmap(1, 1);
        internal Image playlistImage = new Bitmap(1, 1);
        internal Image playlistPImage = new Bitmap(1, 1);
        internal Image rewindHImage = new Bitmap(1, 1);
        internal Image rewindImage = new Bitmap(1, 1);
        internal Image rewindPImage = new Bitmap(1, 1);
        internal Image sSplitterImage = new Bitmap(1, 1);
        internal Image screenBackImage = new Bitmap(1, 1);
        internal Image screenBackLeft = new Bitmap(1, 1);
        internal Image screenBackMiddle = new Bitmap(1, 1);
        internal Image screenBackRight = new Bitmap(1, 1);
        internal Image seekBack = new Bitmap(1, 1);
        internal Image seekHandle = new Bitmap(1, 1);
        internal Image seekLBack = new Bitmap(1, 1);
        internal Image seekRBack = new Bitmap(1, 1);
        internal Image seekleftprog = new Bitmap(1, 1);
        internal Image seekprogress = new Bitmap(1, 1);
        internal Image settingsAHImage = new Bitmap(1, 1);
        internal Image settingsAImage = new Bitmap(1, 1);
        internal Image settingsAPImage = new Bitmap(1, 1);
        internal Image settingsHImage = new Bitmap(1, 1);
        internal Image settingsImage = new Bitmap(1, 1);
        internal Image settingsPImage = new Bitmap(1, 1);
        internal Image skipBHImage = new Bitmap(1, 1);
        internal Image skipBImage = new Bitmap(1, 1);
        internal Image skipBPImage = new Bitmap(1, 1);
        internal Image skipFHImage = new Bitmap(1, 1);
        internal Image skipFImage = new Bitmap(1, 1);
        internal Image skipFPImage = new Bitmap(1, 1);
        internal Image stopHImage = new Bitmap(1, 1);
        internal Image stopImage = new Bitmap(1, 1);
        internal Image stopPImage = new Bitmap(1, 1);
        internal Image volback = new Bitmap(1, 1);
        internal Image volbback = new Bitmap(1, 1);
        internal Image volhandle = new Bitmap(1, 1);
        internal Image volleftprog = new Bitmap(1, 1);
        internal Image volprogress = new Bitmap(1, 1);
        internal Image voltback = new Bitmap(1, 1);
        internal Image volumeImage = new Bitmap(1, 1);

        /// <summary>
        /// Rectangles in the skin's coordinates, one for each image above. They are never used raw:
        /// every use maps them through leftRect, rightRect or stretchRect first.
        /// </summary>
        internal Rectangle deco1Rect;
        internal Rectangle deco2Rect;
        internal Rectangle dragRect;
        internal Rectangle ejectHRect;
        internal Rectangle ejectPRect;
        internal Rectangle ejectRect;
        internal Rectangle fastforwardHRect;
        internal Rectangle fastforwardPRect;
        internal Rectangle fastforwardRect;
        internal Rectangle infoAHRect;
        internal Rectangle infoAPRect;
        internal Rectangle infoARect;
        internal Rectangle infoHRect;
        internal Rectangle infoPRect;
        internal Rectangle infoRect;
        internal Rectangle muteIconRect;
        internal Rectangle playAHRect;
        internal Rectangle playAPRect;
        internal Rectangle playARect;
        internal Rectangle playHRect;
        internal Rectangle playPRect;
        internal Rectangle playRect;
        internal Rectangle playlistAHRect;
        internal Rectangle playlistAPRect;
        internal Rectangle playlistARect;
        internal Rectangle playlistHRect;
        internal Rectangle playlistPRect;
        internal Rectangle playlistRect;
        internal Rectangle rewindHRect;
        internal Rectangle rewindPRect;
        internal Rectangle rewindRect;
        internal Rectangle sSplitterRect;
        internal Rectangle screenBackRect;
        internal Rectangle seekBackRect;
        internal Rectangle seekHandleRect;
        internal Rectangle seekprogressRect;
        internal Rectangle settingsAHRect;
        internal Rectangle settingsAPRect;
        internal Rectangle settingsARect;
        internal Rectangle settingsHRect;
        internal Rectangle settingsPRect;
        internal Rectangle settingsRect;
        internal Rectangle skipBHRect;
        internal Rectangle skipBPRect;
        internal Rectangle skipBRect;
        internal Rectangle skipFHRect;
        internal Rectangle skipFPRect;
        internal Rectangle skipFRect;
        internal Rectangle stopHRect;
        internal Rectangle stopPRect;
        internal Rectangle stopRect;
        internal Rectangle timePRect;
        internal Rectangle timeRRect;
        internal Rectangle titleRect;
        internal Rectangle volBackRect;
        internal Rectangle volumeHandleRect;
        internal Rectangle volumeProgressRect;
        internal Rectangle volumeRect;

        /// <summary>
        /// The three texts are drawn with ledBrush through drawText, which under Mono rebuilds each
        /// font from its name, size, style and unit.
        /// </summary>
        internal Font timePFont = new Font("Arial", 11, FontStyle.Bold, GraphicsUnit.Pixel);
        internal Font timeRFont = new Font("Arial", 11, FontStyle.Bold, GraphicsUnit.Pixel);
        internal Font titleFont = new Font("Arial", 11, FontStyle.Bold, GraphicsUnit.Pixel);

        internal string titleText = "";
        internal string timePText = "";
        internal string timeRText = "";
        /// <summary>
        /// These states are internal so the owner can set ACTIVE or STANDARD after an event. The
        /// transport buttons further down are private and only ever pass through STANDARD, HOVER
        /// and PRESSED.
        /// </summary>
        internal ButtonState playlistState = ButtonState.STANDARD;
        internal ButtonState ejectState = ButtonState.STANDARD;
        // ACTIVE means playing: the button then shows the pause image (playAImage).
        internal ButtonState playState = ButtonState.STANDARD;
        internal ButtonState infoState = ButtonState.STANDARD;
        internal ButtonState settingsState = ButtonState.STANDARD;
        ButtonState skipBState = ButtonState.STANDARD;
        ButtonState rewindState = ButtonState.STANDARD;
        ButtonState stopState = ButtonState.STANDARD;
        ButtonState fastforwardState = ButtonState.STANDARD;
        ButtonState skipFState = ButtonState.STANDARD;

        // Volume 0..100 and the played fraction 0..1 that the bars show.
        internal int volume = 100;
        /// <summary>
        /// The level that a click on the mute icon restores. It is saved only when the speaker
        /// mutes, so muting by dragging the bar to 0 leaves the earlier value here.
        /// </summary>
        int muteVolume = 100;
        internal double progress;
        /// <summary>
        /// True from a mouse down on the seek bar until the next mouse up. While it is set, every
        /// move calls seekTo and setProgress ignores the player's updates.
        /// </summary>
        bool seeking;
        bool volumeDragging;
        /// <summary>
        /// Set by setFullscreen. It turns off the resize strip in inResizeStrip.
        /// </summary>
        bool fullscreen;

        Image backImage = new Bitmap(1, 1);
        Rectangle backRect;
        /// <summary>
        /// One brush for the title and both times.
        /// </summary>
        Brush ledBrush = new SolidBrush(Color.FromArgb(120, 230, 170));

        public ControlPanel()
        {
            // All drawing happens in OnPaint into a back buffer, so the many DrawImage calls in
            // one paint do not flicker.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // Right-anchored items move with the width, so a resize repaints the whole panel.
            this.Resize += delegate { Invalidate(); };
        }

        /// <summary>
        /// backRect is the origin for every mapping, so a new background moves every item. The
        /// repaint at the end shows the new layout.
        /// </summary>
        internal void setBackground(Bitmap image, Rectangle rect)
        {
            backImage = image;
            backRect = rect;
            Invalidate();
        }

        /// <summary>
        /// In fullscreen the form hides and shows the panel as the mouse rests and moves; leaving
        /// fullscreen always shows it again. The resize strip is off while fullscreen.
        /// </summary>
        internal void setFullscreen(bool full)
        {
            fullscreen = full;
            if (!full)
                Visible = true;
        }

        /// <summary>
        /// Shows the played fraction (0..1) on the seek bar. Ignored while the user drags the
        /// handle, and a NaN from an unknown length shows as 0.
        /// </summary>
        internal void setProgress(double progress)
        {
            if (seeking)
                return;
            // Clamped into 0..1, so 1.2 shows as a full bar and -0.3 as empty.
            this.progress = double.IsNaN(progress) ? 0 : Math.Max(0, Math.Min(1, progress));
            Invalidate();
        }

        /// <summary>
        /// Changes the volume by change (-100 mutes), keeps it in 0..100 and raises VolumeChange
        /// with the new volume.
        /// </summary>
        internal void volumeChange(int change)
        {
            // Clamping makes -100 always land on 0. For example, volume 40 with change 30 gives
            // 70, and 90 with change 30 stops at 100.
            volume = Math.Max(0, Math.Min(100, volume + change));
            Invalidate();
            if (VolumeChange != null)
                VolumeChange(this, volume);
        }

        // Skin rectangles are in the skin's coordinates. Left-anchored items keep their distance
        // from backRect's left edge, right-anchored items from its right edge, and stretched items
        // (screen, seek bar, title) grow with the panel's width.
        internal Rectangle leftRect(Rectangle r)
        {
            // Example: with backRect at (10, 400), a skin rectangle at (50, 420) lands at (40, 20)
            // in the panel.
            return new Rectangle(r.X - backRect.X, r.Y - backRect.Y, r.Width, r.Height);
        }

        internal Rectangle rightRect(Rectangle r)
        {
            // Keeps the item's distance from the right edge. With backRect at x 0 and 800 wide, a
            // panel 1000 wide, and r.X 700, the item lands at x 900, 100 px from the right as in
            // the skin.
            return new Rectangle(Width - (backRect.X + backRect.Width) + r.X, r.Y - backRect.Y, r.Width, r.Height);
        }

        internal Rectangle stretchRect(Rectangle r)
        {
            // Same origin as leftRect, with the width grown by the panel's extra width. A 300 px
            // skin item on an 800 px background becomes 500 px in a 1000 px panel.
            return new Rectangle(r.X - backRect.X, r.Y - backRect.Y, r.Width + Width - backRect.Width, r.Height);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            // The background image is stretched over the whole panel rather than mapped like the
            // items.
            g.DrawImage(backImage, 0, 0, Width + 1, Height);
            g.DrawImage(deco1Image, leftRect(deco1Rect));
            g.DrawImage(deco2Image, rightRect(deco2Rect));

            // The screen, the seek bar and the volume bar are drawn as a 20 px left cap, a
            // stretched middle and a 20 px right cap.
            drawBar(g, stretchRect(screenBackRect), screenBackLeft, screenBackMiddle, screenBackRight);
            g.DrawImage(sSplitterImage, rightRect(sSplitterRect));
            // One StringFormat serves all three texts. The title is drawn before Alignment becomes
            // Far, so the title stays left-aligned and both times align right.
            StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
            sf.Trimming = StringTrimming.EllipsisCharacter;
            drawText(g, titleText, titleFont, stretchRect(titleRect), sf);
            sf.Alignment = StringAlignment.Far;
            drawText(g, timePText, timePFont, rightRect(timePRect), sf);
            drawText(g, timeRText, timeRFont, rightRect(timeRRect), sf);

            Rectangle seek = stretchRect(seekBackRect);
            drawBar(g, seek, seekLBack, seekBack, seekRBack);
            drawProgress(g, stretchRect(seekprogressRect), seekleftprog, seekprogress, progress);
            Rectangle handle = leftRect(seekHandleRect);
            // Only the handle's size and vertical place come from the skin. Its x slides along the
            // bar: with a 200 px bar, a 10 px handle and progress 0.5, it sits 95 px from the
            // bar's left end.
            g.DrawImage(seekHandle, seek.X + (int)((seek.Width - handle.Width) * progress), handle.Y, handle.Width, handle.Height);

            // The transport buttons and eject keep their distance from the left edge. Settings,
            // info and playlist are mapped with rightRect so they follow the right edge.
            drawButton(g, skipBState, leftRect, skipBImage, skipBRect, skipBHImage, skipBHRect, skipBPImage, skipBPRect);
            drawButton(g, rewindState, leftRect, rewindImage, rewindRect, rewindHImage, rewindHRect, rewindPImage, rewindPRect);
            drawButton(g, playState, leftRect, playImage, playRect, playHImage, playHRect, playPImage, playPRect, playAImage, playARect, playAHImage, playAHRect, playAPImage, playAPRect);
            drawButton(g, stopState, leftRect, stopImage, stopRect, stopHImage, stopHRect, stopPImage, stopPRect);
            drawButton(g, fastforwardState, leftRect, fastforwardImage, fastforwardRect, fastforwardHImage, fastforwardHRect, fastforwardPImage, fastforwardPRect);
            drawButton(g, skipFState, leftRect, skipFImage, skipFRect, skipFHImage, skipFHRect, skipFPImage, skipFPRect);
            drawButton(g, ejectState, leftRect, ejectImage, ejectRect, ejectHImage, ejectHRect, ejectPImage, ejectPRect);
            drawButton(g, settingsState, rightRect, settingsImage, settingsRect, settingsHImage, settingsHRect, settingsPImage, settingsPRect, settingsAImage, settingsARect, settingsAHImage, settingsAHRect, settingsAPImage, settingsAPRect);
            drawButton(g, infoState, rightRect, infoImage, infoRect, infoHImage, infoHRect, infoPImage, infoPRect, infoAImage, infoARect, infoAHImage, infoAHRect, infoAPImage, infoAPRect);
            drawButton(g, playlistState, rightRect, playlistImage, playlistRect, playlistHImage, playlistHRect, playlistPImage, playlistPRect, playlistAImage, playlistARect, playlistAHImage, playlistAHRect, playlistAPImage, playlistAPRect);

            // The same choice between the mute icon and the speaker rectangle decides the click
            // area in OnMouseDown.
            if (volume == 0)
                g.DrawImage(muteIconImage, rightRect(muteIconRect));
            else
                g.DrawImage(volumeImage, rightRect(volumeRect));
            Rectangle vol = rightRect(volBackRect);
            drawBar(g, vol, voltback, volback, volbback);
            drawProgress(g, rightRect(volumeProgressRect), volleftprog, volprogress, volume / 100.0);
            handle = rightRect(volumeHandleRect);
            // Integer arithmetic: with a 80 px bar, a 10 px handle and volume 50, the offset is 70
            // * 50 / 100 = 35.
            g.DrawImage(volhandle, vol.X + (vol.Width - handle.Width) * volume / 100, handle.Y, handle.Width, handle.Height);
            g.DrawImage(dragImage, rightRect(dragRect));
        }

        /// <summary>
        /// libgdiplus draws the fonts of a PrivateFontCollection as empty boxes, so under Mono the
        /// LED font is drawn by its family name, which fontconfig finds (the skin's screenfont.ttf
        /// is an installed font).
        /// </summary>
        void drawText(Graphics g, string text, Font font, Rectangle r, StringFormat sf)
        {
            if (Type.GetType("Mono.Runtime") == null)
                g.DrawString(text, font, ledBrush, r, sf);
            else
                using (Font f = new Font(font.Name, font.Size, font.Style, font.Unit))
                    g.DrawString(text, f, ledBrush, r, sf);
        }

        void drawBar(Graphics g, Rectangle r, Image leftCap, Image middle, Image rightCap)
        {
            // The caps keep a fixed 20 px width whatever the height, and only the middle
            // stretches, to the bar's width minus 40.
            g.DrawImage(leftCap, r.X, r.Y, 20, r.Height);
            g.DrawImage(middle, r.X + 20, r.Y, r.Width - 40, r.Height);
            g.DrawImage(rightCap, r.Right - 20, r.Y, 20, r.Height);
        }

        /// <summary>
        /// Fills the first part of r: the 5 px cap, then the stretched rest.
        /// </summary>
        void drawProgress(Graphics g, Rectangle r, Image cap, Image fill, double part)
        {
            // Truncates: at width 200 and part 0.5, w is 100, giving a 5 px cap and a 95 px fill.
            // At part 0.01, w is 2, so only a 2 px slice of the cap is drawn.
            int w = (int)(r.Width * part);
            if (w <= 0)
                return;
            g.DrawImage(cap, r.X, r.Y, Math.Min(5, w), r.Height);
            if (w > 5)
                g.DrawImage(fill, r.X + 5, r.Y, w - 5, r.Height);
        }

        /// <summary>
        /// Draws the image and rectangle of the button's state: standard, hover, pressed, then the
        /// activated three. Buttons without activated images pass only the first three pairs.
        /// </summary>
        void drawButton(Graphics g, ButtonState state, Func<Rectangle, Rectangle> map, params object[] skin)
        {
            // Example: the play button passes 12 objects, so the highest pair index is 5.
            // ACTIVEHOVER (4) picks objects 8 and 9, playAHImage and playAHRect. A six-object
            // button given ACTIVE (3) is clamped to pair 2, its pressed image.
            int i = Math.Min((int)state, skin.Length / 2 - 1) * 2;
            g.DrawImage((Image)skin[i], map((Rectangle)skin[i + 1]));
        }

        bool inResizeStrip(Point p)
        {
            // The bottom 4 px of the panel and the drag grip both count, and neither counts in
            // fullscreen.
            return !fullscreen && (p.Y >= Height - 4 || rightRect(dragRect).Contains(p));
        }

        bool inSeekBar(Point p)
        {
            Rectangle seek = stretchRect(seekBackRect);
            Rectangle handle = leftRect(seekHandleRect);
            // Horizontally only the bar counts. Vertically the area spans both the bar and the
            // handle, so a handle taller than the bar can be grabbed above or below the bar.
            return p.X >= seek.X && p.X <= seek.Right && p.Y >= Math.Min(seek.Y, handle.Y) && p.Y < Math.Max(seek.Bottom, handle.Bottom);
        }

        bool inVolumeBar(Point p)
        {
            Rectangle vol = rightRect(volBackRect);
            Rectangle handle = rightRect(volumeHandleRect);
            // Same test as inSeekBar, but for the right-anchored volume bar and handle.
            return p.X >= vol.X && p.X <= vol.Right && p.Y >= Math.Min(vol.Y, handle.Y) && p.Y < Math.Max(vol.Bottom, handle.Bottom);
        }

        /// <summary>
        /// The seek fraction is the mouse's place along the seek bar, 0 at its left end and 1 at
        /// its right end.
        /// </summary>
        void seekTo(int x)
        {
            Rectangle seek = stretchRect(seekBackRect);
            // Example: a bar starting at x 10 and 200 px wide gives 0.5 at x 110. Positions left
            // or right of the bar clamp to 0 or 1, so a drag that leaves the bar keeps working.
            progress = Math.Max(0, Math.Min(1, (double)(x - seek.X) / seek.Width));
            Invalidate();
            if (SeekChange != null)
                SeekChange(this, progress);
        }

        void volumeTo(int x)
        {
            Rectangle vol = rightRect(volBackRect);
            // Example: a bar at x 500 and 80 px wide gives round(40 * 100 / 80) = 50 at x 540.
            // volumeChange then gets the difference from the current volume, so VolumeChange is
            // still raised.
            int v = Math.Max(0, Math.Min(100, (int)Math.Round((x - vol.X) * 100.0 / vol.Width)));
            volumeChange(v - volume);
        }

        /// <summary>
        /// The state a button takes when the mouse is or is not over it; PRESSED states stay.
        /// </summary>
        ButtonState hover(ButtonState state, Rectangle r, Point p)
        {
            // PRESSED and ACTIVEPRESSED are returned unchanged, so a held button keeps its pressed
            // image until OnMouseUp.
            bool over = r.Contains(p);
            if (state == ButtonState.STANDARD && over) return ButtonState.HOVER;
            if (state == ButtonState.HOVER && !over) return ButtonState.STANDARD;
            if (state == ButtonState.ACTIVE && over) return ButtonState.ACTIVEHOVER;
            if (state == ButtonState.ACTIVEHOVER && !over) return ButtonState.ACTIVE;
            return state;
        }

        ButtonState press(ButtonState state, Rectangle r, Point p)
        {
            if (!r.Contains(p)) return state;
            // Every state from ACTIVE up becomes ACTIVEPRESSED, so OnMouseUp can tell which event
            // a button should raise, such as pause rather than play.
            return state >= ButtonState.ACTIVE ? ButtonState.ACTIVEPRESSED : ButtonState.PRESSED;
        }

        void updateHover(Point p)
        {
            // Each button is tested with the same mapping and the same standard rectangle that
            // OnMouseDown uses.
            skipBState = hover(skipBState, leftRect(skipBRect), p);
            rewindState = hover(rewindState, leftRect(rewindRect), p);
            playState = hover(playState, leftRect(playRect), p);
            stopState = hover(stopState, leftRect(stopRect), p);
            fastforwardState = hover(fastforwardState, leftRect(fastforwardRect), p);
            skipFState = hover(skipFState, leftRect(skipFRect), p);
            ejectState = hover(ejectState, leftRect(ejectRect), p);
            settingsState = hover(settingsState, rightRect(settingsRect), p);
            infoState = hover(infoState, rightRect(infoRect), p);
            playlistState = hover(playlistState, rightRect(playlistRect), p);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // While a drag is running, the control keeps getting moves even with the pointer off
            // the panel, and clamping keeps the value inside its range. Hover states are refreshed
            // only when no button is held.
            if (seeking)
                seekTo(e.X);
            else if (volumeDragging)
                volumeTo(e.X);
            else if (e.Button == MouseButtons.None)
            {
                // The SizeNS cursor marks the area whose presses OnMouseDown leaves to the form.
                Cursor = inResizeStrip(e.Location) ? Cursors.SizeNS : Cursors.Default;
                updateHover(e.Location);
                Invalidate();
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // A point above and to the left of the panel, so every hover state drops back to
            // STANDARD or ACTIVE.
            updateHover(new Point(-1, -1));
            Invalidate();
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// A press on the bottom strip (SizeNS cursor) is left to the form's MouseDown handler,
        /// which resizes the window.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Only the left button starts a drag or a press. The tests run in a fixed order: seek
            // bar, volume bar, speaker, then buttons, so the first area containing the point wins.
            if (e.Button == MouseButtons.Left && !inResizeStrip(e.Location))
            {
                Point p = e.Location;
                if (inSeekBar(p))
                {
                    seeking = true;
                    seekTo(e.X);
                }
                else if (inVolumeBar(p))
                {
                    volumeDragging = true;
                    volumeTo(e.X);
                }
                else if (rightRect(volume == 0 ? muteIconRect : volumeRect).Contains(p))
                {
                    // The speaker mutes, and unmutes to the volume it had.
                    if (volume > 0)
                    {
                        // Example: at volume 65 a click stores 65 and mutes. The next click, from
                        // 0, adds 65 and restores it.
                        muteVolume = volume;
                        volumeChange(-100);
                    }
                    else
                        volumeChange(muteVolume);
                }
                else
                {
                    // The only button that changes state is the one containing the point. The rest
                    // are returned as they are.
                    skipBState = press(skipBState, leftRect(skipBRect), p);
                    rewindState = press(rewindState, leftRect(rewindRect), p);
                    playState = press(playState, leftRect(playRect), p);
                    stopState = press(stopState, leftRect(stopRect), p);
                    fastforwardState = press(fastforwardState, leftRect(fastforwardRect), p);
                    skipFState = press(skipFState, leftRect(skipFRect), p);
                    ejectState = press(ejectState, leftRect(ejectRect), p);
                    settingsState = press(settingsState, rightRect(settingsRect), p);
                    infoState = press(infoState, rightRect(infoRect), p);
                    playlistState = press(playlistState, rightRect(playlistRect), p);
                    Invalidate();
                }
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// A pressed button raises its event on release. The state is set back first, so a handler
        /// can set ACTIVE or STANDARD itself (play, pause, playlist, open).
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Both drags end on any mouse release, whatever button is let go.
            seeking = false;
            volumeDragging = false;
            // An event fires whenever its button is still PRESSED at release. The state drops to
            // HOVER because the pointer was last over the button, and the next move corrects it
            // through hover.
            if (skipBState == ButtonState.PRESSED)
            {
                skipBState = ButtonState.HOVER;
                if (SkipBackward != null)
                    SkipBackward(this, new EventArgs());
            }
            if (rewindState == ButtonState.PRESSED)
            {
                rewindState = ButtonState.HOVER;
                if (rewind != null)
                    rewind(this, new EventArgs());
            }
            if (playState == ButtonState.PRESSED)
            {
                playState = ButtonState.HOVER;
                if (PlayEvent != null)
                    PlayEvent(this, new EventArgs());
            }
            else if (playState == ButtonState.ACTIVEPRESSED)
            {
                // From ACTIVEPRESSED the play button means pause. It stays activated, and the
                // PauseEvent handler can set it back to STANDARD.
                playState = ButtonState.ACTIVEHOVER;
                if (PauseEvent != null)
                    PauseEvent(this, new EventArgs());
            }
            if (stopState == ButtonState.PRESSED)
            {
                stopState = ButtonState.HOVER;
                if (StopEvent != null)
                    StopEvent(this, new EventArgs());
            }
            if (fastforwardState == ButtonState.PRESSED)
            {
                fastforwardState = ButtonState.HOVER;
                if (fastForward != null)
                    fastForward(this, new EventArgs());
            }
            if (skipFState == ButtonState.PRESSED)
            {
                skipFState = ButtonState.HOVER;
                if (SkipForward != null)
                    SkipForward(this, new EventArgs());
            }
            if (ejectState == ButtonState.PRESSED)
            {
                ejectState = ButtonState.HOVER;
                if (OpenEvent != null)
                    OpenEvent(this, new EventArgs());
            }
            if (playlistState == ButtonState.PRESSED)
            {
                playlistState = ButtonState.HOVER;
                if (ShowPlaylist != null)
                    ShowPlaylist(this, new EventArgs());
            }
            else if (playlistState == ButtonState.ACTIVEPRESSED)
            {
                playlistState = ButtonState.ACTIVEHOVER;
                if (HidePlaylist != null)
                    HidePlaylist(this, new EventArgs());
            }
            // The info button keeps its own state: it shows the info panel when pressed from
            // STANDARD and hides it when pressed from ACTIVE.
            if (infoState == ButtonState.PRESSED)
            {
                // ACTIVEHOVER rather than ACTIVE because the pointer is over the button. Moving
                // off it turns the state into ACTIVE through hover.
                infoState = ButtonState.ACTIVEHOVER;
                if (ShowInfoEvent != null)
                    ShowInfoEvent(this, new EventArgs());
            }
            else if (infoState == ButtonState.ACTIVEPRESSED)
            {
                infoState = ButtonState.HOVER;
                if (HideInfoEvent != null)
                    HideInfoEvent(this, new EventArgs());
            }
            // The settings button is lit while the settings dialog is open.
            if (settingsState == ButtonState.PRESSED || settingsState == ButtonState.ACTIVEPRESSED)
            {
                // The button is ACTIVE only while the ShowSettingsEvent handler runs and is
                // STANDARD once it returns. The lit image appears only if a repaint happens
                // meanwhile, for example while a modal window pumps messages.
                settingsState = ButtonState.ACTIVE;
                Invalidate();
                if (ShowSettingsEvent != null)
                    ShowSettingsEvent(this, new EventArgs());
                settingsState = ButtonState.STANDARD;
            }
            // Also repaints after a seek or volume drag and after the state changes above.
            Invalidate();
            base.OnMouseUp(e);
        }
    }
}
