/*
 * Shows a video library as a strip of cover quads drawn through Direct3D and keeps that library in
 * an XML file. Dropped paths go through getInfoAndAdd, which writes a video element, starts or
 * queues a web lookup on IMDBWorker and asks drawWorker for a rebuild. drawWorker sorts the
 * entries into four category lists, builds one quad per cover and loads one texture per cover. It
 * does both in the same flat order that videoAt, the hover timer and the click handler use to map
 * an index back to an entry. render draws everything on each paint, and a click opens an info
 * panel that infoWorker fills.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Imaging;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Net;
using System.IO;
using System.IO.Compression;
using ICSharpCode.SharpZipLib.Zip;
using System.Xml;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace CyroLia
{
    /// <summary>
    /// The mouse handlers, the hover timer and the three workers all read and write the fields
    /// below. render and selectTimer_Tick skip their work while drawWorker is busy, because that
    /// worker clears and refills the lists and arrays they read.
    /// </summary>
    public class DXvideos : UserControl
    {
        /// <summary>
        /// Used by FlushMemory; passing -1 for both sizes asks Windows to trim the process working
        /// set.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern bool SetProcessWorkingSetSize(IntPtr hProcess, int dwMinimumWorkingSetSize, int dwMaximumWorkingSetSize);

        /// <summary>
        /// Time and screen position of the last mouse press; DXvideos_MouseUp compares against them
        /// to tell a click from a drag.
        /// </summary>
        private DateTime start= new DateTime();
        private Point startPos= new Point();

        public delegate void DXEventDelegate(int index, Bitmap cover);
        public event LoaderEventDelegate LoaderEvent;
        /// <summary>
        /// Raised after each drawWorker run completes, including a run that ended with an
        /// exception.
        /// </summary>
        public event FinishedEventDelegate FinishedEvent;
        /// <summary>
        /// Raised when the click that closes the info panel lands inside the play quad; a handler
        /// can read the entry's file path through getStreamURL.
        /// </summary>
        public event TrailerEventDelegate TrailerEvent;
        public delegate void LoaderEventDelegate(object sender, EventArgs e);
        public delegate void FinishedEventDelegate(object sender, EventArgs e);
        public delegate void TrailerEventDelegate(object sender, EventArgs e);

        /// <summary>
        /// Created in init. Every method here that draws, loads a texture or hit-tests goes through
        /// it, so none of them may run before init.
        /// </summary>
        Common3D c3d;

        /// <summary>
        /// Folder that holds library.xml and the saved poster images. It ends in a backslash, so
        /// file names are appended to it directly.
        /// </summary>
        private string path;
        private string libraryPath;

        /// <summary>
        /// Set when a rebuild is requested while drawWorker runs; drawWorker_RunWorkerCompleted
        /// clears it and starts one more run.
        /// </summary>
        private bool redraw =false;

        /// <summary>
        /// Base image that writeText copies before drawing a title onto it; init sets it to the
        /// selecter bitmap.
        /// </summary>
        private Image pic;
        /// <summary>
        /// Last mouse position seen by DXvideos_MouseMove, in client coordinates. Drag deltas are
        /// taken against it, and selectTimer_Tick hit-tests it.
        /// </summary>
        private int previousX;
        private int previousY;

        /// <summary>
        /// Number of filepath elements in the library at the last rebuild; it sizes scenerytextures
        /// and sceneWidth.
        /// </summary>
        private int nbrOfCovers;
        private float sceneWidth;
        /// <summary>
        /// Index of the cover whose title was last written onto the selecter, so the timer rebuilds
        /// that texture only when the hovered cover changes.
        /// </summary>
        private int previousIndex = 0;

        /// <summary>
        /// All textures are created through c3d after init. infoText and infoCover stay null until
        /// infoWorker first runs.
        /// </summary>
        Texture selecter;
        Texture background;
        Texture infoPanel;
        Texture infoText;
        Texture infoCover;
        Texture playTexture;
        Texture moviedevtexture;
        Texture showdevtexture;
        Texture newdevtexture;
        Texture othersdevtexture;
        /// <summary>
        /// One texture per cover, indexed in the same flat order as the quads in verticesarray.
        /// </summary>
        Texture[] scenerytextures;

        private Point selectPoint = new Point(-1,-1);

        /// <summary>
        /// File paths waiting for a web lookup because IMDBWorker was busy. The completion handler
        /// takes them from the front, one at a time.
        /// </summary>
        ArrayList lookupQueue = new ArrayList();

        /// <summary>
        /// In-memory copy of library.xml, shared by the UI handlers and the workers; changes reach
        /// the file only when xd.Save is called.
        /// </summary>
        XmlDocument xd = new XmlDocument();

        private XmlNodeList infoList;
        private XmlNodeList genreList;
        private XmlNodeList previewList;

        /// <summary>
        /// Set at the end of init; from then on render also draws while the control is not visible.
        /// </summary>
        private bool loadFinish = false;

        private int nbrOfMovies = 0;
        private int nbrOfTV = 0;
        private int nbrOfOthers = 0;
        /// <summary>
        /// Frame counter for the info panel slide: while it is below 50, each render moves the four
        /// info quads down by 0.1. It starts at 65, so nothing moves before the first click.
        /// Opening sets it to 0 and closing sets it to -100, giving slides of 5 and 15 units.
        /// </summary>
        private int infoY = 65;

        /// <summary>
        /// File path of the entry last opened by infoWorker, handed out by getStreamURL.
        /// </summary>
        private string trailerURL;

        private int initW;
        private int initH;

        /// <summary>
        /// Six vertices for each cover, built by createCoverVertices and read by render, the hit
        /// tests and selectAnimation.
        /// </summary>
        CustomVertex.PositionNormalTextured[] verticesarray;
        CustomVertex.PositionNormalTextured[] selecterarray;
        CustomVertex.PositionNormalTextured[] backgroundarray;
        CustomVertex.PositionNormalTextured[] infoPanelarray;
        CustomVertex.PositionNormalTextured[] infoTextarray;
        CustomVertex.PositionNormalTextured[] infoCoverarray;
        CustomVertex.PositionNormalTextured[] playarray;
        CustomVertex.PositionNormalTextured[] moviedevarray;
        CustomVertex.PositionNormalTextured[] showdevarray;
        CustomVertex.PositionNormalTextured[] newdevarray;
        CustomVertex.PositionNormalTextured[] othersdevarray;
        /// <summary>
        /// Entries of each category, sorted on every rebuild; their order and counts decide both
        /// the cover layout and the flat indices.
        /// </summary>
        ArrayList newvids = new ArrayList();
        ArrayList movies = new ArrayList();
        ArrayList shows = new ArrayList();
        ArrayList others = new ArrayList();
        /// <summary>
        /// Working lists that the vertex arrays are copied from. drawWorker_DoWork clears the cover
        /// and divider lists before each rebuild, because createCoverVertices only appends.
        /// </summary>
        ArrayList verticeslist=new ArrayList();
        ArrayList selecterlist = new ArrayList();
        ArrayList infoPanellist= new ArrayList();
        ArrayList infoTextlist= new ArrayList();
        ArrayList infoCoverlist= new ArrayList();
        ArrayList playlist= new ArrayList();         
        ArrayList moviedevlist = new ArrayList();
        ArrayList showdevlist = new ArrayList();
        ArrayList newdevlist = new ArrayList();
        ArrayList othersdevlist = new ArrayList();
        ArrayList backgroundlist = new ArrayList();

        /// <summary>
        /// Bitmaps from the project resources; videocover is the fallback cover for entries without
        /// a saved image.
        /// </summary>
        Bitmap selecterBitmap = Properties.Resources.selecter2;
        Bitmap videocover = Properties.Resources.videoCover2;
        Bitmap info = Properties.Resources.infox;
        Bitmap playButton = Properties.Resources.trailer_play;
        Bitmap newdev = Properties.Resources.new2;
        Bitmap moviedev = Properties.Resources.movies2;
        Bitmap showsdev = Properties.Resources.tvshows2;
        Bitmap othersdev = Properties.Resources.others2;

        /// <summary>
        /// True while the info panel is open or opening. Each quick left click toggles it, and
        /// render and the hover timer check it.
        /// </summary>
        private bool clicked = false;
        /// <summary>
        /// Set once the camera has stopped after a click and the info quads have been placed, so
        /// that placement runs once per opening.
        /// </summary>
        private bool infoShow = false;

        /// <summary>
        /// Only prepares the control. The Direct3D device, the textures and the library load wait
        /// for init, which needs the window handle and the final size.
        /// </summary>
        public DXvideos()
        {
            InitializeComponent();
            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, true);
            drawWorker.WorkerSupportsCancellation = true;
            DragDrop += new DragEventHandler(DXvideos_DragDrop);
            // Cuts UserAppDataPath after its last backslash and keeps that backslash, so path is
            // the parent of the per-version data folder: C:\Data\App\1.0 gives C:\Data\App\.
            path = Application.UserAppDataPath.Substring(0, Application.UserAppDataPath.LastIndexOf("\\") + 1);
            libraryPath = path + "library.xml";
            // With no resolver, loading the library resolves no external DTDs or entities.
            xd.XmlResolver = null;
        }

        void DXvideos_DragDrop(object sender, DragEventArgs e)
        {
            // Dropped files arrive as an array of full paths, which are added as one batch.
            string[] list = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            getInfoAndAdd(list);
        }

        /// <summary>
        /// Adds each path that is not yet in the library as a New entry and reads a season and
        /// episode code from it. It then starts or queues the path's web lookup, and finally saves
        /// the library and asks for one rebuild for the whole batch.
        /// </summary>
        internal void getInfoAndAdd(String[] p)
        {
            if (!File.Exists(libraryPath))
            {
                // A missing file is replaced by an empty library element before anything is read.
                xd.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\"?><library></library>");
                xd.Save(libraryPath);
            }
            // The document is loaded from disk only once. Later calls work on the copy already in
            // memory, which may hold changes that are not yet saved.
            if (xd.ChildNodes.Count == 0)
            {
                xd.Load(libraryPath);
            }
            // GetElementsByTagName returns a live list, so paths added earlier in this same call
            // are also checked, and a path dropped twice at once is added once.
            XmlNodeList movieListx = xd.GetElementsByTagName("filepath");

            for (int j = 0; j < p.Length; j++)
            {
                //skip duplicates
                bool alreadyListed = false;
                for (int i = 0; i < movieListx.Count; i++)
                {

                    XmlNode filepath = movieListx.Item(i);
                    String filepathtext = filepath.InnerText;

                    // The comparison is exact and case-sensitive, so the same file written with a
                    // different case is added again.
                    if (filepathtext.Equals(p[j]))
                    {
                        alreadyListed = true;
                    }
                }
                if (!alreadyListed)
                {
                    // A name without an extension, such as a folder's, is taken whole.
                    int nameEnd = p[j].LastIndexOf(".") > p[j].LastIndexOf("\\") ? p[j].LastIndexOf(".") : p[j].Length;
                    // For C:\Films\The.Matrix.1999.avi the slice is The.Matrix.1999, which
                    // parseMovieName turns into The Matrix 1999.
                    string movieName = parseMovieName(p[j].Substring(p[j].LastIndexOf("\\") + 1, nameEnd - p[j].LastIndexOf("\\") - 1));

                        String season="";
                        String episode="";
                        //show
                        String templower = p[j].ToLower();
                        // The whole path, folders included, is searched for s, two digits, e, two
                        // digits. Each miss drops the text up to and including that s. For
                        // c:\tv\show.s01e02.avi the s in show fails, how.s01e02.avi is searched
                        // next, and season 01 and episode 02 are found.
                        while (templower.Contains("s"))
                        {
                            int index = templower.IndexOf("s");
                            // An s with five or fewer characters after it ends the search, since
                            // no full code can follow it and any later s is nearer the end.
                            if (templower.Length > index + 5)
                            {
                                if (Char.IsDigit(templower, index + 1) && Char.IsDigit(templower, index + 2) && templower[index + 3] == 'e' && Char.IsDigit(templower, index + 4) && Char.IsDigit(templower, index + 5))
                                {
                                    season = "" + templower[index + 1] + templower[index + 2];
                                    episode = "" + templower[index + 4] + templower[index + 5];
                                    break;
                                }
                                else
                                {
                                    templower = templower.Substring(index + 1);
                                }

                            }
                            else
                            {
                                break;
                            }
                        }
                        // The entry starts with category New and empty details; the lookup
                        // completion handler fills in title, plot, category and image later.
                        xmlAdd(p[j], movieName, "New", season, episode, "", "", "", "", "");
                        // Only one lookup runs at a time. Later paths wait in lookupQueue, and the
                        // completion handler takes them one by one.
                        if (!IMDBWorker.IsBusy)
                        {
                            IMDBWorker.RunWorkerAsync(p[j]);
                        }
                        else
                        {
                            lookupQueue.Add(p[j]);
                        }
                }
            }
            // Saved now, so a dropped file stays in the library even when its lookup fails or finds
            // nothing.
            xd.Save(libraryPath);
            updateVideos();
        }

        /// <summary>
        /// Builds one video element with ten child elements in a fixed order and appends it under
        /// the document's second child. That child is the library element when the document starts
        /// with the XML declaration, as the one written in getInfoAndAdd and init does. The lookup
        /// handler selects these children by name, so each must exist even when it is empty.
        /// </summary>
        private void xmlAdd(String filepath, String title, String category, String season, String episode, String plot, String tagline, String date, String rating, String image)
        {
            XmlElement videoE = xd.CreateElement("", "video", "");

            XmlElement elem;
            XmlText text;
            elem = xd.CreateElement("", "filepath", "");
            text = xd.CreateTextNode(filepath);
            elem.AppendChild(text);
            videoE.AppendChild(elem);
            elem = xd.CreateElement("", "title", "");
            text = xd.CreateTextNode(title);
            elem.AppendChild(text);
            videoE.AppendChild(elem);
            elem = xd.CreateElement("", "category", "");
            text = xd.CreateTextNode(category);
            elem.AppendChild(text);
            videoE.AppendChild(elem);
            elem = xd.CreateElement("", "season", "");
            text = xd.CreateTextNode(season);
            elem.AppendChild(text);
            videoE.AppendChild(elem);
            elem = xd.CreateElement("", "episode", "");
            text = xd.CreateTextNode(episode);
            elem.AppendChild(text);
            videoE.AppendChild(elem);
            elem = xd.CreateElement("", "plot", "");
            text = xd.CreateTextNode(plot);
            elem.AppendChild(text);
            videoE.AppendChild(elem);
            xd.ChildNodes.Item(1).AppendChild(videoE);
            elem = xd.CreateElement("", "tagline", "");
            text = xd.CreateTextNode(tagline);
            elem.AppendChild(text);
            videoE.AppendChild(elem);
            // Appending a node that already has this parent only moves it to the end, so the
            // repeated appends still leave a single video element.
            xd.ChildNodes.Item(1).AppendChild(videoE);
            elem = xd.CreateElement("", "date", "");
            text = xd.CreateTextNode(date);
            elem.AppendChild(text);
            videoE.AppendChild(elem);
            xd.ChildNodes.Item(1).AppendChild(videoE);
            elem = xd.CreateElement("", "rating", "");
            text = xd.CreateTextNode(rating);
            elem.AppendChild(text);
            videoE.AppendChild(elem);
            xd.ChildNodes.Item(1).AppendChild(videoE);
            elem = xd.CreateElement("", "image", "");
            text = xd.CreateTextNode(image);
            elem.AppendChild(text);
            videoE.AppendChild(elem);
            xd.ChildNodes.Item(1).AppendChild(videoE);
        }

        /// <summary>
        /// Returns a semicolon-separated record: category New, the cleaned title, the path and five
        /// empty fields. The slice drops the last four characters: for C:\v\Film.avi, loc is 4 and
        /// the length is 13 - 5 - 4 = 4, which gives Film.
        /// </summary>
        public String getSimpleInfo(String fname)
        {
            String title = "";
            int loc = fname.LastIndexOf("\\");
            title = fname.Substring(loc+1, fname.Length - 5 - loc);

            title = parseMovieName(title);
            return "New;" + title + ";" + fname + ";;;;;";
        }

        /// <summary>
        /// Maps one flat cover index onto the four lists, in the order new, movies, shows, others.
        /// This matches the order createCoverVertices writes covers and the order the worker loads
        /// textures. Example: with 3 new and 2 movies, index 4 gives movies[1]. Any index past the
        /// total returns null.
        /// </summary>
        private VideoItem videoAt(int nbr)
        {
            VideoItem tempv = null;

            if (newvids.Count > nbr)
            { 
                tempv = (VideoItem)newvids[nbr];
            }
            else if (newvids.Count + movies.Count > nbr)
            {
                tempv = (VideoItem)movies[nbr - newvids.Count];
            }
            else if (newvids.Count + movies.Count + shows.Count > nbr)
            {
                tempv = (VideoItem)shows[nbr - movies.Count - newvids.Count];
            }
            else if (newvids.Count + movies.Count + shows.Count + others.Count > nbr)
            {
                tempv = (VideoItem)others[nbr - movies.Count - shows.Count - newvids.Count];
            }
            return tempv;
        }

        /// <summary>
        /// Must run once, after the control has a window handle and its size. It creates the device
        /// through c3d, loads the fixed textures, builds the quads that don't depend on the library
        /// and loads library.xml. It then starts the first rebuild, hooks the input handlers and
        /// starts the hover timer, and sets loadFinish last.
        /// </summary>
        public void init()
        {
            c3d = new Common3D();
            c3d.initH =  Height;
            c3d.initW = Width;
            c3d.height = Height;
            c3d.width = Width;
            c3d.InitializeDevice(Handle, Width, Height);
            moviedevtexture = c3d.LoadTexture(moviedev);
            showdevtexture = c3d.LoadTexture(showsdev);
            othersdevtexture = c3d.LoadTexture(othersdev);
            newdevtexture = c3d.LoadTexture(newdev);

            //choose the white cover in selecter as starting point!
            pic = selecterBitmap;

            // The selecter is one quad from x -0.15 to 1.05 and y 1.1 to 1.45, written as six
            // vertices with two corners repeated, which make two triangles. render passes it
            // through c3d.selectAnimation on every frame.
            selecterlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(0.0f - 0.15f, 0.0f + 1.1f, 0.01f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));
            selecterlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(0.0f + 1.05f, 0.0f + 1.1f, 0.01f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 1.0f));
            selecterlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(0.0f + 1.05f, 0.0f + 1.45f, 0.01f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
            selecterlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(0.0f + 1.05f, 0.0f + 1.45f, 0.01f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
            selecterlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(0.0f - 0.15f, 0.0f + 1.45f, 0.01f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 0.0f));
            selecterlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(0.0f - 0.15f, 0.0f + 1.1f, 0.01f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));
            selecterarray = (CustomVertex.PositionNormalTextured[])selecterlist.ToArray(typeof(CustomVertex.PositionNormalTextured));
            //***************************************************************************
            //SELECTER
            //***************************************************************************          
            backgroundlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(0.0f - 200f, 0.0f-3f, -0.1f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));
            backgroundlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(0.0f + 200f + sceneWidth, 0.0f - 3f, -0.1f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 1.0f));
            backgroundlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(0.0f+200f+sceneWidth , 0.0f + 7f + 3f, -0.1f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
            backgroundlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(0.0f+200f+sceneWidth , 0.0f + 7f + 3f, -0.1f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
            backgroundlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(0.0f - 200f, 0.0f + 7f + 3f, -0.1f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 0.0f));
            backgroundlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(0.0f - 200f, 0.0f-3f, -0.1f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));
            backgroundarray = (CustomVertex.PositionNormalTextured[])backgroundlist.ToArray(typeof(CustomVertex.PositionNormalTextured));
            //***************************************************************************
            //BACKGROUND
            //***************************************************************************
            infoPanellist.Add(new CustomVertex.PositionNormalTextured(new Vector3(0.0f - 100f, 0.0f - 1f, -0.1f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));
            infoPanellist.Add(new CustomVertex.PositionNormalTextured(new Vector3(0.0f - 110f, 0.0f - 1f, -0.1f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 1.0f));
            infoPanellist.Add(new CustomVertex.PositionNormalTextured(new Vector3(0.0f - 110f, 0.0f + 1f, -0.1f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
            infoPanellist.Add(new CustomVertex.PositionNormalTextured(new Vector3(0.0f - 110f, 0.0f + 1f, -0.1f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
            infoPanellist.Add(new CustomVertex.PositionNormalTextured(new Vector3(0.0f - 100f, 0.0f + 1f, -0.1f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 0.0f));
            infoPanellist.Add(new CustomVertex.PositionNormalTextured(new Vector3(0.0f - 100f, 0.0f - 1f, -0.1f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));
            infoPanelarray = (CustomVertex.PositionNormalTextured[])infoPanellist.ToArray(typeof(CustomVertex.PositionNormalTextured));
            // Array assignment copies the reference, so the text, cover and play fields share
            // infoPanelarray's vertices until changeInfoSize gives them arrays of their own.
            infoTextarray = infoPanelarray;
            infoCoverarray = infoPanelarray;
            playarray = infoPanelarray;
            //***************************************************************************
            //INFO
            //***************************************************************************
            selecter = c3d.LoadTexture(selecterBitmap);
            playTexture = c3d.LoadTexture(playButton);
            infoPanel = c3d.LoadTexture(info);
            Resize += new EventHandler(DXvideos_Resize);

            // Same start-up step as in getInfoAndAdd, so a first run begins with an empty library
            // file.
            if (!File.Exists(libraryPath))
            {
                xd.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\"?><library></library>");
                xd.Save(libraryPath);
            }

            // Unlike getInfoAndAdd, this always reloads from disk, replacing anything xd already
            // held.
            xd.Load(libraryPath);

            // The completion handler is hooked before the first run starts, so FinishedEvent is
            // raised for that run too.
            drawWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(drawWorker_RunWorkerCompleted);
            drawWorker.RunWorkerAsync();
            MouseWheel += new MouseEventHandler(DXvideos_MouseWheel);
            MouseDown += new MouseEventHandler(DXvideos_MouseDown);
            MouseUp += new MouseEventHandler(DXvideos_MouseUp);
            MouseMove += new MouseEventHandler(DXvideos_MouseMove);

            // A Windows Forms timer, so the hover check runs every 500 ms on the UI thread.
            selectTimer.Interval = 500;
            selectTimer.Tick += new System.EventHandler(selectTimer_Tick);
            selectTimer.Start();

            loadFinish = true;
        }

        private Timer selectTimer = new Timer();
        /// <summary>
        /// Writes the title of the cover under the mouse onto the selecter texture. A show gets a
        /// season and episode line; any other entry gets its file name, which writeText takes from
        /// the path.
        /// </summary>
        private void selectTimer_Tick(object sender, System.EventArgs e)
        {
            // Skipped while drawWorker rebuilds the lists and geometry it reads.
            if(!clicked && !drawWorker.IsBusy){
            int index = c3d.pointingAt(previousX, previousY, verticesarray);
            // -1 means no cover is under the mouse, and the last selection then stays.
            if (index != previousIndex && index != -1)
            {
                c3d.selectIndex = index;
                VideoItem tempv = videoAt(index);
                if (tempv.season.Length > 0)
                {
                    string text = "Season: " + tempv.season + " Episode: " + tempv.episode;
                    writeText(tempv.title, text);
                }
                else
                {
                    writeText(tempv.title, tempv.filePath);
                }
                previousIndex = index;
            }
            }
        }

        /// <summary>
        /// A release counts as a click when it comes less than 400 ms after the press, the mouse
        /// has moved less than 10 pixels each way and the button is the left one. The first click
        /// opens the info view for the cover under the mouse. The next click closes it, and fires
        /// TrailerEvent when it lands on the play quad.
        /// </summary>
        private void DXvideos_MouseUp(object sender, MouseEventArgs e)
        {
            DateTime end = DateTime.Now;

            Point endPos = Form.MousePosition;
            uint x = (uint)(endPos.X - startPos.X);
            uint y = (uint)(endPos.Y - startPos.Y);

            if ((end - start).TotalMilliseconds < 400 && x < 10 && y < 10 && e.Button == MouseButtons.Left)
            {
                clicked = !clicked;
                if (clicked)
                {
                    int clickIndex = drawWorker.IsBusy ? -1 : c3d.pointingAt(e.X, e.Y, verticesarray);
                    if (clickIndex != -1)
                    {
                        if (!infoWorker.IsBusy)
                        {
                            // If infoWorker is still filling the previous panel, this click leaves
                            // clicked set but loads nothing new.
                            infoWorker.RunWorkerAsync(clickIndex);
                        }
                    }
                    else
                    {
                        // A click on empty space, or during a redraw, leaves the state unopened, so
                        // the next click opens again instead of closing.
                        clicked = false;
                    }
                }
                else
                {
                    // The click becomes a world point that is tested against the play quad's
                    // vertices 0 and 3. The box test holds only when vertex 0 is the lower-left
                    // corner and vertex 3 the upper-right one.
                    Microsoft.DirectX.Vector3 point = c3d.calculateWorldPoint(e.X,e.Y);
                    //trailer
                    if (playarray[0].X < point.X && playarray[0].Y < point.Y && playarray[3].X > point.X && playarray[3].Y > point.Y)
                    {
                        if (TrailerEvent != null)
                        {
                            TrailerEvent(this, new EventArgs());
                        }
                    }
                    // With infoY at -100, render slides the panels down for 150 frames, 15 units,
                    // out of the way. infoShow is cleared so the next opening places them again.
                    infoY = -100;
                    infoShow = false;
                }

            }
        }

        private void DXvideos_MouseDown(object sender, MouseEventArgs e)
        {
            // Screen coordinates are recorded, so they compare with the screen position read again
            // in DXvideos_MouseUp.
            start = DateTime.Now;
            startPos = Form.MousePosition;
        }

        /// <summary>
        /// While the left or right button is held, the distance moved since the last event goes to
        /// c3d: the horizontal part to goingTo and the vertical part to zoom. The position is
        /// stored on every move, pressed or not, so the hover timer can hit-test it.
        /// </summary>
        private void DXvideos_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Clicks == 0)
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left || e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    {
                        c3d.goingTo = e.X - previousX;
                        c3d.zoom = e.Y - previousY;
                    }
                }
            }
            previousX = e.X;
            previousY = e.Y;
        }
        private void drawWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (FinishedEvent != null)
            {
                FinishedEvent(this, new EventArgs());
            }
            // A redraw asked for while this one ran starts now.
            if (redraw)
            {
                redraw = false;
                drawWorker.RunWorkerAsync();
            }
        }

        private void device_DeviceLost()
        {
        }

        private void DXvideos_Resize(object sender, EventArgs e)
        {
            // Keeps the camera projection and c3d's stored size in step with the control; it is
            // hooked in init, so it only runs once c3d exists.
            c3d.transformView(Width, Height);
            c3d.width = Width;
            c3d.height = Height;
        }

        private void DXvideos_MouseWheel(object sender, MouseEventArgs e)
        {
                // Wheel deltas come in steps of 120 per notch, and the raw value is passed on
                // unchanged.
                c3d.zGoingTo = e.Delta;
        }

        /// <summary>
        /// Painting is done entirely by render. The base OnPaint is not called, and with the Opaque
        /// style set in the constructor no background is erased first.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            render();
        }

        /// <summary>
        /// Draws one frame: the camera, every cover quad with its texture, the four category
        /// dividers, the selecter and the four info quads. Any exception ends the frame without
        /// drawing the rest, and the next paint tries again.
        /// </summary>
        public void render()
        {
            try
            {
            // Skips drawing when the control is hidden and loading has not finished, and while
            // drawWorker rebuilds the lists and geometry drawn here.
            if ((Visible || loadFinish) && !drawWorker.IsBusy)
            {
                c3d.SetUpCamera();
                // With no panel open, the camera follows the mouse's horizontal screen position.
                // After a click it is brought to a stop, and only once stopCamera returns true are
                // the info quads placed and slid in.
                if (!clicked)
                {
                    c3d.cameraMove(Form.MousePosition.X);
                }
                else
                {
                    if (c3d.stopCamera() && !infoShow)
                    {
                        infoY = 0;
                        infoShow = true;
                        c3d.changeInfoSize(out infoPanelarray,out infoTextarray, out playarray, out infoCoverarray);
                    }
                }
                int j = 0;
                // Each cover is six consecutive vertices: cover i takes vertices 6i to 6i + 5 and
                // texture scenerytextures[i], so cover 2 uses vertices 12 to 17.
                for (int i = 0; i < (verticeslist.Count) / 6; i++)
                {
                    CustomVertex.PositionNormalTextured[] temp = new CustomVertex.PositionNormalTextured[] { verticesarray[j], verticesarray[j + 1], verticesarray[j + 2], verticesarray[j + 3], verticesarray[j + 4], verticesarray[j + 5] };
                    j = j + 6;
                    c3d.setAndDraw(temp, scenerytextures[i]);
                }
                // A divider array is null when its category is empty, because drawWorker_DoWork
                // resets them on each rebuild.
                c3d.setAndDraw(moviedevarray, moviedevtexture);
                c3d.setAndDraw(showdevarray, showdevtexture);
                c3d.setAndDraw(newdevarray, newdevtexture);
                c3d.setAndDraw(othersdevarray, othersdevtexture);

                selecterarray = c3d.selectAnimation(verticesarray,selecterarray);              
                c3d.setAndDraw(selecterarray, selecter);
                
                // All four info quads move down by 0.1 together each frame, so their layout
                // relative to each other is kept.
                if (infoY < 50)
                {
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
                    infoY++;
                }
                c3d.setAndDraw(infoPanelarray, infoPanel);
                c3d.setAndDraw(infoTextarray, infoText);
                c3d.setAndDraw(infoCoverarray, infoCover);
                c3d.setAndDraw(playarray, playTexture);

                c3d.endPaint();                
            }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Lays the covers out right to left in columns 0.9 wide. Each category starts with a
        /// divider column, pairs of covers then fill an upper and a lower cell, and an odd last
        /// cover gets a column of its own in the upper cell. t is the column number and x is 0.9t,
        /// so column -3 spans x -2.7 to -1.8. Quads are appended in the order videoAt counts, new
        /// entries first.
        /// </summary>
        private void createCoverVertices()
        {
            int t = (0);
            if (newvids.Count > 0)
            {
                //DEVIDERS
                newdevlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, -0.0f - 1.875f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));
                newdevlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, -0.0f - 1.875f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 1.0f));
                newdevlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, +0.0f + 1.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
                newdevlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, +0.0f + 1.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
                newdevlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, +0.0f + 1.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 0.0f));
                newdevlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, -0.0f - 1.875f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));
                newdevarray = (CustomVertex.PositionNormalTextured[])newdevlist.ToArray(typeof(CustomVertex.PositionNormalTextured));

                //COVERS
                t--;
                // The bound -(n + 2) / 2 uses integer division, which truncates toward zero. For 5
                // new entries it is -3, so columns -1 and -2 take four covers and t ends at -3 for
                // the odd one. For 4 it is also -3, which gives the same two full columns.
                for (; t > -(newvids.Count + 2) / 2; t--)
                {
                   // Row i = 0 spans y 0 to 1.25 and row i = -1 spans y -1.875 to 0, so the lower
                   // cell is 1.5 times as tall. The upper cell comes first and matches the even
                   // flat indices; the lower one matches the odd indices, whose covers
                   // drawWorker_DoWork flips.
                   for (int i = 0; i > (-2); i--){ //two rows

                    // As in the other cover quads, u is 1 at the left edge and 0 at the right.
                    verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, i + (0.625f*i) + i*0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));
                    verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, i + (0.625f * i) + i * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 1.0f));
                    verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, (i + 1.25f) + i * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
                    verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, (i + 1.25f) + i * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
                    verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, (i + 1.25f) + i * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 0.0f));
                    verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, i + (0.625f * i) + i * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));
                   }
                }
                //if not even add the middle one(s) separately
                if (newvids.Count % 2 == 1)
                {
                    // The single cell sits in the upper row, y 0 to 1.25. t then moves on, so the
                    // next divider takes a fresh column.
                    int i = 0;
                    verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, i +  i * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));
                    verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, i +  i * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 1.0f));
                    verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, (i + 1.25f) + i * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
                    verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, (i + 1.25f) + i * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
                    verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, (i + 1.25f) + i * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 0.0f));
                    verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, i +  i * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));
                    t--;
                }
            }
            //MOVIES
             if (movies.Count > 0)
            {
                //DEVIDERS
                moviedevlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, -0.0f - 1.875f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));
                moviedevlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, -0.0f - 1.875f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 1.0f));
                moviedevlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, +0.0f + 1.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
                moviedevlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, +0.0f + 1.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
                moviedevlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, +0.0f + 1.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 0.0f));
                moviedevlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, -0.0f - 1.875f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));
                moviedevarray = (CustomVertex.PositionNormalTextured[])moviedevlist.ToArray(typeof(CustomVertex.PositionNormalTextured));
                
                t--;
                // Here the bound is fixed before the loop. For 3 movies with t at -5 after the
                // divider, it is -1 - 5 = -6, so one full column is made at -5 and the odd movie
                // goes to -6.
                for (int i = (-movies.Count / 2 + t); t > i; t--)
                {
                   for (int j = 0; j > (-2); j--){ //two rows

                    verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, j + (0.625f*j) + j*0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));
                    verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, j + (0.625f*j) + j * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 1.0f));
                    verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, (j + 1.25f) + j * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
                    verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, (j + 1.25f) + j * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
                    verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, (j + 1.25f) + j * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 0.0f));
                    verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, j + (0.625f*j) + j*0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));
                   }
                }
                if (movies.Count % 2 == 1)
                {
                    int j = 0;
                    verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, j + j * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));
                    verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, j +  j * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 1.0f));
                    verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, (j + 1.25f) + j * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
                    verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, (j + 1.25f) + j *  0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
                    verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, (j +  1.25f) + j * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 0.0f));
                    verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, j +j * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));
                    t--;
                }
            }

             //SHOWS
             if (shows.Count > 0)
             {
                 //DEVIDERS
                 showdevlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, -0.0f - 1.875f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));
                 showdevlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, -0.0f - 1.875f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 1.0f));
                 showdevlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, +0.0f + 1.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
                 showdevlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, +0.0f + 1.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
                 showdevlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, +0.0f + 1.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 0.0f));
                 showdevlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, -0.0f - 1.875f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));
                 showdevarray = (CustomVertex.PositionNormalTextured[])showdevlist.ToArray(typeof(CustomVertex.PositionNormalTextured));

                 t--;
                 // Same layout as for movies: the number of full columns is shows.Count / 2,
                 // rounded toward zero.
                 for (int i = (-shows.Count / 2 + t); t > i; t--)
                 {
                     for (int j = 0; j > (-2); j--)
                     { //two rows
                         verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, j + (0.625f * j) + j * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));
                         verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, j + (0.625f * j) + j * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 1.0f));
                         verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, (j + 1.25f) + j * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
                         verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, (j + 1.25f) + j * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
                         verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, (j + 1.25f) + j * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 0.0f));
                         verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, j + (0.625f * j) + j * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));
                     }
                 }
                 if (shows.Count % 2 == 1)
                 {
                     int j = 0;
                     
                     verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, j + j * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));
                     verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, j +  j * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 1.0f));
                     verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, (j + 1.25f) + j * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
                     verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, (j + 1.25f) + j * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
                     verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, (j + 1.25f) + j * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 0.0f));
                     verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, j +j * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));
                     t--;
                 }
             }

             //OTHERS
             if (others.Count > 0)
             {
                 //DEVIDERS
                 othersdevlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, -0.0f - 1.875f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));
                 othersdevlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, -0.0f - 1.875f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 1.0f));
                 othersdevlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, +0.0f + 1.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
                 othersdevlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, +0.0f + 1.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
                 othersdevlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, +0.0f + 1.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 0.0f));
                 othersdevlist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, -0.0f - 1.875f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));
                 othersdevarray = (CustomVertex.PositionNormalTextured[])othersdevlist.ToArray(typeof(CustomVertex.PositionNormalTextured));

                 t--;
                 for (int i = (-others.Count / 2 + t); t > i; t--)
                 {
                     for (int j = 0; j > (-2); j--)
                     { //two rows
                         verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, j + (0.625f * j) + j * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));
                         verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, j + (0.625f * j) + j * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 1.0f));
                         verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, (j + 1.25f) + j * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
                         verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, (j + 1.25f) + j * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
                         verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, (j + 1.25f) + j * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 0.0f));
                         verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, j + (0.625f * j) + j * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));
                     }
                 }
                 // The last category needs no t-- after its single cell, since nothing is placed
                 // after it.
                 if (others.Count % 2 == 1)
                 {
                     int j = 0;

                     verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, j + j * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));
                     verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, j + j * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 1.0f));
                     verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, (j + 1.25f) + j * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
                     verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t + 0.9f - t * 0.1f, (j + 1.25f) + j * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
                     verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, (j + 1.25f) + j * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 0.0f));
                     verticeslist.Add(new CustomVertex.PositionNormalTextured(new Vector3(t - t * 0.1f, j + j * 0.25f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));

                 }
             }
            verticesarray = (CustomVertex.PositionNormalTextured[])verticeslist.ToArray(typeof(CustomVertex.PositionNormalTextured));
            // sceneWidth counts columns: one per pair, one for an odd leftover, plus 4, times 0.9.
            // For 5 covers that is (2 + 1 + 4) × 0.9 = 6.3. It is taken from the total count, not
            // summed per category.
            sceneWidth = (nbrOfCovers / 2 + nbrOfCovers % 2 + 4) * 0.9f;
        }

        private void LoadTexturesAndMaterials()
        {
            selecter = c3d.LoadTexture(selecterBitmap); 
            playTexture = c3d.LoadTexture(playButton);

            infoPanel = c3d.LoadTexture(info);

        }

        private System.ComponentModel.BackgroundWorker drawWorker;
        private System.ComponentModel.IContainer components;
        private System.ComponentModel.BackgroundWorker infoWorker;

        /// <summary>
        /// Creates the three background workers and the designer timer and wires their work and
        /// completion handlers; drawWorker's completion handler is added later, in init.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.drawWorker = new System.ComponentModel.BackgroundWorker();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.infoWorker = new System.ComponentModel.BackgroundWorker();
            this.IMDBWorker = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // drawWorker
            // 
            this.drawWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.drawWorker_DoWork);
            // 
            // infoWorker
            // 
            this.infoWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.infoWorker_DoWork);
            // 
            // IMDBWorker
            // 
            this.IMDBWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.IMDBWorker_DoWork);
            this.IMDBWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.IMDBWorker_RunWorkerCompleted);
            // 
            // DXvideos
            // 
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.Name = "DXvideos";
            this.Size = new System.Drawing.Size(558, 308);
            this.ResumeLayout(false);

        }

        private void WinForm_MouseUp(object sender, MouseEventArgs e)
        {
            c3d.goingTo = 0;
        }

        /// <summary>
        /// Draws the title in 14-point Arial Black onto a copy of pic, with the last part of path
        /// in 10 point below it, and makes the result the new selecter texture. Text too long for
        /// its 20-pixel-high box is cut on one line with an ellipsis. The old selecter texture is
        /// disposed before the new one is assigned.
        /// </summary>
        public void writeText(string title, string path)
        {
            using (StringFormat sft = new StringFormat())
            {
                sft.Trimming = StringTrimming.EllipsisCharacter;
                sft.FormatFlags = StringFormatFlags.NoWrap;
                sft.LineAlignment = StringAlignment.Center;

                Image image = new Bitmap(pic);

                Rectangle r1 = new Rectangle(4, 6, image.Width - 8, 20);
                Rectangle r2 = new Rectangle(4, 22, image.Width - 8, 20);
                Graphics g = Graphics.FromImage(image);

                Font font = new Font("Arial Black", 14);
                Font font2 = new Font("Arial Black", 10);

                using (Brush b = new SolidBrush(Color.White))
                {
                    g.DrawString(title, font, b, r1, sft);
                    if (path != null)
                    {
                        // Only the part after the last backslash is drawn, so a full file path
                        // shows as its file name.
                        if (path.Contains("\\"))
                        {
                            path = path.Substring(path.LastIndexOf('\\') + 1);
                        }
                        g.DrawString(path, font2, b, r2, sft);
                    }

                }
                g.DrawImage(image, image.Width, image.Height);

                Bitmap bitmap = new Bitmap(image);

                // drawWorker_DoWork is one of the callers, and render skips its frames while that
                // worker runs.
                selecter.Dispose();
                selecter = c3d.LoadTexture(bitmap);

                g.Dispose();
                font.Dispose();
                font2.Dispose();
                image.Dispose();
                bitmap.Dispose();
            }
        }

        /// <summary>
        /// Draws the text for the open entry onto a 680 × 680 bitmap, halves it to 340 × 340 and
        /// loads it as infoText. Each field has its own fixed box, 37 pixels from the left edge,
        /// stacked from y 24 for the title down to y 571 for the last line. Text that runs past its
        /// box is cut with an ellipsis, and LineLimit leaves out a line that would fit only in
        /// part.
        /// </summary>
        public void writeInfo(string title, string prod, string date, string text, string genre, string rating, string director)
        {
            using (StringFormat sft = new StringFormat())
            {
                sft.Trimming = StringTrimming.EllipsisCharacter;
                sft.FormatFlags = StringFormatFlags.LineLimit;
                sft.LineAlignment = StringAlignment.Center;
                bool fontCheck = true;

                Bitmap image = new Bitmap(680, 680);

                Rectangle r1 = new Rectangle(37, 24, image.Width - 37, 58);
                Rectangle rprod = new Rectangle(37, 82, image.Width - 37, 26);
                Rectangle rtext = new Rectangle(37, 108, image.Width - 37, 350);
                Rectangle rdate = new Rectangle(37, 488, image.Width - 37, 30);
                Rectangle rgenr = new Rectangle(37, 519, image.Width - 37, 26);
                Rectangle rrati = new Rectangle(37, 545, image.Width - 37, 26);
                Rectangle rdire = new Rectangle(37, 571, image.Width - 37, 26);

                Graphics g = Graphics.FromImage(image);
                // The loop body runs once, because fontCheck is cleared at its end.
                do
                {
                    Font font = new Font("Microsoft Sans Serif", 36, FontStyle.Bold);
                    Font font2 = new Font("Microsoft Sans Serif", 16);
                    Font font3 = new Font("Microsoft Sans Serif", 18, FontStyle.Bold);

                    using (Brush b = new SolidBrush(Color.White))
                    {
                        g.DrawString(title, font, b, r1, sft);
                        g.DrawString(date, font3, b, rdate, sft);
                    }
                    using (Brush b = new SolidBrush(Color.WhiteSmoke))
                    {
                        g.DrawString(text, font2, b, rtext, sft);
                    }
                    using (Brush b = new SolidBrush(Color.FromArgb(224, 224, 224)))
                    {
                        g.DrawString(prod, font2, b, rprod, sft);
                        g.DrawString(genre, font2, b, rgenr, sft);
                        g.DrawString(rating, font2, b, rrati, sft);
                        g.DrawString(director, font2, b, rdire, sft);
                    }
                    fontCheck = false;
                } while (fontCheck);

                g.DrawImage(image, image.Width, image.Height);

                Bitmap bitmap = new Bitmap(image);
                // With 50 percent, 680 × 680 becomes 340 × 340.
                bitmap = (Bitmap)ScaleByPercent(bitmap, 50);

                infoText = c3d.LoadTexture(bitmap);
                g.Dispose();
            }

        }

        /// <summary>
        /// Returns a new 32-bit ARGB bitmap scaled by Percent with bicubic filtering and keeps the
        /// source resolution. The sizes are truncated, so a width of 301 at 50 percent gives 150.
        /// The source image is left as it is.
        /// </summary>
        private static Image ScaleByPercent(Image imgPhoto, int Percent)
        {
            float nPercent = ((float)Percent / 100);
            int sourceWidth = imgPhoto.Width;
            int sourceHeight = imgPhoto.Height;
            int sourceX = 0;
            int sourceY = 0;
            int destX = 0;
            int destY = 0;
            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);
            Bitmap bmPhoto = new Bitmap(destWidth, destHeight,
                          PixelFormat.Format32bppArgb);
            bmPhoto.SetResolution(imgPhoto.HorizontalResolution,
                         imgPhoto.VerticalResolution);
            Graphics grPhoto = Graphics.FromImage(bmPhoto);
            grPhoto.InterpolationMode =
                    InterpolationMode.HighQualityBicubic;
            grPhoto.DrawImage(imgPhoto,
                new Rectangle(destX, destY, destWidth, destHeight),
                new Rectangle(sourceX, sourceY, sourceWidth, sourceHeight),
                GraphicsUnit.Pixel);
            grPhoto.Dispose();
            return bmPhoto;
        }

        /// <summary>
        /// Replaces the box's image with a half-size copy, so 500 × 751 becomes 250 × 375. Any
        /// failure, such as a box with no image, leaves the image as it was.
        /// </summary>
        public void ResizeBitmap(PictureBox b)
        {
            try
            {
                Image bTmp = new Bitmap(b.Image.Width / 2, b.Image.Height / 2);
                using (Graphics g = Graphics.FromImage(bTmp))
                {
                    g.DrawImage(b.Image, 0, 0, b.Image.Width / 2, b.Image.Height / 2);
                }
                b.Image = bTmp;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Does the same halving for a plain image and returns the copy; here failures are not
        /// caught.
        /// </summary>
        public Image ResizeBitmap(Image b)
        {
            Image bTmp = new Bitmap(b.Width / 2, b.Height / 2);
            using (Graphics g = Graphics.FromImage(bTmp))
            {
                g.DrawImage(b, 0, 0, b.Width / 2, b.Height / 2);
            }
            return bTmp;
        }

        /// <summary>
        /// Forces a full collection and runs pending finalizers, so objects dropped during a
        /// rebuild are freed. On NT-based Windows it then asks the OS to trim the working set.
        /// drawWorker_DoWork calls it at the end of each run.
        /// </summary>
        public void FlushMemory()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, -1, -1);
            }
        }

        internal string getStreamURL()
        {
            // Returns the path that infoWorker set for the last opened entry, or null before any
            // entry has been opened.
            return trailerURL;
        }

        /// <summary>
        /// When a redraw is already running, this only sets redraw instead of starting a second
        /// worker; the completion handler then starts it again.
        /// </summary>
        internal void updateVideos()
        {
            if (!drawWorker.IsBusy)
            {
                drawWorker.RunWorkerAsync();
            }
            else
            { 
                redraw = true;
            }
        }

        /// <summary>
        /// Rebuilds the four category lists and all geometry from the in-memory library. Everything
        /// is cleared first, because createCoverVertices appends to the lists rather than replacing
        /// them.
        /// </summary>
        private void drawWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // This counts filepath elements anywhere in the document, which equals the number of
            // videos while each video has one filepath, as xmlAdd writes it.
            XmlNodeList movieListx = xd.GetElementsByTagName("filepath");

            nbrOfCovers = movieListx.Count;
   
                newvids.Clear();
                movies.Clear();
                shows.Clear();
                others.Clear();
          
                newdevlist.Clear();
                moviedevlist.Clear();
                showdevlist.Clear();
                othersdevlist.Clear();
                verticeslist.Clear();
                // The divider arrays are nulled so that a category which has become empty draws no
                // divider; their lists were cleared above.
                newdevarray = null;
                moviedevarray = null;
                othersdevarray = null;
                showdevarray = null;
            
            XmlNodeList movieList = xd.SelectNodes("//library/video");
            VideoItem v;
            foreach (XmlNode movie in movieList)
            {
                v = new VideoItem(movie);
                // New is matched as a substring and the others exactly. An entry whose category is
                // any other text gets no list, no quad and no index.
                if (v.category.Contains("New"))
                {
                    newvids.Add(v);
                }
                else if (v.category.Equals("Movie"))
                {
                    movies.Add(v);
                }
                else if (v.category.Equals("Show"))
                {
                    shows.Add(v);
                }
                else if (v.category.Equals("Others"))
                {
                    others.Add(v);
                }
            }
            // Sorting here sets the order that createCoverVertices, videoAt and the texture loops
            // all rely on.
            newvids.Sort();
            movies.Sort();
            shows.Sort();
            others.Sort();
            createCoverVertices();
            // Sized by the total filepath count, which is at least the number of quads, since only
            // entries placed in a list get one.
            scenerytextures = new Texture[nbrOfCovers];
           
                    // Each rebuild selects the first cover and draws its title onto the selecter.
                    if (!isEmpty())
                    {
                        VideoItem temp = videoAt(0);
                        writeText(temp.title, temp.filePath);
                        c3d.selectIndex = 0;
                    }
                    c3d.setNbrOfCovers(newvids.Count, movies.Count, shows.Count, others.Count);
                    //***************************************************************************
                    //LOAD COVERS 
                    //***************************************************************************
                    if (newvids.Count > 0)
                    {
                        // count is the index within the category. The texture goes to the flat
                        // index, which adds the sizes of the categories before it, so the third
                        // movie after 4 new entries goes to 2 + 4 = 6.
                        int count = 0;
                        VideoItem temp;
                        Image cover;
                        Image ximg;
                        foreach(VideoItem item in newvids) 
                        {
                            temp = item;

                            // The cover image is looked up inside path by the name stored in the
                            // entry; when that file is missing, the resource cover is used
                            // instead.
                            if (File.Exists(path + temp.smallImage))
                            {
                                cover = new Bitmap(path + temp.smallImage);
                                // Odd indices are the lower cells laid out by createCoverVertices,
                                // and their images are flipped through c3d.FlipImage.
                                if (count % 2 != 0)
                                {
                                    cover = c3d.FlipImage(cover);
                                }
                                drawCover(count, (Bitmap)cover);

                            }
                            else if (temp.filePath != null)
                            {
                                ximg = videocover;
                                if (count % 2 != 0)
                                {
                                    ximg = c3d.FlipImage(ximg);
                                }
                                drawCover(count, (Bitmap)ximg);
                            }
                            count++;
                        }
                    }
                    //movies
                    if (movies.Count > 0)
                    {
                        int count = 0;
                        VideoItem temp;
                        Image cover;
                        Image ximg;

                        foreach (VideoItem item in movies)
                        {
                            temp = item;

                            if (File.Exists(path + temp.smallImage))
                            {
                                cover = new Bitmap(path + temp.smallImage);
                                if (count % 2 != 0)
                                {
                                    cover = c3d.FlipImage(cover);
                                }
                                drawCover(count + newvids.Count, (Bitmap)cover);

                            }
                            else if (temp.filePath != null)
                            {
                                ximg = videocover;
                                if (count % 2 != 0)
                                {
                                    ximg = c3d.FlipImage(ximg);
                                }
                                drawCover(count + newvids.Count, (Bitmap)ximg);
                            }
                            count++;

                        }
                    }
                    //shows
                    if (shows.Count > 0)
                    {
                        int count = 0;
                        VideoItem temp;
                        Image cover;
                        Image ximg;

                        foreach (VideoItem item in shows)
                        {
                            temp = item;

                            if (File.Exists(path + temp.smallImage))
                            {
                                cover = new Bitmap(path + temp.smallImage);
                                if (count % 2 != 0)
                                {
                                    cover = c3d.FlipImage(cover);
                                }

                                // Shows start after all new entries and movies.
                                drawCover(count + movies.Count + newvids.Count, (Bitmap)cover);
                            }
                            else if (temp.filePath != null)
                            {
                                ximg = videocover;
                                if (count % 2 != 0)
                                {
                                    ximg = c3d.FlipImage(ximg);
                                }
                                drawCover(count + movies.Count + newvids.Count, (Bitmap)ximg);
                            }
                            count++;
                        }
                    }
                    //others
                    if (others.Count > 0)
                    {
                        int count = 0;
                        VideoItem temp;
                        Image cover;
                        Image ximg;

                        foreach (VideoItem item in others)
                        {
                            temp = item;

                            if (File.Exists(path + temp.smallImage))
                            {
                                cover = new Bitmap(path + temp.smallImage);
                                if (count % 2 != 0)
                                {
                                    cover = c3d.FlipImage(cover);
                                }
                                // Others start after the other three categories.
                                drawCover(count + shows.Count + movies.Count + newvids.Count, (Bitmap)cover);
                            }
                            else if (temp.filePath != null)
                            {
                                ximg = videocover;
                                if (count % 2 != 0)
                                {
                                    ximg = c3d.FlipImage(ximg);
                                }
                                drawCover(count + shows.Count + movies.Count + newvids.Count, (Bitmap)ximg);
                            }
                            count++;

                        }
                    }
                    // Runs on the worker thread, after every cover texture has been loaded.
                    FlushMemory();

        }

        private bool isEmpty()
        {
            // True only when all four lists are empty, which also holds when every entry has a
            // category that fits none of them.
            if (newvids.Count > 0 || movies.Count > 0 || shows.Count > 0 || others.Count > 0)
            {
                return false;
            }
            return true;
        }

        private void drawCover(int index, Bitmap cover)
        {

            // index is the flat cover index and must be below nbrOfCovers, the length of
            // scenerytextures.
            scenerytextures[index] = c3d.LoadTexture(cover);
        }

        internal void stopMovement()
        {
            // The arrow methods set a constant drift on c3d: 1 for moveLeft, -1 for moveRight and
            // 0 to stop.
            c3d.arrowMovement = 0;
        }

        internal void moveRight()
        {
            c3d.arrowMovement = -1f;
        }

        internal void moveLeft()
        {
            c3d.arrowMovement = 1f;
        }

        /// <summary>
        /// Returns the whole response body as text, or null on any error, including a failed
        /// request or a status that makes GetResponse throw.
        /// </summary>
        public string downloadWebPage(string Url)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);
                WebResponse response = request.GetResponse();

                Stream stream = response.GetResponseStream();

                XmlDocument xmlTemp = new XmlDocument();
                StreamReader sr = new StreamReader(stream);

                String output = sr.ReadToEnd();

                sr.Close();
                stream.Close();
                response.Close();
                return output;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Decodes the response stream as an image; returns null on any error.
        /// </summary>
        public Image downloadWebImage(string Url)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);
                WebResponse response = request.GetResponse();

                Stream stream = response.GetResponseStream();

                Image output = Image.FromStream(stream);

                stream.Close();
                response.Close();
                return output;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Runs a web search limited to IMDb pages for search, which must already be URL-encoded,
        /// turns the JSON reply into XML under a root element and takes the first hit. It returns
        /// fileName, the hit's title and snippet with entities decoded and tags removed, and a
        /// poster bitmap; it returns null when there are no hits. Network and parse errors are not
        /// caught here, so they end IMDBWorker with an error.
        /// </summary>
        private object[] googleIMDBSearch(String search,string fileName)
        {
            WebClient client = new WebClient();
            String url = "http://ajax.googleapis.com/ajax/services/search/web?v=1.0&q=site:imdb.com+"+search+"&rsz=large";

            string result = client.DownloadString(url);

            XmlDocument xItem = JsonConvert.DeserializeXmlNode(result, "root");

            XmlNodeList list =  xItem.SelectNodes("//root/responseData/results");
            
            if (list.Count > 0)
            {
                string title = list[0].SelectSingleNode("titleNoFormatting").InnerText;
                string content = list[0].SelectSingleNode("content").InnerText;
                string imdbId = list[0].SelectSingleNode("url").InnerText;
                // The id is the text after the last tt in the hit's URL, so a URL ending in
                // /tt1234567/ gives 1234567/.
                imdbId = imdbId.Substring(imdbId.LastIndexOf("tt") + 2);

                title = HttpUtility.HtmlDecode(title);
                content = HttpUtility.HtmlDecode(content);
                // The pattern removes everything from a < to the nearest >, across lines, so
                // <b>Film</b> becomes Film.
                title = Regex.Replace(title, @"<(.|\n)*?>", string.Empty);
                content = Regex.Replace(content, @"<(.|\n)*?>", string.Empty);

                object[] lookup = new object[4];
                lookup[0] = fileName;
                lookup[1] = title; 
                lookup[2] = content; //plot
                Bitmap poster = downloadMoviePoster(imdbId);

                lookup[3] = poster;// poster
                return lookup;
            }
            return null;
        }

        /// <summary>
        /// Fetches the poster page for imdbId, takes the first poster link on it up to the quote
        /// before alt, and downloads a variant of that link. The variant keeps the folder, but the
        /// first character of the file name is replaced by l, so …/abc.jpg becomes …/lbc.jpg. Any
        /// failure returns a 1 × 1 bitmap, so the caller always gets an image.
        /// </summary>
        private static Bitmap downloadMoviePoster(String imdbId)
        {
            
                try
                {
                    WebClient client = new WebClient();
                    String list = client.DownloadString("http://www.movieposterdb.com/movie/" + imdbId);

                    int posStart = list.IndexOf("http://www.movieposterdb.com/posters/");
                    list = list.Substring(posStart);
                    list = list.Substring(0, list.IndexOf("\" alt"));
                    string temp3 = "l" + list.Substring(list.LastIndexOf("/") + 2);
                    string temp = list.Substring(0, list.LastIndexOf("/") + 1);

                    // rip URL
                    string fullUrl = temp + temp3;
                    //Download Poster
                    byte[] buffer = client.DownloadData(fullUrl);
                    MemoryStream imageStream = new MemoryStream(buffer);
                    Bitmap fullposter = new Bitmap(imageStream);

                    return fullposter;

                }
                catch (Exception)
                {
                    return new Bitmap(1,1);
                }
        }

         private Timer timer1;

        /// <summary>
        /// Reads the rating, tagline, plot, title and year out of a title page's HTML, then saves
        /// the poster twice: full size as F plus its name, and half size under the name itself.
        /// Returns filePath, title, plot, tagline, date, the poster file name and rating. The page
        /// must contain User Rating: followed by /10, and an href followed later by tt, or
        /// Substring throws.
        /// </summary>
        private object[] getIMDBdetails(String html,String filePath)
        {
            //TITLE
            String tagline = "";
            String plot = "";
            String title = "";
            String date = "";
            // The rating is the text between the last > and /10 after User Rating:, so <b>7.5/10
            // gives 7.5.
            String rating = html.Substring(html.IndexOf("User Rating:"));
            rating = rating.Substring(0, rating.IndexOf("/10"));
            rating = rating.Substring(rating.LastIndexOf(">") + 1);

            if (html.Contains("<h5>Tagline:</h5>"))
            {
                // The offset is one past the 17-character header, so the character right after it
                // is skipped; the text then runs to the next <.
                tagline = html.Substring(html.IndexOf("<h5>Tagline:</h5>") + 18);
                tagline = tagline.Substring(0, tagline.IndexOf("<"));
                tagline = HttpUtility.HtmlDecode(tagline);
            }

            if (html.Contains("<h5>Plot:</h5>"))
            {
                plot = html.Substring(html.IndexOf("<h5>Plot:</h5>") + 15);
                plot = plot.Substring(0, plot.IndexOf("<"));
                plot = HttpUtility.HtmlDecode(plot);
            }

            if (html.Contains("<title>"))
            {
                title = html.Substring(html.IndexOf("<title>") + 7);
                title = title.Substring(0, title.IndexOf("</title>"));
                if (title.Contains("("))
                {
                    // A title such as Film (1999) gives date 1999 and title Film with its trailing
                    // space kept; HtmlDecode is applied to the title only in this branch.
                    date = title.Substring(title.IndexOf("(") + 1);
                    date = date.Substring(0, date.IndexOf(")"));
                    title = title.Substring(0, title.IndexOf("("));
                    title = HttpUtility.HtmlDecode(title);
                }
            }

            //COVER

            string temp2 = html.Substring(html.IndexOf("href=") + 10);
            // The poster code is the seven characters after the first tt that follows the point
            // ten characters past the first href=.
            temp2 = temp2.Substring(temp2.IndexOf("tt") + 2);

            String code = temp2.Substring(0, 7);

            WebClient client = new WebClient();

            String temp3 = "";

            String list = client.DownloadString("http://www.movieposterdb.com/movie/" + code);

            int posStart = list.IndexOf("http://www.movieposterdb.com/posters/");
            list = list.Substring(posStart);
            list = list.Substring(0, list.IndexOf("\" alt"));
            temp3 = "l" + list.Substring(list.LastIndexOf("/") + 2);
                string temp = list.Substring(0, list.LastIndexOf("/") + 1);

                // rip URL
                string fullUrl = temp + temp3;

                //Download Poster
                PictureBox pbox = new PictureBox();
                // Download and save failures are ignored, and the name is returned whether or not
                // the files were written.
                try
                {
                    pbox.Load(fullUrl);
                    pbox.Image.Save(path + "F" + temp3);
                    ResizeBitmap(pbox);
                    pbox.Image.Save(path + temp3);
                }
                catch (Exception) { }
           

            object[] list2 = new object[] {filePath, title, plot, tagline, date, temp3, rating};
            return list2;
        }

        /// <summary>
        /// Identifies the file by its hash and size through the XmlRpc client and returns eight
        /// semicolon-separated fields: category, title, path, tagline, date, year, plot and poster
        /// file name. The category is TV-Shows when the found title starts with a quote and Movies
        /// otherwise. It is Unknown, with empty details, when login, hashing or the lookup fails or
        /// finds nothing.
        /// </summary>
        public String getOpenSubtitlesInfo(String fname)
        {
            int loc = fname.LastIndexOf("\\");
            String title = "";
            String plot = "";
            // The same slice as in getSimpleInfo, which drops the last four characters of the
            // path.
            title = fname.Substring(loc+1, fname.Length - 5 - loc);

            title = parseMovieName(title);

            XmlRpc api = new XmlRpc();
            try
            {
            api.LogIn();
            }catch(Exception e)
            {
                XmlRpc.HandleException(e);
                return "Unknown;" + title + ";" + fname + ";;;;;";
            }
            XmlRpc.SearchRequest[] a = new XmlRpc.SearchRequest[1];
            a[0].sublanguageid = "";
            byte[] hash;
            try
            {
                hash = api.ComputeMovieHash(fname);
                a[0].moviehash = api.ToHexadecimal(hash);

                //Retrive the file size of the selected file.
                FileInfo fi = new FileInfo(fname);

                Int64 filesize = fi.Length;

                a[0].moviebytesize = filesize.ToString();

                String[] hashArray = new String[] { api.ToHexadecimal(hash) };

                Hashtable titleData = api.CheckMovieHash(hashArray);
                titleData = (Hashtable)titleData["data"];
                titleData = (Hashtable)titleData[hashArray[0]];
                if (titleData != null)
                {
                    title = (String)titleData["MovieName"];
                    String ImdbId = (String)titleData["MovieImdbID"];
                    String year = (String)titleData["MovieYear"];

                    Hashtable imdbDetails = api.GetIMDBMovieDetails(ImdbId);

                    Hashtable result = imdbDetails["data"] as Hashtable;
                    String fileName = "";

                    if (result != null)
                    {
                        String poster = (String)result["cover"];
                        plot = (String)result["plot"];

                        String tagLine = (String)result["tagline"];
                        String date = year;

                        PictureBox pbox = new PictureBox();
                        try
                        {


                            using (WebClient client = new WebClient())
                            {
                                String list = client.DownloadString("http://www.movieposterdb.com/movie/" + ImdbId);

                                int posStart = list.IndexOf("http://www.movieposterdb.com/posters/");
                                // A poster page that contains Latest additions counts as having no
                                // poster: the record comes back as Unknown with the details filled
                                // in, before LogOut is tried.
                                if (!list.Contains("Latest additions"))
                                {
                                    list = list.Substring(posStart);
                                    list = list.Substring(0, list.IndexOf("\" alt"));
                                    fileName = "l" + list.Substring(list.LastIndexOf("/") + 2);
                                    string temp = list.Substring(0, list.LastIndexOf("/") + 1);

                                    // rip URL
                                    string fullUrl = temp + fileName;
                                    //Download Poster
                                    pbox.Load(fullUrl);
                                    pbox.Image.Save(path + "F" + fileName);
                                    ResizeBitmap(pbox);
                                    pbox.Image.Save(path + fileName);
                                }
                                else
                                {
                                    return "Unknown;" + title + ";" + fname + ";" + tagLine + ";" + date + ";" + year + ";" + plot + ";" + fileName;
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // If scraping or saving fails, the cover address from the details is
                            // used instead and saved under both names at the same size. An error
                            // in this step leaves the catch and reaches the outer one, which
                            // returns an Unknown record.
                            pbox.Load(poster);
                            fileName = poster.Substring(poster.LastIndexOf("/") + 1);
                            pbox.Image.Save(path + "F" + fileName);
                            pbox.Image.Save(path + fileName);
                        }


                        try
                        {
                            api.LogOut();
                        }
                        catch (Exception) { }

                        if (title.StartsWith("\""))
                        {
                            String result2 = "TV-Shows;" + title + ";" + fname + ";" + tagLine + ";" + date + ";" + year + ";" + plot + ";" + fileName;
                            return result2;
                        }

                        String result3 = "Movies;" + title + ";" + fname + ";" + tagLine + ";" + date + ";" + year + ";" + plot + ";" + fileName;
                        return result3;
                    }
                }
                try
                {
                    api.LogOut();
                }
                catch (Exception) { }
                return "Unknown;" + title + ";" + fname +";;;;;";
            }
            catch (Exception)
            {
                try
                {
                    api.LogOut();
                }
                catch (Exception) { }
                
                return "Unknown;" + title + ";" + fname + ";;;;;";
            }
        }

        /// <summary>
        /// Cuts a file name at release markers and returns the part before them, with separators
        /// turned into spaces. Markers are searched in a lowercased copy, each check cutting what
        /// the earlier ones left, and the final length is then applied to the original so its case
        /// is kept. For Show.Name.S01E02.HDTV, hdtv leaves show.name.s01e02. and s0 then leaves
        /// show.name., so the result is Show Name.
        /// </summary>
        private static string parseMovieName(string movieNameOrg)
        {
            string movieName2 = movieNameOrg.ToLower();
            //[x..]
            if (movieName2.Contains("("))
            {
                movieName2 = movieName2.Substring(0, movieName2.IndexOf("("));
            }
            if (movieName2.Contains("["))
            {
                movieName2 = movieName2.Substring(0, movieName2.IndexOf("["));
            }
            if (movieName2.Contains("divx"))
            {
                movieName2 = movieName2.Substring(0, movieName2.IndexOf("divx"));
            }
            if (movieName2.Contains("xvid"))
            {
                movieName2 = movieName2.Substring(0, movieName2.IndexOf("xvid"));
            }
            if (movieName2.Contains("hddvd"))
            {
                movieName2 = movieName2.Substring(0, movieName2.IndexOf("hddvd"));
            }
            if (movieName2.Contains("hd-dvd"))
            {
                movieName2 = movieName2.Substring(0, movieName2.IndexOf("hd-dvd"));
            }
            if (movieName2.Contains("cd1"))
            {
                movieName2 = movieName2.Substring(0, movieName2.IndexOf("cd1"));
            }
            if (movieName2.Contains("cd2"))
            {
                movieName2 = movieName2.Substring(0, movieName2.IndexOf("cd2"));
            }
            if (movieName2.Contains("bluray"))
            {
                movieName2 = movieName2.Substring(0, movieName2.IndexOf("bluray"));
            }
            if (movieName2.Contains("blu-ray"))
            {
                movieName2 = movieName2.Substring(0, movieName2.IndexOf("blu-ray"));
            }
            if (movieName2.Contains("dvd"))
            {
                movieName2 = movieName2.Substring(0, movieName2.IndexOf("dvd"));
            }
            if (movieName2.Contains("screener"))
            {
                movieName2 = movieName2.Substring(0, movieName2.IndexOf("screener"));
            }
            if (movieName2.Contains("hdtv"))
            {
                movieName2 = movieName2.Substring(0, movieName2.IndexOf("hdtv"));
            }
            if (movieName2.Contains(".hr"))
            {
                movieName2 = movieName2.Substring(0, movieName2.IndexOf(".hr"));
            }
            if (movieName2.Contains("tv-rip"))
            {
                movieName2 = movieName2.Substring(0, movieName2.IndexOf("tv-rip"));
            }
            if (movieName2.Contains("720p"))
            {
                movieName2 = movieName2.Substring(0, movieName2.IndexOf("720p"));
            }
            if (movieName2.Contains("1080"))
            {
                movieName2 = movieName2.Substring(0, movieName2.IndexOf("1080"));
            }
            // These two checks cut at any s followed by 0 or 1, whether or not an episode code
            // follows.
            if (movieName2.Contains("s0"))
            {
                movieName2 = movieName2.Substring(0, movieName2.IndexOf("s0"));
            }
            if (movieName2.Contains("s1"))
            {
                movieName2 = movieName2.Substring(0, movieName2.IndexOf("s1"));
            }
            // ToLower changes characters one for one, so the length measured on the copy marks the
            // same prefix of the original.
            movieName2 = movieNameOrg.Substring(0, movieName2.Length);
            movieName2 = movieName2.Replace(".", " ");
            movieName2 = movieName2.Replace("_", " ");
            movieName2 = movieName2.Replace("-", " ");
            movieName2 = movieName2.Trim();
            return movieName2;
        }

        /// <summary>
        /// Fills the info panel for the clicked flat index. It stores the path for getStreamURL,
        /// draws the text with writeInfo and loads a cover texture, preferring the full-size F
        /// image, then the small one, then the resource cover. It runs on a worker thread, and
        /// render picks up infoText and infoCover on its next frame.
        /// </summary>
        private void infoWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            int x = (int)e.Argument;

            VideoItem tempv = videoAt(x);
            if (tempv != null)
            {

                trailerURL = tempv.filePath;
                string title = tempv.title;
                String showEpisode = tempv.filePath;
                if (tempv.season.Length > 0)
                {
                    showEpisode = "Season: " + tempv.season + " Episode: " + tempv.episode;
                }
                String plot = tempv.plot;
                String date = tempv.date;
                // An entry with an empty rating shows as Rating: /10.
                String rating = "Rating: " + tempv.rating + "/10";

                String year = "Year: " + tempv.date;
                String director = "";
                writeInfo(title, showEpisode, date, plot, director, rating, year);
                if (tempv.smallImage != null && (File.Exists(path + "F" + tempv.smallImage) || File.Exists(path + tempv.smallImage)))
                {
                    if (File.Exists(path + "F" + tempv.smallImage))
                    {
                        Bitmap img2 = new Bitmap(path + "F" + tempv.smallImage);
                        infoCover = c3d.LoadTexture(img2);

                    }
                    else
                    {
                        Bitmap img = new Bitmap(path + tempv.smallImage);
                        infoCover = c3d.LoadTexture(img);
                    }
                }
                else
                {
                    infoCover = c3d.LoadTexture(videocover);
                }
            }
        }

        private System.ComponentModel.BackgroundWorker IMDBWorker;

        /// <summary>
        /// Turns the dropped path into search text and runs the search on the worker thread. The
        /// result array, or null when there are no hits, goes to the completion handler as
        /// e.Result.
        /// </summary>
        private void IMDBWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            string search = (string)e.Argument;
            if(search.Contains("\\")){
                // Unlike getInfoAndAdd, this slice keeps the dot: C:\v\Film.avi gives Film., and
                // parseMovieName turns the dot into a space and trims it. A name with no dot after
                // the last backslash is taken to its end.
                int nameEnd = search.LastIndexOf('.') > search.LastIndexOf("\\") ? search.LastIndexOf('.') : search.Length - 1;
                search = search.Substring(search.LastIndexOf("\\")+1,nameEnd-search.LastIndexOf("\\"));
                search = parseMovieName(search);
            }
            // UrlEncode turns spaces into + and escapes other characters, so the text can go into
            // the query string.
            search = HttpUtility.UrlEncode(search);

            object[] o = googleIMDBSearch(search, (string)e.Argument);
            e.Result = o;
        }

        /// <summary>
        /// Runs after each lookup. On a result it finds the entry with the same path, writes the
        /// found title and plot, and sets Show for a title that starts with a quote and Movie
        /// otherwise. It clears tagline, date and rating and saves the poster under the file's base
        /// name plus .jpg. It then saves the library and starts the next queued lookup, so lookups
        /// run one after another.
        /// </summary>
        private void IMDBWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null && e.Result != null)
            {
                object[] lookup = (object[])e.Result;
                // lookup[0] is the full path exactly as dropped, because googleIMDBSearch receives
                // e.Argument unchanged.
                string file = (string)lookup[0];
                XmlNodeList d = xd.SelectNodes("//library/video");
                foreach (XmlNode x in d)
                {
                    String path2 = x.SelectSingleNode("filepath").InnerText;
                    if (path2.Equals(file))
                    {
                        x.SelectSingleNode("title").InnerText = HttpUtility.HtmlDecode((string)lookup[1]);
                        x.SelectSingleNode("plot").InnerText = (string)lookup[2];
                        if (x.SelectSingleNode("title").InnerText[0] == '"')
                        {
                            x.SelectSingleNode("category").InnerText = "Show";
                        }
                        else
                        {
                            x.SelectSingleNode("category").InnerText = "Movie";
                        }
                        x.SelectSingleNode("tagline").InnerText = "";
                        x.SelectSingleNode("date").InnerText = "";


                        // C:\v\Film.avi gives Film.jpg; when downloadMoviePoster failed, its 1 × 1
                        // bitmap is saved under that name.
                        string image = path2.Substring(path2.LastIndexOf('\\') + 1);
                        image = image.Substring(0, image.Contains(".") ? image.LastIndexOf('.') : image.Length);
                        image += ".jpg";
                        string savePath = path + image;
                        ((Bitmap)lookup[3]).Save(savePath);
                        x.SelectSingleNode("image").InnerText = image;
                        x.SelectSingleNode("rating").InnerText = "";
                        // While drawWorker rebuilds newvids, the redraw asked for here loads the
                        // cover once that run has finished.
                        if (drawWorker.IsBusy)
                        {
                            updateVideos();
                            break;
                        }
                        // The entry stays in newvids until the next rebuild moves it into its new
                        // category, so its position i there is still its flat index and cell, and
                        // the poster replaces that texture at once.
                        int i = 0;
                        foreach (VideoItem n in newvids)
                        {
                            if (n.filePath.Equals(path2))
                            {
                                if (File.Exists(path + x.SelectSingleNode("image").InnerText))
                                {
                                    Image cover;
                                    cover = new Bitmap(path + x.SelectSingleNode("image").InnerText);
                                    if (i % 2 != 0)
                                    {
                                        cover = c3d.FlipImage(cover);
                                    }
                                    drawCover(i, (Bitmap)cover);
                                }
                            }
                            i++;
                        }
                        break;
                    }
                }
                xd.Save(libraryPath);
            }
            if (lookupQueue.Count>0)
            {
                // The oldest queued path starts next and is then removed from the queue.
                IMDBWorker.RunWorkerAsync(lookupQueue[0]);
                lookupQueue.Remove(lookupQueue[0]);
            }
        }
    }
}
