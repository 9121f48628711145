/*
 * Runs a playlist search in the background and shows the results as a list, and also paints a
 * now-playing bar from fields filled in by other code. Pressing Enter or clicking the search panel
 * starts the BackgroundWorker. It scrapes the search page, downloads each playlist's ASX text and
 * reports one Item per playlist to the UI thread. On completion the ASX strings are kept in
 * asxList, indexed like the list rows, and a trailing link row is added. PlaylistSwitchEvent then
 * tells listeners to fetch the chosen ASX through getSelectedPlaylist. A one-second timer animates
 * the "Searching" label until the worker finishes.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Net;
using System.Threading;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Security;
using System.Security.Cryptography;
using System.Resources;

namespace CyroLia
{
    public partial class ProjectPlaylist : System.Windows.Forms.UserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel searchButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Timer searchTimer;
        internal kantarisList kantarisList1;
        internal System.Windows.Forms.TextBox textBox1;
        /// <summary>
        /// ASX document bodies in the order the playlists were found, so asxList[i] belongs to list
        /// row i; the trailing link row added after a search has no entry here.
        /// </summary>
        private ArrayList asxList = new ArrayList();

        /// <summary>
        /// Start as 1x1 bitmaps so OnPaint has an image to draw before the real artwork is
        /// assigned.
        /// </summary>
        internal System.Drawing.Image backImage = new Bitmap(1, 1);
        internal System.Drawing.Image albumCaseImage = new Bitmap(1, 1);
        internal System.Drawing.Image albumCoverImage = new Bitmap(1, 1);
        /// <summary>
        /// Screen rectangles; OnPaint subtracts backRect's X and Y from every other rectangle to
        /// turn them into this control's coordinates.
        /// </summary>
        internal System.Drawing.Rectangle backRect;
        internal System.Drawing.Rectangle albumCaseRect;
        internal System.Drawing.Rectangle albumCoverRect;

        internal System.Drawing.Rectangle nowPlayingRect;
        internal System.Drawing.Rectangle titleRect;
        internal System.Drawing.Rectangle artistRect;
        internal System.Drawing.Rectangle albumRect;
        internal System.Drawing.Rectangle statsRect;

        internal System.Drawing.Font titleFont;
        internal System.Drawing.Font artistFont;
        internal System.Drawing.Font albumFont;
        internal System.Drawing.Font statsFont;
        internal System.Drawing.Font nowPlayingFont;

        internal System.Drawing.Brush nowPlayingBrush;
        internal System.Drawing.Brush titleBrush;
        internal System.Drawing.Brush artistBrush;
        internal System.Drawing.Brush albumBrush;
        internal System.Drawing.Brush statsBrush;
        internal System.Drawing.Brush shadowBrush;

        internal string nowPlayingText;
        internal string titleText;
        internal string artistText;
        internal string albumText;
        internal string statsText;

///////////////////END NOW PLAYING BAR STUFF///////////////////

        private BackgroundWorker bw = new BackgroundWorker();

        public ProjectPlaylist()
        {
            InitializeComponent();
            this.textBox1.Select();

        ///////////////////NOW PLAYING BAR STUFF///////////////////
            statsBrush = albumBrush = artistBrush = new SolidBrush(Color.FromArgb(137, 143, 162));
            nowPlayingBrush = new SolidBrush(Color.FromArgb(253, 232, 117));
            titleBrush = new SolidBrush(Color.White);
            shadowBrush = new SolidBrush(Color.Black);

            nowPlayingFont = new Font("Arial", 12, FontStyle.Bold, GraphicsUnit.Pixel);
            titleFont = new Font("Arial", 14, FontStyle.Bold, GraphicsUnit.Pixel);
            // The album and artist text share one Font instance; statsFont is a separate object
            // with the same settings.
            albumFont = artistFont = new Font("Arial", 11, FontStyle.Bold, GraphicsUnit.Pixel);
            statsFont = new Font("Arial", 11, FontStyle.Bold, GraphicsUnit.Pixel);
            ///// THE FOLLOWING LINE MUST BE SET TO FIX FLICKERING ON BUTTON HOVER
            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            this.kantarisList1.timeColumnWidth = 70;

            // Must be true, because playlistSearch calls ReportProgress, which throws when
            // progress reporting is off.
            this.bw.WorkerReportsProgress = true;
            this.bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            this.bw.ProgressChanged += new ProgressChangedEventHandler(bw_ProgressChanged);
            this.bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
        }

        private void ProjectPlaylist_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                this.textBox1.Select();
            }
        }

        private void searchButton_Click(object sender, EventArgs e)
        {
            // While a search runs, clicks and Enter presses are ignored instead of queued.
            if (!this.bw.IsBusy)
            {
                // Emptied only when a search starts: the running one still reports into the list.
                kantarisList1.Items.Clear();
                kantarisList1.Enabled = false;
                this.searchTimer.Start();
                // The text must be exactly "Searching" because searchTimer_Tick only advances
                // labels that match its four-step cycle.
                label1.Text = "Searching";

                // Starts the background operation 
                bw.RunWorkerAsync(this.textBox1.Text);
            }
        }

        /// <summary>
        /// Runs on the UI thread for a worker started from the UI, so the list can be changed here;
        /// UserState is always the Item built in playlistSearch.
        /// </summary>
        void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            kantarisList1.Items.Add((Item)e.UserState);
            kantarisList1.Invalidate();
        }

        void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            asxList = (ArrayList)e.Result;
            // Items that a direct search reported before it failed come ahead of the relay's, so
            // they are dropped and item i belongs to asxList[i] again.
            kantarisList1.Items.RemoveRange(0, kantarisList1.Items.Count - asxList.Count);

            if (asxList.Count > 0)
            {
                kantarisList1.Enabled = true;
                label1.Text = "Results for " + textBox1.Text;
                // Row 0 is selected and the event below fires at once, so the first playlist loads
                // without a click.
                kantarisList1.playingIndex = 0;

                // Added after the asxList.Count result rows, so it is always the last row;
                // kantarisList1_PlayEvent checks for that index.
                Item item = new Item("Find more playlists at Playlist.com...", "", "");
                kantarisList1.Items.Add(item);

                kantarisList1.Invalidate();

                if (PlaylistSwitchEvent != null)
                    PlaylistSwitchEvent(this, new EventArgs());
            }
            else
            {
                // The list stays disabled, since only the success branch re-enables it.
                label1.Text = "No results for " + textBox1.Text;
            }

            searchTimer.Stop();
        }

        /// <summary>
        /// Runs on the worker thread. A second attempt goes through the relay whenever the direct
        /// search gives zero playlists, whether because nothing matched or because a request or
        /// parse threw.
        /// </summary>
        void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            String url = "http://www.playlist.com/searchbeta?searchfor=" + Uri.EscapeDataString((String)e.Argument) + "&t=playlists";
            String url2 = "http://www.playlist.com/playlist/";

            ArrayList temp = playlistSearch(url, url2);
            if (temp.Count == 0)
            {
                // Example: "...searchbeta?searchfor=abc&t=playlists" becomes
                // "http%3A//...searchbetazxqsearchfor=abcqxzt=playlists". The query is already
                // escaped, so the replaced characters are the URL's own separators.
                url = proxyFormat(url);
                url = "http://relay.example/step1.php?url=" + url;
                // Per-playlist requests through the relay are built by appending the id and "/asx"
                // to this prefix as is.
                url2 = "http://relay.example/step1.php?url=http%3A//www.playlist.com/playlist/";
                temp = playlistSearch(url, url2);
            }
            e.Result = temp;
        }

        /// <summary>
        /// Returns the ASX texts in the order found, or an empty list on any exception. Rows
        /// already passed to ReportProgress before the failure stay in the UI list.
        /// </summary>
        private ArrayList playlistSearch(String url, String url2)
        {
            ArrayList temp = new ArrayList();
            WebClient client = new WebClient();
            try
            {
                String search = client.DownloadString(url);

                while (search.Contains("playlist   "))
                {
                    // Backs up 30 characters before the marker; if the marker lies closer than
                    // that to the start, Substring gets a negative index and the catch returns an
                    // empty list.
                    search = search.Substring(search.IndexOf("playlist   ")-30);
                    // Skips the 7 characters of "<li id=" plus the opening quote, so the id runs
                    // up to the next quote.
                    search = search.Substring(search.IndexOf("<li id=") + 8);
                    String iD = search.Substring(0, search.IndexOf('"'));

                    // Each ASX is downloaded synchronously inside the loop, so a search with n
                    // playlists makes n + 1 requests.
                    temp.Add(client.DownloadString(url2 + iD + "/asx"));

                    search = search.Substring(iD.Length);
                    // Jumps to the next place the id occurs; the name is taken from the text
                    // between the '>' after it and the next '<'.
                    search = search.Substring(search.IndexOf(iD));
                    search = search.Substring(search.IndexOf(">"));
                    String name = search.Substring(1, search.IndexOf('<') - 1);

                    search = search.Substring(search.IndexOf("\"length\">"));
                    // 9 is the length of "\"length\">", so length holds the text between that
                    // marker and the next '<'.
                    String length = search.Substring(9, search.IndexOf('<') - 9);
                    Item item = new Item(name, "", length);

                    bw.ReportProgress(0, item);
                }
                return temp;
            }
            catch (Exception)
            {
                return new ArrayList();
            }
            finally
            {
                client.Dispose();
            }
        }

        static string proxyFormat(String arg)
        {
            arg = arg.Replace("+", "qxq");
            arg = arg.Replace("?", "zxq");
            arg = arg.Replace("&", "qxz");
            arg = arg.Replace(":", "%3A");
            return arg;
        }

        private void kantarisList1_PlayEvent(object sender, EventArgs e)
        {
            // The last row is the link row added in bw_RunWorkerCompleted; it opens the search
            // page in the default browser rather than switching playlists.
            if (kantarisList1.playingIndex == kantarisList1.Items.Count - 1)
                Process.Start("http://www.playlist.com/searchbeta?searchfor=" + Uri.EscapeDataString(textBox1.Text) + "&t=playlists");
            else
            {
                if (PlaylistSwitchEvent != null)
                    PlaylistSwitchEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Relies on row i matching asxList[i]: a playingIndex of -1 (the designer's value) or the
        /// index of the link row is out of range and makes the indexer throw.
        /// </summary>
        public string getSelectedPlaylist()
        {
            return (String) asxList[kantarisList1.playingIndex];
        }

        public delegate void PlaylistSwitchEventDelegate(object sender, EventArgs e);
        public event PlaylistSwitchEventDelegate PlaylistSwitchEvent;

        ////////////////////////NOW PLAYING BAR STUFF///////////////////////

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            // The case image is drawn after the cover, so it lies on top wherever they overlap.
            e.Graphics.DrawImage(albumCoverImage, albumCoverRect.X - backRect.X, albumCoverRect.Y - backRect.Y, albumCoverRect.Width, albumCoverRect.Height);
            e.Graphics.DrawImage(albumCaseImage, albumCaseRect.X - backRect.X, albumCaseRect.Y - backRect.Y, albumCaseRect.Width, albumCaseRect.Height);

            StringFormat trimF = new StringFormat();
            trimF.Trimming = StringTrimming.EllipsisCharacter;

            // Each label's box runs from its left edge to the control's right edge. Example:
            // titleRect.X = 100 and backRect.X = 20 give x = 80 and width = Width - 80; longer
            // text ends in an ellipsis.
            Rectangle tempRect = new Rectangle(nowPlayingRect.X - backRect.X, nowPlayingRect.Y - backRect.Y, this.Width - nowPlayingRect.X + backRect.X, nowPlayingRect.Height + 3);
            Rectangle tempRect2 = new Rectangle(nowPlayingRect.X - backRect.X, nowPlayingRect.Y - backRect.Y - 1, this.Width - nowPlayingRect.X + backRect.X, nowPlayingRect.Height + 3);
            // The black copy is drawn first, and the coloured copy one pixel higher, which leaves
            // a one-pixel shadow below the text.
            e.Graphics.DrawString(nowPlayingText, nowPlayingFont, shadowBrush, tempRect, trimF);
            e.Graphics.DrawString(nowPlayingText, nowPlayingFont, nowPlayingBrush, tempRect2, trimF);

            tempRect = new Rectangle(titleRect.X - backRect.X, titleRect.Y - backRect.Y, this.Width - titleRect.X + backRect.X, titleRect.Height + 6);
            tempRect2 = new Rectangle(titleRect.X - backRect.X, titleRect.Y - backRect.Y - 1, this.Width - titleRect.X + backRect.X, titleRect.Height + 6);
            e.Graphics.DrawString(titleText, titleFont, shadowBrush, tempRect, trimF);
            e.Graphics.DrawString(titleText, titleFont, titleBrush, tempRect2, trimF);

            tempRect = new Rectangle(artistRect.X - backRect.X, artistRect.Y - backRect.Y, this.Width - artistRect.X + backRect.X, artistRect.Height + 5);
            tempRect2 = new Rectangle(artistRect.X - backRect.X, artistRect.Y - backRect.Y - 1, this.Width - artistRect.X + backRect.X, artistRect.Height + 5);
            e.Graphics.DrawString(artistText, artistFont, shadowBrush, tempRect, trimF);
            e.Graphics.DrawString(artistText, artistFont, artistBrush, tempRect2, trimF);

            tempRect = new Rectangle(statsRect.X - backRect.X, statsRect.Y - backRect.Y, this.Width - statsRect.X + backRect.X, statsRect.Height + 3);
            tempRect2 = new Rectangle(statsRect.X - backRect.X, statsRect.Y - backRect.Y - 1, this.Width - statsRect.X + backRect.X, statsRect.Height + 3);
            e.Graphics.DrawString(statsText, statsFont, shadowBrush, tempRect, trimF);
            e.Graphics.DrawString(statsText, statsFont, statsBrush, tempRect2, trimF);

            tempRect = new Rectangle(albumRect.X - backRect.X, albumRect.Y - backRect.Y, this.Width - albumRect.X + backRect.X, albumRect.Height + 3);
            tempRect2 = new Rectangle(albumRect.X - backRect.X, albumRect.Y - backRect.Y - 1, this.Width - albumRect.X + backRect.X, albumRect.Height + 3);
            e.Graphics.DrawString(albumText, albumFont, shadowBrush, tempRect, trimF);
            e.Graphics.DrawString(albumText, albumFont, albumBrush, tempRect2, trimF);
            trimF.Dispose();
        }

        /// <summary>
        /// Cycles Searching, Searching., Searching.., Searching... and back to the start every 1000
        /// ms; any other label text, such as the results line, is left alone.
        /// </summary>
        private void searchTimer_Tick(object sender, EventArgs e)
        {
            if (label1.Text.Equals("Searching"))
            {
                label1.Text = "Searching.";
                return;
            }
            if (label1.Text.Equals("Searching."))
            {
                label1.Text = "Searching..";
                return;
            }
            if (label1.Text.Equals("Searching.."))
            {
                label1.Text = "Searching...";
                return;
            }
            if (label1.Text.Equals("Searching..."))
            {
                label1.Text = "Searching";
                return;
            }
        }

        private void textBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter arrives as '\r'; searchButton_Click ignores both arguments, so passing null is
            // fine.
            if (e.KeyChar == '\r')
                this.searchButton_Click(null, null);
        }
    }
}
