/*
 * Hosts a 3D cover view above a thin bottom strip that shows status text and sends move and stop
 * commands to the view. The constructor builds nothing, so Init must be called first: it creates
 * both children, wires their events, starts the 3D parts and starts a 15 ms render timer. The
 * strip's text goes from the loading message to "Connecting to server..." to the info message once
 * loading finishes, and is cleared by the first mouse wheel after that. A trailer event from the
 * cover view is raised again as this control's TrailerEvent, with this control as sender.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using CookComputing.XmlRpc;
using System.Runtime.CompilerServices;
using Microsoft.Win32;

namespace CyroLia
{
    public class AppleTrailers : UserControl
    {

        private System.ComponentModel.IContainer components;

        private DXcovers directxCovers1;
        private CoverControl coverControl1;

        public delegate void TrailerEventDelegate(Object sender, EventArgs e);
        /// <summary>
        /// Backing delegate for TrailerEvent.
        /// </summary>
        private TrailerEventDelegate dr;

        private string url;
        /// <summary>
        /// Set to true once Init has run, whether or not the 3D setup succeeded.
        /// </summary>
        private bool init;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // Disposing stops the frame timer, so it no longer renders or keeps the control alive.
                fps.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Called only from Init. The 1024x768 view size set here is replaced in Init and on every
        /// resize.
        /// </summary>
        private void InitializeComponent()
        {
            this.directxCovers1 = new CyroLia.DXcovers();
            this.coverControl1 = new CyroLia.CoverControl();
            this.SuspendLayout();
            // 
            // AppleTrailers
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.coverControl1);
            this.Controls.Add(this.directxCovers1);
            this.Name = "AppleTrailers";
            this.Size = new System.Drawing.Size(792, 412);
            this.ResumeLayout(false);
            // 
            // directxCovers1
            // 
            this.directxCovers1.Location = new System.Drawing.Point(0, 0);
            this.directxCovers1.Name = "directxCovers1";
            this.directxCovers1.Size = new System.Drawing.Size(1024, 768);
            this.directxCovers1.TabIndex = 0;
            // 
            // coverControl1
            // 
            this.coverControl1.Location = new System.Drawing.Point(0, this.Height - 28);
            this.coverControl1.Name = "coverControl1";
            this.coverControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.coverControl1.Size = new System.Drawing.Size(680, 18);
            this.coverControl1.TabIndex = 1;

        }

        // Event definition
        public event TrailerEventDelegate TrailerEvent
        {
            // Synchronized makes add and remove lock on this instance.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { dr += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { dr -= value; }


        }

        /// <summary>
        /// Shown when Init starts, so setStatusMessage only has an effect before Init.
        /// </summary>
        private string sMessage = "Loading 3D environment...";
        /// <summary>
        /// Shown when loading finishes, so setInfoMessage must come before that.
        /// </summary>
        private string iMessage = "Use mouse wheel to move right and left";

        private System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
        private System.Windows.Forms.Timer fps = new System.Windows.Forms.Timer();

        public AppleTrailers()
        {
        }

        /// <summary>
        /// Returns false if either 3D init throws. A second call would add another set of children
        /// and handlers.
        /// </summary>
        public Boolean Init()
        {
            InitializeComponent();
            // Opaque skips the background erase, because the children cover the whole surface.
            this.SetStyle(ControlStyles.UserPaint |
            ControlStyles.Opaque |
            ControlStyles.AllPaintingInWmPaint, true);

            coverControl1.setText(sMessage);

            this.Resize += new System.EventHandler(AppleTrailers_Resize);
            directxCovers1.LoaderEvent += new DXcovers.LoaderEventDelegate(directxCovers1_LoaderEvent);
            directxCovers1.FinishedEvent += new DXcovers.FinishedEventDelegate(directxCovers1_FinishedEvent);
            directxCovers1.TrailerEvent += new DXcovers.TrailerEventDelegate(directxCovers1_TrailerEvent);

            this.coverControl1.MoveRightEvent += new CoverControl.MoveRightEventDelegate(coverControl1_MoveRightEvent);
            this.coverControl1.MoveLeftEvent += new CoverControl.MoveLeftEventDelegate(coverControl1_MoveLeftEvent);
            this.coverControl1.StopEvent += new CoverControl.StopEventDelegate(coverControl1_StopEvent);

            directxCovers1.MouseEnter += new EventHandler(directxCovers1_MouseEnter);

            
            t.Stop();

            try
            {
                coverControl1.init3D();
                directxCovers1.init();

                // Leaves room for the 18-pixel strip docked at the bottom, so 792x412 gives a
                // 792x394 view.
                directxCovers1.Size = new Size(this.Width, this.Height - 18);

                // A Windows Forms timer ticks on the UI thread, so rendering runs there at most
                // about 66 times a second.
                fps.Interval = 15;
                fps.Tick += new EventHandler(fps_Tick);
                fps.Start();

                init = true;
                return true;
            }
            catch (Exception)
            {

                // On failure the timer is never started, so nothing is rendered.
                coverControl1.setText("Graphics card is not supported");

            }

            init = true;
            return false;
        }

        void fps_Tick(object sender, EventArgs e)
        {
            // The timer keeps ticking while the control is hidden, but it skips rendering and the
            // heartbeat.
            if (this.Visible)
            {
                directxCovers1.render();
                this.coverControl1.d3DApp1.Heartbeat();
            }
        }

        void directxCovers1_MouseEnter(object sender, EventArgs e)
        {
            // Focus on hover lets the view receive mouse wheel messages.
            directxCovers1.Focus();
        }

        void coverControl1_StopEvent(object sender, EventArgs e)
        {
            directxCovers1.stopMovement();
        }

        void coverControl1_MoveLeftEvent(object sender, EventArgs e)
        {
            directxCovers1.moveLeft();
        }

        void coverControl1_MoveRightEvent(object sender, EventArgs e)
        {
            directxCovers1.moveRight();
        }

        void directxCovers1_TrailerEvent(object sender, EventArgs e)
        {
            // The local copy keeps a handler removed after the null check from causing a null
            // call.
            TrailerEventDelegate handler = dr;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        void AppleTrailers_Resize(object sender, EventArgs e)
        {
            directxCovers1.Size = new Size(this.Width, this.Height-18);
        }


        void directxCovers1_FinishedEvent(object sender, EventArgs e)
        {

            coverControl1.setText(iMessage);
            // Wheel handling starts only after loading finishes.
            directxCovers1.MouseWheel += new MouseEventHandler(directxCovers1_MouseWheel);
        }

        void directxCovers1_MouseWheel(object sender, MouseEventArgs e)
        {

            coverControl1.setText("");
            // A new delegate for the same method and target compares equal, so this removes the
            // handler and the hint is cleared once.
            directxCovers1.MouseWheel -= new MouseEventHandler(directxCovers1_MouseWheel);
        }

        void directxCovers1_LoaderEvent(object sender, EventArgs e)
        {
            coverControl1.setText("Connecting to server...");
        }


        internal string getStreamURL()
        {
            return this.directxCovers1.getStreamURL();
        }

        internal bool isInit()
        {
            return init;
        }

        internal void setStatusMessage(string p)
        {
            this.sMessage = p;
        }

        internal void setInfoMessage(string p)
        {
            this.iMessage = p;
        }
    }
}
