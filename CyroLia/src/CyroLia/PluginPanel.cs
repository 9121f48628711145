/*
 * A WinForms control that downloads a plugin catalog as XML on a background worker, merges it with
 * a local installed.xml list, and owner-draws a scrollable list in which one item is expanded with
 * its preview image, details, action buttons and progress bar. PluginPanel_Init loads the
 * installed list, starts the wait-text timer and the search worker. When the catalog arrives,
 * compareExistPlug sets each item's state and two more workers fetch icons and preview images,
 * each asking for a repaint. The mouse handlers share allStartPointY, currentSelectIndex and the
 * scrollbar fields, and getSelectIndex maps a Y coordinate to an item. Install and update download
 * a zip asynchronously, unpack it into filePathStr, rewrite installed.xml and raise
 * PluginsUpdateEvent; uninstall deletes the recorded file and does the same bookkeeping.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Text;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;

namespace CyroLia
{
  /// <summary>
  /// Summary description for Plugin panel.
  /// </summary>
  public class PluginPanel : System.Windows.Forms.UserControl
  {
    #region object Initi
    /// <summary>
    /// Container that owns searchTimer, so disposing it in Dispose also releases the timer.
    /// </summary>
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Fires every 1000 ms while the catalog loads, to animate waitText.
    /// </summary>
    private System.Windows.Forms.Timer searchTimer;
    /// <summary>
    /// Fetches and parses the catalog; its completion handler is what switches painting from the
    /// wait text to the list.
    /// </summary>
    private System.ComponentModel.BackgroundWorker backgroundWorkerSearch;
    /// <summary>
    /// Started by the search worker after parsing; replaces each item's placeholder icon.
    /// </summary>
    private System.ComponentModel.BackgroundWorker BGWorkerDownLoadIcon;
    /// <summary>
    /// Started alongside the icon worker; replaces each item's placeholder preview image.
    /// </summary>
    private System.ComponentModel.BackgroundWorker BGWorkerDownLoadBigImage;
    /// <summary>
    /// Set to true only in the search worker's completion handler. Until then OnPaint shows the
    /// wait text, and PluginPanel_Init is willing to run the search again.
    /// </summary>
    private bool proStartFinish = false;
    /// <summary>
    /// Pressed state of the left button slot (update, at Width-215) of the expanded item: set in
    /// MouseDown, cleared in MouseUp, read by onPaintItem to pick the "Move" image.
    /// </summary>
    private bool mouseFirstMoveButton = false;
    /// <summary>
    /// Pressed state of the right button slot (install or uninstall, at Width-130) of the expanded
    /// item, handled the same way as mouseFirstMoveButton.
    /// </summary>
    private bool mouseSecondMoveButton = false;
    /// <summary>
    /// Index of the expanded item in pluginInfoList; starting at 0 means the first item is expanded
    /// once the list appears.
    /// </summary>
    private int currentSelectIndex = 0;
    /// <summary>
    /// Set when the hosting form closes; the download callbacks then return without touching the
    /// list.
    /// </summary>
    private bool closed = false;
    /// <summary>
    /// True while the left button is held on the scrollbar handle, which makes MouseMove drag the
    /// handle instead of updating the cursor.
    /// </summary>
    private bool ScrollbarHandleMouseDown = false;

    /// <summary>
    /// Base text plus the dots that searchTimer_Tick appends.
    /// </summary>
    private string waitText = Options.txt_Pleasewait;
    /// <summary>
    /// These images start as 1x1 placeholders and are assigned from outside the class; DrawImage
    /// stretches each one to the rectangle it is given.
    /// </summary>
    internal Image BGTopLeft = new System.Drawing.Bitmap(1, 1);
    internal Image BGTopMiddle = new System.Drawing.Bitmap(1, 1);
    internal Image BGTopRight = new System.Drawing.Bitmap(1, 1);
    internal Image BGMiddleLeft = new System.Drawing.Bitmap(1, 1);
    internal Image BGMiddleMiddle = new System.Drawing.Bitmap(1, 1);
    internal Image BGMiddleRight = new System.Drawing.Bitmap(1, 1);
    internal Image BGBottomLeft = new System.Drawing.Bitmap(1, 1);
    internal Image BGBottomMiddle = new System.Drawing.Bitmap(1, 1);
    internal Image BGBottomRight = new System.Drawing.Bitmap(1, 1);
    internal Image ScrollbarBackgroundPic = new System.Drawing.Bitmap(1, 1);
    internal Image ScrollbarBackgroundPicTop = new System.Drawing.Bitmap(1, 1);
    internal Image ScrollbarBackgroundPicBottom = new System.Drawing.Bitmap(1, 1);
    internal Image ScBackPic = new System.Drawing.Bitmap(1, 1);
    internal Image ScrollbarHandlePic = new System.Drawing.Bitmap(1, 1);
    internal Image ScrollbarHandleBottomPic = new System.Drawing.Bitmap(1, 1);
    internal Image ScrollbarHandleTopPic = new System.Drawing.Bitmap(1, 1);
    internal Image selectItemLeftAndRight = new System.Drawing.Bitmap(1, 1);
    internal Image selectBGMid = new System.Drawing.Bitmap(1, 1);
    internal Image defoultItem = new System.Drawing.Bitmap(1, 1);
    internal Image pictureBorder = new System.Drawing.Bitmap(1, 1);
    internal Image installMove = new System.Drawing.Bitmap(1, 1);
    internal Image install = new System.Drawing.Bitmap(1, 1);
    internal Image uninstallMove = new System.Drawing.Bitmap(1, 1);
    internal Image uninstall = new System.Drawing.Bitmap(1, 1);
    internal Image updateMove = new System.Drawing.Bitmap(1, 1);
    internal Image update = new System.Drawing.Bitmap(1, 1);

    /// <summary>
    /// Pieces of the download progress bar: a three-part background and a three-part fill.
    /// </summary>
    internal Image progressBarBGLeftPic = new System.Drawing.Bitmap(1, 1);
    internal Image progressBarBGMiddlePic = new System.Drawing.Bitmap(1, 1);
    internal Image progressBarBGRightPic = new System.Drawing.Bitmap(1, 1);
    internal Image progressBarLeftPic = new System.Drawing.Bitmap(1, 1);
    internal Image progressBarMiddlePic = new System.Drawing.Bitmap(1, 1);
    internal Image progressBarRightPic = new System.Drawing.Bitmap(1, 1);

    /// <summary>
    /// Catalog entries in display order; filled by the search worker and then read by the image
    /// workers, painting and mouse code.
    /// </summary>
    List<pluginInfo> pluginInfoList = new List<pluginInfo>();
    /// <summary>
    /// In-memory copy of installed.xml, one entry per installed plugin, rewritten to disk by
    /// writeInfoToinstallFile.
    /// </summary>
    List<installedPluginInfo> existPlugList = new List<installedPluginInfo>();
    /// <summary>
    /// Plugin directory, ending in a backslash because every path here is built by appending a name
    /// directly.
    /// </summary>
    public string filePathStr = Application.UserAppDataPath + "\\plugins\\";


    /// <summary>
    /// Y of the first item's top edge. The list starts right below the 52 px header at 52, and the
    /// value decreases as the list scrolls up, bounded below by Height-26-listHeight.
    /// </summary>
    private int allStartPointY = 52;
    /// <summary>
    /// -1 (together with ScrollbarHandleStartY) means the list fits and no scrollbar is drawn;
    /// setScrollbarHandle recomputes both.
    /// </summary>
    private int ScrollbarHandleHeight = -1;
    private int ScrollbarHandleStartY = -1;
    /// <summary>
    /// Position of the last button press. MouseUp decides its action from this point rather than
    /// from the release point, and resets it to (0,0) afterwards.
    /// </summary>
    private System.Drawing.Point MouseClickDownPoint = new System.Drawing.Point(0, 0);
    /// <summary>
    /// Pointer position from the previous drag step; MouseMove moves the handle by the Y
    /// difference.
    /// </summary>
    private System.Drawing.Point MouseMoveOldPoint = new System.Drawing.Point(0, 0);
    #endregion
    //

    //We Generate strong typed event process code....
    /// <summary>
    /// Define update plugins event
    /// </summary>
    /// <param name="sender"></param>
    public delegate void PluginsUpdateEventDelegate(object sender);

    /// <summary>
    /// Add plugin update events
    /// </summary>
    public event PluginsUpdateEventDelegate PluginsUpdateEvent;

    /// <summary>
    /// Only builds the designer parts; PluginPanel_Init must be called afterwards to load data and
    /// hook wheel scrolling.
    /// </summary>
    public PluginPanel()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary>
    /// Designer setup: creates the timer and the three workers and wires their events and the
    /// mouse/resize handlers. MinimumSize keeps the width at 550 or more, which keeps the
    /// update-state progress bar width (Width-550) from going negative.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.searchTimer = new System.Windows.Forms.Timer(this.components);
      this.backgroundWorkerSearch = new System.ComponentModel.BackgroundWorker();
      this.BGWorkerDownLoadIcon = new System.ComponentModel.BackgroundWorker();
      this.BGWorkerDownLoadBigImage = new System.ComponentModel.BackgroundWorker();
      this.SuspendLayout();
      // 
      // searchTimer
      // 
      this.searchTimer.Interval = 1000;
      this.searchTimer.Tick += new System.EventHandler(this.searchTimer_Tick);
      // 
      // backgroundWorkerSearch
      // 
      this.backgroundWorkerSearch.WorkerReportsProgress = true;
      this.backgroundWorkerSearch.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerSearch_DoWork);
      this.backgroundWorkerSearch.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerSearch_RunWorkerCompleted);
      // 
      // BGWorkerDownLoadIcon
      // 
      this.BGWorkerDownLoadIcon.WorkerReportsProgress = true;
      this.BGWorkerDownLoadIcon.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BGWorkerDownLoadIcon_DoWork);
      this.BGWorkerDownLoadIcon.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.BGWorkerDownLoadIcon_ProgressChanged);
      // 
      // BGWorkerDownLoadBigImage
      // 
      this.BGWorkerDownLoadBigImage.WorkerReportsProgress = true;
      this.BGWorkerDownLoadBigImage.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BGWorkerDownLoadBigImage_DoWork);
      this.BGWorkerDownLoadBigImage.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.BGWorkerDownLoadBigImage_ProgressChanged);
      // 
      // PluginPanel
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.DimGray;
      this.DoubleBuffered = true;
      this.MinimumSize = new System.Drawing.Size(550, 38);
      this.Name = "PluginPanel";
      this.Size = new System.Drawing.Size(572, 514);
      this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PluginPanel_MouseDown);
      this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PluginPanel_MouseMove);
      this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PluginPanel_MouseUp);
      this.Resize += new System.EventHandler(this.PluginPanel_Resize);
      this.ResumeLayout(false);
    }
    #endregion

    /// <summary>
    /// Initialize all Plugin component , include reading the plugin information , Create Oppsite plugin information classes , Download Data From Website...etc............
    /// </summary>
    public void PluginPanel_Init()
    {
      // Any exception from loading or starting the workers is shown as a connection message box.
      try
      {
        // The wheel handler is attached here rather than in InitializeComponent, so wheel
        // scrolling works only after this method has run.
        this.MouseWheel += new MouseEventHandler(PluginPanel_MouseWheel);
        // RunWorkerAsync throws on a busy worker, so nothing is restarted while a search or an
        // image download is still running.
        if (!this.backgroundWorkerSearch.IsBusy && !this.BGWorkerDownLoadBigImage.IsBusy && !this.BGWorkerDownLoadIcon.IsBusy)
        {
          // Loads again only if the first load never finished or produced no plugins.
          if (!proStartFinish || (pluginInfoList.Count == 0))
          {
            // The installed list must be read before the search starts, because the search worker
            // calls compareExistPlug against it.
            getExistPluginInfoFun();
            this.searchTimer.Start();
            this.backgroundWorkerSearch.RunWorkerAsync();
          }
        }
        this.Show();
      }
      catch
      {
        MessageBox.Show("can not connet to servers , painPlugin  Error !");
      }
    }

    /// <summary>
    /// Crops the specified image to the width and height at the given position and then returns that new image.
    /// </summary>
    public Image crop(Image image, int width, int height, int x, int y)
    {
      {
        try
        {
          // Copies the source rectangle (x, y, width, height) onto a new 32-bit ARGB bitmap at
          // (0,0); nearest-neighbour sampling copies pixels without blending. A width or height of
          // zero or less makes the Bitmap constructor throw, so null is returned.
          Bitmap bitmap = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
          Graphics g = Graphics.FromImage(bitmap);
          g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
          g.DrawImage(image, new Rectangle(0, 0, width, height), x, y, width, height, GraphicsUnit.Pixel);
          g.Dispose();
          return bitmap;
        }
        catch (Exception)
        {
          return null;
        }
      }
    }
    /// <summary>
    /// Paints in layers: middle background, then the list or the wait text, then the header and
    /// footer over them, so items scrolled past y=52 or Height-26 are hidden beneath. The title and
    /// scrollbar come last and only once loading has finished.
    /// </summary>
    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
    {
      Rectangle bmpRectangle;
      #region paint win background
      // The middle band spans from y=50 to 20 px above the bottom, so it is skipped when the
      // control is 70 px tall or less.
      if ((this.Height - 70) > 0)
      {
        bmpRectangle = new Rectangle(0, 50, 26, this.Height - 70);
        e.Graphics.DrawImage(BGMiddleLeft, bmpRectangle);
        // The centre piece starts at x=23, overlapping the 26-px-wide left piece by 3 px so no
        // seam shows.
        bmpRectangle = new Rectangle(23, 50, this.Width - 48, this.Height - 71);
        e.Graphics.DrawImage(BGMiddleMiddle, bmpRectangle);
        bmpRectangle = new Rectangle(this.Width - 30, 50, 30, this.Height - 70);
        e.Graphics.DrawImage(BGMiddleRight, bmpRectangle);
      }
      #endregion
      //
      //
      #region paint plugins list and size and year and rateing...etc
      if (proStartFinish)
      {
        // Each onPaintItem call returns the top of the next item, so Y is chained through the
        // whole list, including items that are off screen.
        int lineStartPointY = allStartPointY;
        for (int i = 0; i < pluginInfoList.Count; i++)
        {
          lineStartPointY = onPaintItem(i, lineStartPointY, e);
        }
      }
      else
      {
        // The wait text is drawn in a 180x40 box starting at Width/2-90, which places it around
        // the horizontal centre.
        Font fnt = new Font("Calibri", 20, FontStyle.Bold);
        SolidBrush drawBrush = new SolidBrush(Color.White);
        Rectangle drawRectangle = new Rectangle();


        drawRectangle = new Rectangle(this.Width / 2 - 90, this.Height / 2, 180, 40);
        // waitText is refilled from Options.txt_Pleasewait if it is empty.
        if (waitText == "")
          waitText = Options.txt_Pleasewait;
        e.Graphics.DrawString(waitText, fnt, drawBrush, drawRectangle);
      }
      #endregion
      //
      //
      #region paint win backgrounds
      bmpRectangle = new Rectangle(0, 0, 26, 52);
      // Header pieces are drawn after the list so they cover items that have scrolled up past
      // y=52.
      e.Graphics.DrawImage(BGTopLeft, bmpRectangle);
      bmpRectangle = new Rectangle(23, 0, this.Width - 50, 52);
      e.Graphics.DrawImage(BGTopMiddle, bmpRectangle);
      bmpRectangle = new Rectangle(this.Width - 30, 0, 30, 52);
      e.Graphics.DrawImage(BGTopRight, bmpRectangle);
      // Footer strip is 26 px tall at the bottom edge; if the control is shorter than 25 px it is
      // placed at y=25 instead.
      int lastHeight = this.Height - 26;
      if ((this.Height - 25) < 0)
      {
        lastHeight = 25;
      }
      bmpRectangle = new Rectangle(0, lastHeight, 26, 26);
      e.Graphics.DrawImage(BGBottomLeft, bmpRectangle);
      bmpRectangle = new Rectangle(23, lastHeight, this.Width - 50, 26);
      e.Graphics.DrawImage(BGBottomMiddle, bmpRectangle);
      bmpRectangle = new Rectangle(this.Width - 30, lastHeight, 30, 26);
      e.Graphics.DrawImage(BGBottomRight, bmpRectangle);
      #endregion

      #region rest of the paint stuff
      // Title and scrollbar are painted only after the catalog has loaded.
      if (!proStartFinish)
        return;
      Pen p = new Pen(Color.Gray);

      Font f = new Font("Calibri", 22, FontStyle.Bold);
      SolidBrush b = new SolidBrush(Color.White);
      Rectangle rect = new Rectangle();

      rect = new Rectangle(18, 16, this.Width - 80, 34);
      e.Graphics.DrawString(Options.txt_Recommended, f, b, rect);

      // A height of -1 set by setScrollbarHandle means the list fits, so no scrollbar is drawn.
      if (ScrollbarHandleHeight <= 0)
        return;

      // ScBackPic is sliced into an 8 px top cap, an 8 px bottom cap and the middle between them,
      // again on each paint.
      ScrollbarBackgroundPicTop = crop(ScBackPic, ScBackPic.Width, 8, 0, 0);
      ScrollbarBackgroundPicBottom = crop(ScBackPic, ScBackPic.Width, 8, 0, ScBackPic.Height - 8);
      ScrollbarBackgroundPic = crop(ScBackPic, ScBackPic.Width, ScBackPic.Height - 16, 0, 8);

      // Scrollbar column runs from x=Width-38 to Width-27 (11 px), the same range MouseDown tests
      // for grabbing the handle.
      rect = new Rectangle(this.Width - 38, 51, 11, 8);
      e.Graphics.DrawImage(ScrollbarBackgroundPicTop, rect);
      // Track body fills from y=59 down to the bottom cap at Height-33.
      rect = new Rectangle(this.Width - 38, 59, 11, this.Height - 92);
      e.Graphics.DrawImage(ScrollbarBackgroundPic, rect);

      rect = new Rectangle(this.Width - 38, this.Height - 33, 11, 8);
      e.Graphics.DrawImage(ScrollbarBackgroundPicBottom, rect);


      // Writing the 12 px minimum back into the field also makes MouseMove's bottom clamp use the
      // enlarged height.
      if (ScrollbarHandleHeight < 12)
        ScrollbarHandleHeight = 12;

      // Keeps the handle's bottom at or above the footer at Height-26.
      if (ScrollbarHandleStartY + ScrollbarHandleHeight > (this.Height - 26))
        ScrollbarHandleStartY = this.Height - 26 - ScrollbarHandleHeight;

      // The handle is first drawn as top cap, body and bottom cap; the branch below draws over it
      // with sizes adjusted to the handle height.
      Rectangle rect2 = new Rectangle(this.Width - 38, ScrollbarHandleStartY, 11, 8);
      e.Graphics.DrawImage(ScrollbarHandleTopPic, rect2);

      Rectangle rect3 = new Rectangle(this.Width - 38, ScrollbarHandleStartY + 7, 11, ScrollbarHandleHeight - 10);
      e.Graphics.DrawImage(ScrollbarHandlePic, rect3);

      Rectangle rect4 = new Rectangle(this.Width - 38, ScrollbarHandleStartY + ScrollbarHandleHeight - 8, 11, 8);
      e.Graphics.DrawImage(ScrollbarHandleBottomPic, rect4);


      // For handles under 16 px, the two caps are each squeezed to half the height and overlap by
      // 1 px; for a 12 px handle each is 6 px and the bottom one starts at +5.
      if (ScrollbarHandleHeight < 16)
      {
        e.Graphics.DrawImage(ScrollbarHandleTopPic, new Rectangle(this.Width - 38, ScrollbarHandleStartY, ScrollbarHandleTopPic.Width, ScrollbarHandleHeight / 2));
        e.Graphics.DrawImage(ScrollbarHandleBottomPic, new Rectangle(this.Width - 38, ScrollbarHandleStartY + (ScrollbarHandleHeight / 2 - 1), ScrollbarHandleTopPic.Width, ScrollbarHandleHeight / 2));
      }
      else
      {
        e.Graphics.DrawImage(ScrollbarHandleTopPic, this.Width - 38, ScrollbarHandleStartY);
        // Above 150 px the body is drawn as two overlapping halves; for 200 px they cover +8..+108
        // and +100..+197. Otherwise one body from +8 with height H-11 sits between the caps.
        if (ScrollbarHandleHeight > 150)
        {
          e.Graphics.DrawImage(ScrollbarHandlePic, new Rectangle(this.Width - 38, ScrollbarHandleStartY + 8, ScrollbarHandlePic.Width, ScrollbarHandleHeight / 2));
          e.Graphics.DrawImage(ScrollbarHandlePic, new Rectangle(this.Width - 38, ScrollbarHandleStartY + (ScrollbarHandleHeight / 2), ScrollbarHandlePic.Width, (ScrollbarHandleHeight / 2) - 3));
        }
        else
          e.Graphics.DrawImage(ScrollbarHandlePic, new Rectangle(this.Width - 38, ScrollbarHandleStartY + 8, ScrollbarHandlePic.Width, ScrollbarHandleHeight - 11));
        e.Graphics.DrawImage(ScrollbarHandleBottomPic, this.Width - 38, ScrollbarHandleStartY + ScrollbarHandleHeight - 8);
      }
      #endregion
    }
    /// <summary>
    /// Paints item into the plugin panel.
    /// </summary>
    /// <param name="i">plugin index</param>
    /// <param name="startY">plugin start Y</param>
    /// <param name="e">painting events</param>
    /// <returns></returns>
    private int onPaintItem(int i, int startY, PaintEventArgs e)
    {
      // Returns the Y where the next item starts: 61 px below for a collapsed item (60 drawn plus
      // 1 gap) and 171 for the expanded one (170 plus 1).
      int nowLinePointY = startY;
      int thisLineY;
      // The row height is needed before drawing so that off-screen items can be skipped while
      // still advancing Y by the right amount.
      if (i != currentSelectIndex)
        thisLineY = nowLinePointY + 61;
      else
        thisLineY = nowLinePointY + 171;
      // Skips items whose bottom is above the header or whose top is below the footer. With startY
      // -100 a collapsed item gives thisLineY -39 < 52, so it returns -39 without drawing.
      if ((thisLineY < 52) || (nowLinePointY > this.Height - 26))
        return thisLineY;

      string pluginName = this.pluginInfoList[i].pluginName;
      // Shared by both layouts; the expanded one gives it a 95 px tall box so the description line
      // after \n can show.
      string detailsText = "version : " + this.pluginInfoList[i].version + "  size:" + this.pluginInfoList[i].size + "  rating:" + pluginInfoList[i].rating + "  downloads : " + pluginInfoList[i].downloads + "\nDescription : " + this.pluginInfoList[i].description;

      Pen p = new Pen(Color.Gray);
      Rectangle bmpRectangle = new Rectangle();
      // The expanded item gets a 170 px background in three pieces, with the same edge image used
      // for the left and right ends.
      if (i == currentSelectIndex)
      {
        bmpRectangle = new Rectangle(20, nowLinePointY, 50, 170);
        e.Graphics.DrawImage(selectItemLeftAndRight, bmpRectangle);
        bmpRectangle = new Rectangle(65, nowLinePointY, this.Width - 145, 170);
        e.Graphics.DrawImage(selectBGMid, bmpRectangle);
        bmpRectangle = new Rectangle(this.Width - 90, nowLinePointY, 47, 170);
        e.Graphics.DrawImage(selectItemLeftAndRight, bmpRectangle);
      }
      else
      {
        bmpRectangle = new Rectangle(20, nowLinePointY, 50, 60);
        e.Graphics.DrawImage(defoultItem, bmpRectangle);
        bmpRectangle = new Rectangle(65, nowLinePointY, this.Width - 145, 60);
        e.Graphics.DrawImage(defoultItem, bmpRectangle);
        bmpRectangle = new Rectangle(this.Width - 90, nowLinePointY, 47, 60);
        e.Graphics.DrawImage(defoultItem, bmpRectangle);
      }

      // Icon box is 50x50 at the item's top left; it shows the 1x1 placeholder until the icon
      // worker replaces it.
      bmpRectangle = new Rectangle(20, nowLinePointY + 3, 50, 50);
      e.Graphics.DrawImage(pluginInfoList[i].iconPicture, bmpRectangle);

      Font fnt = new Font("Calibri", 19, FontStyle.Bold);
      SolidBrush drawBrush = new SolidBrush(Color.White);
      Rectangle drawRectangle = new Rectangle();


      drawRectangle = new Rectangle(70, nowLinePointY + 4, this.Width - 135, 27);
      e.Graphics.DrawString(pluginName, fnt, drawBrush, drawRectangle);


      if (i == currentSelectIndex)
      {
        // Frame of 160x120 with the 149x110 preview image inset by 5 px.
        bmpRectangle = new Rectangle(75, nowLinePointY + 40, 160, 120);
        e.Graphics.DrawImage(pictureBorder, bmpRectangle);
        bmpRectangle = new Rectangle(80, nowLinePointY + 45, 149, 110);
        e.Graphics.DrawImage(this.pluginInfoList[i].imagePicture, bmpRectangle);

        Font fnt2 = new Font("Calibri", 12, FontStyle.Regular);
        Rectangle drawRectangle2 = new Rectangle();
        drawRectangle2 = new Rectangle(240, nowLinePointY + 30, this.Width - 305, 95);
        e.Graphics.DrawString(detailsText, fnt2, drawBrush, drawRectangle2);

        // The state decides the buttons: "install" shows one install button, "uninstall" shows one
        // uninstall button, and any other value (as compareExistPlug sets "update") shows update
        // plus uninstall.
        if (pluginInfoList[i].installState == "install")
        {
          Rectangle iu;
          // Single button at (Width-130, top+140), 75x25 — the same rectangle that MouseMove,
          // MouseDown and MouseUp test as the right slot.
          iu = new Rectangle(this.Width - 130, nowLinePointY + 140, 75, 25);
          if (this.mouseSecondMoveButton)
          {
            e.Graphics.DrawImage(this.installMove, iu);
          }
          else
          {
            e.Graphics.DrawImage(this.install, iu);
          }

        }
        else if (pluginInfoList[i].installState == "uninstall")
        {
          Rectangle iu;
          iu = new Rectangle(this.Width - 130, nowLinePointY + 140, 75, 25);
          if (this.mouseSecondMoveButton)
          {
            e.Graphics.DrawImage(this.uninstallMove, iu);
          }
          else
          {
            e.Graphics.DrawImage(this.uninstall, iu);
          }
        }
        else
        {
          Rectangle iu;
          // The update button sits at Width-215 and the uninstall button 85 px to its right, at
          // Width-130, so the right slot is the same in every state.
          int buttonX = this.Width - 215;
          iu = new Rectangle(buttonX, nowLinePointY + 140, 75, 25);
          if (this.mouseFirstMoveButton)
          {
            e.Graphics.DrawImage(this.updateMove, iu);
          }
          else
          {
            e.Graphics.DrawImage(this.update, iu);
          }
          iu = new Rectangle(buttonX + 85, nowLinePointY + 140, 75, 25);
          if (this.mouseSecondMoveButton)
          {
            e.Graphics.DrawImage(this.uninstallMove, iu);
          }
          else
          {
            e.Graphics.DrawImage(this.uninstall, iu);
          }
        }

        // The progress bar is drawn only while a download for this item is running, starting at
        // x=265 under the details.
        if (pluginInfoList[i].progressStart)
        {
          int progressBarBgWidth;
          // The bar is 60 px narrower when two buttons are shown. At width 800 the update-state
          // bar ends at 515, before the update button at 585; the single-button bar ends at 575,
          // before the button at 670.
          if (this.pluginInfoList[i].installState == "update")
          {
            progressBarBgWidth = this.Width - 550;
          }
          else
          {
            progressBarBgWidth = this.Width - 490;
          }

          bmpRectangle = new Rectangle(265, nowLinePointY + 150, 14, 17);
          e.Graphics.DrawImage(this.progressBarBGLeftPic, bmpRectangle);
          bmpRectangle = new Rectangle(275, nowLinePointY + 150, progressBarBgWidth - 23, 17);
          e.Graphics.DrawImage(this.progressBarBGMiddlePic, bmpRectangle);
          bmpRectangle = new Rectangle(265 + progressBarBgWidth - 19, nowLinePointY + 150, 19, 17);
          e.Graphics.DrawImage(this.progressBarBGRightPic, bmpRectangle);

          bmpRectangle = new Rectangle(266, nowLinePointY + 151, 14, 15);
          e.Graphics.DrawImage(this.progressBarLeftPic, bmpRectangle);

          // Fill length is (bgWidth-27) × percentage. At bgWidth 310 and 0.5 that is 141.5, which
          // Convert.ToInt32 rounds to the even value 142.
          if ((progressBarBgWidth - 27) * pluginInfoList[i].progressPercentage > 0)
          {
            int progressNowLength = System.Convert.ToInt32((progressBarBgWidth - 27) * pluginInfoList[i].progressPercentage);
            bmpRectangle = new Rectangle(276, nowLinePointY + 151, progressNowLength + 2, 15);
            e.Graphics.DrawImage(this.progressBarMiddlePic, bmpRectangle);
            bmpRectangle = new Rectangle(276 + progressNowLength - 4, nowLinePointY + 151, 19, 15);
            e.Graphics.DrawImage(this.progressBarRightPic, bmpRectangle);
          }
          else
          {
            // At 0% only the end cap is drawn, so an empty bar still shows a start.
            bmpRectangle = new Rectangle(276, nowLinePointY + 151, 19, 15);
            e.Graphics.DrawImage(this.progressBarRightPic, bmpRectangle);
          }
        }
        // Advances past the 170 px expanded layout; the +1 gap is added at the return.
        nowLinePointY += 170;

      }
      else
      {
        Font fnt2 = new Font("Calibri", 13, FontStyle.Regular);
        Rectangle drawRectangle2 = new Rectangle();
        drawRectangle2 = new Rectangle(100, nowLinePointY + 30, this.Width - 145, 25);
        e.Graphics.DrawString(detailsText, fnt2, drawBrush, drawRectangle2);
        nowLinePointY += 60;
      }
      // The 1 px gap between items makes row pitches 61 and 171, which are the constants the mouse
      // code uses.
      return nowLinePointY + 1;
    }
    /// <summary>
    /// Paint panel 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void PluginPanel_Resize(object sender, System.EventArgs e)
    {
      // Full list height assumes one expanded item: count×61 plus the 110 extra px of the expanded
      // row.
      int listHeight = this.pluginInfoList.Count * 61 + 110;
      // After the control grows, a scrolled list whose end would float above the footer is moved
      // down so the end sits at Height-26.
      if ((allStartPointY < 52) && ((this.allStartPointY + listHeight) < (this.Height - 26)))
      {
        this.allStartPointY = this.Height - 26 - listHeight;
      }
      // Runs last so a list shorter than the view stays pinned at the top, even after the previous
      // step moved it.
      if (this.allStartPointY > 52)
      {
        this.allStartPointY = 52;
      }
      setScrollbarHandle();
      this.Invalidate();
    }
    #region Mouse Move Events
    /// <summary>
    /// Works in one of two modes: dragging the scrollbar handle, or setting the hand cursor over
    /// active buttons; it repaints on every move.
    /// </summary>
    private void PluginPanel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      if (this.pluginInfoList.Count == 0)
        return;
      if (this.ScrollbarHandleMouseDown)
      {
        // Moves the handle by the pointer's vertical movement since the previous event.
        ScrollbarHandleStartY = ScrollbarHandleStartY + e.Y - MouseMoveOldPoint.Y;
        // Handle at or above the top of the track means the list scrolls to its start.
        if (ScrollbarHandleStartY <= 52)
        {
          allStartPointY = 52;
          ScrollbarHandleStartY = 52;
        }
        else if (ScrollbarHandleStartY > this.Height - 26 - ScrollbarHandleHeight)
        {
          ScrollbarHandleStartY = this.Height - 26 - ScrollbarHandleHeight;
          allStartPointY = this.Height - 26 - (pluginInfoList.Count * 61 + 110);
        }
        else
          allStartPointY = 52 - System.Convert.ToInt32(1.0 * (ScrollbarHandleStartY - 52) / (this.Height - 52 - 26) * (pluginInfoList.Count * 61 + 110));

        MouseMoveOldPoint.X = e.X;
        MouseMoveOldPoint.Y = e.Y;
      }
      else if (((e.X > 20) && (e.X < (this.Width - 43))) && ((e.Y > 52) && (e.Y < (this.Height - 26))))
      {
        // -1 from getSelectIndex means the pointer is over the expanded item, the only one with
        // buttons.
        if (this.getSelectIndex(e.Y) == -1)
        {
          int cx = this.Width - 215;
          // The expanded item's top is currentSelectIndex×61+allStartPointY, since every item
          // above it is collapsed; the buttons are 140 px lower.
          int cy = this.currentSelectIndex * 61 + allStartPointY + 140;

          // The left slot is active only in the "update" state, and no slot reacts while a
          // download is running.
          if ((e.X > cx) && (e.X < cx + 75) && (e.Y > cy) && (e.Y < cy + 25) && (!this.pluginInfoList[this.currentSelectIndex].progressStart))
          {
            if (pluginInfoList[this.currentSelectIndex].installState == "update")
              this.Cursor = Cursors.Hand;
            else
              this.Cursor = Cursors.Default;
          }
          else
          {
            // Right slot at Width-130, active in every state.
            cx = this.Width - 130;
            if ((e.X > cx) && (e.X < cx + 75) && (e.Y > cy) && (e.Y < cy + 25) && (!this.pluginInfoList[this.currentSelectIndex].progressStart))
            {
              this.Cursor = Cursors.Hand;
            }
            else
            {
              this.Cursor = Cursors.Default;
            }
          }
        }
        else
        {
          this.Cursor = Cursors.Default;
        }
      }
      this.Invalidate();
    }
    #endregion
    //
    //
    #region Mouse Down Events
    private void PluginPanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      // With no items nothing can be selected or scrolled, so the press is ignored entirely.
      if (this.pluginInfoList.Count == 0)
        return;
      // Stored for MouseUp, which acts on where the press began.
      this.MouseClickDownPoint.X = e.X;
      this.MouseClickDownPoint.Y = e.Y;
      // Starting point for the handle drag deltas in MouseMove.
      this.MouseMoveOldPoint.Y = e.Y;
      this.MouseMoveOldPoint.X = e.X;
      int selectIndex = getSelectIndex(e.Y);
      if (((e.X > 20) && (e.X < this.Width - 43)) && ((e.Y > 52) && (e.Y < (this.Height - 26))))
      {
        if (selectIndex == -1)
        {
          int x;
          int y;
          int i = this.currentSelectIndex;
          x = this.Width - 215;
          y = i * 61 + allStartPointY + 140;
          // The left slot is tested only in "update" state; in other states mouseFirstMoveButton
          // stays as MouseUp last set it.
          if (pluginInfoList[currentSelectIndex].installState == "update")
          {
            this.mouseFirstMoveButton = ((((e.X > x) && (e.X < (x + 75))) && ((e.Y > y) && (e.Y < (y + 25)))) && !this.pluginInfoList[this.currentSelectIndex].progressStart);
          }
          x = this.Width - 130;
          // Marks the right button as pressed if the press lies inside it and no download is
          // running.
          this.mouseSecondMoveButton = ((((e.X > x) && (e.X < (x + 75))) && ((e.Y > y) && (e.Y < (y + 25)))) && !this.pluginInfoList[this.currentSelectIndex].progressStart);
        }
      }
      else if ((((e.X > this.Width - 38) && (e.X < this.Width - 27)) && ((e.Y > 52) && (e.Y < this.Height - 26))) && (ScrollbarHandleHeight > 0))
      {
        // The grab range uses at least 12 px, matching the minimum height OnPaint draws.
        int Scy2 = ScrollbarHandleStartY + ScrollbarHandleHeight;
        if (ScrollbarHandleHeight < 12)
        {
          Scy2 = ScrollbarHandleStartY + 12;
        }


        // Dragging starts only for the left button, pressed strictly inside the handle.
        ScrollbarHandleMouseDown = (((e.Y > ScrollbarHandleStartY) && (e.Y < Scy2)) && ((ScrollbarHandleHeight > 0) && (e.Button == System.Windows.Forms.MouseButtons.Left)));
      }
      this.Invalidate();
    }
    #endregion
    //
    //
    #region Mouse Up Events
    private void PluginPanel_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      // Pressed flags are cleared before anything else, so the buttons stop showing pressed even
      // when the list is empty.
      mouseSecondMoveButton = false;
      mouseFirstMoveButton = false;
      ScrollbarHandleMouseDown = false;
      if (this.pluginInfoList.Count == 0)
        return;
      // Uses the press point, so a press on a button triggers its action even if the release
      // happens elsewhere.
      if (((MouseClickDownPoint.X > 20) && (MouseClickDownPoint.X < this.Width - 43)) && ((MouseClickDownPoint.Y > 52) && (MouseClickDownPoint.Y < this.Height - 26)))
      {
        int selectIndex = getSelectIndex(MouseClickDownPoint.Y);

        switch (selectIndex)
        {
          // -2 is outside the list (header, footer or below the last item): nothing to do.
          case -2:

            break;
          // Press on the expanded item: check its two button slots with the same rectangles used
          // for painting.
          case -1:
            int x;
            int y;
            int cx;
            x = this.Width - 215;
            y = currentSelectIndex * 61 + allStartPointY + 140;
            // Left slot: only an "update" item with no running download starts an update download.
            if ((pluginInfoList[currentSelectIndex].installState == "update") && ((MouseClickDownPoint.X > x) && (MouseClickDownPoint.X < (x + 75))) && ((MouseClickDownPoint.Y > y) && (MouseClickDownPoint.Y < (y + 25))) && (!this.pluginInfoList[this.currentSelectIndex].progressStart))
            {
              this.pluginEditFun(1);
              this.Invalidate();

              return;
            }
            cx = this.Width - 130;
            // Right slot: pluginEditFun(2) installs an "install" item and uninstalls any other
            // state.
            if ((((MouseClickDownPoint.X > cx) && (MouseClickDownPoint.X < (cx + 75))) && ((MouseClickDownPoint.Y > y) && (MouseClickDownPoint.Y < (y + 25)))) && (!this.pluginInfoList[this.currentSelectIndex].progressStart))
            {
              this.pluginEditFun(2);
              this.Invalidate();
              return;
            }
            break;
          // Press on a collapsed item makes it the expanded one.
          default:
            this.currentSelectIndex = selectIndex;
            this.Invalidate();
            break;
        }
      }
      // Reset to (0,0), which fails the x>20 test, so a later release without a matching press
      // does nothing.
      MouseClickDownPoint.X = 0;
      MouseClickDownPoint.Y = 0;
    }
    #endregion
    //
    //
    #region Mouse Wheel Event
    private void PluginPanel_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      // Wheel input is ignored with no items or when the pointer is outside the list area.
      if (((this.pluginInfoList.Count == 0) || (e.X <= 20)) || ((e.X >= (this.Width - 27)) || (e.Y <= 52)) || (e.Y >= (this.Height - 26)))
        return;

      // A standard notch of 120 moves the list 24 px; scrolling up (positive delta) moves the list
      // down.
      this.allStartPointY += e.Delta / 5;

      // Lower bound keeps the list end from rising above the footer.
      if (this.allStartPointY < (this.Height - 26 - (pluginInfoList.Count * 61 + 110)))
      {
        this.allStartPointY = this.Height - 26 - (pluginInfoList.Count * 61 + 110);
      }
      // Applied after the lower bound so a list shorter than the view ends up at 52.
      if (this.allStartPointY > 52)
      {
        this.allStartPointY = 52;
      }

      setScrollbarHandle();
      this.Invalidate();
    }
    #endregion
    //
    //
    //
    #region bottom event
    /// <summary>
    /// Downloading the specific plugin from internet edit!
    /// </summary>
    /// <param name="i">1 is Update plugin, 2 is Install or Uninstall Plugin</param>
    private void pluginEditFun(int i)
    {
      // Any exception clears the item's progress flag, restores the cursor and shows the message.
      try
      {
        // 1 always downloads (update); 2 downloads for an "install" item and uninstalls otherwise.
        if (i == 1)
        {
          downLoadsetupfile(pluginInfoList[currentSelectIndex].ID, currentSelectIndex);
        }
        else
        {
          if (pluginInfoList[currentSelectIndex].installState == "install")
          {
            downLoadsetupfile(pluginInfoList[currentSelectIndex].ID, currentSelectIndex);
          }
          else
          {
            // Only the single file name recorded for this plugin (from unzipping or installed.xml)
            // is deleted; other extracted files stay.
            string delFile = pluginInfoList[currentSelectIndex].kantarisFileName;
            if (File.Exists(this.filePathStr + delFile))
            {
              File.Delete(this.filePathStr + delFile);
            }
            // Uninstall updates state, the in-memory list, installed.xml and listeners in that
            // order, so the file written already lacks this plugin.
            pluginInfoList[currentSelectIndex].installState = "install";
            // "install" falls through to the last branch of updateExistPluginInfoFun, which
            // removes the entry.
            updateExistPluginInfoFun("install", currentSelectIndex);
            writeInfoToinstallFile();
            raisePluginsUpdateEvent();
          }
        }
      }
      catch (Exception ee)
      {
        this.pluginInfoList[currentSelectIndex].progressStart = false;
        this.Cursor = Cursors.Default;
        MessageBox.Show(ee.Message, "Error ");
      }
    }
    /// <summary>
    /// Update exit plugin information
    /// </summary>
    /// <param name="str">this is update this is uninstall and install</param>
    /// <param name="indexNum">current plugin index</param>
    private void updateExistPluginInfoFun(string str, int indexNum)
    {
      // str is the item's state: "update" refreshes matching entries, "uninstall" (the state after
      // installing) adds one, and any other value removes entries by name.
      if (str == "update")
      {
        for (int i = 0; i < this.existPlugList.Count; i++)
        {
          if (this.existPlugList[i].pluginName == this.pluginInfoList[indexNum].pluginName)
          {
            // Every entry with the same name gets the new version and file name.
            this.existPlugList[i].version = this.pluginInfoList[indexNum].version;
            this.existPlugList[i].kantarisFileName = this.pluginInfoList[indexNum].kantarisFileName;
          }
        }
      }
      else if (str == "uninstall")
      {
        // A new entry is appended with no duplicate check against existing names.
        installedPluginInfo temppi = new installedPluginInfo();
        temppi.pluginName = this.pluginInfoList[indexNum].pluginName;
        temppi.version = this.pluginInfoList[indexNum].version;
        temppi.kantarisFileName = this.pluginInfoList[indexNum].kantarisFileName;
        this.existPlugList.Add(temppi);
      }
      else
      {
        for (int i = 0; i < this.existPlugList.Count; i++)
        {
          if (this.existPlugList[i].pluginName == this.pluginInfoList[indexNum].pluginName)
          {
            // Removes every entry with the name; i-- keeps the loop from skipping the element that
            // moves into slot i.
            this.existPlugList.RemoveAt(i);
            i--;
          }
        }
      }
    }
    /// <summary>
    /// When editing the write the file information to xml file.
    /// </summary>
    private void writeInfoToinstallFile()
    {
      // FileMode.Create replaces any existing installed.xml; the document is written as UTF-16.
      XmlTextWriter xtw = new XmlTextWriter(new FileStream(this.filePathStr + "installed.xml", FileMode.Create), Encoding.Unicode);

      xtw.WriteStartDocument();
      xtw.Formatting = Formatting.Indented;
      // Each plugin element has three children written in a fixed order — name, version, file name
      // — because getExistPluginInfoFun reads them back by position.
      xtw.WriteStartElement("CATALOG");
      foreach (installedPluginInfo n in this.existPlugList)
      {
        xtw.WriteStartElement("plugin");
        xtw.WriteElementString("name", n.pluginName);
        xtw.WriteElementString("version", n.version);
        xtw.WriteElementString("norvavioFileName", n.kantarisFileName);
        xtw.WriteEndElement();
      }
      xtw.WriteEndElement();
      xtw.Close();

    }
    /// <summary>
    /// Calculate the position of the scroll bar.
    /// </summary>
    private void setScrollbarHandle()
    {
      // Reset first so the early return below leaves the "no scrollbar" marker.
      ScrollbarHandleHeight = -1;
      ScrollbarHandleStartY = -1;
      int listHeight = this.pluginInfoList.Count * 61 + 110;

      // The visible track is Height-78 (52 px header plus 26 px footer); a list that fits needs no
      // scrollbar.
      if (listHeight <= this.Height - 52 - 26) return;

      // Handle height is track × track/listHeight. With a 422 px track and a 720 px list that is
      // 422×0.586 ≈ 247.
      ScrollbarHandleHeight = System.Convert.ToInt32((this.Height - 52 - 26) * (1.0 * (this.Height - 52 - 26) / listHeight));
      // Handle top is the scrolled distance (52-allStartPointY) scaled by track/listHeight, plus
      // 52, the inverse of MouseMove's drag mapping.
      ScrollbarHandleStartY = System.Convert.ToInt32((52 - this.allStartPointY) * 1.0 * (this.Height - 52 - 26) / listHeight) + 52;
      return;
    }
    /// <summary>
    /// Get the infomation of existing plug-ins
    /// </summary>
    private void getExistPluginInfoFun()
    {
      // A missing or unreadable installed.xml is caught and ignored; with no file the list just
      // stays empty after the Clear.
      try
      {
        this.existPlugList.Clear();
        string xmlFilePath = this.filePathStr + "installed.xml";
        XmlDocument xmlFile = new XmlDocument();
        // With XmlResolver null, no external DTDs or entities are fetched while loading.
        xmlFile.XmlResolver = null;
        xmlFile.Load(xmlFilePath);
        XmlNodeList xmlList = xmlFile.GetElementsByTagName("plugin");
        foreach (XmlElement xmlItem in xmlList)
        {
          installedPluginInfo temppi = new installedPluginInfo();
          // Children are read by position (name, version, file name), in the order
          // writeInfoToinstallFile writes them.
          temppi.pluginName = xmlItem.ChildNodes[0].InnerText;
          temppi.version = xmlItem.ChildNodes[1].InnerText;
          temppi.kantarisFileName = xmlItem.ChildNodes[2].InnerText;
          this.existPlugList.Add(temppi);
        }
      }
      catch { }

    }
    /// <summary>
    /// And the document of existing plug-ins have the update comparison
    /// </summary>
    private void compareExistPlug()
    {
      // For each catalog entry the first installed entry with the same name decides the state;
      // unmatched entries keep whatever installState pluginInfo starts with.
      for (int i = 0; i < this.pluginInfoList.Count; i++)
      {
        for (int j = 0; j < this.existPlugList.Count; j++)
        {
          // Both versions are parsed for every pair before names are compared, so both lists must
          // hold Version strings such as 1.2.3; a parse failure goes to the search worker's catch.
          Version vsNew = new Version(this.pluginInfoList[i].version);
          Version vsOld = new Version(this.existPlugList[j].version);
          if (this.pluginInfoList[i].pluginName == this.existPlugList[j].pluginName)
          {
            // The installed file name is copied so that uninstalling from the list knows which
            // file to delete.
            this.pluginInfoList[i].kantarisFileName = this.existPlugList[j].kantarisFileName;
            // Version compares numerically, so catalog 1.10 against installed 1.9 gives "update",
            // not "uninstall".
            if (vsNew <= vsOld)
            {
              this.pluginInfoList[i].installState = "uninstall";
              break;
            }
            else
              this.pluginInfoList[i].installState = "update";
            break;
          }
        }

      }
    }
    /// <summary>
    /// To get the index number according to the click the position of a region
    /// </summary>
    /// <param name="pointY">Mouse y coordinate</param>
    /// <returns></returns>
    private int getSelectIndex(int pointY)
    {
      // Returns -2 outside the list, -1 inside the expanded item, otherwise the index of the
      // collapsed item under pointY.
      int selectIndex = 0;
      // Top of the expanded item; every item above it is 61 px tall.
      int allLinePointY = currentSelectIndex * 61 + allStartPointY;
      int currentLinePointY2 = allLinePointY + 171;
      int currentLinePointY;
      // Bottom of the whole list, clipped to the footer, so points below the last item count as
      // outside.
      currentLinePointY = this.pluginInfoList.Count * 61 + 110 + allStartPointY;
      if (currentLinePointY > (this.Height - 26))
        currentLinePointY = this.Height - 26;

      if ((pointY <= 52) || (pointY >= currentLinePointY))
      {
        selectIndex = -2;
      }
      else if (pointY < allLinePointY)
      {
        // Above the expanded item rows are uniform. With allStartPointY 52 and pointY 150,
        // (150-52)/61 = 1.
        selectIndex = (pointY - allStartPointY) / 61;
      }
      else if ((pointY >= allLinePointY) && (pointY <= (currentLinePointY2)))
      {
        selectIndex = -1;
      }
      else if ((pointY > currentLinePointY2) && (pointY <= currentLinePointY))
      {
        // Below the expanded item, its extra 110 px is removed first. With item 0 expanded at 52,
        // pointY 300 gives (300-110-52)/61 = 2, and item 2 does start at 284.
        selectIndex = (pointY - 110 - allStartPointY) / 61;
      }
      return selectIndex;
    }
    #endregion
    #region set Timer Event
    /// <summary>
    /// this is show "please wait............" if need !
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void searchTimer_Tick(object sender, System.EventArgs e)
    {
      // Adds one period per second and goes back to the base text once six periods in a row
      // appear.
      if (waitText == "") waitText = Options.txt_Pleasewait;
      waitText = waitText + ".";
      if (waitText.Contains("......")) waitText = Options.txt_Pleasewait;

      this.Invalidate();
    }
    #endregion
    #region  Get Data From Website
    # region search and get plugin information
    /// <summary>
    /// Searching from any plugin of the development and related information
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void backgroundWorkerSearch_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
    {
      // Runs on a thread-pool thread. Any failure is swallowed, and the completion handler still
      // shows whatever entries were added before it.
      try
      {
        //Fetch Data
        WebClient client = new WebClient();
        string url = " http://plugins.example/ReadData.php";
        XmlDocument xd = new XmlDocument();
        xd.XmlResolver = null;
        // The whole response is fetched in one blocking call and decoded as UTF-8; XmlResolver
        // null keeps the parser from fetching external resources.
        xd.LoadXml(Encoding.UTF8.GetString(client.DownloadData(url)));

        XmlElement root = xd.DocumentElement;
        // Each child of the root with children becomes one plugin; its child element names pick
        // the field, and unknown names are ignored.
        if (root != null && root.HasChildNodes)
        {

          foreach (XmlNode item in root.ChildNodes)
          {
            if (item.HasChildNodes)
            {
              //每个plugin
              pluginInfo pi = new pluginInfo();
              foreach (XmlNode node in item.ChildNodes)
              {
                if (node.Name == "id")
                  pi.ID = int.Parse(node.InnerText);
                if (node.Name == "name")
                  pi.pluginName = node.InnerText;
                if (node.Name == "by")
                  pi.byStr = node.InnerText;
                if (node.Name == "description")
                  pi.description = node.InnerText;
                if (node.Name == "version")
                  pi.version = node.InnerText;
                if (node.Name == "size")
                  pi.size = node.InnerText;
                if (node.Name == "image")
                  pi.imageStr = node.InnerText;
                if (node.Name == "url")
                  pi.urlStr = node.InnerText;
                if (node.Name == "icon")
                  pi.iconStr = node.InnerText;
                if (node.Name == "rating")
                  pi.rating = node.InnerText;
                if (node.Name == "downloads")
                  pi.downloads = node.InnerText;
              }
              // Placeholders ensure painting never gets a null image before the image workers
              // finish.
              pi.imagePicture = new Bitmap(1, 1);
              pi.iconPicture = new Bitmap(1, 1);
              // The list is filled off the UI thread, but painting reads it only after the
              // completion handler sets proStartFinish.
              this.pluginInfoList.Add(pi);
            }
          }
        }
        // States are set before the image workers start, so the list is complete when they iterate
        // it.
        this.compareExistPlug();
        // The image workers start here, so they may still be running after the search completes;
        // ReportProgress from them triggers repaints.
        this.BGWorkerDownLoadIcon.RunWorkerAsync();
        this.BGWorkerDownLoadBigImage.RunWorkerAsync();
      }
      catch { }
    }
    /// <summary>
    /// Trigger event, if there are plug-ins to do something updated not
    /// </summary>
    protected void raisePluginsUpdateEvent()
    {
      // Copied to a local so the handler list cannot become null between the check and the call.
      PluginsUpdateEventDelegate del = this.PluginsUpdateEvent;
      if (del != null)
        del(this);
    }
    /// <summary>
    /// On completion of data acquisition, this scrollbar processing
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void backgroundWorkerSearch_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
      // Runs on the UI thread once the search ends, successfully or not: stops the dot animation
      // and switches painting to the list.
      this.searchTimer.Stop();
      this.proStartFinish = true;
      setScrollbarHandle();
      this.Invalidate();
    }
    # endregion
    ////
    ////
    # region download smll icons and big images
    /// <summary>
    /// Downloading a small icon
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void BGWorkerDownLoadIcon_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
    {
      // Downloads the icons one at a time in list order, skipping items whose icon address is
      // empty.
      for (int i = 0; i < pluginInfoList.Count; i++)
      {
        if (!pluginInfoList[i].iconStr.Equals(""))
        {
          System.Net.WebResponse result = null;
          System.IO.Stream stream = null;
          try
          {
            System.Net.WebRequest req = System.Net.WebRequest.Create(pluginInfoList[i].iconStr);
            result = req.GetResponse();
            stream = result.GetResponseStream();


            if (!result.ContentType.ToLower().StartsWith("text/"))
            {
              System.IO.Stream rs = result.GetResponseStream();
              // The decoded image is scaled to 50x50, the size of the icon box in onPaintItem.
              this.pluginInfoList[i].iconPicture = new Bitmap(System.Drawing.Image.FromStream(rs), 50, 50);
              // The progress value is unused; the report only makes the UI thread repaint.
              this.BGWorkerDownLoadIcon.ReportProgress(1);
              if (rs != null)
                rs.Close();
            }
          }
          catch (System.Net.WebException) { }
          finally
          {
            // Both stream and response are closed whether or not decoding succeeded.
            if (stream != null) stream.Close();
            if (result != null) result.Close();
          }
        }
      }
    }
    /// <summary>
    /// Message update icon completion of the plug-ins
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void BGWorkerDownLoadIcon_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
    {
      this.Invalidate();
    }
    /// <summary>
    /// Downloading a large icon
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void BGWorkerDownLoadBigImage_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
    {
      // Same pattern as the icon worker, for the preview images.
      for (int i = 0; i < pluginInfoList.Count; i++)
      {
        if (!pluginInfoList[i].imageStr.Equals(""))
        {
          System.Net.WebResponse result = null;
          System.IO.Stream stream = null;
          try
          {
            System.Net.WebRequest req = System.Net.WebRequest.Create(pluginInfoList[i].imageStr);
            result = req.GetResponse();
            stream = result.GetResponseStream();
            if (!result.ContentType.ToLower().StartsWith("text/"))
            {
              System.IO.Stream rs = result.GetResponseStream();
              // Scaled to 120x90; onPaintItem stretches it again into its 149x110 frame.
              System.Drawing.Image im = new Bitmap(System.Drawing.Image.FromStream(rs), 120, 90);
              this.BGWorkerDownLoadBigImage.ReportProgress(1);
              this.pluginInfoList[i].imagePicture = im;
              if (rs != null)
                rs.Close();
            }
          }
          catch (System.Net.WebException) { }
          finally
          {
            if (stream != null) stream.Close();
            if (result != null) result.Close();
          }
        }
      }
    }
    /// <summary>
    /// Update message after the completion of the big icon
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void BGWorkerDownLoadBigImage_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
    {
      this.Invalidate();
    }
    # endregion
    #endregion
    //
    #region  Installation and Updates
    /// <summary>
    /// Plug-ins to download the specific file download
    /// </summary>
    /// <param name="id"></param>
    /// <param name="listIndex"></param>
    private void downLoadsetupfile(int id, int listIndex)
    {
      // Marks the item as downloading, which hides its buttons' hover state and shows the progress
      // bar.
      try
      {
        string downloadURLStr = "http://plugins.example/download.php?id=" + id.ToString();
        this.pluginInfoList[listIndex].progressStart = true;
        this.pluginInfoList[listIndex].progressPercentage = 0;
        this.Cursor = Cursors.WaitCursor;
        // The saved file is named after the last '/'-separated part of urlStr (the whole string if
        // it has no '/'), while the request itself goes to the id-based address.
        int cai = pluginInfoList[listIndex].urlStr.LastIndexOf('/');
        string fileName = Path.GetFileName(pluginInfoList[listIndex].urlStr.Substring(cai + 1));


        ////Show Progress
        WebClient cl = new WebClient();
        cl.DownloadProgressChanged += new DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
        cl.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(client_DownloadFileCompleted);

        Uri u = new Uri(downloadURLStr);
        // Packed as "index;fileName", for example "3;a.zip", and split again in both callbacks.
        string userState = listIndex.ToString() + ";" + fileName;
        // Started from the UI thread, so WebClient raises its progress and completion events on
        // that thread.
        cl.DownloadFileAsync(u, this.filePathStr + fileName, userState);
      }
      catch (System.Net.WebException ex)
      {
        // Only WebException is handled here; other exceptions reach pluginEditFun's catch.
        this.pluginInfoList[listIndex].progressStart = false;
        this.pluginInfoList[listIndex].progressPercentage = 0;
        MessageBox.Show(ex.Message, "Error ");
        this.Cursor = Cursors.Default;
      }
    }

    /// <summary>
    /// Finishes a download: unzips it, then updates the in-memory list and installed.xml and raises
    /// PluginsUpdateEvent.
    /// </summary>
    void client_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
    {
      string userState = e.UserState.ToString();
      // "3;a.zip" gives listIndex 3; the Remove on the next line leaves "a.zip".
      int listIndex = System.Convert.ToInt32(userState.Substring(0, userState.IndexOf(";")));
      string fileName = userState.Remove(0, userState.IndexOf(";") + 1);
      try
      {
        // After the form has closed, nothing is unpacked or updated.
        if (closed)
          return;

        // Read before UnZipFile, which always sets the state to "uninstall" on success.
        string oldState = this.pluginInfoList[listIndex].installState;
        // UnZipFile returns an empty string on success and a message otherwise; a download that
        // produced no file gives the "not exist" message.
        string error = this.UnZipFile(this.filePathStr + fileName, listIndex);
        if (error != "")
        {
          // Any unzip error is turned into a WebException so the catch below resets the progress
          // UI.
          throw new System.Net.WebException(error);
        }
        this.pluginInfoList[listIndex].progressStart = false;
        this.pluginInfoList[listIndex].progressPercentage = 0;
        this.Cursor = Cursors.Default;
        // An update refreshes the existing entry; a fresh install (state now "uninstall") adds a
        // new one.
        if (oldState == "update")
        {
          this.updateExistPluginInfoFun("update", listIndex);
          this.writeInfoToinstallFile();
          this.raisePluginsUpdateEvent();
        }
        else if (this.pluginInfoList[listIndex].installState == "uninstall")
        {
          this.updateExistPluginInfoFun("uninstall", listIndex);
          this.writeInfoToinstallFile();
          this.raisePluginsUpdateEvent();
        }
      }
      catch (System.Net.WebException)
      {
        // One fixed message is shown for every failure that reaches this catch.
        MessageBox.Show("This plugin needs Norvavio version 0.7.4 or later. Please upgrade.");
        this.pluginInfoList[listIndex].progressStart = false;
        this.pluginInfoList[listIndex].progressPercentage = 0;
        this.Cursor = Cursors.Default;
      }
      this.Invalidate();

    }

    void client_DownloadProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
    {
      try
      {
        if (closed)
          return;
        string userState = e.UserState.ToString();
        // WebClient reports 0–100, stored as 0.0–1.0 (45 becomes 0.45) for onPaintItem's fill
        // length; errors here are swallowed.
        this.pluginInfoList[System.Convert.ToInt32(userState.Substring(0, userState.IndexOf(";")))].progressPercentage = e.ProgressPercentage / 100.0;
        this.Invalidate();
      }
      catch { }
    }
    /// <summary>
    /// Close the form does not download
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void pluginManager_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
    {
      // Lets pending download callbacks see that the form is gone.
      this.closed = true;
    }
    #endregion
    //
    //
    //
    #region unzip


    /// <summary>
    /// Unzip a specified zip file to the plugin directory.
    /// </summary>
    /// <param name="zipFilePath">Must zip file Path.</param>
    public string UnZipFile(string zipFilePath, int indexNum)
    {
      // Returns "" on success and an error text otherwise, which is the contract
      // client_DownloadFileCompleted checks.
      if (zipFilePath == string.Empty)
      {
        return "The file is not Exist !";
      }

      if (!File.Exists(zipFilePath))
      {
        return "The file is not Exist !";
      }

      try
      {
        string kanFile = "";
        // ZipInputStream walks the entries in order; after GetNextEntry, Read returns the data of
        // that entry.
        using (ZipInputStream s = new ZipInputStream(File.OpenRead(zipFilePath)))
        {
          ZipEntry theEntry;
          while ((theEntry = s.GetNextEntry()) != null)
          {
            // Entries whose resolved path would land outside filePathStr (for example names
            // starting with ..\) are skipped, and GetNextEntry passes over their data.
            if (!isInsidePluginFolder(this.filePathStr + theEntry.Name))
            {
              continue;
            }
            // For "sub/a.dll" this is "sub"; for a top-level entry it is empty and no directory is
            // created.
            string directoryName = Path.GetDirectoryName(theEntry.Name);
            string fileName = Path.GetFileName(theEntry.Name);
            if (directoryName.Length > 0)
            {
              Directory.CreateDirectory(this.filePathStr + directoryName);
            }
            // Directory entries have an empty file name and create no file.
            if (fileName != String.Empty)
            {
              try
              {
                // File.Create overwrites an existing file with the same name.
                using (FileStream streamWriter = File.Create(this.filePathStr + theEntry.Name))
                {

                  int size = 2048;
                  byte[] data = new byte[2048];
                  while (true)
                  {
                    // Copies in 2048-byte chunks until Read returns 0, the end of this entry.
                    size = s.Read(data, 0, data.Length);
                    if (size > 0)
                    {
                      streamWriter.Write(data, 0, size);
                    }
                    else
                    {
                      break;
                    }
                  }
                }
              }
              catch (Exception) { }
              // The first extracted file with the exact extension ".kantaris" is recorded as the
              // plugin's file (the comparison is case-sensitive).
              if (Path.GetExtension(this.filePathStr + theEntry.Name).Equals(".kantaris") && kanFile == "")
              {
                kanFile = Path.GetFileName(this.filePathStr + theEntry.Name);
              }
            }
          }
          // Reached only after every entry was processed: the item becomes installed with the
          // recorded file name, even if none was found.
          this.pluginInfoList[indexNum].installState = "uninstall";
          this.pluginInfoList[indexNum].kantarisFileName = kanFile;
          s.Close();
          // The zip is deleted after extraction and also on failure.
          File.Delete(zipFilePath);
          return "";
        }
      }
      catch (Exception ee)
      {
        File.Delete(zipFilePath);
        return ee.Message;
      }
    }

    /// <summary>
    /// Tells whether the given path lies within the plugin directory.
    /// </summary>
    private bool isInsidePluginFolder(string path)
    {
      // Normalizes the plugin directory to a full path, using the current directory when
      // filePathStr is empty.
      string baseDir = Path.GetFullPath(this.filePathStr.Length == 0 ? "." : this.filePathStr);
      // A trailing separator stops a sibling such as "plugins2" from matching the prefix
      // "plugins".
      if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
        baseDir += Path.DirectorySeparatorChar;
      // The target is normalized too, so "..\" parts are resolved before the case-insensitive
      // prefix test; with base C:\x\plugins\, the entry "..\a.dll" resolves to C:\x\a.dll and
      // fails.
      return Path.GetFullPath(path).StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
    }

    #endregion
  }

}
