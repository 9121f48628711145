using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Windows.Forms;
using CookComputing.XmlRpc;
using Dorvorio.SubtitleEdit.Logic;

namespace CyroLia
{
    // Subtitles over the output: from a file, embedded tracks, sync and the online search.
    public partial class OutputWindow
    {
        // The subtitle shown over the video, null when none. Its lines show syncOffset
        // milliseconds after their times (the sync panel's offset: positive shows them later).
        private Subtitle sub;
        private double syncOffset;
        private SubDisplayer subDisplayer = new SubDisplayer();
        private System.Windows.Forms.Timer subTimer = new System.Windows.Forms.Timer();
        // The index of the line shown, -1 when none; -2 has the next tick show the line anew.
        private int subLine = -1;
        // The online search: the session's token and the file id of each row of the list.
        private string subToken;
        private List<string> subFileIds = new List<string>();

        /// <summary>
        /// Adds the subtitle and sync panels along the bottom (the sync panel must be a direct
        /// child: it asks its parent for the time played) and wires their events.
        /// </summary>
        private void initSubs()
        {
            subsPanel.Dock = DockStyle.Bottom;
            Controls.Add(subsPanel);
            subSyncPanel.Dock = DockStyle.Bottom;
            Controls.Add(subSyncPanel);
            subSyncPanel.SyncEvent += new SyncPanel.SyncEventDelegate(subSyncPanel_SyncEvent);
            subSyncPanel.CloseEvent += new SyncPanel.CloseEventDelegate(subSyncPanel_CloseEvent);
            subsPanel.kantarisList1.PlayEvent += new kantarisList.PlayEventDelegate(subsList_PlayEvent);
            subTimer.Interval = 100;
            subTimer.Tick += new EventHandler(subTimer_Tick);
            // The overlay is a window of its own: it follows the picture and hides with it.
            backPanel.SizeChanged += new EventHandler(backPanel_SizeChanged);
            VisibleChanged += new EventHandler(OutputWindow_VisibleChanged);
            Disposed += new EventHandler(OutputWindow_Disposed);
        }

        /// <summary>
        /// Loads a subtitle file and shows its lines over the video. A file that no subtitle
        /// format takes changes nothing.
        /// </summary>
        internal void setSubtitle(string path)
        {
            Subtitle s = new Subtitle();
            if (s.LoadSubtitle(path) == null)
                return;
            sub = s;
            syncOffset = 0;
            subLine = -1;
            subDisplayer.clear();
            subSyncPanel.Hide();
            showSubtitle();
            subTimer.Start();
            if (SubsEvent != null)
                SubsEvent(this, new DragEventArgs(new DataObject(DataFormats.FileDrop, new string[] { path }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
        }

        internal void showSubtitle()
        {
            subDisplayer.permHide = false;
            subDisplayer.tempHide = false;
            if (sub == null)
                return;
            placeSubs();
            subDisplayer.showWhenHidden(Kantaris.windowHandle);
        }

        internal void hideSubtitle()
        {
            subDisplayer.permHide = true;
            subDisplayer.hide();
        }

        /// <summary>
        /// After the window changed (fullscreen, moved): the overlay takes the picture's new place
        /// and size, on top.
        /// </summary>
        internal void showSubs()
        {
            if (sub == null)
                return;
            subDisplayer.tempHide = false;
            placeSubs();
            subDisplayer.resize();
            subDisplayer.showWhenHidden(Kantaris.windowHandle);
        }

        internal void removeSubsTopMost()
        {
            if (sub != null && !subDisplayer.permHide && !subDisplayer.tempHide)
                subDisplayer.show(Kantaris.windowHandle, false);
        }

        /// <summary>
        /// The overlay is a topmost window: while a menu of the main form is open it stays above
        /// the form only, so the menu shows over it, and it is topmost again when the last menu
        /// closes.
        /// </summary>
        internal void setContextMenu(bool menuOpen)
        {
            if (sub != null && !subDisplayer.permHide && !subDisplayer.tempHide)
                subDisplayer.show(Kantaris.windowHandle, !menuOpen);
        }

        /// <summary>
        /// Forgets the subtitle (another file plays, or none).
        /// </summary>
        internal void removeSub()
        {
            subTimer.Stop();
            sub = null;
            syncOffset = 0;
            subLine = -1;
            subDisplayer.clear();
            subDisplayer.hide();
            subSyncPanel.Hide();
            subsPanel.Hide();
        }

        /// <summary>
        /// Lists the subtitle's lines in the sync panel, which starts at offset 0: an offset set
        /// before is first written into the lines' times.
        /// </summary>
        internal void showSyncSubs()
        {
            if (sub == null)
                return;
            keepOffset();
            subSyncPanel.loadSubs(sub);
            subSyncPanel.Show();
        }

        internal void syncSubtitles()
        {
            showSyncSubs();
        }

        private void keepOffset()
        {
            if (syncOffset == 0)
                return;
            Subtitle s = new Subtitle(sub);
            foreach (Paragraph p in s.Paragraphs)
            {
                p.StartTime.AddTime(syncOffset);
                p.EndTime.AddTime(syncOffset);
            }
            sub = s;
            syncOffset = 0;
        }

        private void subSyncPanel_SyncEvent(object sender, double offset)
        {
            syncOffset = offset;
            subLine = -2;
        }

        private void subSyncPanel_CloseEvent(object sender, EventArgs e)
        {
            keepOffset();
        }

        // Shows the line at the time played, less the offset; the sync panel marks the line of
        // the file's own times (green) and the one shown (red).
        private void subTimer_Tick(object sender, EventArgs e)
        {
            if (sub == null)
                return;
            long time = elapsedTime();
            int line = sub.GetIndex(time - syncOffset);
            if (line != subLine)
            {
                subLine = line;
                if (line < 0)
                    subDisplayer.clear();
                else
                    subDisplayer.setText(sub.Paragraphs[line].Text);
            }
            if (subSyncPanel.Visible)
                subSyncPanel.markPositions(sub.GetIndex(time), line);
        }

        // The text band, a twelfth of the picture's width high, lies above the picture's bottom.
        private void placeSubs()
        {
            int w = Math.Max(backPanel.Width, 12);
            subDisplayer.setSize(new Size(w, w / 12));
            subDisplayer.setLocation(backPanel.PointToScreen(new Point(0, backPanel.Height - w / 12 - backPanel.Height / 20)));
        }

        private void backPanel_SizeChanged(object sender, EventArgs e)
        {
            if (sub == null)
                return;
            placeSubs();
            subDisplayer.resize();
        }

        private void OutputWindow_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible)
                subDisplayer.hide();
            else
                showSubs();
        }

        private void OutputWindow_Disposed(object sender, EventArgs e)
        {
            subTimer.Dispose();
            subDisplayer.close();
            videoPlayer.Dispose();
        }

        /// <summary>
        /// Searches the subtitle service for the video that plays, by its hash and size, else by
        /// its name, and lists what it finds.
        /// </summary>
        internal void openSubShow()
        {
            subsPanel.kantarisList1.Hide();
            subsPanel.kantarisList1.Items.Clear();
            subFileIds.Clear();
            subsPanel.showLogo(false);
            subsPanel.statusText = "Searching subtitles...";
            subsPanel.showStatus(true);
            subsPanel.startAnimation();
            subsPanel.Show();
            string file = playItem == null ? "" : playItem.filename;
            ThreadPool.QueueUserWorkItem(delegate { searchSubs(file); });
        }

        // On a worker thread; the list is filled on the window's thread.
        private void searchSubs(string file)
        {
            object[] rows = new object[0];
            string status = "No subtitles found";
            try
            {
                IOpenSubtitles os = XmlRpcProxyGen.Create<IOpenSubtitles>();
                subToken = (string)os.LogIn("", "", "en", "CyroLia")["token"];
                XmlRpcStruct query = new XmlRpcStruct();
                if (File.Exists(file))
                {
                    query["moviehash"] = movieHash(file);
                    query["moviebytesize"] = (double)new FileInfo(file).Length;
                    rows = foundSubs(os.SearchSubtitles(subToken, new XmlRpcStruct[] { query }));
                }
                if (rows.Length == 0 && file.Length > 0)
                {
                    query = new XmlRpcStruct();
                    query["query"] = Path.GetFileNameWithoutExtension(file);
                    rows = foundSubs(os.SearchSubtitles(subToken, new XmlRpcStruct[] { query }));
                }
            }
            catch (Exception e)
            {
                status = e.Message;
            }
            BeginInvoke(new MethodInvoker(delegate { listSubs(rows, status); }));
        }

        private static object[] foundSubs(XmlRpcStruct reply)
        {
            object[] rows = reply["data"] as object[];
            return rows == null ? new object[0] : rows;
        }

        // A row per subtitle file: movie, language, format and file name.
        private void listSubs(object[] rows, string status)
        {
            subsPanel.stopAnimation();
            subsPanel.statusText = status;
            subsPanel.showStatus(rows.Length == 0);
            foreach (Hashtable row in rows)
            {
                subsPanel.kantarisList1.Items.Add(new Item(Convert.ToString(row["MovieName"]), Convert.ToString(row["SubFileName"]), "") { downloads = Convert.ToString(row["SubLanguageID"]), rating = Convert.ToString(row["SubFormat"]), image = new Bitmap(1, 1) });
                subFileIds.Add(Convert.ToString(row["IDSubtitleFile"]));
            }
            if (rows.Length > 0)
            {
                subsPanel.kantarisList1.Show();
                subsPanel.kantarisList1.updateInterface(-1);
            }
        }

        /// <summary>
        /// The chosen row: its file is downloaded (gzipped, in base64), written to the temp
        /// folder and shown.
        /// </summary>
        private void subsList_PlayEvent(object sender, EventArgs e)
        {
            int index = subsPanel.kantarisList1.playingIndex;
            if (index < 0 || index >= subFileIds.Count)
                return;
            string id = subFileIds[index];
            string name = subsPanel.kantarisList1.Items[index].trackTitle;
            subsPanel.statusText = "Downloading " + name + "...";
            subsPanel.showStatus(true);
            ThreadPool.QueueUserWorkItem(delegate { downloadSub(id, name); });
        }

        private void downloadSub(string id, string name)
        {
            string path = null;
            string status = "";
            try
            {
                IOpenSubtitles os = XmlRpcProxyGen.Create<IOpenSubtitles>();
                object[] files = (object[])os.DownloadSubtitles(subToken, new string[] { id })["data"];
                byte[] gz = Convert.FromBase64String((string)((Hashtable)files[0])["data"]);
                string folder = Path.Combine(Path.GetTempPath(), "kantaris");
                Directory.CreateDirectory(folder);
                path = Path.Combine(folder, Path.GetFileName(name));
                using (GZipStream unzip = new GZipStream(new MemoryStream(gz), CompressionMode.Decompress))
                using (FileStream f = File.Create(path))
                    unzip.CopyTo(f);
            }
            catch (Exception e)
            {
                path = null;
                status = e.Message;
            }
            BeginInvoke(new MethodInvoker(delegate
            {
                subsPanel.statusText = status;
                subsPanel.showStatus(path == null);
                if (path == null)
                    return;
                subsPanel.Hide();
                setSubtitle(path);
            }));
        }

        /// <summary>
        /// The subtitle service's hash of a video: its size plus its first and last 64 KiB read as
        /// little-endian 64-bit words, summed with overflow, in 16 hex digits.
        /// </summary>
        internal static string movieHash(string path)
        {
            using (FileStream f = File.OpenRead(path))
            {
                ulong hash = (ulong)f.Length;
                byte[] b = new byte[65536];
                for (int part = 0; part < 2; part++)
                {
                    f.Position = part == 0 ? 0 : Math.Max(0, f.Length - b.Length);
                    int n = 0, read;
                    while (n < b.Length && (read = f.Read(b, n, b.Length - n)) > 0)
                        n += read;
                    Array.Clear(b, n, b.Length - n);
                    for (int i = 0; i < n; i += 8)
                        hash += BitConverter.ToUInt64(b, i);
                }
                return hash.ToString("x16");
            }
        }

        internal ArrayList getSubinVideo()
        {
            if (stream != 0 || videoMedia == null)
                return new ArrayList();
            return new ArrayList((ICollection)videoPlayer.SubTitles);
        }

        internal ArrayList getAudioStreamsinVideo()
        {
            if (stream != 0 || videoMedia == null)
                return new ArrayList();
            return new ArrayList((ICollection)videoPlayer.AudioTracks);
        }

        internal void setSubTrack(int index)
        {
            videoPlayer.SubTitle = index;
        }

        internal void setAudioStream(int index)
        {
            videoPlayer.AudioTrack = index;
        }
    }
}
