/*
 * Shows a 3D video browser (dXvideos1) above an 18-pixel strip (coverControl) and passes the
 * strip's move, stop, manage and open events on to the browser. Init builds the controls, queues
 * the folders saved in folders.ini for scanning and starts a 15 ms render timer. Folder scans run
 * on directoryWorker, which walks each tree breadth-first and measures every matching file with
 * MediaInfo. It reports files at least minimumTime minutes long, and ProgressChanged adds them to
 * the browser on the UI thread. Folders requested while a scan is running wait in dirList until
 * RunWorkerCompleted starts the next run.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using System.Collections;

#endregion

namespace CyroLia
{    
    public partial class VideoLibrary : UserControl
    {        
        /// <summary>
        /// InitializeComponent runs in Init, not here, so the child controls and the worker stay
        /// null until Init has been called.
        /// </summary>
        public VideoLibrary()
		{
        }

        /// <summary>
        /// Returns false only when the 3D setup throws; a missing or unreadable folders.ini is
        /// silently ignored.
        /// </summary>
        public bool Init()
        {
            InitializeComponent();

            coverControl.setText(sMessage);
            
            Resize += new EventHandler(VideoLibrary_Resize);
            // lLib, lFile and lFolder are read only here, so setLabel1, setLabel2 and setLabel3
            // change the strip only if they are called before Init.
            coverControl.showManage(lLib, lFile, lFolder);
            dXvideos1.LoaderEvent += new DXvideos.LoaderEventDelegate(dXvideos1_LoaderEvent);
            dXvideos1.FinishedEvent += new DXvideos.FinishedEventDelegate(dXvideos1_FinishedEvent);
            dXvideos1.TrailerEvent += new DXvideos.TrailerEventDelegate(dXvideos1_TrailerEvent);
            coverControl.MoveRightEvent += new CoverControl.MoveRightEventDelegate(coverControl_MoveRightEvent);
            coverControl.MoveLeftEvent += new CoverControl.MoveLeftEventDelegate(coverControl_MoveLeftEvent);
            coverControl.StopEvent += new CoverControl.StopEventDelegate(coverControl_StopEvent);
            coverControl.ManageEvent += new CoverControl.ManageEventDelegate(coverControl_ManageEvent);
            coverControl.OpenFileEvent += new CoverControl.OpenFileEventDelegate(coverControl_OpenFileEvent);
            coverControl.OpenFolderEvent += new CoverControl.OpenFolderEventDelegate(coverControl_OpenFolderEvent);            
            dXvideos1.MouseEnter += new EventHandler(dXvideos1_MouseEnter);
            
            // Drops the last segment of UserAppDataPath, so the file sits in its parent folder.
            // For example, a path ending in \B\1.0 becomes ...\B\ followed by \folders.ini.
            folderPath = Application.UserAppDataPath.Substring(0, Application.UserAppDataPath.LastIndexOf("\\")+1) + "\\folders.ini";

            try
            {
                // Open the file and read the contents.
                String[] p = System.IO.File.ReadAllLines(folderPath);
                // The saved folders are queued for scanning first. Then every line, empty ones
                // included, goes into db so that addDirectory treats them as already known.
                initDirs(p);
                for (int i = 0; i < p.Length; i++)
                {
                    db.Add(p[i]);
                }
            }
            catch (Exception)
            {
                
            }
            // If either 3D setup throws, init stays false and the render timer is never started.
            try 
            {
                
                coverControl.init3D();
                dXvideos1.init();
                
                // Leaves room for the 18-pixel coverControl docked at the bottom;
                // VideoLibrary_Resize repeats the same subtraction.
                dXvideos1.Size = new System.Drawing.Size(Width, Height - 18);
                init = true;
                // This is a Windows Forms timer, so ticks run on the UI thread; 15 ms allows at
                // most about 66 frames a second.
                refresh.Interval = 15;
                refresh.Tick += new EventHandler(refresh_Tick);
                refresh.Start();
                return true;
            }
            catch (Exception)
            {
                coverControl.setText("Graphics card is not supported");
            }
            return false;
        }

        void refresh_Tick(object sender, EventArgs e)
        {
            // While the control is hidden, neither the browser nor coverControl's d3DApp1 is
            // advanced.
            if (Visible)
            {
                dXvideos1.render();
                coverControl.d3DApp1.Heartbeat();
            }
        }
        void dXvideos1_MouseEnter(object sender, EventArgs e)
        {
            // Takes focus on hover so that mouse wheel input goes to the browser.
            dXvideos1.Focus();
        }

        void coverControl_OpenFolderEvent(object sender, EventArgs e)
        {
            // The browser is hidden while the dialog is open and is shown again whether the user
            // confirms or cancels.
            dXvideos1.Hide();
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            if (DialogResult.OK == dlg.ShowDialog(this))
            {
                dXvideos1.Show();
                addDirectory(dlg.SelectedPath);
            }
            dXvideos1.Show();
        }

        void coverControl_OpenFileEvent(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Multiselect = true;
            if (DialogResult.OK == dlg.ShowDialog(this))
            {
                // Chosen files go straight to the browser, without the playing-time filter that
                // directory scans apply.
                dXvideos1.getInfoAndAdd(dlg.FileNames);   
            }            
        }

        void coverControl_ManageEvent(object sender, EventArgs e)
        {
            Options p = new Options();
            p.setVideoLibraryTab();
            // When the dialog closes, mv_FormClosing refreshes the browser. ShowDialog blocks
            // until then, so Dispose runs only after that refresh.
            p.FormClosing += new FormClosingEventHandler(mv_FormClosing);
            p.ShowDialog();   
            p.Dispose();
        }

        void mv_FormClosing(object sender, FormClosingEventArgs e)
        {
            dXvideos1.Show();
            dXvideos1.updateVideos();
        }     

        void coverControl_StopEvent(object sender, EventArgs e)
        {
            dXvideos1.stopMovement();
        }

        void coverControl_MoveLeftEvent(object sender, EventArgs e)
        {
            dXvideos1.moveLeft();
        }

        void coverControl_MoveRightEvent(object sender, EventArgs e)
        {
            dXvideos1.moveRight();
        }

        void dXvideos1_TrailerEvent(object sender, EventArgs e)
        {
            // Re-raised with this control as the sender; if nothing is subscribed, it is skipped.
            if (TrailerEvent != null)
                TrailerEvent(this, new EventArgs());            
        }

        void VideoLibrary_Resize(object sender, EventArgs e)
        {
            dXvideos1.Size = new System.Drawing.Size(Width, Height - 18);            
        }

        void dXvideos1_FinishedEvent(object sender, EventArgs e)
        {
            coverControl.setText(iMessage);
            // The hint stays until the first wheel turn. The handler below then clears it and
            // unsubscribes itself, which works because delegates compare equal by target and
            // method.
            dXvideos1.MouseWheel += new MouseEventHandler(dXvideos1_MouseWheel);
        }

        void dXvideos1_MouseWheel(object sender, MouseEventArgs e)
        {
            coverControl.setText("");
            dXvideos1.MouseWheel -= new MouseEventHandler(dXvideos1_MouseWheel);            
        }

        void dXvideos1_LoaderEvent(object sender, EventArgs e)
        {
            coverControl.setText(sMessage);          
        }

        internal string getStreamURL()
        {
            return dXvideos1.getStreamURL();
        }

        internal bool isInit()
        {
            return init;
        }

        internal void addFiles(String[] s)
        {
            dXvideos1.Show();
            dXvideos1.getInfoAndAdd(s);            
        }

        /// <summary>
        /// Ignores an empty path or one already in db, compared as exact, case-sensitive strings. A
        /// new path is added to db, and folders.ini is rewritten with every entry. The label shows
        /// dirList[0], which may be an earlier folder that is still waiting.
        /// </summary>
        internal void addDirectory(String p)
        {
            if (p.Length > 0 )
            {
                bool found = false;
                for (int i = 0; i < db.Count; i++)
                {
                    if (p.Equals(db[i]))
                    {
                        found = true;
                    }
                }
                if (!found)
                {
                    db.Add(p);
                    dirList.Add(p);
                    coverControl.setLabel2(searchString + " " + dirList[0] + "...");

                    // CreateText replaces the file, so the whole list is written out each time.
                    StreamWriter sw = File.CreateText(folderPath);
                    for (int i = 0; i < db.Count; i++)
                    {
                        sw.WriteLine(db[i]);
                    }
                    sw.Close();

                    if (!directoryWorker.IsBusy)
                    {
                        Object[] parameters = { dirList, spattern };                        
                        directoryWorker.RunWorkerAsync(parameters);
                        // The worker now owns the old list, and a new queue is started so that the
                        // UI thread never touches the list DoWork is using.
                        dirList = new ArrayList();
                    }
                }
            }
        }

        internal void initDirs(String[] p)
        {
            // Discards any folders already queued. If the worker is busy, the new ones wait here
            // until RunWorkerCompleted.
            dirList = new ArrayList();
            for (int i = 0; i < p.Length; i++)
            {
                if (p[i].Length > 0)
                {
                    dirList.Add(p[i]);
                }
            }

            if (dirList.Count > 0 && !directoryWorker.IsBusy)
            {
                Object[] parameters = { dirList, spattern };
                directoryWorker.RunWorkerAsync(parameters);
                dirList = new ArrayList();
            }
        }

        private void DirSearch()
        {
            
        }        

        /// <summary>
        /// Minimum length in minutes; for example, 40 skips files shorter than 40 minutes in later
        /// scans.
        /// </summary>
        internal void setVideoLength(int vl)
        {
            minimumTime = vl;
        }
        
        /// <summary>
        /// A comma-separated list that DoWork splits only on ',' and passes to Directory.GetFiles
        /// unchanged. It takes effect from the next run.
        /// </summary>
        internal void setExtentions(string trans)
        {
            spattern = trans;
        }       
        
        internal void setLabel3(string p)
        {
            lFolder = p;
        }

        internal void setLabel1(string p)
        {
            lLib = p;
        }

        internal void setLabel2(string p)
        {
            lFile = p;
        }

        /// <summary>
        /// sMessage is shown during Init and again on every LoaderEvent.
        /// </summary>
        internal void setStatusMessage(string p)
        {
            sMessage = p;
        }

        internal void setInfoMessage(string p)
        {
            iMessage = p;
        }

        internal void setSearchString(string p)
        {
            searchString = p;
        }

        /// <summary>
        /// Runs on a worker thread. It takes folders from the front of its own list and appends
        /// subfolders at the back, giving a breadth-first walk. An exception anywhere in a folder,
        /// such as access denied, ends that folder, and its subfolders are never queued.
        /// </summary>
        private void directoryWorker_DoWork(object sender, DoWorkEventArgs e)
        {  
            Object[] parameters = e.Argument as object[];

            String spattern = (string)parameters[1];
            
            ArrayList dirList = (ArrayList)parameters[0];
            
            // Each run creates a new MediaInfo, with its Internet option set to "No".
            MI = new MediaInfo();
            MI.Option("Internet", "No");
            while (dirList.Count > 0)
            {
                String d = (String)dirList[0];
                dirList.RemoveAt(0);
                string[] patterns = spattern.Split(',');                
                try
                {  
                    for (int i = 0; i < patterns.Length;i++)
                    {
                        foreach (string f in Directory.GetFiles(d, patterns[i]))
                        {
                            MI.Open(f);
                            String playTimeS = MI.Get(StreamKind.General, 0, "PlayTime");                            
                            if (playTimeS.Length > 0)
                            {
                                if (playTimeS.Contains("."))
                                {
                                    playTimeS = playTimeS.Substring(0, playTimeS.IndexOf('.'));
                                }
                                // PlayTime is in milliseconds. Any fraction is cut off before
                                // parsing, e.g. "5400000.5" becomes 5400000. A value that does not
                                // parse counts as 0, so only this file is skipped.
                                double playTimeD;
                                int playTime = double.TryParse(playTimeS, out playTimeD) ? (int)playTimeD : 0;                                
                                if (playTime > 0)
                                {
                                    // Milliseconds become whole minutes through integer division:
                                    // 5400000 gives 5400 and then 90, while 119999 gives 1.
                                    playTime = playTime / 1000 / 60;
                                    if (playTime >= minimumTime)
                                    {
                                        string[] s = { f, d };
                                        // The percentage is always 0. The state { file, folder }
                                        // is read by ProgressChanged on the UI thread.
                                        directoryWorker.ReportProgress(0, s);
                                    }
                                }
                            }
                        }
                    }

                    foreach (String d2 in Directory.GetDirectories(d))
                    {
                        dirList.Add(d2);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread. It clears the label and hands folders queued during the last run
        /// to a new run.
        /// </summary>
        private void directoryWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            dXvideos1.Show();
            coverControl.setLabel2("");
            if (dirList.Count > 0)
            {
                Object[] parameters = { dirList, spattern };
                directoryWorker.RunWorkerAsync(parameters);
                dirList = new ArrayList();
            }
        }

        private void directoryWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            String[] paths = (string[])e.UserState;
            coverControl.setLabel2(searchString + " " + paths[1] + "...");  
            
            // The folder part updates the label, and only a non-empty file path is passed to the
            // browser.
            string[] aux = { paths[0]};
            if (aux[0].Length > 0)
            {
                dXvideos1.getInfoAndAdd(aux);
            }
        }
    }
}
