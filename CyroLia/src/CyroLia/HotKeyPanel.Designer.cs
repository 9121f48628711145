#pragma warning disable 1591

namespace CyroLia
{
    partial class HotKeyPanel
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
            this.hotKeySet23 = new CyroLia.HotKeySet();
            this.hotKeySet22 = new CyroLia.HotKeySet();
            this.hotKeySet21 = new CyroLia.HotKeySet();
            this.hotKeySet20 = new CyroLia.HotKeySet();
            this.hotKeySet19 = new CyroLia.HotKeySet();
            this.hotKeySet18 = new CyroLia.HotKeySet();
            this.hotKeySet17 = new CyroLia.HotKeySet();
            this.hotKeySet16 = new CyroLia.HotKeySet();
            this.hotKeySet15 = new CyroLia.HotKeySet();
            this.hotKeySet14 = new CyroLia.HotKeySet();
            this.hotKeySet13 = new CyroLia.HotKeySet();
            this.hotKeySet12 = new CyroLia.HotKeySet();
            this.hotKeySet11 = new CyroLia.HotKeySet();
            this.hotKeySet10 = new CyroLia.HotKeySet();
            this.hotKeySet7 = new CyroLia.HotKeySet();
            this.hotKeySet8 = new CyroLia.HotKeySet();
            this.hotKeySet9 = new CyroLia.HotKeySet();
            this.hotKeySet6 = new CyroLia.HotKeySet();
            this.hotKeySet5 = new CyroLia.HotKeySet();
            this.hotKeySet4 = new CyroLia.HotKeySet();
            this.hotKeySet3 = new CyroLia.HotKeySet();
            this.hotKeySet2 = new CyroLia.HotKeySet();
            this.hotKeySet1 = new CyroLia.HotKeySet();
            this.hotKeySet24 = new CyroLia.HotKeySet();
            this.hotKeySet25 = new CyroLia.HotKeySet();
            this.hotKeySet26 = new CyroLia.HotKeySet();
            this.SuspendLayout();
            // 
            // hotKeySet23
            // 
            this.hotKeySet23.Location = new System.Drawing.Point(3, 1477);
            this.hotKeySet23.Name = "hotKeySet23";
            this.hotKeySet23.Size = new System.Drawing.Size(546, 61);
            this.hotKeySet23.TabIndex = 25;
            // 
            // hotKeySet22
            // 
            this.hotKeySet22.Location = new System.Drawing.Point(3, 1410);
            this.hotKeySet22.Name = "hotKeySet22";
            this.hotKeySet22.Size = new System.Drawing.Size(546, 61);
            this.hotKeySet22.TabIndex = 24;
            // 
            // hotKeySet21
            // 
            this.hotKeySet21.Location = new System.Drawing.Point(3, 1343);
            this.hotKeySet21.Name = "hotKeySet21";
            this.hotKeySet21.Size = new System.Drawing.Size(546, 61);
            this.hotKeySet21.TabIndex = 23;
            // 
            // hotKeySet20
            // 
            this.hotKeySet20.Location = new System.Drawing.Point(3, 1276);
            this.hotKeySet20.Name = "hotKeySet20";
            this.hotKeySet20.Size = new System.Drawing.Size(546, 61);
            this.hotKeySet20.TabIndex = 22;
            // 
            // hotKeySet19
            // 
            this.hotKeySet19.Location = new System.Drawing.Point(3, 1209);
            this.hotKeySet19.Name = "hotKeySet19";
            this.hotKeySet19.Size = new System.Drawing.Size(546, 61);
            this.hotKeySet19.TabIndex = 21;
            // 
            // hotKeySet18
            // 
            this.hotKeySet18.Location = new System.Drawing.Point(3, 1142);
            this.hotKeySet18.Name = "hotKeySet18";
            this.hotKeySet18.Size = new System.Drawing.Size(546, 61);
            this.hotKeySet18.TabIndex = 20;
            // 
            // hotKeySet17
            // 
            this.hotKeySet17.Location = new System.Drawing.Point(3, 1075);
            this.hotKeySet17.Name = "hotKeySet17";
            this.hotKeySet17.Size = new System.Drawing.Size(546, 61);
            this.hotKeySet17.TabIndex = 19;
            // 
            // hotKeySet16
            // 
            this.hotKeySet16.Location = new System.Drawing.Point(3, 1008);
            this.hotKeySet16.Name = "hotKeySet16";
            this.hotKeySet16.Size = new System.Drawing.Size(546, 61);
            this.hotKeySet16.TabIndex = 18;
            // 
            // hotKeySet15
            // 
            this.hotKeySet15.Location = new System.Drawing.Point(3, 941);
            this.hotKeySet15.Name = "hotKeySet15";
            this.hotKeySet15.Size = new System.Drawing.Size(546, 61);
            this.hotKeySet15.TabIndex = 17;
            // 
            // hotKeySet14
            // 
            this.hotKeySet14.Location = new System.Drawing.Point(3, 874);
            this.hotKeySet14.Name = "hotKeySet14";
            this.hotKeySet14.Size = new System.Drawing.Size(546, 61);
            this.hotKeySet14.TabIndex = 16;
            // 
            // hotKeySet13
            // 
            this.hotKeySet13.Location = new System.Drawing.Point(3, 807);
            this.hotKeySet13.Name = "hotKeySet13";
            this.hotKeySet13.Size = new System.Drawing.Size(546, 61);
            this.hotKeySet13.TabIndex = 15;
            // 
            // hotKeySet12
            // 
            this.hotKeySet12.Location = new System.Drawing.Point(3, 740);
            this.hotKeySet12.Name = "hotKeySet12";
            this.hotKeySet12.Size = new System.Drawing.Size(546, 61);
            this.hotKeySet12.TabIndex = 14;
            // 
            // hotKeySet11
            // 
            this.hotKeySet11.Location = new System.Drawing.Point(3, 673);
            this.hotKeySet11.Name = "hotKeySet11";
            this.hotKeySet11.Size = new System.Drawing.Size(546, 61);
            this.hotKeySet11.TabIndex = 13;
            // 
            // hotKeySet10
            // 
            this.hotKeySet10.Location = new System.Drawing.Point(3, 606);
            this.hotKeySet10.Name = "hotKeySet10";
            this.hotKeySet10.Size = new System.Drawing.Size(546, 61);
            this.hotKeySet10.TabIndex = 12;
            // 
            // hotKeySet7
            // 
            this.hotKeySet7.Location = new System.Drawing.Point(3, 405);
            this.hotKeySet7.Name = "hotKeySet7";
            this.hotKeySet7.Size = new System.Drawing.Size(546, 61);
            this.hotKeySet7.TabIndex = 11;
            // 
            // hotKeySet8
            // 
            this.hotKeySet8.Location = new System.Drawing.Point(3, 472);
            this.hotKeySet8.Name = "hotKeySet8";
            this.hotKeySet8.Size = new System.Drawing.Size(546, 61);
            this.hotKeySet8.TabIndex = 10;
            // 
            // hotKeySet9
            // 
            this.hotKeySet9.Location = new System.Drawing.Point(3, 539);
            this.hotKeySet9.Name = "hotKeySet9";
            this.hotKeySet9.Size = new System.Drawing.Size(546, 61);
            this.hotKeySet9.TabIndex = 9;
            // 
            // hotKeySet6
            // 
            this.hotKeySet6.BackColor = System.Drawing.Color.Transparent;
            this.hotKeySet6.Location = new System.Drawing.Point(3, 338);
            this.hotKeySet6.Name = "hotKeySet6";
            this.hotKeySet6.Size = new System.Drawing.Size(546, 61);
            this.hotKeySet6.TabIndex = 6;
            // 
            // hotKeySet5
            // 
            this.hotKeySet5.BackColor = System.Drawing.Color.Transparent;
            this.hotKeySet5.Location = new System.Drawing.Point(3, 271);
            this.hotKeySet5.Name = "hotKeySet5";
            this.hotKeySet5.Size = new System.Drawing.Size(546, 61);
            this.hotKeySet5.TabIndex = 4;
            // 
            // hotKeySet4
            // 
            this.hotKeySet4.BackColor = System.Drawing.Color.Transparent;
            this.hotKeySet4.Location = new System.Drawing.Point(3, 204);
            this.hotKeySet4.Name = "hotKeySet4";
            this.hotKeySet4.Size = new System.Drawing.Size(546, 61);
            this.hotKeySet4.TabIndex = 3;
            // 
            // hotKeySet3
            // 
            this.hotKeySet3.BackColor = System.Drawing.Color.Transparent;
            this.hotKeySet3.Location = new System.Drawing.Point(3, 137);
            this.hotKeySet3.Name = "hotKeySet3";
            this.hotKeySet3.Size = new System.Drawing.Size(546, 61);
            this.hotKeySet3.TabIndex = 2;
            // 
            // hotKeySet2
            // 
            this.hotKeySet2.BackColor = System.Drawing.Color.Transparent;
            this.hotKeySet2.Location = new System.Drawing.Point(3, 70);
            this.hotKeySet2.Name = "hotKeySet2";
            this.hotKeySet2.Size = new System.Drawing.Size(546, 61);
            this.hotKeySet2.TabIndex = 1;
            // 
            // hotKeySet1
            // 
            this.hotKeySet1.BackColor = System.Drawing.Color.Transparent;
            this.hotKeySet1.Location = new System.Drawing.Point(3, 3);
            this.hotKeySet1.Name = "hotKeySet1";
            this.hotKeySet1.Size = new System.Drawing.Size(546, 61);
            this.hotKeySet1.TabIndex = 0;
            // 
            // hotKeySet24
            // 
            this.hotKeySet24.Location = new System.Drawing.Point(3, 1544);
            this.hotKeySet24.Name = "hotKeySet24";
            this.hotKeySet24.Size = new System.Drawing.Size(546, 61);
            this.hotKeySet24.TabIndex = 26;
            // 
            // hotKeySet25
            // 
            this.hotKeySet25.Location = new System.Drawing.Point(3, 1611);
            this.hotKeySet25.Name = "hotKeySet25";
            this.hotKeySet25.Size = new System.Drawing.Size(546, 61);
            this.hotKeySet25.TabIndex = 27;
            // 
            // hotKeySet26
            // 
            this.hotKeySet26.Location = new System.Drawing.Point(3, 1678);
            this.hotKeySet26.Name = "hotKeySet26";
            this.hotKeySet26.Size = new System.Drawing.Size(546, 61);
            this.hotKeySet26.TabIndex = 28;
            // 
            // HotKeyPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.hotKeySet26);
            this.Controls.Add(this.hotKeySet25);
            this.Controls.Add(this.hotKeySet24);
            this.Controls.Add(this.hotKeySet23);
            this.Controls.Add(this.hotKeySet22);
            this.Controls.Add(this.hotKeySet21);
            this.Controls.Add(this.hotKeySet20);
            this.Controls.Add(this.hotKeySet19);
            this.Controls.Add(this.hotKeySet18);
            this.Controls.Add(this.hotKeySet17);
            this.Controls.Add(this.hotKeySet16);
            this.Controls.Add(this.hotKeySet15);
            this.Controls.Add(this.hotKeySet14);
            this.Controls.Add(this.hotKeySet13);
            this.Controls.Add(this.hotKeySet12);
            this.Controls.Add(this.hotKeySet11);
            this.Controls.Add(this.hotKeySet10);
            this.Controls.Add(this.hotKeySet7);
            this.Controls.Add(this.hotKeySet8);
            this.Controls.Add(this.hotKeySet9);
            this.Controls.Add(this.hotKeySet6);
            this.Controls.Add(this.hotKeySet5);
            this.Controls.Add(this.hotKeySet4);
            this.Controls.Add(this.hotKeySet3);
            this.Controls.Add(this.hotKeySet2);
            this.Controls.Add(this.hotKeySet1);
            this.Name = "HotKeyPanel";
            this.Size = new System.Drawing.Size(467, 1801);
            this.ResumeLayout(false);

        }

        #endregion

        internal void save()
        {
            CyroLia.Properties.Settings.Default.KeyPlayPause = hotKeySet1.getKeys();
            CyroLia.Properties.Settings.Default.KeyStop = hotKeySet2.getKeys();
            CyroLia.Properties.Settings.Default.KeyNext = hotKeySet3.getKeys();
            CyroLia.Properties.Settings.Default.KeyPrevious = hotKeySet4.getKeys();
            CyroLia.Properties.Settings.Default.KeyFullscreen = hotKeySet7.getKeys();
            CyroLia.Properties.Settings.Default.KeyInfo = hotKeySet8.getKeys();
            CyroLia.Properties.Settings.Default.KeyPlaylist = hotKeySet9.getKeys();
            CyroLia.Properties.Settings.Default.KeyVolumeUp = hotKeySet10.getKeys();
            CyroLia.Properties.Settings.Default.KeyVolumeDown = hotKeySet11.getKeys();
            CyroLia.Properties.Settings.Default.KeyCycleAudio = hotKeySet12.getKeys();
            CyroLia.Properties.Settings.Default.KeyCycleSubtitles = hotKeySet13.getKeys();
            CyroLia.Properties.Settings.Default.KeyCycleAspect = hotKeySet14.getKeys();
            CyroLia.Properties.Settings.Default.KeyCycleCrop = hotKeySet15.getKeys();
            CyroLia.Properties.Settings.Default.KeyPlayFile = hotKeySet16.getKeys();
            CyroLia.Properties.Settings.Default.KeyPlayFolder = hotKeySet17.getKeys();
            CyroLia.Properties.Settings.Default.KeyPlayDVD = hotKeySet18.getKeys();
            CyroLia.Properties.Settings.Default.KeyPlayCD = hotKeySet19.getKeys();
            CyroLia.Properties.Settings.Default.KeyPlayWeb = hotKeySet20.getKeys();
            CyroLia.Properties.Settings.Default.KeyDVDup = hotKeySet22.getKeys();
            CyroLia.Properties.Settings.Default.KeyDVDdown = hotKeySet23.getKeys();
            CyroLia.Properties.Settings.Default.KeyDVDleft = hotKeySet24.getKeys();
            CyroLia.Properties.Settings.Default.KeyDVDright = hotKeySet25.getKeys();
            CyroLia.Properties.Settings.Default.KeyDVDactivate = hotKeySet26.getKeys();
            CyroLia.Properties.Settings.Default.KeyFastForward = hotKeySet5.getKeys();
            CyroLia.Properties.Settings.Default.KeyRewind = hotKeySet6.getKeys();
            CyroLia.Properties.Settings.Default.KeyQuit = hotKeySet21.getKeys();
        }

        private HotKeySet hotKeySet1;
        private HotKeySet hotKeySet2;
        private HotKeySet hotKeySet4;
        private HotKeySet hotKeySet3;
        private HotKeySet hotKeySet5;
        private HotKeySet hotKeySet7;
        private HotKeySet hotKeySet8;
        private HotKeySet hotKeySet9;
        private HotKeySet hotKeySet6;
        private HotKeySet hotKeySet10;
        private HotKeySet hotKeySet11;
        private HotKeySet hotKeySet12;
        private HotKeySet hotKeySet13;
        private HotKeySet hotKeySet14;
        private HotKeySet hotKeySet15;
        private HotKeySet hotKeySet16;
        private HotKeySet hotKeySet17;
        private HotKeySet hotKeySet18;
        private HotKeySet hotKeySet19;
        private HotKeySet hotKeySet20;
        private HotKeySet hotKeySet21;
        private HotKeySet hotKeySet22;
        private HotKeySet hotKeySet23;
        private HotKeySet hotKeySet24;
        private HotKeySet hotKeySet25;
        private HotKeySet hotKeySet26;
    }
}

#pragma warning restore 1591
