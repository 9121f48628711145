/*
 * Keeps the playlist as a list of play items and shows it in the list view, which is rebuilt from
 * that list after most changes. Menu items and the button strip send load, save, add, remove,
 * shuffle and repeat here. Loading picks an M3U, PLS, ASX or XSPF parser by extension, and saving
 * writes extended M3U. The playing track is the item whose playing flag is set: setCurrentIndex
 * sets that flag, copies the index to the view and raises PlayEvent, and nextTrack and prevTrack
 * follow either list order or shuffleList. Tags are read by a background worker over a copy of the
 * list, and a flag queues one more pass if a request comes in while it runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Text;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace CyroLia
{
    public partial class playlistcontrol : UserControl
    {
        /// <summary>
        /// Set when updateTags is called while tagsWorker is busy; tagsWorker_RunWorkerCompleted
        /// reads and clears it to start one more pass.
        /// </summary>
        private bool waitForWorker = false;
        /// <summary>
        /// Counts the model list, not the view's Items. The two can differ until updateList runs.
        /// </summary>
        internal int count { get { return tracksList.Count; } }
        /// <summary>
        /// The list the view is built from. After updateList, position i here matches
        /// kantarisList1.Items[i], and removeSelected and the drag handler rely on this when they
        /// map selected rows to tracks.
        /// </summary>
        private List<PlayUtilities.PlayItem> tracksList = new List<PlayUtilities.PlayItem>();
        /// <summary>
        /// A random order of the same items, used as the play order in shuffle mode. nextTrack and
        /// prevTrack rebuild it when its count or membership no longer matches tracksList.
        /// </summary>
        List<PlayUtilities.PlayItem> shuffleList = new List<PlayUtilities.PlayItem>();
        ImageList ilist = new ImageList();
        
        /// <summary>
        /// Changed only by setRepeat and setShuffle, from the button states.
        /// </summary>
        bool repeat = false, shuffle = false;
        /// <summary>
        /// One worker per ref URL found by the last loadASX call; each call replaces the array.
        /// </summary>
        BackgroundWorker[] workers;
        public event LastFMEventDelegate LastFMEvent;
        /// <summary>
        /// Raised by setCurrentIndex, and by both add overloads when an add makes the list go from
        /// empty to one track.
        /// </summary>
        public event PlayEventDelegate PlayEvent;
        public delegate void LastFMEventDelegate(object sender, EventArgs e);
        public delegate void PlayEventDelegate(object sender, PlayUtilities.PlayItem pi);

        /// <summary>
        /// Raised by the drop handler when the first dropped path is a directory. The drag
        /// arguments are passed on and nothing is added here.
        /// </summary>
        public event FolderEventDelegate FolderEvent;
        public delegate void FolderEventDelegate(object sender, DragEventArgs e);

        public playlistcontrol()
        {
            InitializeComponent();
            // Swaps done inside the drawn list are mirrored into tracksList, so view rows and list
            // positions stay aligned.
            kantarisList1.playlistGDI1.ChangeListEvent += new PlaylistGDI.ChangeListDelegate(playlistGDI1_ChangeListEvent);

        }

        /// <summary>
        /// Swaps two tracks in place. For (1, 3) on A B C D the result is A D C B. Both indices
        /// must be valid positions in tracksList.
        /// </summary>
        void playlistGDI1_ChangeListEvent(int startIndex, int endIndex)
        {
            PlayUtilities.PlayItem pi = tracksList[startIndex];
            tracksList[startIndex] = tracksList[endIndex];
            tracksList[endIndex] = pi;
        }

        private void playlistcontrol_Resize(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The file form returns null when no playlist is chosen, and the current list is then
        /// kept. In both cases the Load button goes back to STANDARD and the form is closed.
        /// </summary>
        private void loadEvent(object sender, EventArgs e)
        {
            Kantaris.fileForm = new GUI.FileForm();
            Kantaris.fileForm.Show();
            Kantaris.fileForm.TopMost = true;
            string fileName = Kantaris.fileForm.openPlaylist();
            if (fileName != null)
            {
                // The list is cleared first because every parser only appends. loadASX takes the
                // file's text rather than its path, so the file is read here.
                tracksList.Clear();
                // The parser is chosen by the extension, as for a playlist opened as media.
                if (fileName.ToLower().EndsWith(".pls")) loadPLS(fileName);
                else if (fileName.ToLower().EndsWith(".asx")) loadASX(System.IO.File.ReadAllText(fileName), false);
                else if (fileName.ToLower().EndsWith(".xspf")) loadXSPF(fileName);
                else load(fileName);
                updateList();
            }
            plControl1.loadState = PlControl.ButtonState.STANDARD;
            updateControls();
            Kantaris.fileForm.Close();
        }

        /// <summary>
        /// Uses the same file form flow as loading. A null name writes nothing, but the button is
        /// still reset.
        /// </summary>
        private void saveEvent(object sender, EventArgs e)
        {
            Kantaris.fileForm = new GUI.FileForm();
            Kantaris.fileForm.Show();
            Kantaris.fileForm.TopMost = true;
            string fileName = Kantaris.fileForm.savePlaylist();
            if (fileName != null)
                save(fileName);
            plControl1.saveState = PlControl.ButtonState.STANDARD;
            updateControls();
            Kantaris.fileForm.Close();
        }

        /// <summary>
        /// Builds a random permutation by inserting each track at a random position among those
        /// already placed. The upper bound of r.Next is exclusive, so Count + 1 allows insertion at
        /// the end. For A, B, C: A goes at 0, B at 0 or 1, C at 0 to 2, and each of the six orders
        /// comes from exactly one choice sequence.
        /// </summary>
        private void shufflePlist()
        {
            shuffleList.Clear();
            Random r = new Random();
            for(int i=0;i<tracksList.Count;i++)
                shuffleList.Insert(r.Next(0, this.shuffleList.Count + 1), tracksList[i]);

        }

        private void addEvent(object sender, EventArgs e)
        {
            Kantaris.fileForm = new GUI.FileForm();
            Kantaris.fileForm.Show();
            Kantaris.fileForm.TopMost = true;
            // Several files may be chosen. Each is added, then one tag pass is requested and the
            // view is rebuilt once.
            string[] fileNames = Kantaris.fileForm.openFile();
            if (fileNames != null)
            {
                for(int i=0;i< fileNames.Length;i++)
                    add(fileNames[i]);
                updateTags();
                updateList();
                plControl1.addState = PlControl.ButtonState.STANDARD;
                updateControls();
            }
            Kantaris.fileForm.Close();
        }

        private void removeEvent(object sender, EventArgs e)
        {
            removeSelected();
        }

        /// <summary>
        /// After removal this selects the row that took the place of the lowest removed row, or the
        /// new last row. With rows 0–4 and rows 1 and 3 selected, removeSelected returns 1 and the
        /// old row 2, now row 1, is selected. If rows 3 and 4 are removed, 3 is past the new count
        /// of 3, so row 2 is selected.
        /// </summary>
        private void removeEvent(object sender, EventArgs e, bool nextSelect)
        {
            int removed = removeSelected();
            if (nextSelect && kantarisList1.Items.Count > 0)
            {
                if (removed >= 0 && removed < kantarisList1.Items.Count)
                {
                    kantarisList1.Items[removed].selected = true;
                    return;
                }
                if (removed >= kantarisList1.Items.Count)
                {
                    kantarisList1.Items[kantarisList1.Items.Count - 1].selected = true;
                    return;
                }
            }
            
        }

        /// <summary>
        /// Walks from the end so RemoveAt does not shift rows not yet visited. It uses view row
        /// indices as tracksList indices. Returns the lowest removed index, or -1 when nothing was
        /// selected or the view is empty. The view is rebuilt whenever it had rows.
        /// </summary>
        internal int removeSelected()
        {
            int r = -1;
            if (kantarisList1.Items.Count > 0)
            {
                for (int i = kantarisList1.Items.Count - 1; i >= 0; i--)
                {
                    if (kantarisList1.Items[i].selected)
                    {
                        tracksList.RemoveAt(i);
                        r = i;
                    }
                }
                updateList();
                plControl1.removeState = PlControl.ButtonState.STANDARD;
                updateControls();

            }
            return r;
        }

        /// <summary>
        /// Only the first track of an empty list is marked playing, and PlayEvent is raised for it.
        /// The view is not rebuilt here.
        /// </summary>
        public void add(PlayUtilities.PlayItem pi)
        {
            tracksList.Add(pi);
            if (tracksList.Count == 1)
            {
                pi.playing = true;
                if (PlayEvent != null)
                    PlayEvent(this, pi);
            }
        }

        /// <summary>
        /// File drops allow every effect. A list-view item drag is recognised by its data format
        /// name and allowed as a move. Any other data leaves Effect unchanged.
        /// </summary>
        private void kantarisList1_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.All;
            else
                for (int i = 0; i <= e.Data.GetFormats().Length - 1; i++)
                    if (e.Data.GetFormats()[i].Equals("System.Windows.Forms.ListView+SelectedListViewItemCollection"))
                        e.Effect = DragDropEffects.Move;
        }

        private void kantarisList1_DragDrop(object sender, DragEventArgs e)
        {
            // Acts only when no row is selected in the list; otherwise the drop is not handled
            // here.
            if (kantarisList1.SelectedItems.Count == 0)
            {
                string[] fileNames = (string[])e.Data.GetData(DataFormats.FileDrop, false);
                // Only the first path is checked. If it is a folder, the whole drop goes to
                // FolderEvent.
                if (System.IO.Directory.Exists(fileNames[0]))
                {
                    if (FolderEvent != null)
                        FolderEvent(this, e);
                    return;
                }
                for (int i = 0; i < fileNames.Length; i++)
                    kantarisList1.Items.Add(new Item(add(fileNames[i]).title, "", ""));
                updateList();
                kantarisList1.updateInterface(-1);
                
            }
        }

        /// <summary>
        /// Builds a track whose title comes from the file name, then adds it with the same rule as
        /// the other overload: a first track is marked playing and PlayEvent is raised.
        /// </summary>
        public PlayUtilities.PlayItem add(string fileName)
        {
            PlayUtilities.PlayItem pi = new PlayUtilities.PlayItem();
            pi.filename = fileName;
            try
            {
                // Title is the text between the last directory separator and the last dot. For
                // "C:\Music\song.mp3" that is "song". If there is no dot after the last separator
                // the length is negative, Substring throws, and the whole path is used as the
                // title.
                pi.title = fileName.Substring(fileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar)+1,fileName.LastIndexOf(".")-fileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar)-1);
            }
            catch(Exception)
            {
                pi.title = fileName;
            }
            tracksList.Add(pi);
            if (tracksList.Count == 1)
            {
                tracksList[0].playing = true;
                if (PlayEvent != null)
                    PlayEvent(this, pi);
            }
            return pi;
        }

        /// <summary>
        /// A negative index is ignored. The view is not rebuilt.
        /// </summary>
        public void remove(int index)
        {
            if (index >= 0)
                tracksList.RemoveAt(index);
        }

        /// <summary>
        /// Returns the first track whose playing flag is set. It returns 0 when no flag is set,
        /// including for an empty list.
        /// </summary>
        public int getCurrentIndex()
        {
            for (int i = 0; i < tracksList.Count; i++)
            {
                if (tracksList[i].playing)
                    return i;
            }
            return 0;
        }

        /// <summary>
        /// With A B C D E and C playing at 2: a move from 4 to 1 gives A E B C D, and the first
        /// case moves the index to 3. A move from 0 to 3 gives B C D A E, and the second case moves
        /// it to 1. Each case goes through setCurrentIndex, which raises PlayEvent again for the
        /// same track.
        /// </summary>
        public void move(int from, int to)
        {
            // The playing index is taken before the move, as the cases below compare with it.
            int index = getCurrentIndex();
            PlayUtilities.PlayItem tmp = tracksList[from];
            tracksList.RemoveAt(from);
            tracksList.Insert(to, tmp);
            if (from > index && to <= index)
                setCurrentIndex(index + 1);
            else if (from < index && to > index)
                setCurrentIndex(index - 1);
            else if (from == index)
                setCurrentIndex(to);
            
        }
        
        /// <summary>
        /// Reads extended M3U. Each #EXTINF line gives the time and title for the next path line,
        /// and both are reset after that path so they apply to one entry only.
        /// </summary>
        public void load(string fileName)
        {
            string t = "";
            string title = null;
            foreach (string s in System.IO.File.ReadAllLines(fileName, Encoding.Default))
            {
                if (s != null && s.Length > 0 && !s.Contains("#EXTM3U"))
                {
                    if (s.Contains("#EXTINF:"))
                    {
                        char[] del = ":".ToCharArray();
                        char[] sep = ",".ToCharArray();
                        // The line is split at the first colon and then at the first comma, so
                        // commas inside the title survive. "#EXTINF:215,Artist, Song" gives t =
                        // "215" and title = "Artist, Song".
                        string[] extinf = s.Split(del, 2)[1].Split(sep, 2);
                        t = extinf[0];
                        title = extinf[1];
                    }
                    else
                    {
                        string fullPath;
                        // A drive separator, a URL scheme or a leading / marks the entry as already
                        // absolute.
                        if (s.Contains(@":\") || s.Contains(@"://") || s.StartsWith("/"))
                            fullPath = s;
                        else
                            if (s.Contains(@"..\"))
                            {
                                // Each "..\" removes three characters from the entry and one
                                // folder from the playlist's own folder. For a playlist at
                                // C:\Music\Lists\a.m3u, the entry ..\Rock\x.mp3 becomes
                                // C:\Music\Rock\x.mp3.
                                string path_ = fileName.Substring(0, fileName.LastIndexOf(@"\"));
                                string newPath_ = s;
                                while (newPath_.Contains(@"..\"))
                                {
                                    newPath_ = newPath_.Substring(3);
                                    path_ = path_.Substring(0, path_.LastIndexOf(@"\"));
                                }


                                fullPath = path_ + @"\" + newPath_; ;
                            }
                            else
                            {
                                // A plain relative entry is first resolved against the playlist's
                                // folder. If no such file exists, it is joined to the first two
                                // characters of the playlist path, the drive. An entry
                                // \Music\x.mp3 in a playlist on D: becomes D:\Music\x.mp3.
                                fullPath = fileName.Substring(0, fileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1) + s;
                                if (!System.IO.File.Exists(fullPath))
                                    fullPath = fileName.Substring(0, 2) + s;
                            }
                        // Without a title, add(string) derives one from the file name and applies
                        // the first-track rule. With an EXTINF title, the item is added directly
                        // and is not marked playing.
                        if (title == null || title.Length < 1)
                            add(fullPath);
                        else
                            tracksList.Add(new PlayUtilities.PlayItem() { title = title, filename = fullPath, time = t });
                        t = "";
                        title = null;
                    }
                }
            }
            updateList();
        }

        /// <summary>
        /// Writes the #EXTM3U header, then an EXTINF line and a path line per track.
        /// FileMode.Create truncates an existing file. The ", " separator means load reads the
        /// title back with a leading space, because it splits at the first comma.
        /// </summary>
        public void save(string filePath)
        {
            System.IO.FileStream fs = new System.IO.FileStream(filePath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
            System.IO.StreamWriter m_streamWriter = new System.IO.StreamWriter(fs, Encoding.Default);
            m_streamWriter.WriteLine("#EXTM3U");
            for (int i = 0; i < tracksList.Count; i++)
            {
                m_streamWriter.WriteLine("#EXTINF:" + tracksList[i].time + ", " + tracksList[i].title);
                m_streamWriter.WriteLine(tracksList[i].filename);
            }
            m_streamWriter.Close();	// Close the writer.
            fs.Close();	        // Close the file.                        
        }

        /// <summary>
        /// Builds one view row per track with title, time and playing flag, in list order. Any
        /// exception gives null.
        /// </summary>
        internal Item[] toItemArray()
        {
            try
            {
                Item[] l = new Item[tracksList.Count];
                for (int i = 0; i < tracksList.Count; i++)
                {
                    l[i] = new Item(tracksList[i].title, "", tracksList[i].time);
                    l[i].playing = tracksList[i].playing;
                }
                return l;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The view is replaced, not edited, so afterwards its rows match tracksList position for
        /// position.
        /// </summary>
        public void updateList()
        {
            int inx = this.getCurrentIndex();
            Item[] l = this.toItemArray();
            kantarisList1.Items.Clear();
            kantarisList1.Items.AddRange(l);
            if (inx < 0)
                this.setCurrentIndex(0);
            kantarisList1.updateInterface(-1);
            kantarisList1.Focus();
        }

        

        /// <summary>
        /// An index at or above Count is ignored. Otherwise every flag is cleared before one is
        /// set, so at most one track is marked playing. The view's playingIndex is synced, and
        /// PlayEvent is raised even when the index is unchanged.
        /// </summary>
        private void setCurrentIndex(int index)
        {
            if(index < tracksList.Count)
            {
                kantarisList1.playingIndex = index;
                for (int i = 0; i < tracksList.Count; i++)
                    tracksList[i].playing = false;
                tracksList[index].playing = true;
                kantarisList1.Invalidate();
                if (PlayEvent != null)
                    PlayEvent(this, tracksList[index]);
            }
        }

        /// <summary>
        /// Returns false for an empty view, or at the last track when repeat is off. With five
        /// tracks at index 4, repeat off gives false, and repeat on goes to 0. Shuffle mode returns
        /// true whenever the view has rows.
        /// </summary>
        internal bool nextTrack()
        {
            if (kantarisList1.Items.Count < 1)
                return false;
            if (shuffle)
            {
                // In shuffle mode the next track follows shuffleList. After the last one a new
                // order is built and play restarts from its first track, whether or not repeat is
                // on. An order made before tracks were added or removed is made again.
                if (shuffleList.Count != tracksList.Count || !shuffleList.TrueForAll(tracksList.Contains)) shufflePlist();
                // Finds the position of the current track in the shuffled order, so the next entry
                // of that order can be mapped back to a tracksList index.
                int i_ = shuffleList.IndexOf(tracksList[getCurrentIndex()]);
                if (i_ < shuffleList.Count - 1)
                    setCurrentIndex(tracksList.IndexOf(shuffleList[i_ + 1]));
                else
                {
                    shufflePlist();
                    setCurrentIndex(tracksList.IndexOf(shuffleList[0]));
                }
                return true;
            }
            int index = getCurrentIndex();
            if (tracksList.Count > index + 1)
            {
                setCurrentIndex(index + 1);
                return true;
            }
            else if (repeat)
            {
                setCurrentIndex(0);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Empties both the list and the view. No event is raised and the playing index is not
        /// reset.
        /// </summary>
        internal void clear()
        {
            tracksList.Clear();
            kantarisList1.Items.Clear();
        }

        /// <summary>
        /// In shuffle mode this steps back through shuffleList and wraps from the first entry to
        /// the last. An empty list reaches setCurrentIndex(0), which does nothing, yet the method
        /// still returns true. In list order there is no wrap: at index 0 it returns false whether
        /// or not repeat is on.
        /// </summary>
        internal bool prevTrack()
        {
            if (shuffle)
            {
                int index = 0;
                if (tracksList.Count > 0)
                {
                    if (shuffleList.Count != tracksList.Count || !shuffleList.TrueForAll(tracksList.Contains)) shufflePlist();
                    int i_ = shuffleList.IndexOf(tracksList[getCurrentIndex()]);
                    if (i_ > 0)
                        index = tracksList.IndexOf(shuffleList[i_ - 1]);
                    else
                        index = tracksList.IndexOf(shuffleList[shuffleList.Count - 1]);
                }
                setCurrentIndex(index);
                return true;
            }
            int current = getCurrentIndex();
            if (current > 0)
            {
                setCurrentIndex(current - 1);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns null only for an empty list, since getCurrentIndex never goes below 0 or past
        /// the list.
        /// </summary>
        internal PlayUtilities.PlayItem getCurrent()
        {
            if(tracksList.Count > 0 && getCurrentIndex() > -1 && getCurrentIndex() < tracksList.Count)
                return tracksList[getCurrentIndex()];
            return null;
        }

        internal bool isEmpty()
        {
            return tracksList.Count == 0;
        }

        /// <summary>
        /// Compares against the view's row count, not tracksList.
        /// </summary>
        internal bool hasNext()
        {
            return this.getCurrentIndex() + 1 < kantarisList1.Items.Count;
        }

        internal void playIndex(int inx)
        {
            setCurrentIndex(inx);
        }

        /// <summary>
        /// The first pass takes every line containing "file", in any case, as an entry, using the
        /// text after the first '='. "File1=C:\a.mp3" gives C:\a.mp3. Titles start as "Untitled"
        /// until the second pass finds them.
        /// </summary>
        internal void loadPLS(string p)
        {
            List<PlayUtilities.PlayItem> pil = new List<PlayUtilities.PlayItem>();
            
            string[] lines = System.IO.File.ReadAllLines(p,Encoding.Default);
            for (int j = 0; j < lines.Length; j++)
            {
                if (lines[j].ToLower().Contains("file"))
                {
                    string file_ = lines[j].Substring(lines[j].IndexOf("=") + 1);
                    pil.Add(new PlayUtilities.PlayItem() { filename = file_, title = "Untitled" });
                }
            }
            int index = 1;
            int index2 = 1;
            // Second pass: TitleN and LengthN are matched by counters that advance only on a
            // match. Entries must appear in order 1, 2, 3…; a gap stops further matches of that
            // kind.
            for (int j = 0; j < lines.Length; j++)
            {
                if (lines[j].ToLower().Contains("title" + index))
                {
                    if (pil.Count > 0)
                    {
                        pil[index - 1].title = lines[j].Substring(lines[j].IndexOf("=") + 1);
                        index++;
                    }
                }
                else if(lines[j].ToLower().Contains("length" + index2))
                {
                    if (pil.Count > 0)
                    {
                        pil[index2 - 1].time = lines[j].Substring(lines[j].IndexOf("=") + 1);
                        index2++;
                    }
                }
            }
            // The entries are appended to the list. loadEvent clears the list beforehand.
            this.tracksList.AddRange(pil.ToArray());
            updateList();

        }

        /// <summary>
        /// Collects title and author values and ref targets in document order, then pairs them by
        /// position. Lines are split on "\n", so each tag is expected on its own line.
        /// </summary>
        internal void loadASX(string p, bool projectPlaylist)
        {
            List<string> nameList = new List<string>();
            List<string> artistList = new List<string>();
            List<string> urlsList = new List<string>();
            // p holds the list text, not a file path. Parsing starts at the first "<entry>" in any
            // case, so anything before it is ignored.
            string refPlaylist = p.Substring(p.IndexOf("<entry>", StringComparison.OrdinalIgnoreCase));
            string[] lines = refPlaylist.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < lines.Length; i++)
            {
                // When text sits between the first '>' and the last '<', the line is read as a
                // title or author. Otherwise a ref line gives the text between its first and last
                // double quote: <ref href="a.mp3"/> gives a.mp3.
                if (lines[i].Contains(">") && lines[i].Contains("<"))
                {
                    //load title or author
                    if (lines[i].IndexOf('>') < lines[i].LastIndexOf('<'))
                    {
                        string value_ = lines[i].Substring(lines[i].IndexOf('>') + 1, lines[i].LastIndexOf('<') - lines[i].IndexOf('>') - 1);
                        if (lines[i].ToLower().Contains("<title>"))
                            nameList.Add(value_);
                        else if (lines[i].ToLower().Contains("<author>"))
                            artistList.Add(value_);
                    }
                    else if (lines[i].ToLower().Contains("<ref"))
                    {
                        string value_ = lines[i].Substring(lines[i].IndexOf('"') + 1, lines[i].LastIndexOf('"') - lines[i].IndexOf('"') - 1);
                        urlsList.Add(value_);
                    }
                }
            }
            // Workers are created for every ref, but they are started only when projectPlaylist is
            // true.
            workers = new BackgroundWorker[urlsList.Count];
            for (int i = 0; i < workers.Length; i++)
            {
                workers[i] = new BackgroundWorker();
                workers[i].DoWork += new DoWorkEventHandler(playlistcontrol_DoWork);
                workers[i].RunWorkerCompleted += new RunWorkerCompletedEventHandler(playlistcontrol_RunWorkerCompleted);
            }
            for (int i = 0; i < urlsList.Count; i++)
            {
                // The URL serves as both title and file name. The entry's title goes to track and
                // its author to artist.
                PlayUtilities.PlayItem pi_ = new PlayUtilities.PlayItem();
                pi_.title = urlsList[i];
                pi_.filename = urlsList[i];
                if (i < nameList.Count)
                    pi_.track = nameList[i];
                if (i < artistList.Count)
                    pi_.artist = artistList[i];
                // For a project playlist, each entry is probed on its own worker and added only if
                // it responds, in the order the probes finish. Otherwise entries are added at
                // once, in document order.
                if (projectPlaylist)
                    workers[i].RunWorkerAsync(pi_);
                else
                    tracksList.Add(pi_);

            }
            updateList();
        }

        /// <summary>
        /// Runs on the thread that started the worker, so tracksList and the view are changed
        /// there. A null result means the entry was skipped or its probe failed.
        /// </summary>
        void playlistcontrol_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Result != null)
            {
                tracksList.Add((e.Result as PlayUtilities.PlayItem));
                updateList();
            }
        }

        /// <summary>
        /// Entries whose path contains "disabled.mp3" are skipped. Others get an HTTP request with
        /// a 10-second timeout, and any response counts as reachable. A timeout or error status
        /// throws, and the catch leaves Result null, so the entry is dropped.
        /// </summary>
        void playlistcontrol_DoWork(object sender, DoWorkEventArgs e)
        {
            PlayUtilities.PlayItem pi_ = e.Argument as PlayUtilities.PlayItem;
            try
            {
                if (pi_.filename.Contains("disabled.mp3")) return;
                System.Net.HttpWebRequest httpWebRequest = (System.Net.HttpWebRequest)System.Net.HttpWebRequest.Create(pi_.filename);
                httpWebRequest.Timeout = 10000;
                System.Net.HttpWebResponse httpWebResponse = (System.Net.HttpWebResponse)httpWebRequest.GetResponse();
                httpWebResponse.Close();
                e.Result = pi_;
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Each track element's first location gives the path. The title comes from its first title
        /// element, falling back to the path when that element is missing and the InnerText access
        /// throws.
        /// </summary>
        internal void loadXSPF(string p)
        {
            System.Xml.XmlDocument xdoc = new System.Xml.XmlDocument();
            xdoc.Load(p);
            foreach (XmlElement item in xdoc.GetElementsByTagName("track"))
            {
                string path = item.GetElementsByTagName("location")[0].InnerText;
                string title = path;
                try
                {
                    title = item.GetElementsByTagName("title")[0].InnerText;
                }
                catch (Exception)
                {
                    //nothing
                }
                tracksList.Add(new PlayUtilities.PlayItem() { title = title, filename = path });
            }
            this.updateList();
        }

        

        internal void loadCDFS(string p)
        {
            
        }

        private void kantarisList1_Resize(object sender, EventArgs e)
        {
            
        }

        private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Each line of the form "[Repeat]=Loop" sets the matching menu text to what follows the
        /// first '='. The keys are checked in order, and at most one key per line is applied.
        /// </summary>
        internal void setLanguage(string[] lines)
        {
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].Contains("[Load playlist]")) this.loadToolStripMenuItem.Text = lines[i].Substring(lines[i].IndexOf("=") + 1);
                else if (lines[i].Contains("[Save playlist]")) this.saveToolStripMenuItem.Text = lines[i].Substring(lines[i].IndexOf("=") + 1);
                else if (lines[i].Contains("[Repeat]")) this.repeatToolStripMenuItem.Text = lines[i].Substring(lines[i].IndexOf("=") + 1);
                else if (lines[i].Contains("[Shuffle]")) this.shuffleToolStripMenuItem.Text = lines[i].Substring(lines[i].IndexOf("=") + 1);
                else if (lines[i].Contains("[Add]")) this.toolStripMenuItem1.Text = lines[i].Substring(lines[i].IndexOf("=") + 1);
                else if (lines[i].Contains("[Remove]")) this.deleteToolStripMenuItem.Text = lines[i].Substring(lines[i].IndexOf("=") + 1);
                else if (lines[i].Contains("[Play]")) this.playToolStripMenuItem.Text = lines[i].Substring(lines[i].IndexOf("=") + 1);
                else if (lines[i].Contains("[Select all]")) this.selectAllToolStripMenuItem.Text = lines[i].Substring(lines[i].IndexOf("=") + 1);
            }

        }

        /// <summary>
        /// The list sets playingIndex before raising PlayEvent. This copies it into the track flags
        /// and raises this control's PlayEvent.
        /// </summary>
        private void kantarisList1_PlayEvent(object sender, EventArgs e)
        {
            setCurrentIndex(kantarisList1.playingIndex);

        }  
        internal void updateTags()
        {
            // Only one tag pass runs at a time. A request during a pass sets a flag, and the
            // completed handler starts one more pass over the current list. Each pass gets a copy
            // of the list, so the UI can add, remove or move tracks while it runs.
            if (tagsWorker.IsBusy)
            {
                waitForWorker = true;
                return;
            }
            tagsWorker.RunWorkerAsync(new List<PlayUtilities.PlayItem>(tracksList));
        }

        private void tagsWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The worker gets a copy of tracksList holding the same items, so its writes to
                // items are visible to the UI thread.
                List<PlayUtilities.PlayItem> list = (List<PlayUtilities.PlayItem>)e.Argument;

                // Internet lookups are turned off in MediaInfo, so only local tag data is read.
                MediaInfo MI = new MediaInfo();
                MI.Option("Internet", "No");
                for (int i = 0; i < list.Count; i++)
                {
                    // Items whose check flag is set were read in an earlier pass and are skipped,
                    // so repeated passes only open new files.
                    if (!list[i].check)
                    {
                        MI.Open(list[i].filename);
                        string artist = MI.Get(StreamKind.General, 0, "Performer");
                        string title = MI.Get(StreamKind.General, 0, "Track");
                        int timeSt = 0;
                        try
                        {
                            // PlayTime is in milliseconds and is turned into whole seconds. Text
                            // that cannot be parsed leaves 0, and the existing time is then kept.
                            timeSt = Convert.ToInt32(MI.Get(StreamKind.General, 0, "PlayTime")) / 1000;
                        }
                        catch (Exception) { }
                        string media = MI.Get(StreamKind.Audio, 0, "Codec");
                        MI.Close();
                        title.Trim();
                        // The value is cut at its first run of three spaces.
                        if (title.Contains("   "))
                            title = title.Substring(0, title.IndexOf("   "));

                        artist.Trim();
                        if (artist.Contains("   "))
                            artist = artist.Substring(0, artist.IndexOf("   "));

                        // Artist and track are overwritten only when a track title was found.
                        if (title.Length > 0)
                        {
                            list[i].artist = artist;
                            list[i].track = title;
                        }
                        if (timeSt > 0)
                        {
                            // 215 seconds gives "3:35". Minutes are not wrapped into hours, so
                            // 3725 seconds gives "62:05".
                            TimeSpan ts = new TimeSpan(0, 0, 0, timeSt, 0);
                            list[i].time = string.Format(@"{0}:{1:00}", (int)ts.TotalMinutes, ts.Seconds);
                        }
                        // The flag is set even when no tags were found, so the file is not opened
                        // again in a later pass.
                        list[i].check = true;
                        // Progress is reported after each file, so the view refreshes one track at
                        // a time. An exception ends the pass, and the remaining items stay
                        // unchecked.
                        tagsWorker.ReportProgress(0, list);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        private void tagsWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState != null)
            {
                // The view is rebuilt on the UI thread after each tagged file. tracksList is kept:
                // the reported list is the pass's copy.
                updateList();
            }
        }

        /// <summary>
        /// Moves the selected tracks as a block to the view's drop index, or to the end when that
        /// index is out of range. The playing flag moves with its track.
        /// </summary>
        private void kantarisList1_DragEvent(object sender, EventArgs e)
        {
            List<PlayUtilities.PlayItem> list = new List<PlayUtilities.PlayItem>();
            int index = kantarisList1.dragToIndex;
            int current = kantarisList1.playingIndex;
            if (index < tracksList.Count && index > -1)
            {
                //remove selected;
                for (int i = kantarisList1.Items.Count - 1; i >= 0; i--)
                {
                    if (kantarisList1.Items[i].selected)
                    {
                        list.Add(tracksList[i]);
                        tracksList.RemoveAt(i);
                        // A track taken from before the drop index moves that index up by one.
                        if (i < index) index--;
                    }
                }
                //add to specified index;
                for (int i = 0; i < list.Count && index >= 0; i++)
                {
                    // The tracks were collected from the highest index down, and each insert at
                    // the same index lands before the previous one, so the block keeps its old
                    // order. With A B C D E, B and D selected and a drop at 4, the result is A C B
                    // D E.
                    tracksList.Insert(index, list[i]);
                }
            }
            else
            {
                //remove selected;
                for (int i = kantarisList1.Items.Count - 1; i >= 0; i--)
                {
                    if (kantarisList1.Items[i].selected)
                    {
                        list.Add(tracksList[i]);
                        tracksList.RemoveAt(i);
                    }
                }
                //add to end;
                for (int i = 0; i < list.Count; i++)
                {
                    tracksList.Insert(tracksList.Count, list[i]);
                }
            }
            updateList();
        }

        private void tagsWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (waitForWorker)
            {
                tagsWorker.RunWorkerAsync(new List<PlayUtilities.PlayItem>(tracksList));
                waitForWorker = false;
            }
        }

        private void plControl1_RepeatEvent(object sender, EventArgs e)
        {
            setRepeat();
        }

        /// <summary>
        /// A repeat button state at or above HOVER turns repeat on and pins the button as ACTIVE. A
        /// lower state turns repeat off and resets the button to STANDARD.
        /// </summary>
        private void setRepeat()
        {
            if (plControl1.repeatState >= PlControl.ButtonState.HOVER)
            {
                repeat = true;
                plControl1.repeatState = PlControl.ButtonState.ACTIVE;
            }
            else
            {
                repeat = false;
                plControl1.repeatState = PlControl.ButtonState.STANDARD;
            }
            updateControls();
        }

        private void plControl1_ShuffleEvent(object sender, EventArgs e)
        {
            setShuffle();
        }

        /// <summary>
        /// Turning shuffle on also builds a fresh order, so play starts from a new permutation.
        /// </summary>
        private void setShuffle()
        {
            if (plControl1.shuffleState >= PlControl.ButtonState.HOVER)
            {
                shuffle = true;
                shufflePlist();
                plControl1.shuffleState = PlControl.ButtonState.ACTIVE;
            }
            else
            {
                shuffle = false;
                plControl1.shuffleState = PlControl.ButtonState.STANDARD;
            }
            updateControls();
        }

        private void updateControls()
        {
            // The strip is redrawn using the current mouse position, so the hover look matches
            // where the pointer now is.
            plControl1.updateUI(plControl1.PointToClient(Control.MousePosition));
            plControl1.Invalidate();
        }

        private void playToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Plays the row under the mouse, in this control's coordinates, when the menu item is
            // clicked.
            kantarisList1.setPlaying(this.PointToClient(MousePosition));
        }

        private void selectAllToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            selectAll();
        }

        /// <summary>
        /// Only the flags on the view rows are changed; tracksList is not touched.
        /// </summary>
        internal void selectAll()
        {
            foreach(Item i in kantarisList1.Items)
                i.selected = true;
            this.Invalidate();
        }

        private void shuffleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The state is set first because setShuffle decides the mode from the button state, so
            // the menu and the button follow one path.
            this.plControl1.shuffleState = PlControl.ButtonState.ACTIVE;
            this.setShuffle();
        }

        private void repeatToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.plControl1.repeatState = PlControl.ButtonState.ACTIVE;
            this.setRepeat();
        }

        private void kantarisList1_MouseClick(object sender, MouseEventArgs e)
        {
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            // Play and Remove are shown only when the list has a selection.
            if (kantarisList1.playlistGDI1.hasSelected())
            {
                playToolStripMenuItem.Visible = true;
                deleteToolStripMenuItem.Visible = true;
            }
            else
            {
                playToolStripMenuItem.Visible = false;
                deleteToolStripMenuItem.Visible = false;
            }
        }

    }
}
