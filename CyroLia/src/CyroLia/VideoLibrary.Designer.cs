using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyroLia
{
    partial class VideoLibrary
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.directoryWorker = new System.ComponentModel.BackgroundWorker();
            this.dXvideos1 = new CyroLia.DXvideos();
            this.coverControl = new CyroLia.CoverControl();
            this.SuspendLayout();
            // 
            // directoryWorker
            // 
            this.directoryWorker.WorkerReportsProgress = true;
            this.directoryWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.directoryWorker_DoWork);
            this.directoryWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.directoryWorker_RunWorkerCompleted);
            this.directoryWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.directoryWorker_ProgressChanged);
            // 
            // dXvideos1
            // 
            this.dXvideos1.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.dXvideos1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dXvideos1.Location = new System.Drawing.Point(0, 0);
            this.dXvideos1.Name = "dXvideos1";
            this.dXvideos1.Size = new System.Drawing.Size(1024, 750);
            this.dXvideos1.TabIndex = 1;
            // 
            // coverControl
            // 
            this.coverControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(11)))), ((int)(((byte)(11)))));
            this.coverControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.coverControl.Location = new System.Drawing.Point(0, 750);
            this.coverControl.Name = "coverControl";
            this.coverControl.Size = new System.Drawing.Size(1024, 18);
            this.coverControl.TabIndex = 0;
            // 
            // VideoLibrary
            // 
            this.AutoSize = true;
            this.Controls.Add(this.dXvideos1);
            this.Controls.Add(this.coverControl);
            this.Name = "VideoLibrary";
            this.Size = new System.Drawing.Size(1024, 768);
            this.ResumeLayout(false);

        }

        #endregion
        public event TrailerEventDelegate TrailerEvent;        
        public delegate void TrailerEventDelegate(Object sender, EventArgs e);

        private string lLib = "Library";
        private string lFile = "Add files";
        private string lFolder = "Add folder";
        private string sMessage = "Loading 3D environment...";
        private string searchString = "Searching in";
        private string iMessage = "Use mouse wheel to move right and left";
        
        private Timer timer1 = new Timer();
        private Timer refresh = new Timer();
        private ArrayList dirList = new ArrayList();
        private string spattern = "*.avi,*.mkv,*mpg";
        private BackgroundWorker bw = new System.ComponentModel.BackgroundWorker();
        private List<String> db = new List<string>();

        private DXvideos directxCovers1;
        private CoverControl coverControl1;
        private BackgroundWorker directoryWorker;
        private CoverControl coverControl;
        private DXvideos dXvideos1;
        private string url;
        double minimumTime = 0;
        bool init = false;
        MediaInfo MI;
        string folderPath;
    }
}
