/*
 * A borderless main window for a media player. Its constructor builds the layout, wires events
 * from the child controls and the Options form, and restores the saved window bounds. It also
 * turns the screensaver off if it was on, and messages a splash window at the start and end of
 * loading. Settings events from Options reach plugins by matching the sender against the plugin
 * file-name list, and assemblies that fail to load are looked up first in a dlls folder beside the
 * executable, then in a plugins folder under the user's application data.
 */
namespace CyroLia {
  using System;
  using System.IO;
  using System.Windows.Forms;
  using System.Reflection;
  using Microsoft.Win32;
  using Microsoft.VisualBasic.ApplicationServices;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Drawing.Text;
  using System.Runtime.InteropServices;
  using CyroLia.GUI;

  [System.Security.SuppressUnmanagedCodeSecurity]
  public partial class Kantaris : System.Windows.Forms.Form {
    #region Variables
    /// <summary>
    /// Win32 message, system-command and SystemParametersInfo values; the constructor uses
    /// SPI_GETSCREENSAVEACTIVE and SPI_SETSCREENSAVEACTIVE.
    /// </summary>
    const int HWND_BROADCAST = 0xffff;
    const int WM_SYSCOMMAND = 0x0112;
    const int SC_SCREENSAVE = 0xF140;
    const int SPI_GETSCREENSAVETIMEOUT = 14;
    const int SPI_SETSCREENSAVETIMEOUT = 15;
    const int SPIF_UPDATEINIFILE = 0x01;
    const int SPIF_SENDWININICHANGE = 0x02;
    const int SPI_SETSCREENSAVEACTIVE = 17;
    const int SPI_GETSCREENSAVEACTIVE = 16;
    private bool saveLocally = true;
    private string currBuffer = "";
    private string waitingFile = "";
    private string showSubtitles = "";
    /// <summary>
    /// Window and class style bits combined in the CreateParams override.
    /// </summary>
    const int CS_DROPSHADOW = 0x00020000;
    const int WS_CLIPCHILDREN = 0x02000000;
    const int WS_MINIMIZEBOX = 0x00020000;
    const int WS_MAXIMIZEBOX = 0x00010000;
    const int WS_SYSMENU = 0x00080000;
    const int CS_DBLCLKS = 0x8;
    /// <summary>
    /// 0x8100 lies in the WM_APP range (0x8000 to 0xBFFF), so it is an application-defined message
    /// that only the splash window is meant to interpret.
    /// </summary>
    const int WM_SPLASH = 0x8100;
    /// <summary>
    /// Captured once when the field initializers run, before the constructor body.
    /// </summary>
    private string startup = Application.StartupPath;
    private string appFolder;
    private int bufferBytes;
    private bool bufferLoaded;
    private string hideSubtitles;
    private string[] lines;
    private formEdge leftEdge;
    private formEdge rightEdge;
    private TabsControl tabsControl;
    private ControlPanel controlPanel;
    private ContextMenuStrip contextMenuStrip;
    private ContextMenuStrip videoContextMenuStrip;
    private ContextMenuStrip audioContextMenuStrip;
    private ContextMenuStrip playContextMenuStrip;
    private ContextMenuStrip controlsContextMenuStrip;
    private ContextMenuStrip menuvContextMenuStrip;
    private ContextMenuStrip menuAContextMenuStrip;
    private ContextMenuStrip subtitlesContextMenuStrip;
    private ContextMenuStrip helpContextMenuStrip;
    /// <summary>
    /// Unlike the other menu strips, these two are created at declaration rather than assigned
    /// later.
    /// </summary>
    private ContextMenuStrip chaptersContextMenuStrip = new ContextMenuStrip();
    private ContextMenuStrip visualizationContextMenuStrip = new ContextMenuStrip();
    private PrivateFontCollection pfc = new PrivateFontCollection();
    private ToolStripMenuItem playbackToolStripMenuItem;
    private ToolStripMenuItem loadFileToolStripMenuItem;
    private ToolStripMenuItem dVDToolStripMenuItem;
    private ToolStripMenuItem audioCDToolStripMenuItem;
    private ToolStripMenuItem fullscreenToolStripMenuItem;
    private ToolStripMenuItem internetStreamToolStripMenuItem;
    private ToolStripMenuItem folderToolStripMenuItem;
    private ToolStripMenuItem SettingsStripMenuItem;
    private ToolStripMenuItem audioplaybackToolStripMenuItem;
    private ToolStripMenuItem audioloadFileToolStripMenuItem;
    private ToolStripMenuItem audiodVDToolStripMenuItem;
    private ToolStripMenuItem audioaudioCDToolStripMenuItem;
    private ToolStripMenuItem audiofullscreenToolStripMenuItem;
    private ToolStripMenuItem audiointernetStreamToolStripMenuItem;
    private ToolStripMenuItem audiofolderToolStripMenuItem;
    private ToolStripMenuItem audioSettingsStripMenuItem;
    private ToolStripMenuItem videoplaybackToolStripMenuItem;
    private ToolStripMenuItem videoloadFileToolStripMenuItem;
    private ToolStripMenuItem videodVDToolStripMenuItem;
    private ToolStripMenuItem videoaudioCDToolStripMenuItem;
    private ToolStripMenuItem videofullscreenToolStripMenuItem;
    private ToolStripMenuItem videointernetStreamToolStripMenuItem;
    private ToolStripMenuItem videofolderToolStripMenuItem;
    private ToolStripMenuItem videoSettingsStripMenuItem;
    private ToolStripMenuItem menuplaybackToolStripMenuItem;
    private ToolStripMenuItem menuloadFileToolStripMenuItem;
    private ToolStripMenuItem menudVDToolStripMenuItem;
    private ToolStripMenuItem menuaudioCDToolStripMenuItem;
    private ToolStripMenuItem menufullscreenToolStripMenuItem;
    private ToolStripMenuItem menuinternetStreamToolStripMenuItem;
    private ToolStripMenuItem menufolderToolStripMenuItem;
    private ToolStripMenuItem menuSettingsStripMenuItem;
    private ToolStripMenuItem videoToolStripMenuItem;
    private ToolStripMenuItem subtitlesToolStripMenuItem;
    private ToolStripMenuItem subFromFileToolStripMenuItem;
    private ToolStripMenuItem toggleSubsToolStripMenuItem;
    private ToolStripMenuItem embeddedSubtitlesToolStripMenuItem;
    private ToolStripMenuItem videoPropertiesToolStripMenuItem;
    private ToolStripMenuItem sizeToolStripMenuItem;
    private ToolStripMenuItem scaleToFitToolStripMenuItem;
    private ToolStripMenuItem origSizeToolStripMenuItem;
    private ToolStripMenuItem halfSizeToolStripMenuItem;
    private ToolStripMenuItem doubleSizeToolStripMenuItem;
    private ToolStripMenuItem aspectRatioToolStripMenuItem;
    private ToolStripMenuItem cropModesToolStripMenuItem;
    private ToolStripMenuItem chaptersToolStripMenuItem;
    private ToolStripMenuItem syncSubtitlesToolStripMenuItem;
    private ToolStripMenuItem audioPropertiesToolStripMenuItem;
    private ToolStripMenuItem languageToolStripMenuItem;
    private ToolStripMenuItem syncAudioToolStripMenuItem;
    private ToolStripMenuItem onlineSubtitlesToolStripMenuItem;
    private ToolStripMenuItem videoAdjustToolStripMenuItem;
    private ToolStripMenuItem menuvideoToolStripMenuItem;
    private ToolStripMenuItem menusubtitlesToolStripMenuItem;
    private ToolStripMenuItem menusubFromFileToolStripMenuItem;
    private ToolStripMenuItem menutoggleSubsToolStripMenuItem;
    private ToolStripMenuItem menuembeddedSubtitlesToolStripMenuItem;
    private ToolStripMenuItem menuvideoPropertiesToolStripMenuItem;
    private ToolStripMenuItem menusizeToolStripMenuItem;
    private ToolStripMenuItem menuscaleToFitToolStripMenuItem;
    private ToolStripMenuItem menuorigSizeToolStripMenuItem;
    private ToolStripMenuItem menuhalfSizeToolStripMenuItem;
    private ToolStripMenuItem menudoubleSizeToolStripMenuItem;
    private ToolStripMenuItem menuaspectRatioToolStripMenuItem;
    private ToolStripMenuItem menucropModesToolStripMenuItem;
    private ToolStripMenuItem menuchaptersToolStripMenuItem;
    private ToolStripMenuItem menusyncSubtitlesToolStripMenuItem;
    private ToolStripMenuItem menuaudioPropertiesToolStripMenuItem;
    private ToolStripMenuItem menulanguageToolStripMenuItem;
    private ToolStripMenuItem menusyncAudioToolStripMenuItem;
    private ToolStripMenuItem menuonlineSubtitlesToolStripMenuItem;
    private ToolStripMenuItem menuvideoAdjustToolStripMenuItem;
    private ToolStripMenuItem playPauseToolStripMenuItem;
    private ToolStripMenuItem stopToolStripMenuItem;
    private ToolStripMenuItem nextToolStripMenuItem;
    private ToolStripMenuItem previousToolStripMenuItem;
    private ToolStripMenuItem jumpAheadToolStripMenuItem;
    private ToolStripMenuItem jumpBackToolStripMenuItem;
    private ToolStripMenuItem volumeUpToolStripMenuItem;
    private ToolStripMenuItem volumeDownToolStripMenuItem;
    private ToolStripMenuItem volumeMuteToolStripMenuItem;
    private ToolStripMenuItem visitToolStripMenuItem;
    private ToolStripMenuItem updatesToolStripMenuItem;
    private ToolStripMenuItem aboutToolStripMenuItem;
    /// <summary>
    /// Created with their captions at declaration; the equalizer item gets its Click handler in the
    /// constructor because the designer code never touches it.
    /// </summary>
    private ToolStripMenuItem visualizationToolStripMenuItem = new ToolStripMenuItem("Visualizations");
    private ToolStripMenuItem equalizerToolStripMenuItem = new ToolStripMenuItem("Equalizer");
    private Cursor myCursor;
    private bool bufferStop;
    private int aspIndex;
    private int cropIndex;
    private int subIndex;
    private int audioIndex;
    private int bufferCounter;
    private bool loadComplete;
    private int oldChapterCount;
    private string dirPath = "";
    private string playString;
    private string cancelString;
    private string buffString;
    private string disableString = "Disable";
    private string streamString = "";
    private string containsVideo;
    private bool listenToKeys = true;
    private string optionsLang = "";
    private bool subConfig = true;
    private bool cache = true;
    /// <summary>
    /// Container that the designer timers are registered with, so Dispose can release them
    /// together.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private Cursor hiddenCursor;
    private bool fullScreen;
    private Point oldLocation;
    private int oldWidth;
    private int oldHeight;
    private int mouseIdleTicks;
    private Point oldmousePosition;
    private bool showMouse = true;
    private bool keyDownSet;
    private string visConfig = "";
    private string[] keymap;
    /// <summary>
    /// Filled by reference from SPI_GETSCREENSAVEACTIVE in the constructor and left unchanged
    /// afterwards, so it keeps the screensaver state from before start-up.
    /// </summary>
    private bool screenSaverWasActive;
    private Point grabOffset;
    // Import the FindWindow API to find our Window
    [DllImport("user32.dll")]
    public static extern IntPtr FindWindow(string strClassName, string strWindowName);

    // Import the SendMessage API to send messages to Window
    [DllImport("user32.dll")]
    public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);
    /// <summary>
    /// Overload for reading a setting: the result comes back through the ref bool passed as
    /// pvParam.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("user32", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    static extern bool SystemParametersInfo(int uAction, int uParam, ref bool lpvParam, int fuWinIni);

    /// <summary>
    /// Overload for writing a setting: SPI_SETSCREENSAVEACTIVE takes the new on/off value in
    /// uiParam, passed here as a bool.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("user32", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    static extern bool SystemParametersInfo(int uAction, bool uParam, int lpvParam, int fuWinIni);

    /// <summary>
    /// Win32 keeps a display counter that this call increments or decrements and returns; the
    /// cursor shows only while the counter is zero or more.
    /// </summary>
    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    internal static extern int ShowCursor([MarshalAs(UnmanagedType.Bool)] bool bShow);
    /// <summary>
    /// Created by InitializeComponent with components as their container and not enabled there.
    /// </summary>
    private Timer timerRight;
    private Timer timerLeft;
    private Timer timerDown;
    private Timer timerUp;
    private Timer timerMove;
    private playlistcontrol playlistcontrol1;
    private CustomSplitContainer splitContainer;
    private Timer timerUpdate;
    private OutputWindow outputWindow;
    private Timer mouseCheck;
    private PluginPanel pluginsDownLoad;
    private BackgroundWorker dirSearch;
    private Timer timerMusicInfo;
    private Timer timerVideoInfo;
    private Timer timerLoad;
    private BackgroundWorker bufferWorker;
    private DateTime startTime;
    /// <summary>
    /// Static, so every instance shares these two fields; the constructor overwrites windowHandle.
    /// </summary>
    public static FileForm fileForm;
    public static Int32 windowHandle;
    /// <summary>
    /// Parallel lists: pluginFileNames[i] names the plugin at pluginControls[i], and the option
    /// handlers index both with the same i, so they must stay the same length and in the same
    /// order.
    /// </summary>
    private List<PluginControl.PluginMain> pluginControls = new List<PluginControl.PluginMain>();
    private List<string> pluginFileNames = new List<string>();
    /// <summary>
    /// Created at declaration so the constructor can subscribe to its events before anything else
    /// runs.
    /// </summary>
    private Options opt = new Options();
    private StartupEventArgs args;
    #endregion

    /// <summary>
    /// Replaces the base style outright, so the window has no caption, sizing frame or maximize
    /// box, only clip-children, minimize box and system menu. The class style allows double clicks,
    /// and a drop shadow is added where the OS supports it: 0x8 + 0x20000 gives 0x20008, the same
    /// as a bitwise OR because the bits do not overlap.
    /// </summary>
    protected override CreateParams CreateParams {
      get {
        CreateParams cp = base.CreateParams;
        cp.Style = WS_CLIPCHILDREN | WS_MINIMIZEBOX | WS_SYSMENU;
        cp.ClassStyle = CS_DBLCLKS;
        if (OSFeature.IsPresent(SystemParameter.DropShadow))
          cp.ClassStyle += CS_DROPSHADOW;
        return cp;
      }
    }

    #region Constructor/Destructor
    /// <summary>
    /// Order matters throughout: the handle is created before InitializeComponent, child controls
    /// exist before they are wired, and saved settings are upgraded before they are read.
    /// </summary>
    public Kantaris(StartupEventArgs args) {
      this.args = args;
      opt.FormClosed += new FormClosedEventHandler(opt_FormClosed);
      opt.SaveEvent += new Options.SaveEventDelegate(opt_SaveEvent);
      opt.EventToMain += new Options.EventToMainDelegate(opt_EventToMain);
      // Subscribed before any other step, so assemblies loaded later in this constructor can be
      // resolved from the extra folders.
      AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve); 
      // Mono keeps the size a window had when its handle came with a border, so the border goes
      // first; maximize and fullscreen could not grow the window otherwise.
      this.FormBorderStyle = FormBorderStyle.None;
      // Reading Handle creates the native window now, using CreateParams, which is why the border
      // style must be set just before.
      windowHandle = base.Handle.ToInt32();
      // Manual placement makes the Location restored from settings take effect instead of a
      // system-chosen position.
      this.StartPosition = FormStartPosition.Manual;

      // The splash window is found by class name with any title, and the same handle is messaged
      // again near the end, so the two WM_SPLASH messages bracket the loading work.
      IntPtr splashWindow = FindWindow("KantarisSplash", null);
      SendMessage(splashWindow, WM_SPLASH, IntPtr.Zero, IntPtr.Zero);

      // Reads whether the screensaver is enabled into screenSaverWasActive. It is switched off
      // only when it was on, and screenSaverWasActive keeps the prior state.
      SystemParametersInfo(SPI_GETSCREENSAVEACTIVE, 0, ref screenSaverWasActive, 0);
      if (screenSaverWasActive)
        SystemParametersInfo(SPI_SETSCREENSAVEACTIVE, false, 0, 0);

      // Creates the split container, tab bar, control panel, edges and timers that every following
      // step uses.
      InitializeComponent();

      // The output window and the plugin panel both fill Panel1; the output window's events are
      // routed to this form's handlers.
      outputWindow = new OutputWindow();
      splitContainer.Panel1.Controls.Add(outputWindow);
      outputWindow.Dock = DockStyle.Fill;
      outputWindow.RAREvent += new OutputWindow.RAREventDelegate(outputWindow_RAREvent);
      outputWindow.PlayEvent += new OutputWindow.PlayEventDelegate(outputWindow_PlayEvent);
      outputWindow.backPanel.DoubleClick += new EventHandler(outputWindow_DoubleClick);
      outputWindow.MusicInfoEvent += new OutputWindow.MusicInfoEventDelegate(outputWindow_MusicInfoEvent);
      equalizerToolStripMenuItem.Click += new EventHandler(equalizerToolStripMenuItem_Click);
      outputWindow.SubsEvent += new OutputWindow.SubsEventDelegate(outputWindow_SubsEvent);

      // Its update event reruns addPlugins and repaints the tab bar.
      pluginsDownLoad = new PluginPanel();
      splitContainer.Panel1.Controls.Add(pluginsDownLoad);
      pluginsDownLoad.Dock = DockStyle.Fill;
      pluginsDownLoad.PluginsUpdateEvent += new PluginPanel.PluginsUpdateEventDelegate(pluginsDownLoad_PluginsUpdateEvent);

      // Must come before the RenderMode line, because videoContextMenuStrip is assigned neither at
      // declaration nor in InitializeComponent.
      setupContextMenu();
      videoContextMenuStrip.RenderMode = ToolStripRenderMode.System;

      loadSkin();

      rightEdge.isRightEdge();

      // The playlist side of the split starts hidden.
      splitContainer.Panel2Collapsed = true;

      this.Icon = CyroLia.Properties.Resources.orig;

      // Upgrade copies settings over from the previous version, before any of them is read.
      // Clearing the flag makes this happen only once.
      if (Properties.Settings.Default.UpgradeSettings) {
        Properties.Settings.Default.Upgrade();
        Properties.Settings.Default.UpgradeSettings = false;
      }

      // Saved bounds are applied directly; Manual start position keeps them from being overridden.
      Rectangle r = Properties.Settings.Default.WRect;
      this.Location = r.Location;
      this.Size = r.Size;

      // Only a saved Maximized state is restored, and the tab bar's maximize button is marked
      // active to match; any other saved state leaves the window at its default state.
      if (Properties.Settings.Default.WState == FormWindowState.Maximized) {
        WindowState = Properties.Settings.Default.WState;
        tabsControl.maxState = TabsControl.ButtonState.ACTIVE;
      }

      // Leaves 250 pixels to the right of the splitter for the playlist, for example a width of
      // 720 puts the splitter at 470, and the playlist panel cannot shrink below 200.
      splitContainer.Panel2MinSize = 200;
      if (this.Width > 250)
        splitContainer.SplitterDistance = this.Width - 250;

      // These run after the window bounds are restored and before loadComplete is set.
      loadConfig();
      loadKeyMap();
      addPlugins();
      loadVisualization();

      this.MouseWheel += new MouseEventHandler(Kantaris_MouseWheel);
      SendMessage(splashWindow, WM_SPLASH, IntPtr.Zero, IntPtr.Zero);
      // Set only after all loading and the second splash message.
      loadComplete = true;

      // Subscribed last, after loading completes, then the tab bar is repainted.
      tabsControl.TabEvent+=new TabsControl.TabEventDelegate(tabsControl_TabEvent);
      tabsControl.Invalidate();
    }
    /// <summary>
    /// Forwards an Options event to each plugin whose file name equals sender; duplicates each
    /// receive it, and no match means nothing happens.
    /// </summary>
    private void opt_EventToMain(string sender, string eventType, object value) {
      for (int i = 0; i < pluginControls.Count; i++)
        if (pluginFileNames[i].Equals(sender))
          pluginControls[i].listenForEvent(eventType, value);
    }

    /// <summary>
    /// Same lookup as opt_EventToMain, but hands the saved settings value to the matching plugins.
    /// </summary>
    private void opt_SaveEvent(string sender, object value) {
      for (int i = 0; i < pluginControls.Count; i++)
        if (pluginFileNames[i].Equals(sender))
          pluginControls[i].settingsSaved(value);
    }

    /// <summary>
    /// Reloads plugins after the download panel reports a change and repaints the tab bar.
    /// </summary>
    private void pluginsDownLoad_PluginsUpdateEvent(object sender) {
      addPlugins();
      tabsControl.Invalidate();
    }

    /// <summary>
    /// Disposing components releases the timers registered with it; child controls are disposed by
    /// base.Dispose.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing) {
        if (components != null) {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }
    #endregion

    #region Windows Form Designer
    /// <summary>
    /// Designer layout. Timers get intervals of 50 ms (edges, move, load), 500 ms (update) and 10 s
    /// (info); mouseCheck keeps the default. Controls are added fill-first: WinForms docks from the
    /// end of the collection, so the edges, tab bar and control panel claim their sides before
    /// splitContainer fills what remains. The tab bar's settings event reuses the control panel's
    /// settings handler.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      this.timerRight = new System.Windows.Forms.Timer(this.components);
      this.timerLeft = new System.Windows.Forms.Timer(this.components);
      this.timerDown = new System.Windows.Forms.Timer(this.components);
      this.timerUp = new System.Windows.Forms.Timer(this.components);
      this.timerMove = new System.Windows.Forms.Timer(this.components);
      this.timerUpdate = new System.Windows.Forms.Timer(this.components);
      this.mouseCheck = new System.Windows.Forms.Timer(this.components);
      this.dirSearch = new System.ComponentModel.BackgroundWorker();
      this.timerMusicInfo = new System.Windows.Forms.Timer(this.components);
      this.timerVideoInfo = new System.Windows.Forms.Timer(this.components);
      this.timerLoad = new System.Windows.Forms.Timer(this.components);
      this.bufferWorker = new System.ComponentModel.BackgroundWorker();
      this.splitContainer = new CyroLia.CustomSplitContainer();
      this.playlistcontrol1 = new CyroLia.playlistcontrol();
      this.controlPanel = new CyroLia.ControlPanel();
      this.tabsControl = new CyroLia.TabsControl();
      this.rightEdge = new CyroLia.formEdge();
      this.leftEdge = new CyroLia.formEdge();
      this.splitContainer.Panel2.SuspendLayout();
      this.splitContainer.SuspendLayout();
      this.SuspendLayout();
      // 
      // timerRight
      // 
      this.timerRight.Interval = 50;
      this.timerRight.Tick += new System.EventHandler(this.timerRight_Tick);
      // 
      // timerLeft
      // 
      this.timerLeft.Interval = 50;
      this.timerLeft.Tick += new System.EventHandler(this.timerLeft_Tick);
      // 
      // timerDown
      // 
      this.timerDown.Interval = 50;
      this.timerDown.Tick += new System.EventHandler(this.timerDown_Tick);
      // 
      // timerUp
      // 
      this.timerUp.Interval = 50;
      this.timerUp.Tick += new System.EventHandler(this.timerUp_Tick);
      // 
      // timerMove
      // 
      this.timerMove.Interval = 50;
      this.timerMove.Tick += new System.EventHandler(this.timerMove_Tick);
      // 
      // timerUpdate
      // 
      this.timerUpdate.Interval = 500;
      this.timerUpdate.Tick += new System.EventHandler(this.timerUpdate_Tick);
      // 
      // mouseCheck
      // 
      this.mouseCheck.Tick += new System.EventHandler(this.mouseCheck_Tick);
      // 
      // dirSearch
      // 
      this.dirSearch.DoWork += new System.ComponentModel.DoWorkEventHandler(this.dirSearch_DoWork);
      this.dirSearch.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.dirSearch_ProgressChanged);
      this.dirSearch.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.dirSearch_RunWorkerCompleted);
      // 
      // timerMusicInfo
      // 
      this.timerMusicInfo.Interval = 10000;
      this.timerMusicInfo.Tick += new System.EventHandler(this.timerMusicInfo_Tick);
      // 
      // timerVideoInfo
      // 
      this.timerVideoInfo.Interval = 10000;
      this.timerVideoInfo.Tick += new System.EventHandler(this.timerVideoInfo_Tick);
      // 
      // timerLoad
      // 
      this.timerLoad.Interval = 50;
      this.timerLoad.Tick += new System.EventHandler(this.timerLoad_Tick);
      // 
      // bufferWorker
      // 
      this.bufferWorker.WorkerReportsProgress = true;
      this.bufferWorker.WorkerSupportsCancellation = true;
      this.bufferWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bufferWorker_DoWork);
      this.bufferWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bufferWorker_ProgressChanged);
      this.bufferWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bufferWorker_RunWorkerCompleted);
      // 
      // splitContainer
      // 
      this.splitContainer.Dock = DockStyle.Fill;
      this.splitContainer.Location = new System.Drawing.Point(8, 41);
      this.splitContainer.Name = "splitContainer";
      // 
      // splitContainer.Panel1
      // 
      this.splitContainer.Panel1MinSize = 0;
      // 
      // splitContainer.Panel2
      // 
      this.splitContainer.Panel2.Controls.Add(this.playlistcontrol1);
      this.splitContainer.Panel2MinSize = 0;
      this.splitContainer.Size = new System.Drawing.Size(699, 419);
      this.splitContainer.SplitterDistance = 450;
      this.splitContainer.TabIndex = 4;
      // 
      // playlistcontrol1
      // 
      this.playlistcontrol1.BackColor = System.Drawing.Color.Black;
      this.playlistcontrol1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.playlistcontrol1.Cursor = System.Windows.Forms.Cursors.Default;
      this.playlistcontrol1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.playlistcontrol1.Location = new System.Drawing.Point(0, 0);
      this.playlistcontrol1.Name = "playlistcontrol1";
      this.playlistcontrol1.Size = new System.Drawing.Size(245, 419);
      this.playlistcontrol1.TabIndex = 0;
      this.playlistcontrol1.PlayEvent += new CyroLia.playlistcontrol.PlayEventDelegate(this.playlistcontrol1_PlayEvent);
      // 
      // controlPanel
      // 
      this.controlPanel.BackColor = System.Drawing.Color.Black;
      this.controlPanel.Dock = DockStyle.Bottom;
      this.controlPanel.Location = new System.Drawing.Point(8, 460);
      this.controlPanel.Name = "controlPanel";
      this.controlPanel.Size = new System.Drawing.Size(699, 76);
      this.controlPanel.TabIndex = 3;
      this.controlPanel.OpenEvent += new CyroLia.ControlPanel.OpenEventDelegate(this.controlPanel_OpenEvent);
      this.controlPanel.SeekChange += new CyroLia.ControlPanel.SeekChangeDelegate(this.controlPanel_SeekChange);
      this.controlPanel.VolumeChange += new CyroLia.ControlPanel.VolumeChangeDelegate(this.controlPanel_VolumeChange);
      this.controlPanel.ShowPlaylist += new CyroLia.ControlPanel.ShowPlaylistDelegate(this.controlPanel_ShowPlaylist);
      this.controlPanel.HidePlaylist += new CyroLia.ControlPanel.HidePlaylistDelegate(this.controlPanel_HidePlaylist);
      this.controlPanel.PlayEvent += new CyroLia.ControlPanel.PlayEventDelegate(this.controlPanel_PlayEvent);
      this.controlPanel.PauseEvent += new CyroLia.ControlPanel.PauseEventDelegate(this.controlPanel_PauseEvent);
      this.controlPanel.StopEvent += new CyroLia.ControlPanel.StopEventDelegate(this.controlPanel_StopEvent);
      this.controlPanel.SkipForward += new CyroLia.ControlPanel.SkipForwardDelegate(this.controlPanel_SkipForward);
      this.controlPanel.SkipBackward += new CyroLia.ControlPanel.SkipBackwardDelegate(this.controlPanel_SkipBackward);
      this.controlPanel.ShowInfoEvent += new CyroLia.ControlPanel.ShowInfoEventDelegate(this.controlPanel_ShowInfoEvent);
      this.controlPanel.HideInfoEvent += new CyroLia.ControlPanel.HideInfoEventDelegate(this.controlPanel_HideInfoEvent);
      this.controlPanel.ShowSettingsEvent += new CyroLia.ControlPanel.ShowSettingsEventDelegate(this.controlPanel_ShowSettingsEvent);
      this.controlPanel.fastForward += new ControlPanel.fastForwardDelegate(controlPanel_fastForward);
      this.controlPanel.rewind += new ControlPanel.rewindDelegate(controlPanel_rewind);
      controlPanel.VisibleChanged += new EventHandler(controlPanel_VisibleChanged);
      controlPanel.MouseDown += new MouseEventHandler(controlPanel_MouseDown);
      controlPanel.MouseUp += new MouseEventHandler(controlPanel_MouseUp);
      // 
      // tabsControl
      // 
      this.tabsControl.BackColor = System.Drawing.Color.Black;
      this.tabsControl.Dock = DockStyle.Top;
      this.tabsControl.Location = new System.Drawing.Point(8, 0);
      this.tabsControl.Name = "tabsControl";
      this.tabsControl.Size = new System.Drawing.Size(699, 41);
      this.tabsControl.TabIndex = 2;
      this.tabsControl.MenuPlayEvent += new CyroLia.TabsControl.MenuPlayEventDelegate(this.tabsControl_MenuPlayEvent);
      this.tabsControl.MenuSettingsEvent += new CyroLia.TabsControl.MenuSettingsEventDelegate(this.controlPanel_ShowSettingsEvent);
      this.tabsControl.MenuControlsEvent += new CyroLia.TabsControl.MenuControlsEventDelegate(this.tabsControl_MenuControlsEvent);
      this.tabsControl.MenuAudioEvent += new CyroLia.TabsControl.MenuAudioEventDelegate(this.tabsControl_MenuAudioEvent);
      this.tabsControl.MenuVideoEvent += new CyroLia.TabsControl.MenuVideoEventDelegate(this.tabsControl_MenuVideoEvent);
      this.tabsControl.MenuSubtitlesEvent += new CyroLia.TabsControl.MenuSubtitlesEventDelegate(this.tabsControl_MenuSubtitlesEvent);
      this.tabsControl.MenuEqualizerEvent += new CyroLia.TabsControl.MenuEqualizerEventDelegate(this.tabsControl_MenuEqualizerEvent);
      this.tabsControl.MenuVisualizationEvent += new CyroLia.TabsControl.MenuVisualizationEventDelegate(this.tabsControl_MenuVisualizationEvent);
      this.tabsControl.MenuHelpEvent += new CyroLia.TabsControl.MenuHelpEventDelegate(this.tabsControl_MenuHelpEvent);
      this.tabsControl.MenuChaptersEvent += new CyroLia.TabsControl.MenuChaptersEventDelegate(this.tabsControl_MenuChaptersEvent);
      this.tabsControl.TopEvent += new CyroLia.TabsControl.TopEventDelegate(this.tabsControl_TopEvent);
      this.tabsControl.MinimizedEvent += new CyroLia.TabsControl.MinimizedEventDelegate(this.tabsControl_MinimizedEvent);
      this.tabsControl.MaximizedEvent += new CyroLia.TabsControl.MaximizedEventDelegate(this.tabsControl_MaximizedEvent);
      this.tabsControl.FullscreenEvent += new CyroLia.TabsControl.FullscreenEventDelegate(this.tabsControl_FullscreenEvent);
      this.tabsControl.CloseEvent += new CyroLia.TabsControl.CloseEventDelegate(this.tabsControl_CloseEvent);
      tabsControl.MouseUp += new MouseEventHandler(tabsControl_MouseUp);
      // 
      // rightEdge
      // 
      this.rightEdge.BackColor = System.Drawing.Color.Black;
      this.rightEdge.Dock = DockStyle.Right;
      this.rightEdge.Location = new System.Drawing.Point(707, 0);
      this.rightEdge.Name = "rightEdge";
      this.rightEdge.Size = new System.Drawing.Size(13, 536);
      this.rightEdge.TabIndex = 1;
      rightEdge.MouseDown += new MouseEventHandler(rightEdge_MouseDown);
      rightEdge.MouseUp += new MouseEventHandler(rightEdge_MouseUp);
      // 
      // leftEdge
      // 
      this.leftEdge.BackColor = System.Drawing.SystemColors.ControlText;
      this.leftEdge.Dock = DockStyle.Left;
      this.leftEdge.Location = new System.Drawing.Point(0, 0);
      this.leftEdge.Name = "leftEdge";
      this.leftEdge.Size = new System.Drawing.Size(8, 536);
      this.leftEdge.TabIndex = 0;
      leftEdge.MouseDown += new MouseEventHandler(leftEdge_MouseDown);
      leftEdge.MouseUp += new MouseEventHandler(leftEdge_MouseUp);
      // 
      // Kantaris
      // 
      this.AllowDrop = true;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
      this.BackColor = System.Drawing.Color.Black;
      this.ClientSize = new System.Drawing.Size(720, 536);
      this.Controls.Add(this.splitContainer);
      this.Controls.Add(this.controlPanel);
      this.Controls.Add(this.tabsControl);
      this.Controls.Add(this.rightEdge);
      this.Controls.Add(this.leftEdge);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.KeyPreview = true;
      this.MinimumSize = new System.Drawing.Size(570, 300);
      this.Name = "Kantaris";
      this.Text = "Kantaris 0.7.9";
      this.Activated += new System.EventHandler(this.Kantaris_Activated);
      this.Deactivate += new System.EventHandler(this.Kantaris_Deactivate);
      this.Shown += new System.EventHandler(this.Kantaris_Shown);
      this.LocationChanged += new System.EventHandler(this.Kantaris_LocationChanged);
      this.DragDrop += new System.Windows.Forms.DragEventHandler(this.Kantaris_DragDrop);
      this.DragEnter += new System.Windows.Forms.DragEventHandler(this.Kantaris_DragEnter);
      this.splitContainer.Panel2.ResumeLayout(false);
      this.splitContainer.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion

    private Assembly CurrentDomain_AssemblyResolve(Object sender, ResolveEventArgs args) {
      string dllName = new AssemblyName(args.Name).Name + ".dll";
      string appSearch = Application.StartupPath + "\\dlls\\" + dllName;
      string userSearch = Application.UserAppDataPath + "\\plugins\\" + dllName;

      if (File.Exists(appSearch))
        return Assembly.LoadFrom(appSearch);
      else if (File.Exists(userSearch))
        return Assembly.LoadFrom(userSearch);
      // Null tells the runtime this handler could not resolve the assembly, so the original load
      // fails.
      return null;
    }
  }
}
