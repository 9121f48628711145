/*
 * Draws a skinned strip across the top of the window and turns mouse input on it into events: a
 * row of tabs with an overflow menu, the minimize, maximize, fullscreen and close buttons, and
 * either a text menu whose items depend on what is playing or a title line. Skin setters store a
 * bitmap and a rectangle for each element and state. The rectangles are in skin coordinates and
 * are shifted by backRect when drawn or tested, and the border buttons are measured from the right
 * edge. The mouse handlers change ButtonState fields and call Invalidate, and OnPaint picks each
 * image from those states. A timer slides everything up or down by changing backRect.Y, which the
 * drawing offsets subtract.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CyroLia 
{
    public partial class TabsControl : UserControl 
    {
        /// <summary>
        /// Each event below has its own delegate type, and all of them except TabEventDelegate take
        /// the usual sender and EventArgs pair.
        /// </summary>
        public delegate void MenuPlayEventDelegate(object sender, EventArgs e);
        public delegate void MenuSettingsEventDelegate(object sender, EventArgs e);
        public delegate void MenuControlsEventDelegate(object sender, EventArgs e);
        public delegate void MenuAudioEventDelegate(object sender, EventArgs e);
        public delegate void MenuVideoEventDelegate(object sender, EventArgs e);
        public delegate void MenuSubtitlesEventDelegate(object sender, EventArgs e);
        public delegate void MenuEqualizerEventDelegate(object sender, EventArgs e);
        public delegate void MenuVisualizationEventDelegate(object sender, EventArgs e);
        public delegate void MenuHelpEventDelegate(object sender, EventArgs e);
        public delegate void MenuChaptersEventDelegate(object sender, EventArgs e);

        /// <summary>
        /// TabEventDelegate passes the index of the selected tab, which is also its index in
        /// tabStates and tabTitles.
        /// </summary>
        public delegate void TabEventDelegate(object sender, int tabIndex);
        public delegate void TopEventDelegate(object sender, EventArgs e);

        public delegate void MinimizedEventDelegate(object sender, EventArgs e);
        public delegate void MaximizedEventDelegate(object sender, EventArgs e);
        public delegate void FullscreenEventDelegate(object sender, EventArgs e);
        public delegate void CloseEventDelegate(object sender, EventArgs e);

        /// <summary>
        /// Menu events are raised from MouseDown when a text menu item changes to PRESSED, so a
        /// click on an item that is already PRESSED raises nothing.
        /// </summary>
        public event MenuPlayEventDelegate MenuPlayEvent;
        public event MenuSettingsEventDelegate MenuSettingsEvent;
        public event MenuControlsEventDelegate MenuControlsEvent;
        public event MenuAudioEventDelegate MenuAudioEvent;
        public event MenuVideoEventDelegate MenuVideoEvent;
        public event MenuSubtitlesEventDelegate MenuSubtitlesEvent;
        public event MenuEqualizerEventDelegate MenuEqualizerEvent;
        public event MenuVisualizationEventDelegate MenuVisualizationEvent;
        public event MenuHelpEventDelegate MenuHelpEvent;
        public event MenuChaptersEventDelegate MenuChaptersEvent;

        /// <summary>
        /// TabEvent fires when a tab is selected from the strip or from the overflow menu. TopEvent
        /// fires for a press in the top 25 pixels that hits no border button or menu item.
        /// </summary>
        public event TabEventDelegate TabEvent;
        public event TopEventDelegate TopEvent;

        /// <summary>
        /// Window events are raised from MouseUp for whichever border buttons are PRESSED at
        /// release, without checking where the pointer is at that moment.
        /// </summary>
        public event MinimizedEventDelegate MinimizedEvent;
        public event MaximizedEventDelegate MaximizedEvent;
        public event FullscreenEventDelegate FullscreenEvent;
        public event CloseEventDelegate CloseEvent;

        /// <summary>
        /// Draws tab labels and the title. setBrushes replaces it with a brush that tiles the
        /// skin's text bitmap, so the label colours come from that bitmap.
        /// </summary>
        System.Drawing.TextureBrush myTextureBrush = new System.Drawing.TextureBrush(new Bitmap(1, 1));
        /// <summary>
        /// Shadow brush drawn under each label; setBrushes disposes and recreates it.
        /// </summary>
        System.Drawing.Brush shadow = new System.Drawing.SolidBrush(Color.Black);
        internal Image textFill = new Bitmap(1, 1);
        /// <summary>
        /// tabTitles and tabStates are parallel lists kept the same length by addTab and clearTabs,
        /// so index i in both describes tab i.
        /// </summary>
        internal List<string> tabTitles = new List<string>();
        internal List<ButtonState> tabStates = new List<ButtonState>();
        private Int32 tabSelect;
        /// <summary>
        /// Background bitmap, stretched over the whole control by OnPaint and replaced by
        /// setBackground.
        /// </summary>
        Image backImage = new Bitmap(1, 1); 

        /// <summary>
        /// Each image starts as a 1x1 bitmap, so OnPaint, which draws them without null checks, has
        /// something to draw before the skin setters replace them.
        /// </summary>
        Image tab1Image = new Bitmap(1, 1);
        Image minImage = new Bitmap(1, 1);
        Image maxImage = new Bitmap(1, 1);
        Image fullImage = new Bitmap(1, 1);
        Image closeImage = new Bitmap(1, 1);

        Image tab1HImage = new Bitmap(1, 1);
        Image tab2HImage = new Bitmap(1, 1);
        Image minHImage = new Bitmap(1, 1);
        Image maxHImage = new Bitmap(1, 1);
        Image fullHImage = new Bitmap(1, 1);
        Image closeHImage = new Bitmap(1, 1);

        Image tab1PImage = new Bitmap(1, 1);
        Image tab2PImage = new Bitmap(1, 1);
        Image minPImage = new Bitmap(1, 1);
        Image maxPImage = new Bitmap(1, 1);
        Image fullPImage = new Bitmap(1, 1);
        Image closePImage = new Bitmap(1, 1);

        /// <summary>
        /// Images for maximize and fullscreen while they are toggled on; OnPaint draws the AH and
        /// AP images for the ACTIVEHOVER and ACTIVEPRESSED states.
        /// </summary>
        internal Image fullAImage = new Bitmap(1, 1);
        internal Image fullAHImage = new Bitmap(1, 1);
        internal Image fullAPImage = new Bitmap(1, 1);

        internal Image maxAImage = new Bitmap(1, 1);
        internal Image maxAHImage = new Bitmap(1, 1);
        internal Image maxAPImage = new Bitmap(1, 1);

        /// <summary>
        /// Only the Y and Height of tabTextRect1 are read, to place each tab label vertically; the
        /// label's X and width come from the tab's own slot.
        /// </summary>
        internal Rectangle tabTextRect1;
        internal Rectangle tabTextRect2;
        /// <summary>
        /// titleBarRect gives the left edge and top of the title text drawn when showMenu is false.
        /// The title's right edge is the minimize button.
        /// </summary>
        internal Rectangle titleBarRect;
        internal string titleBarText;

        /// <summary>
        /// backRect is the skin's background rectangle and the origin for every other skin
        /// rectangle. The slide animation moves its Y, while oldBackRect keeps the resting value
        /// from setBackground.
        /// </summary>
        internal Rectangle backRect;
        internal Rectangle oldBackRect;
        /// <summary>
        /// tab1Rect is the first tab, and tab2Rect only supplies the step from one tab to the next.
        /// </summary>
        internal Rectangle tab1Rect;
        internal Rectangle tab2Rect;
        /// <summary>
        /// Border buttons are placed at Width minus (backRect.X + backRect.Width) plus their own X,
        /// so they keep their distance from the right edge on resize. For example, a backRect at X
        /// 0 and 800 wide with minRect.X 700 puts minimize at 674 in a 774-wide control.
        /// </summary>
        internal Rectangle minRect;
        internal Rectangle maxRect;
        internal Rectangle fullRect;
        internal Rectangle closeRect;

        /// <summary>
        /// Hover and pressed rectangles only place the images for those states and may differ from
        /// the standard ones; hit testing always uses the standard rectangles.
        /// </summary>
        internal Rectangle tab1HRect;
        internal Rectangle tab2HRect;
        internal Rectangle tab3HRect;
        internal Rectangle tab4HRect;
        internal Rectangle tab5HRect;
        internal Rectangle minHRect;
        internal Rectangle maxHRect;
        internal Rectangle fullHRect;
        internal Rectangle closeHRect;

        internal Rectangle tab1PRect;
        internal Rectangle tab2PRect;
        internal Rectangle tab3PRect;
        internal Rectangle tab4PRect;
        internal Rectangle tab5PRect;
        internal Rectangle minPRect;
        internal Rectangle maxPRect;
        internal Rectangle fullPRect;
        internal Rectangle closePRect;

        /// <summary>
        /// menuStripRect gives the left edge and top of the text menu row.
        /// </summary>
        internal Rectangle menuStripRect;

        internal Rectangle fullARect;
        internal Rectangle fullAHRect;
        internal Rectangle fullAPRect;

        internal Rectangle maxARect;
        internal Rectangle maxAHRect;
        internal Rectangle maxAPRect;

        /// <summary>
        /// Minimize and close use STANDARD, HOVER and PRESSED. Maximize and fullscreen also become
        /// ACTIVE when a click on them is released.
        /// </summary>
        internal ButtonState minState = ButtonState.STANDARD;
        internal ButtonState maxState = ButtonState.STANDARD;
        internal ButtonState fullState = ButtonState.STANDARD;
        internal ButtonState closeState = ButtonState.STANDARD;

        /// <summary>
        /// Menu item states. Once an item is PRESSED, no handler in this class changes it back.
        /// </summary>
        internal ButtonState playTextState = ButtonState.STANDARD;
        internal ButtonState settingsTextState = ButtonState.STANDARD;
        internal ButtonState controlsTextState = ButtonState.STANDARD;
        internal ButtonState videoTextState = ButtonState.STANDARD;
        internal ButtonState audioTextState = ButtonState.STANDARD;
        internal ButtonState subtitlesTextState = ButtonState.STANDARD;
        internal ButtonState helpTextState = ButtonState.STANDARD;
        internal ButtonState equalizerTextState = ButtonState.STANDARD;
        internal ButtonState visualizationTextState = ButtonState.STANDARD;
        internal ButtonState chaptersTextState = ButtonState.STANDARD;

        internal string playText = "Play";
        internal string settingsText = "Settings";
        internal string controlsText = "Controls";
        internal string videoText = "Video";
        internal string audioText = "Audio";
        internal string subtitlesText = "Subtitles";
        internal string helpText = "Help";
        internal string equalizerText = "Equalizer";
        internal string visualizationText = "Visualizations";
        internal string chaptersText = "Chapters";

        /// <summary>
        /// Hit rectangles written by each OnPaint through drawMenuItem, already in control
        /// coordinates, so the mouse handlers compare them with e.X and e.Y directly. Items not
        /// drawn in the current play state keep their last values, so their hit tests also check
        /// playState.
        /// </summary>
        internal Rectangle playTextRect;
        internal Rectangle settingsTextRect;
        internal Rectangle controlsTextRect;
        internal Rectangle videoTextRect;
        internal Rectangle audioTextRect;
        internal Rectangle subtitlesTextRect;
        internal Rectangle helpTextRect;
        internal Rectangle equalizerTextRect;
        internal Rectangle visualizationTextRect;
        internal Rectangle chaptersTextRect;

        /// <summary>
        /// tabFont is for tab labels (10 px from the constructor, 9 px after setBrushes); textFont
        /// is for menu items.
        /// </summary>
        Font tabFont;
        /// <summary>
        /// Animation step: frames 0 to 20 slide the strip into view, and frames 20 to 40 slide it
        /// out.
        /// </summary>
        Int32 frame;
        Brush textBrush;
        Brush selectBrush;
        Font textFont;
        /// <summary>
        /// Chooses between the text menu row and the title line in OnPaint.
        /// </summary>
        internal Boolean showMenu = true;
        /// <summary>
        /// Caption of the first tab; setLanguage sets it and clearTabs reuses it.
        /// </summary>
        String playbackString = "Playback";

        /// <summary>
        /// Chooses the extra menu items: visualizations and equalizer for AUDIO; video, audio,
        /// subtitles and chapters for VIDEO; none for IDLE.
        /// </summary>
        internal PlayState playState = PlayState.IDLE;
        /// <summary>
        /// Number of tabs that fit after the first one. OnPaint recomputes it and MouseDown reads
        /// it to find the overflow slot.
        /// </summary>
        public int displaynumber;

        internal enum PlayState
        {
            IDLE = 0,
            AUDIO = 1,
            VIDEO = 2
        }
        /// <summary>
        /// ACTIVE, ACTIVEHOVER and ACTIVEPRESSED are drawn only for maximize and fullscreen; of the
        /// three, this class itself assigns only ACTIVE.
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
        /// While true, the top-edge resize cursor is not shown.
        /// </summary>
        private Boolean fullscreen = false;
        public TabsControl()
        {
            InitializeComponent();
            // Activates double buffering
            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            // White is for hovered and pressed menu text, and the grey-blue is for menu text at
            // rest.
            selectBrush = new SolidBrush(Color.White);
            textBrush = new SolidBrush(Color.FromArgb(137, 143, 162));
            // Sizes are in pixels rather than points, so the text keeps the same pixel height as
            // the skin bitmaps.
            textFont = new Font("Arial", 10f, FontStyle.Regular, GraphicsUnit.Pixel);
            tabFont = new Font("Arial", 10f, FontStyle.Regular, GraphicsUnit.Pixel);
        }
        private void TabsControl_Resize(object sender, EventArgs e)
        {
            // Repainting on resize moves the right-anchored border buttons and recomputes how many
            // tabs fit.
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Nearest-neighbour sampling keeps stretched skin bitmaps sharp instead of blending
            // neighbouring pixels.
            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            // The Opaque style stops the system clearing the background, so this stretched image
            // must cover the control. Its Y offset is zero at rest and negative while the
            // animation has raised backRect.Y, which draws the strip higher.
            e.Graphics.DrawImage(backImage, 0, oldBackRect.Y - backRect.Y, Width + 1, Height);
            // Standard tabs
            Int32 tabDistance = tab2Rect.X - tab1Rect.X;
            // Tab i is placed at the first tab's position plus i times the step between tab1 and
            // tab2. The hover and pressed geometries each have their own step, so their images
            // line up with their own rectangles.
            Int32 tabDistanceY = tab2Rect.Y - tab1Rect.Y;

            Int32 hDistance = tab2HRect.X - tab1HRect.X;
            Int32 hDistanceY = tab2HRect.Y - tab1HRect.Y;

            Int32 pDistance = tab2PRect.X - tab1PRect.X;
            Int32 pDistanceY = tab2PRect.Y - tab1PRect.Y;

            // Tab labels are centred in their slot and cut with an ellipsis when too long.
            StringFormat sf = new StringFormat();
            sf.Trimming = StringTrimming.EllipsisCharacter;
            sf.Alignment = StringAlignment.Center;

            // firstActive stays true until a PRESSED tab has been drawn. If the selected tab is
            // hidden in the overflow menu, the MORE slot is therefore drawn pressed.
            Boolean firstActive = true;
            for (Int32 i = 0; i < tabStates.Count; i++)
            {
                // Tabs that fit after the first one, by integer division. For example, Width 774,
                // a first tab 10 pixels in from the skin's left and 100 wide, and a step of 110
                // give (774 - 110) / 110 = 6, so tabs 0 to 6 fit.
                displaynumber = (Width - (tab1Rect.X - backRect.X + tab1Rect.Width)) / tabDistance;
                Boolean displaymore = false;
                // Overflow needs more than displaynumber + 1 tabs. With displaynumber 6, eight
                // tabs make slot 6 show MORE and move tabs 6 and 7 into the menu, while seven tabs
                // are all drawn.
                if (tabStates.Count - 1 > displaynumber)
                {
                    displaymore = true;
                }
                // From slot displaynumber on, a single MORE entry replaces the remaining tabs and
                // the loop stops. Without overflow this branch draws nothing and the tab is drawn
                // below as usual.
                if ( i >= displaynumber)
                {
                    if (displaymore)
                    {
                        // MORE gets the pressed image when hovered or when no visible tab was
                        // pressed, and the standard image otherwise.
                        if (firstActive || tabStates[i] == ButtonState.HOVER)
                        {
                            e.Graphics.DrawImage(tab1PImage, tab1HRect.X - backRect.X + i * hDistance, tab1HRect.Y - backRect.Y + i * hDistanceY, tab1HRect.Width, tab1HRect.Height);
                        }
                        else
                        {
                            e.Graphics.DrawImage(tab1Image, tab1Rect.X - backRect.X + i * tabDistance, tab1Rect.Y - backRect.Y + i * tabDistanceY, tab1Rect.Width, tab1Rect.Height);
                        }
                        // Same two-pass label as a normal tab, with the fixed caption MORE...
                        Rectangle rc11 = new Rectangle(tab1Rect.X - backRect.X + i * tabDistance, tabTextRect1.Y - backRect.Y, tab1Rect.Width, tabTextRect1.Height + 3);
                        Rectangle rc21 = new Rectangle(tab1Rect.X - backRect.X + i * tabDistance, tabTextRect1.Y - 1 - backRect.Y, tab1Rect.Width, tabTextRect1.Height + 3);
                        e.Graphics.DrawString("MORE...", tabFont, shadow, rc11, sf);
                        e.Graphics.DrawString("MORE...", tabFont, myTextureBrush, rc21, sf);
                        break;
                    }
                }
                
                    // Only STANDARD, HOVER and PRESSED have tab images; a tab in any other state
                    // still gets its label.
                    if (tabStates[i] == ButtonState.STANDARD)
                    {
                        e.Graphics.DrawImage(tab1Image, tab1Rect.X - backRect.X + i * tabDistance, tab1Rect.Y - backRect.Y + i * tabDistanceY, tab1Rect.Width, tab1Rect.Height);
                    }
                    else if (tabStates[i] == ButtonState.HOVER)
                    {
                        e.Graphics.DrawImage(tab1HImage, tab1HRect.X - backRect.X + i * hDistance, tab1HRect.Y - backRect.Y + i * hDistanceY, tab1HRect.Width, tab1HRect.Height);
                    }
                    else if (tabStates[i] == ButtonState.PRESSED)
                    {
                        e.Graphics.DrawImage(tab1PImage, tab1PRect.X - backRect.X + i * pDistance, tab1PRect.Y - backRect.Y + i * pDistanceY, tab1PRect.Width, tab1PRect.Height);
                        // Marks that the selected tab is visible, so a later MORE slot is drawn
                        // unpressed unless hovered.
                        firstActive = false;
                    }
                    // Each label is drawn twice: the black shadow first, then the textured text
                    // one pixel higher, at the same X and width as the tab.
                    Rectangle rc1 = new Rectangle(tab1Rect.X - backRect.X + i * tabDistance, tabTextRect1.Y - backRect.Y, tab1Rect.Width, tabTextRect1.Height + 3);
                    Rectangle rc2 = new Rectangle(tab1Rect.X - backRect.X + i * tabDistance, tabTextRect1.Y - 1 - backRect.Y, tab1Rect.Width, tabTextRect1.Height + 3);
                    e.Graphics.DrawString(tabTitles[i], tabFont, shadow, rc1, sf);
                    e.Graphics.DrawString(tabTitles[i], tabFont, myTextureBrush, rc2, sf);


            }

            // Boarder Buttons
            Int32 backDistance = backRect.X + backRect.Width;
            // Minimize and close have three looks. Maximize and fullscreen have three more for
            // their toggled-on states.
            if (minState == ButtonState.STANDARD)
            {
                e.Graphics.DrawImage(minImage, Width - backDistance + minRect.X, minRect.Y - backRect.Y, minRect.Width, minRect.Height);
            }
            else if (minState == ButtonState.HOVER)
            {
                e.Graphics.DrawImage(minHImage, Width - backDistance + minHRect.X, minHRect.Y - backRect.Y, minHRect.Width, minHRect.Height);
            }
            else if (minState == ButtonState.PRESSED)
            {
                e.Graphics.DrawImage(minPImage, Width - backDistance + minPRect.X, minPRect.Y - backRect.Y, minPRect.Width, minPRect.Height);
            }
            if (maxState == ButtonState.STANDARD)
            {
                e.Graphics.DrawImage(maxImage, Width - backDistance + maxRect.X, maxRect.Y - backRect.Y, maxRect.Width, maxRect.Height);
            }
            else if (maxState == ButtonState.HOVER)
            {
                e.Graphics.DrawImage(maxHImage, Width - backDistance + maxHRect.X, maxHRect.Y - backRect.Y, maxHRect.Width, maxHRect.Height);
            }
            else if (maxState == ButtonState.PRESSED)
            {
                e.Graphics.DrawImage(maxPImage, Width - backDistance + maxPRect.X, maxPRect.Y - backRect.Y, maxPRect.Width, maxPRect.Height);
            }
            else if (maxState == ButtonState.ACTIVE)
            {
                // ACTIVE reuses the hover image and hover geometry.
                e.Graphics.DrawImage(maxHImage, Width - backDistance + maxHRect.X, maxHRect.Y - backRect.Y, maxHRect.Width, maxHRect.Height);
            }
            else if (maxState == ButtonState.ACTIVEHOVER)
            {
                // ACTIVEHOVER and ACTIVEPRESSED use the toggled-on images with their own
                // rectangles.
                e.Graphics.DrawImage(maxAHImage, Width - backDistance + maxAHRect.X, maxAHRect.Y - backRect.Y, maxAHRect.Width, maxAHRect.Height);
            }
            else if (maxState == ButtonState.ACTIVEPRESSED)
            {
                e.Graphics.DrawImage(maxAPImage, Width - backDistance + maxAPRect.X, maxAPRect.Y - backRect.Y, maxAPRect.Width, maxAPRect.Height);
            }

            if (fullState == ButtonState.STANDARD)
            {
                e.Graphics.DrawImage(fullImage, Width - backDistance + fullRect.X, fullRect.Y - backRect.Y, fullRect.Width, fullRect.Height);
            }
            else if (fullState == ButtonState.HOVER)
            {
                e.Graphics.DrawImage(fullHImage, Width - backDistance + fullHRect.X, fullHRect.Y - backRect.Y, fullHRect.Width, fullHRect.Height);
            }
            else if (fullState == ButtonState.PRESSED)
            {
                e.Graphics.DrawImage(fullPImage, Width - backDistance + fullPRect.X, fullPRect.Y - backRect.Y, fullPRect.Width, fullPRect.Height);
            }
            else if (fullState == ButtonState.ACTIVE)
            {
                // As with maximize, ACTIVE reuses the hover image.
                e.Graphics.DrawImage(fullHImage, Width - backDistance + fullHRect.X, fullHRect.Y - backRect.Y, fullHRect.Width, fullHRect.Height);
            }
            else if (fullState == ButtonState.ACTIVEHOVER)
            {
                e.Graphics.DrawImage(fullAHImage, Width - backDistance + fullAHRect.X, fullAHRect.Y - backRect.Y, fullAHRect.Width, fullAHRect.Height);
            }
            else if (fullState == ButtonState.ACTIVEPRESSED)
            {
                e.Graphics.DrawImage(fullAPImage, Width - backDistance + fullAPRect.X, fullAPRect.Y - backRect.Y, fullAPRect.Width, fullAPRect.Height);
            }

            if (closeState == ButtonState.STANDARD)
            {
                e.Graphics.DrawImage(closeImage, Width - backDistance + closeRect.X, closeRect.Y - backRect.Y, closeRect.Width, closeRect.Height);
            }
            else if (closeState == ButtonState.HOVER)
            {
                e.Graphics.DrawImage(closeHImage, Width - backDistance + closeHRect.X, closeHRect.Y - backRect.Y, closeHRect.Width, closeHRect.Height);
            }
            else if (closeState == ButtonState.PRESSED)
            {
                e.Graphics.DrawImage(closePImage, Width - backDistance + closePRect.X, closePRect.Y - backRect.Y, closePRect.Width, closePRect.Height);
            }

            // The title font and format are created on every paint and disposed at the end of it.
            Font fontInner = new Font("Arial", 8f, FontStyle.Bold);
            StringFormat stringFormatInner = new StringFormat();
            stringFormatInner.Trimming = StringTrimming.EllipsisCharacter;
            
            // Menu items are laid out left to right from menuStripRect, converted to control
            // coordinates.
            Int32 tX = menuStripRect.X - backRect.X;
            

            if (showMenu) 
            {
                // Each drawMenuItem call returns the X where the next item starts and writes that
                // item's hit rectangle. The call order here is therefore both the on-screen order
                // and the order in which hit rectangles are refreshed.
                Int32 o = drawMenuItem(e, tX, playTextState, playText, out playTextRect);
                Int32 p = drawMenuItem(e, o, settingsTextState, settingsText, out settingsTextRect);
                Int32 q = drawMenuItem(e, p, controlsTextState, controlsText, out controlsTextRect);
                // The play state inserts its own items between Controls and Help; in IDLE, Help
                // follows Controls directly.
                if (playState == PlayState.AUDIO)
                {
                    Int32 r = drawMenuItem(e, q, visualizationTextState, visualizationText, out visualizationTextRect);
                    q = drawMenuItem(e, r, equalizerTextState, equalizerText, out equalizerTextRect);
                }
                else if (playState == PlayState.VIDEO)
                {
                    Int32 r = drawMenuItem(e, q, videoTextState, videoText, out videoTextRect);
                    Int32 s = drawMenuItem(e, r, audioTextState, audioText, out audioTextRect);
                    Int32 t = drawMenuItem(e, s, subtitlesTextState, subtitlesText, out subtitlesTextRect);
                    q = drawMenuItem(e, t, chaptersTextState, chaptersText, out chaptersTextRect);
                }
                // Help is always last, so its position shifts with the items inserted before it.
                drawMenuItem(e, q, helpTextState, helpText, out helpTextRect); 
                
            }
            else
            {
                // The title runs from titleBarRect's left edge to the minimize button, using the
                // button's right-anchored X. For example, Width 774, backRect X 0 and 800 wide,
                // minRect.X 700 and titleBarRect.X 10 give a title starting at 10 and 664 wide,
                // ending at 674.
                Rectangle titleBoarderRect = new Rectangle(titleBarRect.X - backRect.X, titleBarRect.Y - backRect.Y, Width - backDistance + minRect.X - titleBarRect.X + backRect.X, 14);
                Rectangle titleBoarderRect2 = new Rectangle(titleBarRect.X - backRect.X, titleBarRect.Y + 2 - backRect.Y, Width - backDistance + minRect.X - titleBarRect.X + backRect.X, 14);
                // The shadow is drawn 2 pixels lower first, then the textured title over it.
                e.Graphics.DrawString(titleBarText, fontInner, shadow, titleBoarderRect2, stringFormatInner);
                e.Graphics.DrawString(titleBarText, fontInner, myTextureBrush, titleBoarderRect, stringFormatInner);
            }
            fontInner.Dispose();
            stringFormatInner.Dispose();
            sf.Dispose();
        }

        /// <summary>
        /// Draws one menu caption at menuX in the look for its state, outputs its hit rectangle in
        /// control coordinates, and returns the X for the next item.
        /// </summary>
        private Int32 drawMenuItem(PaintEventArgs e, Int32 menuX, ButtonState textState, String text, out Rectangle rect)
        {
            //calc size of your string when drawn
            Size size = e.Graphics.MeasureString(text, textFont).ToSize();
            // ToSize truncates the measured size, and the extra pixel of width keeps the box at
            // least as wide as the measured text.
            Rectangle textRect = new Rectangle(menuX, menuStripRect.Y - backRect.Y, size.Width + 1, size.Height);
            Rectangle shadowRect = new Rectangle(menuX + 1, menuStripRect.Y - backRect.Y + 1, size.Width + 1, size.Height);

            // At rest and on hover the caption gets a shadow one pixel down and right, in
            // grey-blue or white.
            if (textState == ButtonState.STANDARD)
            {
                e.Graphics.DrawString(text, textFont, shadow, shadowRect);
                e.Graphics.DrawString(text, textFont, textBrush, textRect);
            }
            else if (textState == ButtonState.HOVER)
            {
                e.Graphics.DrawString(text, textFont, shadow, shadowRect);
                e.Graphics.DrawString(text, textFont, selectBrush, textRect);
            }
            else
            {
                e.Graphics.DrawString(text, textFont, selectBrush, shadowRect);
            }

            // Items are separated by a 4-pixel gap. For example, menuX 10 and a measured width of
            // 30 give a 31-pixel text box and the next item at 44.
            Int32 newX = menuX + size.Width + 4;
            // The hit rectangle covers the text plus the gap, with a fixed height of 12 whatever
            // the measured text height is.
            rect = new Rectangle(menuX, menuStripRect.Y - backRect.Y, newX - menuX, 12);
            return newX;
        }

        internal Int32 getTab()
        {
            return tabSelect;
        }

        /// <summary>
        /// Reads language lines and acts only on lines containing [Playback]; lines with the other
        /// section markers are matched and do nothing.
        /// </summary>
        internal void setLanguage(String[] lines)
        {
            for (Int32 i = 0; i < lines.Length; i++)
            {
                if (lines[i].Contains("[Playback]"))
                {
                    // Only the first [Playback] line creates the tab, and only while no tabs
                    // exist, so later lines and repeated calls leave the tab alone.
                    if (tabStates.Count == 0)
                    {
                        // The text after the first '=' becomes the caption, upper-cased. A line
                        // without '=' makes IndexOf return -1, so the whole line is used.
                        playbackString = lines[i].Substring(lines[i].IndexOf("=") + 1).ToUpper();
                        addTab(playbackString);
                        setPlayback();
                    }
                } 
                else if (lines[i].Contains("[Plugin Manager]"))
                {
                }
                else if (lines[i].Contains("[Menu]"))
                {
                }
                else if (lines[i].Contains("[Movie Trailers]"))
                {
                }
                else if (lines[i].Contains("[Last.fm radio]"))
                {
                }
                else if (lines[i].Contains("[Video Library]"))
                {
                }
            }
        }

        /// <summary>
        /// Each skin setter stores the bitmap and rectangle for one element and state. None of them
        /// repaints, so the new look appears on the next paint.
        /// </summary>
        internal void setTab1Standard(Bitmap bitmap, Rectangle rectangle)
        {
            tab1Image = bitmap;
            tab1Rect = rectangle;
        }

        /// <summary>
        /// Only the rectangle is stored, since it sets the step used to place, count and hit-test
        /// tabs.
        /// </summary>
        internal void setTab2Standard(Bitmap bitmap, Rectangle rectangle)
        {
            tab2Rect = rectangle;
        }

        /// <summary>
        /// backRect and oldBackRect both take the rectangle, so the strip starts at rest with no
        /// animation offset.
        /// </summary>
        internal void setBackground(Bitmap bitmap, Rectangle rectangle)
        {
            backRect = rectangle;
            oldBackRect = rectangle;
            backImage = bitmap;
        }

        internal void setMinimizeStandard(Bitmap bitmap, Rectangle rectangle)
        {
            minImage = bitmap;
            minRect = rectangle;
        }

        internal void setMaximizeStandard(Bitmap bitmap, Rectangle rectangle)
        {
            maxImage = bitmap;
            maxRect = rectangle;
        }

        internal void setFullscreenStandard(Bitmap bitmap, Rectangle rectangle)
        {
            fullImage = bitmap;
            fullRect = rectangle;
        }

        internal void setCloseStandard(Bitmap bitmap, Rectangle rectangle)
        {
            closeImage = bitmap;
            closeRect = rectangle;
        }

        private void TabsControl_MouseMove(object sender, MouseEventArgs e)
        {
            // The cursor is reset first; later steps may change it to the resize or hand cursor.
            Cursor = Cursors.Arrow;
            // Hover is rebuilt on every move: resetStandard clears every HOVER state, and the
            // chain below sets at most one border button or menu item back to HOVER.
            Int32 backDistance = backRect.X + backRect.Width;
            // Reset all hover states
            resetStandard();
            // Color the buttons
            if (Width - backDistance + minRect.X < e.X && Width - backDistance + minRect.X + minRect.Width > e.X && minRect.Y - backRect.Y < e.Y && minRect.Y - backRect.Y + minRect.Height > e.Y)
            {
                
                // Only a button at rest turns to HOVER. A PRESSED or ACTIVE button keeps its state
                // while the pointer is over it.
                if (minState == ButtonState.STANDARD)
                {
                    minState = ButtonState.HOVER;
                }
                Invalidate();
            }
            else if (Width - backDistance + maxRect.X < e.X && Width - backDistance + maxRect.X + maxRect.Width > e.X && maxRect.Y - backRect.Y < e.Y && maxRect.Y - backRect.Y + maxRect.Height > e.Y)
            {
                Cursor = Cursors.Arrow;
                if (maxState == ButtonState.STANDARD)
                {
                    maxState = ButtonState.HOVER;
                }
                Invalidate();
            }
            else if (Width - backDistance + fullRect.X < e.X && Width - backDistance + fullRect.X + fullRect.Width > e.X && fullRect.Y - backRect.Y < e.Y && fullRect.Y - backRect.Y + fullRect.Height > e.Y)
            {
                if (fullState == ButtonState.STANDARD)
                {
                    fullState = ButtonState.HOVER;
                }
                Invalidate();
            }
            else if (Width - backDistance + closeRect.X < e.X && Width - backDistance + closeRect.X + closeRect.Width > e.X && closeRect.Y - backRect.Y < e.Y && closeRect.Y - backRect.Y + closeRect.Height > e.Y)
            {
                if (closeState == ButtonState.STANDARD)
                {
                    closeState = ButtonState.HOVER;
                }
                Invalidate();
            }
            else if (playTextRect.X < e.X && playTextRect.X + playTextRect.Width > e.X && playTextRect.Y < e.Y && playTextRect.Y + playTextRect.Height > e.Y)
            {
                Cursor = Cursors.Arrow;
                // Menu items take HOVER from any state except PRESSED.
                if (playTextState != ButtonState.PRESSED)
                {
                    playTextState = ButtonState.HOVER;
                }
                Invalidate();
            }
            else if (settingsTextRect.X < e.X && settingsTextRect.X + settingsTextRect.Width > e.X && settingsTextRect.Y < e.Y && settingsTextRect.Y + playTextRect.Height > e.Y)
            {
                Cursor = Cursors.Arrow;


                if (settingsTextState != ButtonState.PRESSED)
                {
                    settingsTextState = ButtonState.HOVER;
                }
                Invalidate();
            }
            else if (controlsTextRect.X < e.X && controlsTextRect.X + controlsTextRect.Width > e.X && controlsTextRect.Y < e.Y && controlsTextRect.Y + controlsTextRect.Height > e.Y)
            {
                Cursor = Cursors.Arrow;

                if (controlsTextState != ButtonState.PRESSED)
                {
                    controlsTextState = ButtonState.HOVER;
                }
                Invalidate();
            }
            else if (helpTextRect.X < e.X && helpTextRect.X + helpTextRect.Width > e.X && helpTextRect.Y < e.Y && helpTextRect.Y + helpTextRect.Height > e.Y)
            {
                Cursor = Cursors.Arrow;
                if (helpTextState != ButtonState.PRESSED)
                {
                    helpTextState = ButtonState.HOVER;
                }
                Invalidate();
            }
            else if (playState == PlayState.AUDIO && visualizationTextRect.X < e.X && visualizationTextRect.X + visualizationTextRect.Width > e.X && visualizationTextRect.Y < e.Y && visualizationTextRect.Y + visualizationTextRect.Height > e.Y)
            {
                Cursor = Cursors.Arrow;
                if (visualizationTextState != ButtonState.PRESSED)
                {
                    visualizationTextState = ButtonState.HOVER;
                }
                Invalidate();
            }
            else if (playState == PlayState.AUDIO && equalizerTextRect.X < e.X && equalizerTextRect.X + equalizerTextRect.Width > e.X && equalizerTextRect.Y < e.Y && equalizerTextRect.Y + equalizerTextRect.Height > e.Y)
            {
                Cursor = Cursors.Arrow;
                if (equalizerTextState != ButtonState.PRESSED)
                {
                    equalizerTextState = ButtonState.HOVER;
                }
                Invalidate();
            }
            else if (playState == PlayState.VIDEO && videoTextRect.X < e.X && videoTextRect.X + videoTextRect.Width > e.X && videoTextRect.Y < e.Y && videoTextRect.Y + videoTextRect.Height > e.Y)
            {
                Cursor = Cursors.Arrow;
                if (videoTextState != ButtonState.PRESSED)
                {
                    videoTextState = ButtonState.HOVER;
                }
                Invalidate();
            }
            else if (playState == PlayState.VIDEO && audioTextRect.X < e.X && audioTextRect.X + audioTextRect.Width > e.X && audioTextRect.Y < e.Y && audioTextRect.Y + audioTextRect.Height > e.Y)
            {
                Cursor = Cursors.Arrow;
                if (audioTextState != ButtonState.PRESSED)
                {
                    audioTextState = ButtonState.HOVER;
                }
                Invalidate();
            }
            else if (playState == PlayState.VIDEO && subtitlesTextRect.X < e.X && subtitlesTextRect.X + subtitlesTextRect.Width > e.X && subtitlesTextRect.Y < e.Y && subtitlesTextRect.Y + subtitlesTextRect.Height > e.Y)
            {
                Cursor = Cursors.Arrow;
                if (subtitlesTextState != ButtonState.PRESSED)
                {
                    subtitlesTextState = ButtonState.HOVER;
                }
                Invalidate();
            }
            else if (playState == PlayState.VIDEO && chaptersTextRect.X < e.X && chaptersTextRect.X + chaptersTextRect.Width > e.X && chaptersTextRect.Y < e.Y && chaptersTextRect.Y + chaptersTextRect.Height > e.Y)
            {
                Cursor = Cursors.Arrow;
                if (chaptersTextState != ButtonState.PRESSED)
                {
                    chaptersTextState = ButtonState.HOVER;
                }
                Invalidate();
            }
            else if (e.Y < 5 && !fullscreen)
            {
                // When nothing else was hit, the top 5 pixels show the vertical resize cursor
                // unless in fullscreen.
                Cursor = Cursors.SizeNS;
            }
            // Standard tabs
            Int32 tabDistance = tab2Rect.X - tab1Rect.X;
            // Tabs are tested after the chain and independently of it, with the standard tab
            // geometry for every state. Hovering the MORE slot marks tab displaynumber as HOVER,
            // which OnPaint reads to draw MORE pressed.
            Int32 tabDistanceY = tab2Rect.Y - tab1Rect.Y;
            // Loop for hover on all tabs
            for (Int32 i = 0; i < tabStates.Count; i++)
            {
                if (-backRect.X + tab1Rect.X + i * tabDistance < e.X && -backRect.X + tab1Rect.X + i * tabDistance + tab1Rect.Width > e.X && tab1Rect.Y - backRect.Y + i * tabDistanceY < e.Y && tab1Rect.Y - backRect.Y + i * tabDistanceY + tab1Rect.Height > e.Y)
                {
                    // A hovered tab shows the hand cursor, overriding the arrow set above.
                    Cursor = Cursors.Hand;
                    if (tabStates[i] != ButtonState.PRESSED)
                    {
                        tabStates[i] = ButtonState.HOVER;
                    }
                    Invalidate();
                }
            }
            if (e.Y > 4 && e.Button != MouseButtons.Left && (Cursor == Cursors.SizeNS))
            {
                Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Turns every HOVER state back to STANDARD and leaves PRESSED and ACTIVE states alone.
        /// Several Invalidate calls before the next paint still produce a single repaint.
        /// </summary>
        void resetStandard()
        {
            if (minState == ButtonState.HOVER)
            {
                minState = ButtonState.STANDARD;
                Invalidate();
            }
            if (maxState == ButtonState.HOVER)
            {
                maxState = ButtonState.STANDARD;
                Invalidate();
            }
            if (fullState == ButtonState.HOVER)
            {
                fullState = ButtonState.STANDARD;
                Invalidate();
            }
            if (closeState == ButtonState.HOVER)
            {
                closeState = ButtonState.STANDARD;
                Invalidate();
            }
            for (Int32 i = 0; i < tabStates.Count; i++)
            {
                if (tabStates[i] == ButtonState.HOVER) 
                {
                    tabStates[i] = ButtonState.STANDARD;
                    Invalidate();
                }
            }
            if (playTextState == ButtonState.HOVER)
            {
                playTextState = ButtonState.STANDARD;
                Invalidate();
            }
            if (settingsTextState == ButtonState.HOVER)
            {
                settingsTextState = ButtonState.STANDARD;
                Invalidate();
            }
            if (controlsTextState == ButtonState.HOVER)
            {
                controlsTextState = ButtonState.STANDARD;
                Invalidate();
            }
            if (helpTextState == ButtonState.HOVER)
            {
                helpTextState = ButtonState.STANDARD;
                Invalidate();
            }
            if (videoTextState == ButtonState.HOVER)
            {
                videoTextState = ButtonState.STANDARD;
                Invalidate();
            }
            if (audioTextState == ButtonState.HOVER)
            {
                audioTextState = ButtonState.STANDARD;
                Invalidate();
            }
            if (subtitlesTextState == ButtonState.HOVER)
            {
                subtitlesTextState = ButtonState.STANDARD;
                Invalidate();
            }
            if (chaptersTextState == ButtonState.HOVER)
            {
                chaptersTextState = ButtonState.STANDARD;
                Invalidate();
            }
            if (visualizationTextState == ButtonState.HOVER)
            {
                visualizationTextState = ButtonState.STANDARD;
                Invalidate();
            }
            if (equalizerTextState == ButtonState.HOVER)
            {
                equalizerTextState = ButtonState.STANDARD;
                Invalidate();
            }

        }

        private void TabsControl_MouseDown(object sender, MouseEventArgs e)
        {
            Int32 backDistance = backRect.X + backRect.Width;
            // Set all clicked button of border and tabs
            if (Width - backDistance + minRect.X < e.X && Width - backDistance + minRect.X + minRect.Width > e.X && minRect.Y - backRect.Y < e.Y && minRect.Y - backRect.Y + minRect.Height > e.Y)
            {
                // Minimize and close toggle. A second press while still PRESSED returns to HOVER,
                // and MouseUp then raises nothing for that button.
                minState = (minState != ButtonState.PRESSED ? ButtonState.PRESSED : ButtonState.HOVER);
                Invalidate();
            }
            else if (Width - backDistance + maxRect.X < e.X && Width - backDistance + maxRect.X + maxRect.Width > e.X && maxRect.Y - backRect.Y < e.Y && maxRect.Y - backRect.Y + maxRect.Height > e.Y)
            {
                // Maximize and fullscreen become PRESSED from any state, including ACTIVE, and
                // MouseUp turns them ACTIVE again.
                maxState = ButtonState.PRESSED;
                Invalidate();
            }
            else if (Width - backDistance + fullRect.X < e.X && Width - backDistance + fullRect.X + fullRect.Width > e.X && fullRect.Y - backRect.Y < e.Y && fullRect.Y - backRect.Y + fullRect.Height > e.Y)
            {
                fullState = ButtonState.PRESSED;
                Invalidate();
            }
            else if (Width - backDistance + closeRect.X < e.X && Width - backDistance + closeRect.X + closeRect.Width > e.X && closeRect.Y - backRect.Y < e.Y && closeRect.Y - backRect.Y + closeRect.Height > e.Y)
            {
                closeState = (closeState != ButtonState.PRESSED ? ButtonState.PRESSED : ButtonState.HOVER);
                Invalidate();
            }
            else if (playTextRect.X < e.X && playTextRect.X + playTextRect.Width > e.X && playTextRect.Y < e.Y && playTextRect.Y + playTextRect.Height > e.Y)
            {
                
                // A menu item raises its event only on the change to PRESSED. Nothing in this
                // class clears PRESSED, so later clicks are ignored until its state field is
                // changed from outside.
                if (playTextState != ButtonState.PRESSED)
                {
                    playTextState = ButtonState.PRESSED;
                    if (MenuPlayEvent != null)
                    {
                        MenuPlayEvent(this, new EventArgs());
                    }
                }
                Invalidate();
            }
            else if (settingsTextRect.X < e.X && settingsTextRect.X + settingsTextRect.Width > e.X && settingsTextRect.Y < e.Y && settingsTextRect.Y + playTextRect.Height > e.Y)
            {

                if (settingsTextState != ButtonState.PRESSED)
                {
                    settingsTextState = ButtonState.PRESSED;
                    if (MenuSettingsEvent != null)
                    {
                        MenuSettingsEvent(this, new EventArgs());
                    }

                }
                Invalidate();
            }
            else if (controlsTextRect.X < e.X && controlsTextRect.X + controlsTextRect.Width > e.X && controlsTextRect.Y < e.Y && controlsTextRect.Y + controlsTextRect.Height > e.Y)
            {

                if (controlsTextState != ButtonState.PRESSED)
                {
                    controlsTextState = ButtonState.PRESSED;
                    if (MenuControlsEvent != null)
                    {
                        MenuControlsEvent(this, new EventArgs());
                    }

                }
                Invalidate();
            }
            else if (helpTextRect.X < e.X && helpTextRect.X + helpTextRect.Width > e.X && helpTextRect.Y < e.Y && helpTextRect.Y + helpTextRect.Height > e.Y)
            {

                if (helpTextState != ButtonState.PRESSED)
                {
                    helpTextState = ButtonState.PRESSED;
                    if (MenuHelpEvent != null)
                    {
                        MenuHelpEvent(this, new EventArgs());
                    }

                }
                Invalidate();
            }
            else if (playState == PlayState.AUDIO && visualizationTextRect.X < e.X && visualizationTextRect.X + visualizationTextRect.Width > e.X && visualizationTextRect.Y < e.Y && visualizationTextRect.Y + visualizationTextRect.Height > e.Y)
            {

                if (visualizationTextState != ButtonState.PRESSED)
                {
                    visualizationTextState = ButtonState.PRESSED;
                    if (MenuVisualizationEvent != null)
                    {
                        MenuVisualizationEvent(this, new EventArgs());
                    }

                }
                Invalidate();
            }
            else if (playState == PlayState.AUDIO && equalizerTextRect.X < e.X && equalizerTextRect.X + equalizerTextRect.Width > e.X && equalizerTextRect.Y < e.Y && equalizerTextRect.Y + equalizerTextRect.Height > e.Y)
            {

                if (equalizerTextState != ButtonState.PRESSED)
                {
                    equalizerTextState = ButtonState.PRESSED;
                    if (MenuEqualizerEvent != null)
                    {
                        MenuEqualizerEvent(this, new EventArgs());
                    }

                }
                Invalidate();
            }
            else if (playState == PlayState.VIDEO && videoTextRect.X < e.X && videoTextRect.X + videoTextRect.Width > e.X && videoTextRect.Y < e.Y && videoTextRect.Y + videoTextRect.Height > e.Y)
            {

                if (videoTextState != ButtonState.PRESSED)
                {
                    videoTextState = ButtonState.PRESSED;
                    if (MenuVideoEvent != null)
                    {
                        MenuVideoEvent(this, new EventArgs());
                    }

                }
                Invalidate();
            }
            else if (playState == PlayState.VIDEO && audioTextRect.X < e.X && audioTextRect.X + audioTextRect.Width > e.X && audioTextRect.Y < e.Y && audioTextRect.Y + audioTextRect.Height > e.Y)
            {

                if (audioTextState != ButtonState.PRESSED)
                {
                    audioTextState = ButtonState.PRESSED;
                    if (MenuAudioEvent != null)
                    {
                        MenuAudioEvent(this, new EventArgs());
                    }

                }
                Invalidate();
            }
            else if (playState == PlayState.VIDEO && subtitlesTextRect.X < e.X && subtitlesTextRect.X + subtitlesTextRect.Width > e.X && subtitlesTextRect.Y < e.Y && subtitlesTextRect.Y + subtitlesTextRect.Height > e.Y)
            {

                if (subtitlesTextState != ButtonState.PRESSED)
                {
                    subtitlesTextState = ButtonState.PRESSED;
                    if (MenuSubtitlesEvent != null)
                    {
                        MenuSubtitlesEvent(this, new EventArgs());
                    }

                }
                Invalidate();
            }
            else if (playState == PlayState.VIDEO && chaptersTextRect.X < e.X && chaptersTextRect.X + chaptersTextRect.Width > e.X && chaptersTextRect.Y < e.Y && chaptersTextRect.Y + chaptersTextRect.Height > e.Y)
            {

                if (chaptersTextState != ButtonState.PRESSED)
                {
                    chaptersTextState = ButtonState.PRESSED;
                    if (MenuChaptersEvent != null)
                    {
                        MenuChaptersEvent(this, new EventArgs());
                    }

                }
                Invalidate();
            }
            else if (e.Y < 25)
            {
                // Top control!
                if (TopEvent != null)
                {
                    // Only presses in the top 25 pixels that hit no border button or menu item
                    // reach here. The tab loop below still runs, so a tab inside that band is also
                    // selected.
                    TopEvent(this, new EventArgs());
                }
            }
            // Standard tabs
            Int32 tabDistance = tab2Rect.X - tab1Rect.X;
            Int32 tabDistanceY = tab2Rect.Y - tab1Rect.Y;
            // Same hit test as MouseMove. When the tabs overflow, slot displaynumber is the MORE
            // entry, using the count from the last paint.
            for (Int32 i = 0; i < tabStates.Count; i++)
            {
                if (-backRect.X + tab1Rect.X + i * tabDistance < e.X && -backRect.X + tab1Rect.X + i * tabDistance + tab1Rect.Width > e.X && tab1Rect.Y - backRect.Y + i * tabDistanceY < e.Y && tab1Rect.Y - backRect.Y + i * tabDistanceY + tab1Rect.Height > e.Y)
                {
                    // On overflow, the context menu is rebuilt with one item per hidden tab, named
                    // by its tab index, and opened just below the MORE slot.
                    if (i == displaynumber && tabStates.Count - 1 > displaynumber)
                    {
                        contextMenuStripMore.Items.Clear();
                        for (Int32 p = displaynumber; p < tabStates.Count; p++)
                        {
                            ToolStripMenuItem tsmi = new ToolStripMenuItem();
                            tsmi.Name = p.ToString();
                            tsmi.Text = tabTitles[p];
                            contextMenuStripMore.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { tsmi });
                        }
                        // Removing the handler before adding it keeps exactly one ItemClicked
                        // handler attached however often the menu opens; removing a handler that
                        // is not attached does nothing.
                        contextMenuStripMore.ItemClicked -= new System.Windows.Forms.ToolStripItemClickedEventHandler(contextMenuStripMore_ItemClicked);
                        contextMenuStripMore.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(contextMenuStripMore_ItemClicked);
                        contextMenuStripMore.Show(this, -backRect.X + tab1Rect.X + i * tabDistance, tab1Rect.Y - backRect.Y + i * tabDistanceY + tab1Rect.Height);
                        Invalidate();
                        // Returning here ends the loop, so the hidden tab at this index is not
                        // also selected by the same click.
                        return;
                    }
                    // Selecting a tab clears all the others first, so at most one tab is PRESSED.
                    // Clicking the tab that is already PRESSED raises no event.
                    if (tabStates[i] != ButtonState.PRESSED)
                    {
                        setStandardTabs();

                        tabStates[i] = ButtonState.PRESSED;
                        if (TabEvent != null)
                        {
                            TabEvent(this, i);
                        }
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Selects the hidden tab whose index is stored in the item's Name. Unlike a click on a
        /// visible tab, it raises TabEvent even if that tab was already selected.
        /// </summary>
        void contextMenuStripMore_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
        {
            Int32 tabID = Convert.ToInt32(e.ClickedItem.Name);
            setStandardTabs();

            tabStates[tabID] = ButtonState.PRESSED;
            if (TabEvent != null)
            {
                TabEvent(this, tabID);
            }
        }
        /// <summary>
        /// Puts every tab, hovered or pressed, back to STANDARD.
        /// </summary>
        void setStandardTabs()
        {
            for (Int32 i = 0; i < tabStates.Count; i++)
            {
                tabStates[i] = ButtonState.STANDARD;
            }
        }
        /// <summary>
        /// Acts on whatever buttons MouseDown left PRESSED, wherever the pointer is at release.
        /// Close and minimize return to HOVER; maximize and fullscreen become ACTIVE.
        /// </summary>
        private void TabsControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (closeState == ButtonState.PRESSED)
            {
                if (CloseEvent != null)
                {
                    // CloseEvent handlers run while closeState is still PRESSED, and it becomes
                    // HOVER only afterwards.
                    CloseEvent(this, new EventArgs());
                }
                closeState = ButtonState.HOVER;
            }
            if (minState == ButtonState.PRESSED)
            {
                minState = ButtonState.HOVER;
                if (MinimizedEvent != null)
                {
                    MinimizedEvent(this, new EventArgs());
                }
            }
            if (fullState == ButtonState.PRESSED)
            {
                // A PRESSED maximize or fullscreen button always becomes ACTIVE here, so repeated
                // clicks leave it ACTIVE.
                fullState = ButtonState.ACTIVE;
                if (FullscreenEvent != null)
                {
                    FullscreenEvent(this, new EventArgs());
                }
            }
            if (maxState == ButtonState.PRESSED)
            {
                maxState = ButtonState.ACTIVE;
                if (MaximizedEvent != null)
                {
                    MaximizedEvent(this, new EventArgs());
                }
            }
        }

        private void TabsControl_MouseLeave(object sender, EventArgs e)
        {
            // Leaving the control resets the border buttons but keeps maximize and fullscreen when
            // ACTIVE. A button still PRESSED becomes STANDARD, so a later MouseUp raises nothing
            // for it.
            closeState = ButtonState.STANDARD;
            minState = ButtonState.STANDARD;
            if (fullState != ButtonState.ACTIVE)
            {
                fullState = ButtonState.STANDARD;
            }
            if (maxState != ButtonState.ACTIVE)
            {
                maxState = ButtonState.STANDARD;
            }

            // Tab and menu hovers are cleared too, while PRESSED tabs and menu items stay.
            resetStandard();
            Invalidate();
        }

        // SETTING SKIN

        internal void setTab1Hover(Bitmap bitmap, Rectangle rectangle)
        {
            tab1HImage = bitmap;
            tab1HRect = rectangle;
        }

        internal void setTab2Hover(Bitmap bitmap, Rectangle rectangle)
        {
            tab2HImage = bitmap;
            tab2HRect = rectangle;
        }

        internal void setMinimizeHover(Bitmap bitmap, Rectangle rectangle)
        {
            minHImage = bitmap;
            minHRect = rectangle;
        }

        internal void setMaximizeHover(Bitmap bitmap, Rectangle rectangle)
        {
            maxHImage = bitmap;
            maxHRect = rectangle;
        }

        internal void setFullscreenHover(Bitmap bitmap, Rectangle rectangle)
        {
            fullHImage = bitmap;
            fullHRect = rectangle;
        }

        internal void setCloseHover(Bitmap bitmap, Rectangle rectangle)
        {
            closeHImage = bitmap;
            closeHRect = rectangle;
        }

        internal void setTab1Pressed(Bitmap bitmap, Rectangle rectangle)
        {
            tab1PImage = bitmap;
            tab1PRect = rectangle;
        }

        internal void setTab2Pressed(Bitmap bitmap, Rectangle rectangle)
        {
            tab2PImage = bitmap;
            tab2PRect = rectangle;
        }

        internal void setMinimizePressed(Bitmap bitmap, Rectangle rectangle)
        {
            minPImage = bitmap;
            minPRect = rectangle;
        }

        internal void setMaximizePressed(Bitmap bitmap, Rectangle rectangle)
        {
            maxPImage = bitmap;
            maxPRect = rectangle;
        }

        internal void setFullscreenPressed(Bitmap bitmap, Rectangle rectangle)
        {
            fullPImage = bitmap;
            fullPRect = rectangle;
        }

        internal void setClosePressed(Bitmap bitmap, Rectangle rectangle)
        {
            closePImage = bitmap;
            closePRect = rectangle;
        }

        /// <summary>
        /// Applies the skin's text bitmap: text drawn with myTextureBrush takes its colours from
        /// it, and the shadow brush and tab font are recreated.
        /// </summary>
        internal void setBrushes(Bitmap bitmap)
        {
            textFill = bitmap;
            // The brushes and font of an earlier skin are released before they are replaced.
            myTextureBrush.Dispose();
            shadow.Dispose();
            tabFont.Dispose();
            myTextureBrush = new TextureBrush(textFill);
            shadow = new System.Drawing.SolidBrush(Color.Black);
            // Tab labels switch to 9 px here, down from the constructor's 10 px.
            tabFont = new Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Pixel);
        }

        internal void setFullscreen(Boolean fullScreen)
        {
            fullscreen = fullScreen;
            if (!fullScreen)
            {
                // Leaving fullscreen stops any slide, shows the strip and puts it straight back at
                // its resting position.
                timerAnimate.Stop();
                Visible = true;
                backRect = oldBackRect;
                Invalidate();
            }
            else
            {
                // Entering fullscreen starts at frame 20, where the strip is fully in view, and
                // the ticks slide it out until frame 40.
                frame = 20;
                timerAnimate.Start();
            }
        }

        private void timerAnimate_Tick(object sender, EventArgs e)
        {
            // The offset from rest is Height x (1 - f(40 - f)/400), and f(40 - f) peaks at 400
            // when f is 20. For a 40-pixel background, f 0 gives 40, f 10 gives 10, f 19 gives 0.1
            // truncated to 0, f 30 gives 10 and f 39 gives 36. A larger backRect.Y draws
            // everything higher.
            backRect.Y = oldBackRect.Y + (Int32)((double)oldBackRect.Height / 400 * (400 - (40 * frame - (frame * frame))));
            frame++;
            Invalidate();
            // Frame 40 ends the slide-out and rewinds to 0 for the next slide-in; frame 20 ends
            // the slide-in. Each run is 20 ticks of the 40 ms timer.
            if (frame == 40)
            {
                frame = 0;
                timerAnimate.Stop();
            }
            else if (frame == 20)
            {
                timerAnimate.Stop();
            }

        }
        /// <summary>
        /// Starts the slide from the current frame. After a visibility change that is frame 0, so
        /// the strip slides down from fully raised into place.
        /// </summary>
        internal void animate()
        {
            Visible = true;
            timerAnimate.Start();
        }

        private void TabsControl_VisibleChanged(object sender, EventArgs e)
        {
            // Any visibility change cancels a running slide and rewinds it to the start.
            frame = 0;
            timerAnimate.Stop();
        }

        internal void addTab(String name)
        {
            // The new tab starts unselected and appears on the next paint.
            tabStates.Add(ButtonState.STANDARD);
            tabTitles.Add(name);
        }

        internal void clearTabs()
        {
            // Leaves exactly one tab, the playback tab, and selects it.
            tabStates.Clear();
            tabTitles.Clear();
            addTab(playbackString);
            setPlayback();
        }

        internal void setPlayback()
        {
            // Selects the first tab. Writing tabStates[0] on an empty list throws, so a tab must
            // be added before this is called.
            setStandardTabs();
            tabStates[0] = ButtonState.PRESSED;
        }
    }
}
