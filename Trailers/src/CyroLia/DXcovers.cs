/*
 * Shows movie posters as textured quads in a Direct3D scene drawn through a Common3D helper, with
 * an information panel for the poster the user clicks. init builds the device and the fixed quads,
 * then starts a loader worker that downloads an XML feed, caches each poster on disk and hands it
 * to drawCover, which creates every cover's vertices when the first poster arrives and stores one
 * texture per cover. render, driven by OnPaint, draws the covers, the selection frame and the
 * panel quads from fields written by the mouse handlers, a 500 ms hover timer and both workers. A
 * short left click starts a second worker that reads that cover's feed entries into the panel
 * texture and the stream address; the next click closes the panel and can raise TrailerEvent. init
 * must run before any other member that touches c3d, because c3d is created there.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Xml;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace CyroLia
{
    public class DXcovers : UserControl
    {
        /// <summary>
        /// previousX and previousY hold the last pointer position seen by MouseMove, in client
        /// pixels, and the hover timer picks from them; previousIndex is the last hovered cover, so
        /// the label is redrawn only when that index changes.
        /// </summary>
        int previousX = 0, previousY = 0, previousIndex = 0, initW, initH;
        Point selectPoint = new Point(1, 1);
        /// <summary>
        /// Each array holds quads as six vertices, two triangles that repeat two corners;
        /// verticesarray holds six vertices per cover, in cover index order.
        /// </summary>
        CustomVertex.PositionNormalTextured[] verticesarray, selecterarray, backgroundarray, infoPanelarray, infoTextarray, infoCoverarray, playarray;
        Common3D c3d;
        /// <summary>
        /// Vertices are collected in these lists and then copied into the typed arrays above with
        /// ToArray.
        /// </summary>
        ArrayList verticeslist = new ArrayList();
        ArrayList selecterlist = new ArrayList();
        ArrayList infoPanellist = new ArrayList();
        ArrayList infoTextlist = new ArrayList();
        ArrayList infoCoverlist = new ArrayList();
        ArrayList playlist = new ArrayList();
        ArrayList backgroundlist = new ArrayList();
        /// <summary>
        /// Both arrays are indexed by cover number: texturePath holds the cached file that the info
        /// worker loads for the panel's cover image, and movieName holds the title used for the
        /// selection label.
        /// </summary>
        string[] texturePath, movieName;
        /// <summary>
        /// start and startPos record when and where, in screen coordinates, the last button press
        /// happened, so MouseUp can tell a click from a drag.
        /// </summary>
        System.DateTime start;
        Point startPos;
        bool clicked = false;           // covers are clicked or not
        bool infoShow = false;          // show info window
        /// <summary>
        /// Counts frames of panel movement: render shifts the panel while this is below 50, so
        /// opening (set to 0) moves it for 50 frames and closing (set to -100) for 150 frames.
        /// </summary>
        int infoY = 65;
        /// <summary>
        /// render returns early only while the control is hidden and this is still false.
        /// </summary>
        bool loadStarted = false;
        /// <summary>
        /// Base image for the selection label, and also the object writeText locks on.
        /// </summary>
        Image pic;
        Texture selecter, background, infoPanel, infoText, infoCover, playTexture;
        Texture[] scenerytextures;
        Bitmap selecterBitmap = Trailers.Properties.Resources.selecter2;
        Bitmap info = Trailers.Properties.Resources.infox;
        Bitmap playButton = Trailers.Properties.Resources.trailer_play;
        /// <summary>
        /// Element lists taken from the feed by the loader worker and read by the info worker,
        /// matched to covers by position alone.
        /// </summary>
        XmlNodeList infoList, genreList, previewList;
        private Timer selectTimer = new Timer();
        private Image[] smallImages;    // thumbnails
        /// <summary>
        /// Stays null until the info worker has read the selected cover's preview entry;
        /// TrailerEvent is raised only when it is set.
        /// </summary>
        private string trailerURL;      // url to trailers stream
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.ComponentModel.IContainer components;
        private System.ComponentModel.BackgroundWorker backgroundWorker2;

        /**
         * constructor
         */
        public DXcovers()
        {
            InitializeComponent();
            // With these styles WinForms paints no background of its own, so all drawing happens
            // through OnPaint and render.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, true);
            // close calls CancelAsync, and BackgroundWorker throws InvalidOperationException on
            // CancelAsync unless this flag is set.
            backgroundWorker1.WorkerSupportsCancellation = true;
        }


        /**
         * initialize device and draw backgrounds and other textures
         */
        public void init()
        {
            // Both the initial and current sizes start at the control's size; DXcovers_Resize
            // keeps the current ones updated later.
            c3d = new Common3D();
            c3d.initH = this.Height;
            c3d.initW = this.Width;
            c3d.height = this.Height;
            c3d.width = this.Width;
            c3d.InitializeDevice(this.Handle, this.Width, this.Height);

            // pic is the clean frame image that writeText copies before each label is drawn on it.
            pic = selecterBitmap;

            // Selection frame quad from x -0.15 to 1.05 and y 1.1 to 1.45, at z 0.01 so it sits
            // just in front of the covers at z 0; u runs from 1 on the left to 0 on the right.
            selecterlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(-0.15f, 1.1f, 0.01f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));
            selecterlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(1.05f, 1.1f, 0.01f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 1.0f));
            selecterlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(1.05f, 1.45f, 0.01f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
            selecterlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(1.05f, 1.45f, 0.01f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
            selecterlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(-0.15f, 1.45f, 0.01f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 0.0f));
            selecterlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(-0.15f, 1.1f, 0.01f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));            
            selecterarray = (CustomVertex.PositionNormalTextured[])selecterlist.ToArray(typeof(CustomVertex.PositionNormalTextured));

            // A 400 by 13 unit quad at z -0.1, behind the covers.
            backgroundlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(-200.00f, -3.00f, -0.1f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));
            backgroundlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(200.00f, -3.00f, -0.1f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 1.0f));
            backgroundlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(200.00f, 10.00f, -0.1f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
            backgroundlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(200.00f, 10.00f, -0.1f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
            backgroundlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(-200.00f, 10.00f, -0.1f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 0.0f));
            backgroundlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(-200.00f, -3.00f, -0.1f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));
            backgroundarray = (CustomVertex.PositionNormalTextured[])backgroundlist.ToArray(typeof(CustomVertex.PositionNormalTextured));

            // Panel quad from x -110 to -100, far to the left of the covers; render later takes
            // the panel arrays from changeInfoSize when a selection stops the camera.
            infoPanellist.Add(new CustomVertex.PositionNormalTextured(new Vector3(-100.00f, -1.00f, -0.1f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));
            infoPanellist.Add(new CustomVertex.PositionNormalTextured(new Vector3(-110.00f, -1.00f, -0.1f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 1.0f));
            infoPanellist.Add(new CustomVertex.PositionNormalTextured(new Vector3(-110.00f, 1.00f, -0.1f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
            infoPanellist.Add(new CustomVertex.PositionNormalTextured(new Vector3(-110.00f, 1.00f, -0.1f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
            infoPanellist.Add(new CustomVertex.PositionNormalTextured(new Vector3(-100.00f, 1.00f, -0.1f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 0.0f));
            infoPanellist.Add(new CustomVertex.PositionNormalTextured(new Vector3(-100.00f, -1.00f, -0.1f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));            
            infoPanelarray = (CustomVertex.PositionNormalTextured[])infoPanellist.ToArray(typeof(CustomVertex.PositionNormalTextured));
            // These names refer to the same array object, so until changeInfoSize replaces them
            // through its out parameters, each frame's Y shift in render is applied to that one
            // array four times.
            infoTextarray = infoPanelarray;
            infoCoverarray = infoPanelarray;
            playarray = infoPanelarray;
            
            // infoText and infoCover are not loaded here; they stay null until the info worker
            // creates them.
            selecter = c3d.LoadTexture(selecterBitmap);
            playTexture = c3d.LoadTexture(playButton);
            infoPanel = c3d.LoadTexture(info);

            // The handlers are attached only after c3d exists, because every one of them calls
            // into it.
            this.Resize += new EventHandler(DXcovers_Resize);
            backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker1_RunWorkerCompleted);
            // The loader runs on a worker thread and calls drawCover and writeText from there; its
            // completion raises FinishedEvent.
            backgroundWorker1.RunWorkerAsync();

            this.MouseWheel += new MouseEventHandler(DXcovers_MouseWheel);
            this.MouseDown += new MouseEventHandler(DXcovers_MouseDown);
            this.MouseUp += new MouseEventHandler(DXcovers_MouseUp);
            this.MouseMove += new MouseEventHandler(DXcovers_MouseMove);
            
            // Every 500 ms the timer checks which cover is under the pointer, see
            // selectTimer_Tick.
            selectTimer.Interval = 500;
            selectTimer.Tick += new EventHandler(selectTimer_Tick);
            selectTimer.Start();
            // loadStarted is set as soon as the worker has started.
            // FinishedEvent is what marks the end of loading.
            loadStarted = true;
        }

        /**
         * write information about selected cover to image
         * @param title title
         * @param prod production studio
         * @param date release date
         * @param text cover description
         * @param genre categories
         * @param rating 
         * @param director
         */
        public void writeInfo(string title, string prod, string date, string text, string genre, string rating, string director)
        {
               // Renders the panel text into a 700 by 700 bitmap, halves it to 350 by 350 with
               // ScaleByPercent and uploads the result as infoText; it runs on the info worker
               // thread.
               using (StringFormat sf = new StringFormat())
        {
           sf.Trimming = StringTrimming.EllipsisCharacter;
           // LineLimit shows only whole lines within each band, and EllipsisCharacter marks text
           // cut off at the end.
           sf.FormatFlags = StringFormatFlags.LineLimit;
           sf.LineAlignment = StringAlignment.Center;
           // Every band starts at x 37 and is 663 pixels wide; the description band from y 108 to
           // 458 is the only tall one, and the title band is 58 pixels high for the 36 point font.
           Bitmap bitmap = new Bitmap(700, 700);
            // create rectangles for texts
           Rectangle bounds = new Rectangle(37, 24, bitmap.Width - 37, 58);
           Rectangle prodBounds = new Rectangle(37, 85, bitmap.Width - 37, 24);
           Rectangle textBounds = new Rectangle(37, 108, bitmap.Width - 37, 350);
           Rectangle dateBounds = new Rectangle(37, 488, bitmap.Width - 37, 30);
           Rectangle genreBounds = new Rectangle(37, 519, bitmap.Width - 37, 26);
           Rectangle ratingBounds = new Rectangle(37, 545, bitmap.Width - 37, 26);
           Rectangle directorBounds = new Rectangle(37, 571, bitmap.Width - 37, 26);
           using (Graphics g = Graphics.FromImage(bitmap))
            {
               System.Drawing.Font f = new System.Drawing.Font("Arial", 36, FontStyle.Bold);
               System.Drawing.Font f1 = new System.Drawing.Font("Arial", 16);
               System.Drawing.Font f2 = new System.Drawing.Font("Arial", 18, FontStyle.Bold);
               using (Brush b = new SolidBrush(Color.White))
               {
                   g.DrawString(title, f, b, bounds, sf);
                   g.DrawString(date, f2, b, dateBounds, sf);
               }
               using (Brush b = new SolidBrush(Color.WhiteSmoke))
               {
                   g.DrawString(text, f1, b, textBounds, sf);
               }
               using (Brush b = new SolidBrush(Color.FromArgb(224, 224, 224)))
               {
                   g.DrawString(prod, f1, b, prodBounds, sf);
                   g.DrawString(genre, f1, b, genreBounds, sf);
                   g.DrawString(rating, f1, b, ratingBounds, sf);
                   g.DrawString(director, f1, b, directorBounds, sf);
               }
               g.DrawImage(bitmap, bitmap.Width, bitmap.Height);
               // full keeps the 700 pixel original so it can be disposed after the scaled copy has
               // been uploaded.
               Bitmap full = bitmap;
               bitmap = (Bitmap)ScaleByPercent(bitmap, 50);
               infoText = c3d.LoadTexture(bitmap);
               g.Dispose();
               full.Dispose();
               bitmap.Dispose();
               f.Dispose();
               f1.Dispose();
               f2.Dispose();
            }
        }
        }
        /**
         * scale image
         * @param imgPhoto image to be scaled
         * @param Percent scale percentage
         * @return image scaled
         */
        private static Image ScaleByPercent(Image imgPhoto, int Percent)
        {
            // Percent is a whole percentage, so 50 gives a factor of 0.5.
            float nPercent = ((float)Percent / 100);

            int sourceWidth = imgPhoto.Width;
            int sourceHeight = imgPhoto.Height;
            int sourceX = 0;
            int sourceY = 0;
            int destX = 0;
            int destY = 0;

            // Sizes are truncated: a 701 pixel side at 50 percent becomes 350.
            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);

            // The result is a new 32 bit ARGB bitmap owned by the caller; the source image is left
            // as it is.
            Bitmap bmPhoto = new Bitmap(destWidth, destHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            if (imgPhoto.HorizontalResolution > 0 && imgPhoto.VerticalResolution > 0) // libgdiplus gives new bitmaps 0 dpi
            bmPhoto.SetResolution(imgPhoto.HorizontalResolution, imgPhoto.VerticalResolution);

            Graphics grPhoto = Graphics.FromImage(bmPhoto);
            grPhoto.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            // Draws the whole source rectangle into the smaller destination rectangle, so bicubic
            // interpolation does the downscaling.
            grPhoto.DrawImage(imgPhoto,
                new Rectangle(destX, destY, destWidth, destHeight),
                new Rectangle(sourceX, sourceY, sourceWidth, sourceHeight),
                GraphicsUnit.Pixel);

            grPhoto.Dispose();
            return bmPhoto;
        }

        /// <summary>
        /// Replaces the PictureBox image with a copy at half width and height, using integer
        /// division; any exception, including one from a missing image, is swallowed and the
        /// original image stays in place.
        /// </summary>
        public void ResizeBitmap(PictureBox b)
        {
            try
            {
                Image nb = new Bitmap(b.Image.Width / 2, b.Image.Height / 2);
                using (Graphics gr = Graphics.FromImage(nb))
                {
                    gr.DrawImage(b.Image, 0, 0, b.Image.Width / 2, b.Image.Height / 2);
                }
                b.Image = nb;
            }
            catch (Exception) { }
        }
        /**
         * write text to top of image
         * @param title text to be written
         */
        public void writeText(string title)
        {   
       // The hover timer and the loader both write the label; pic is shared between them.
       lock (pic)
       using (StringFormat sf = new StringFormat())
        {
           // NoWrap keeps the label on one line, and an over-long title ends in an ellipsis.
           sf.Trimming = StringTrimming.EllipsisCharacter;
           sf.FormatFlags = StringFormatFlags.NoWrap;
           sf.LineAlignment = StringAlignment.Center;
           // The label is drawn on a copy, so pic keeps the clean frame and each call starts from
           // it.
           Image image = new Bitmap(pic);
           // A 20 pixel high band 4 pixels in from each side and 6 from the top of the frame
           // image.
           Rectangle bounds = new Rectangle(4, 6, image.Width - 8, 20);
           using (Graphics g = Graphics.FromImage(image))
            {
               System.Drawing.Font f = new System.Drawing.Font("Arial Black", 14);
               using (Brush b = new SolidBrush(Color.White))
               {
                   g.DrawString(title, f, b, bounds, sf);
               }
               g.DrawImage(image, image.Width, image.Height);
               Bitmap b1 = new Bitmap(image);
               // Replaces the selection frame texture that render draws, so the new label appears
               // on the next frame.
               selecter = c3d.LoadTexture(b1);
               b1.Dispose();
               f.Dispose();
               g.Dispose();
            }
           image.Dispose();
        }
        }

        /**
         * close device
         */
        public void close()
        {
            // The loader worker is asked to stop before c3d is closed, because the worker also
            // calls into c3d; it stops before its next cover.
            backgroundWorker1.CancelAsync();
            // Disposing does not wait for the worker, which stops only at its next cancellation
            // check.
            backgroundWorker1.Dispose();
            c3d.close();
        }

        /// <summary>
        /// Stops the hover timer when the host disposes the control
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The timer is created directly in a field initializer and is not added to components,
            // so it is disposed here.
            if (disposing)
                selectTimer.Dispose();
            base.Dispose(disposing);
        }

        /**
         * url to the stream of the selected trailer
         */
        internal string getStreamURL()
        {
            return trailerURL;
        }

        /**
         * timer for text redraw
         */
        void selectTimer_Tick(object sender, EventArgs e)
        {
            // While a cover is selected the label stays fixed, even if the pointer moves over
            // other covers.
            if (!clicked)
            {
                // Uses the last MouseMove position in client pixels; -1 means no cover is under
                // it.
                int index = c3d.pointingAt(previousX, previousY, verticesarray);
                // Example: moving from cover 2 to cover 5 rewrites the label once, and further
                // ticks over cover 5 do nothing.
                if (index != previousIndex && index != -1)
                {
                    c3d.selectIndex = index;
                    writeText(movieName[index]);
                    previousIndex = index;
                }
            }
        }
        /**
         * mouse events for covers
         */
        void DXcovers_MouseUp(object sender, MouseEventArgs e)
        {
            System.DateTime end = System.DateTime.Now;
            // Screen coordinates are used here, as in MouseDown, so both positions are in the same
            // space.
            Point pos = Control.MousePosition;
            uint x = (uint)Math.Abs(pos.X - startPos.X);
            uint y = (uint)Math.Abs(pos.Y - startPos.Y);
            // A click means release within 400 ms and less than 10 pixels of movement on each
            // axis; a press at (100,100) released at (105,108) after 300 ms counts, one released
            // at (112,100) is a drag.
            if ((end - start).TotalMilliseconds < 400 && x < 10 && y < 10)
            {
                // move selecter and set play button if clicked
                if (e.Button == MouseButtons.Left)
                {
                    // The first click selects the cover under the pointer. The second click closes
                    // the info panel, and it fires TrailerEvent only if that click falls inside
                    // the play button and the cover's stream has been read.
                    clicked = !clicked;
                    if (clicked)
                    {
                        // The hit test uses the event's client coordinates against the cover
                        // vertices.
                        int index = c3d.pointingAt(e.X, e.Y, verticesarray);
                        if (index != -1)
                        {
                            // While the worker is still reading an earlier cover, no new read
                            // starts.
                            if (!backgroundWorker2.IsBusy)
                                backgroundWorker2.RunWorkerAsync(index);
                        }
                        else
                        {
                            // Clicking empty space leaves nothing selected, so the next click
                            // again counts as a first click.
                            clicked = false;
                        }
                    }
                    else
                    {
                        // Converts the click into scene coordinates to compare it with the play
                        // button quad.
                        Vector3 point = c3d.calculateWorldPoint(e.X, e.Y);
                        // Vertex 0 is taken as the lower corner and vertex 3 as the upper corner
                        // of the play button, and both bounds are exclusive.
                        if (playarray[0].X < point.X && playarray[0].Y < point.Y)
                        {
                            if (playarray[3].X > point.X && playarray[3].Y > point.Y)
                            {
                                if (TrailerEvent != null && trailerURL != null)
                                {
                                    TrailerEvent(this, new EventArgs());
                                }
                            }
                        }
                        // close info window
                        infoY = -100;
                        // With infoY at -100, render keeps shifting the panel quads for 150 frames
                        // after the panel closes.
                        infoShow = false;
                    }
                }
            }
        }

        
        /// <summary>
        /// Records when and where the press happened, for the click test in MouseUp.
        /// </summary>
        void DXcovers_MouseDown(object sender, MouseEventArgs e)
        {
            start = System.DateTime.Now;
                startPos = Control.MousePosition;
        }

        void DXcovers_MouseMove(object sender, MouseEventArgs e)
        {
            // A held button limits this to drag moves (Mono's moves carry the last press's Clicks).
            // Horizontal motion sets goingTo and vertical motion sets zoom, both in pixels since
            // the last event.
            if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
            {
                c3d.goingTo = e.X - previousX;
                c3d.zoom = e.Y - previousY;
            }
            // Updated on every move, with or without a button, because the hover timer reads these
            // values.
            previousX = e.X;
            previousY = e.Y;

        }
        

        /// <summary>
        /// Actions taken when background loading is ready
        /// </summary>
        void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // BackgroundWorker raises this event on the thread that started the worker, here the
            // UI thread, after the loader ends in any way, since the loader catches its own
            // errors.
            if (FinishedEvent != null)
            {
                FinishedEvent(this, new EventArgs());
            }
        }

        /**
         * WinForm event to redraw gfx
         */
        void DXcovers_Resize(object sender, EventArgs e)
        {
            // The view is rebuilt for the new size before the stored width and height are updated.
            c3d.transformView(this.Width, this.Height);
            c3d.width = this.Width;
            c3d.height = this.Height;
        }

        /// <summary>
        /// Mouse wheel event to zoom in and out
        /// </summary>

        void DXcovers_MouseWheel(object sender, MouseEventArgs e)
        {
            // The raw wheel delta is passed on, typically a multiple of 120 per notch, positive
            // when the wheel turns away from the user.
            c3d.zGoingTo = e.Delta;
        }

        /// <summary>
        /// Raised once the loader worker has ended.
        /// </summary>
        public delegate void FinishedEventDelegate(object sender, EventArgs e);
        public event FinishedEventDelegate FinishedEvent;

        /// <summary>
        /// Raised when the play button is clicked while a stream address is known; the host reads
        /// it with getStreamURL.
        /// </summary>
        public delegate void TrailerEventDelegate(object sender, EventArgs e);
        public  event TrailerEventDelegate TrailerEvent;
        public delegate void DXEventDelegate(int index, Bitmap cover);

        /// <summary>
        /// base.OnPaint is not called; the whole control surface comes from the Direct3D frame in
        /// render.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            render();
        }

        /**
         * 3d event for render the gfx
         */
        public void render()
        {
            // Any exception in a frame is swallowed, so that frame is simply not finished; this
            // also covers frames drawn before the first cover has loaded.
            try
            {
                if (!this.Visible && !loadStarted)
                    return;
                c3d.SetUpCamera();

                // With nothing selected the camera follows the pointer's screen X; after a click,
                // the panel opens only once the camera has stopped.
                if (!clicked)
                    c3d.cameraMove(Control.MousePosition.X);
                else if (c3d.stopCamera() && !infoShow)
                {
                    infoY = 0;
                    infoShow = true;
                    // Gives the panel, text, cover and play arrays their positions; infoY at 0
                    // then lets the scroll below run for 50 frames, moving them 5 units in Y.
                    c3d.changeInfoSize(out infoPanelarray, out infoTextarray, out playarray, out infoCoverarray);                 
                }

                int i = 0;
                // verticeslist holds six vertices per cover, so this counts covers; before the
                // first poster arrives it is empty and nothing is drawn.
                for (int j = 0; j < verticeslist.Count / 6; j++)
                {
                    // Copies one cover's six vertices so each quad is drawn with its own texture,
                    // cover j's texture at slot j.
                    CustomVertex.PositionNormalTextured[] cutvert = new CustomVertex.PositionNormalTextured[] { 
                    verticesarray[i], verticesarray[i + 1], verticesarray[i + 2], verticesarray[i + 3], verticesarray[i + 4], verticesarray[i + 5] };
                    i += 6;
                    c3d.setAndDraw(cutvert, scenerytextures[j]);
                }
                
                // c3d returns updated selection frame vertices each frame based on the cover
                // vertices.
                selecterarray = c3d.selectAnimation(verticesarray, selecterarray);
                c3d.setAndDraw(selecterarray, selecter);
                
                // Each frame below 50 lowers every panel vertex by 0.1 in Y and advances infoY by
                // one.
                if (infoY < 50)
                {
                    // scroll window up
                    infoPanelarray[0].Y -= 0.1f;
                    infoPanelarray[1].Y -= 0.1f;
                    infoPanelarray[2].Y -= 0.1f;
                    infoPanelarray[3].Y -= 0.1f;
                    infoPanelarray[4].Y -= 0.1f;
                    infoPanelarray[5].Y -= 0.1f;
                    infoTextarray[0].Y -= 0.1f;
                    infoTextarray[1].Y -= 0.1f;
                    infoTextarray[2].Y -= 0.1f;
                    infoTextarray[3].Y -= 0.1f;
                    infoTextarray[4].Y -= 0.1f;
                    infoTextarray[5].Y -= 0.1f;
                    infoCoverarray[0].Y -= 0.1f;
                    infoCoverarray[1].Y -= 0.1f;
                    infoCoverarray[2].Y -= 0.1f;
                    infoCoverarray[3].Y -= 0.1f;
                    infoCoverarray[4].Y -= 0.1f;
                    infoCoverarray[5].Y -= 0.1f;
                    playarray[0].Y -= 0.1f;
                    playarray[1].Y -= 0.1f;
                    playarray[2].Y -= 0.1f;
                    playarray[3].Y -= 0.1f;
                    playarray[4].Y -= 0.1f;
                    playarray[5].Y -= 0.1f;
                    infoY += 1;
                }
                // The panel quads are drawn every frame, whether the panel is open or not.
                c3d.setAndDraw(infoPanelarray, infoPanel);
                c3d.setAndDraw(infoTextarray, infoText);
                c3d.setAndDraw(infoCoverarray, infoCover);
                c3d.setAndDraw(playarray, playTexture);
                
                // Ends the frame started by SetUpCamera.
                c3d.endPaint();
            }catch(Exception) { }
        }

        /**
         * create vertices to all covers
         */
        private void createCoverVertices()
        {
            // Declared outside the loop because the extra quad for an odd count uses the column
            // index the loop ends on.
            int i;
            // Builds columns towards negative x, two quads per column: with n covers it makes n/2
            // columns, rounded down, and quad k lands in column k/2, top row for even k and bottom
            // row for odd k.
            for (i = 0; i > -c3d.nbrOfCovers / 2; i--)
                for (int j = 0; j > -2; j--)  // 1 middle 1 bottom
                {

                    // Column i spans x from 0.9i to 0.9i+0.9, so columns touch with no gap; row
                    // j=0 spans y 0 to 1.25 and row j=-1 spans y -1.875 to 0.
                    CustomVertex.PositionNormalTextured Point0 = new CustomVertex.PositionNormalTextured(new Vector3((float)(i - i * 0.1), (float)(j + 0.625 * j + j * 0.25), 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1f, 1f);
                    CustomVertex.PositionNormalTextured Point1 = new CustomVertex.PositionNormalTextured(new Vector3((float)(i + 0.9 - i * 0.1), (float)(j + 0.625 * j + j * 0.25), 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0f, 1f);
                    // Points 2 and 3 are the same corner, as are 0 and 5, giving two triangles per
                    // quad; u is 1 on the left edge and v is 1 on the bottom edge.
                    CustomVertex.PositionNormalTextured Point2 = new CustomVertex.PositionNormalTextured(new Vector3((float)(i + 0.9 - i * 0.1), (float)(j + 1.25 + j * 0.25), 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0f, 0f);
                    CustomVertex.PositionNormalTextured Point3 = new CustomVertex.PositionNormalTextured(new Vector3((float)(i + 0.9 - i * 0.1), (float)(j + 1.25 + j * 0.25), 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0f, 0.0f);
                    CustomVertex.PositionNormalTextured Point4 = new CustomVertex.PositionNormalTextured(new Vector3((float)(i - i * 0.1), (float)(j + 1.25 + j * 0.25), 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1f, 0.0f);
                    CustomVertex.PositionNormalTextured Point5 = new CustomVertex.PositionNormalTextured(new Vector3((float)(i - i * 0.1), (float)(j + 0.625 * j + j * 0.25), 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1f, 1f);


                    verticeslist.Add(Point0);
                    verticeslist.Add(Point1);
                    verticeslist.Add(Point2);
                    verticeslist.Add(Point3);
                    verticeslist.Add(Point4);
                    verticeslist.Add(Point5);
                }
            // An odd count adds one top-row quad in the next column: for 5 covers the loop ends at
            // i = -2, so cover 4 spans x -1.8 to -0.9 and y 0 to 1.25.
            if (c3d.nbrOfCovers % 2 == 1)
            {
 int j = 0;
                    CustomVertex.PositionNormalTextured Point0 = new CustomVertex.PositionNormalTextured(new Vector3((float)(i - i * 0.1), (float)(j + j * 0.25), 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1f, 1f);
                    CustomVertex.PositionNormalTextured Point1 = new CustomVertex.PositionNormalTextured(new Vector3((float)(i + 0.9 - i * 0.1), (float)(j + j * 0.25), 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0f, 1f);
                    CustomVertex.PositionNormalTextured Point2 = new CustomVertex.PositionNormalTextured(new Vector3((float)(i + 0.9 - i * 0.1), (float)(j + 1.25 + j * 0.25), 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0f, 0f);
                    CustomVertex.PositionNormalTextured Point3 = new CustomVertex.PositionNormalTextured(new Vector3((float)(i + 0.9 - i * 0.1), (float)(j + 1.25 + j * 0.25), 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0f, 0.0f);
                    CustomVertex.PositionNormalTextured Point4 = new CustomVertex.PositionNormalTextured(new Vector3((float)(i - i * 0.1), (float)(j + 1.25 + j * 0.25), 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1f, 0.0f);
                    CustomVertex.PositionNormalTextured Point5 = new CustomVertex.PositionNormalTextured(new Vector3((float)(i - i * 0.1), (float)(j + j * 0.25), 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1f, 1f);
                    verticeslist.Add(Point0);
                    verticeslist.Add(Point1);
                    verticeslist.Add(Point2);
                    verticeslist.Add(Point3);
                    verticeslist.Add(Point4);
                    verticeslist.Add(Point5);
              }
            
                // The count of quads here always equals nbrOfCovers: for 5 covers, 2 columns of 2
                // plus 1.
                verticesarray = (CustomVertex.PositionNormalTextured[])verticeslist.ToArray(typeof(CustomVertex.PositionNormalTextured));
                // One texture slot per cover, filled as posters load; slots of posters that fail
                // stay null.
                scenerytextures = new Texture[c3d.nbrOfCovers];

        }

       

        /// <summary>
        /// Component initialization
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorker2 = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            // 
            // backgroundWorker2
            // 
            this.backgroundWorker2.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker2_DoWork);
            // 
            // DXcovers
            // 
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.Name = "DXcovers";
            this.Size = new System.Drawing.Size(558, 308);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Cancel movement on form mouse click
        /// </summary>
        private void WinForm_MouseUp(object sender, MouseEventArgs e)
        {
            // Clears any drag movement still stored in c3d.
            c3d.goingTo = 0.0f;
        }        

        /// <summary>
        /// Load cover texture, creating the vertices with the first cover
        /// </summary>
        /// <param name="index">Cover index</param>
        /// <param name="cover">Cover image</param>
        private void drawCover(int index, Bitmap cover)
        {
            // Vertices are built when the first cover that loads arrives, because scenerytextures
            // is created inside createCoverVertices and must exist before the first texture is
            // stored.
            if(scenerytextures == null)createCoverVertices();
            // index must be below nbrOfCovers, which the loader sets before its first call; this
            // runs on the loader thread.
            scenerytextures[index] = c3d.LoadTexture(cover);
        }

        /// <summary>
        /// zero camera movement
        /// </summary>
        internal void stopMovement()
        {
            // arrowMovement is a direction for c3d: 0 stops, -1 moves right and 1 moves left.
            c3d.arrowMovement = 0.0f;
        }

        /// <summary>
        /// move camera right
        /// </summary>
        internal void moveRight()
        {
            c3d.arrowMovement = -1.0f;
        }

        /// <summary>
        /// move camera left
        /// </summary>
        internal void moveLeft()
        {
            c3d.arrowMovement = 1.0f;
        }

        /// <summary>
        /// information writer background worker
        /// </summary>
        private void backgroundWorker2_DoWork(object sender, DoWorkEventArgs e)
        {
            // The cover index passed to RunWorkerAsync by MouseUp.
            int index = (int)e.Argument;
            // The previous movie's text, cover and stream are dropped first, so a cover whose
            // entries cannot be read shows an empty panel and plays nothing.
            infoText = null;
            infoCover = null;
            trailerURL = null;
            // An index with no info entry throws here, and the exception ends this worker run.
            XmlNodeList infoNode = infoList.Item(index).ChildNodes;
            XmlNodeList genreNode = null;
            // If there is no genre element for this index, genreNode stays null, so the genre
            // line then holds only its label.
            try{genreNode = genreList.Item(index).ChildNodes;}catch(Exception){}
            XmlNodeList previewNode = previewList.Item(index).ChildNodes;
            // Fields are read by child position within the info element: 0 title, 2 rating, 5
            // release date, 6 studio, 7 director, 8 description.
            string title = infoNode.Item(0).InnerText;
            string prod = infoNode.Item(6).InnerText;
            string text = infoNode.Item(8).InnerText;
            string release = "In Theatres: " + infoNode.Item(5).InnerText;
            string rating = "Rating: " + infoNode.Item(2).InnerText;
            string director = "Director: " + infoNode.Item(7).InnerText;
            // The stream address is set before the text is rendered, so it stays usable even if a
            // later step fails.
            trailerURL = previewNode.Item(0).InnerText;
            string genre = "Genre: ";
            // Genres are joined with single spaces and a trailing space, for example "Genre: Drama
            // Comedy ".
            for (int i = 0; genreNode != null && i < genreNode.Count; i++)
            {
                genre = genre+genreNode.Item(i).InnerText+" ";
            }
            
            // The panel text texture is replaced before the cover image is loaded, so the text can
            // appear a frame before the cover.
            writeInfo(title, prod, release, text, genre, rating, director);
            // Loads the cached copy whose path the loader stored for this cover.
            Bitmap cover = new Bitmap(texturePath[index]);
            infoCover = c3d.LoadTexture(cover);
            cover.Dispose();
        }

        /// <summary>
        /// Reads XML file from apple trailer site
        /// Downloads images from URL in the XML document and
        /// calls drawCover
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // The outer try ends the whole load on a download or parse failure, leaving no covers;
            // the inner try skips only the cover that fails.
            try{
            WebClient client = new WebClient();
            XmlDocument doc = new XmlDocument();
            // The feed is downloaded synchronously on this worker thread and decoded as UTF-8.
            byte[] data = client.DownloadData("http://www.apple.com/trailers/home/xml/current.xml");            
            string xmlspace = Encoding.UTF8.GetString(data);
            // &nbsp; is not a predefined XML entity, so LoadXml would reject the feed if it were
            // left in.
            xmlspace = xmlspace.Replace("&nbsp;", " ");
            doc.LoadXml(xmlspace);
            // GetElementsByTagName returns elements in document order, and poster i is matched to
            // info, genre and preview element i by position.
            infoList = doc.GetElementsByTagName("info");
            genreList = doc.GetElementsByTagName("genre");
            previewList = doc.GetElementsByTagName("preview");

            XmlNodeList nodes = doc.GetElementsByTagName("poster");
            // The cover count must be set before the first drawCover call, since
            // createCoverVertices sizes the quads and texture slots from it.
            c3d.setNbrOfCovers(nodes.Count);
            texturePath = new string[nodes.Count];
            movieName = new string[nodes.Count];
            Image a;
            // The PictureBox only downloads poster images through Load, which fetches
            // synchronously here; it is never shown.
            PictureBox pb = new PictureBox();
            // The path is cut back to the last directory separator, so posters are cached in the
            // parent folder of UserAppDataPath rather than in the per-version folder.
            string path = Application.UserAppDataPath.Substring(0, Application.UserAppDataPath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            // Cancellation from close is checked once per cover, so a poster already being fetched
            // finishes first.
            for (int i = 0; i < nodes.Count && !backgroundWorker1.CancellationPending; i++)
            {
                try
                {
                    string posterUrl = nodes.Item(i).FirstChild.InnerText;
                    // The cache name joins the third-from-last URL segment with the last: a path
                    // ending in /a/b/poster.jpg gives aposter.jpg.
                    string cacheName = posterUrl.Substring(posterUrl.LastIndexOf("/") + 1);
                    string[] urlParts = posterUrl.Split(new char[] { '/' });
                    string folder = urlParts[urlParts.Length - 3];
                    cacheName = folder + cacheName;
                    // Invalid characters are rejected after the folder name has been prepended, so
                    // the path + cacheName and path + "F" + cacheName files below cannot leave the
                    // cache folder.
                    if (cacheName.Length == 0 || cacheName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                    {
                        // cached poster name must be a plain file name in the cache folder
                        continue;
                    }
                    // The title is read only after the name check passes, so a skipped cover keeps
                    // a null title and path.
                    XmlNodeList title = infoList.Item(i).ChildNodes;
                    movieName[i] = title.Item(0).InnerText;

                    // check if image exists in application data
                    if (File.Exists(path + cacheName))
                    {
                        a = new Bitmap(path + cacheName);
                        texturePath[i] = path + "F" + cacheName;
                    }
                    else
                    {
                        // A poster not yet cached is downloaded and saved twice, as the plain name
                        // and with an F prefix; texturePath points at the F copy.
                        pb.Load(posterUrl);
                        pb.Image.Save(path + "F" + cacheName);
                        texturePath[i] = path + "F" + cacheName;
                        pb.Image.Save(path + cacheName);
                        a = pb.Image;
                    }

                    // Odd indices are bottom-row quads, and their images are flipped before
                    // upload; the cached files are saved unflipped.
                    if (i % 2 != 0)
                    {
                        a = c3d.FlipImage(a);
                    }

                    drawCover(i, (Bitmap)a);
                    // The first poster's title is written to the selection label at once, so a
                    // name shows before the pointer has hovered over any cover.
                    if (i == 0)
                    {
                        writeText(movieName[0]);
                    }
                }
                catch (Exception)
                {
                    // corrupted xml for some image
                }
            }
            }catch(Exception)
            {
                // no internet access
            }
            // Runs whether the load completed, was cancelled or failed.
            c3d.FlushMemory();
        }   

    }
}
