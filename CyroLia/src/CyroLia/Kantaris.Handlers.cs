/*
 * Handles the main player window's events: menu clicks pass through to playback, volume, video
 * size, subtitle and open actions, and each menu's VisibleChanged handler resets its tab button
 * when it closes. The form moves and resizes itself by hand: a mouse-down on an edge or on the tab
 * strip starts a timer that follows the cursor, and mouse-up stops it. Maximize, fullscreen and
 * close share oldLocation, oldWidth and oldHeight, so the normal bounds survive both modes and are
 * what gets saved. playlistcontrol1_PlayEvent sorts each playlist item into buffered streams,
 * videos, playlist files, audio CDs, DVDs or plain loads. timerUpdate_Tick then polls outputWindow
 * to refresh times, titles and menus, and moves to the next track when playback stops.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Diagnostics;
using System.Reflection;
using CookComputing.XmlRpc;
using CyroLia.GUI;
using System.Collections;
using System.Media;
using CyroLia.Properties;
using PlayUtilities;

namespace CyroLia
{
	public partial class Kantaris : Form
	{
		/// <summary>
		/// Shared by all menus: it checks all eleven context menus, so outputWindow learns whether
		/// any of them is open, not only this one.
		/// </summary>
		private void videoContextMenuStrip_VisibleChanged(object sender, EventArgs e)
		{
				if(visualizationContextMenuStrip.Visible || videoContextMenuStrip.Visible ||
				   controlsContextMenuStrip.Visible || menuvContextMenuStrip.Visible ||
				   menuAContextMenuStrip.Visible || contextMenuStrip.Visible ||
				   chaptersContextMenuStrip.Visible || audioContextMenuStrip.Visible ||
				   subtitlesContextMenuStrip.Visible ||
				   helpContextMenuStrip.Visible || playContextMenuStrip.Visible)
				{
				// At least one menu is showing, so outputWindow is told a context menu is up; when
				// the last one closes, the else branch clears the flag.
				outputWindow.setContextMenu(true);
			}
			else
			{
			outputWindow.setContextMenu(false);
			}
		}

		/// <summary>
		/// Each VisibleChanged handler of this kind returns its tab button to STANDARD when its
		/// menu closes, so the button stops looking pressed.
		/// </summary>
		private void visualizationContextMenuStrip_VisibleChanged(object sender, EventArgs e)
		{
		if(!visualizationContextMenuStrip.Visible)
			{
				tabsControl.visualizationTextState = TabsControl.ButtonState.STANDARD;
				// Invalidate makes tabsControl repaint so the new button state shows right away.
				tabsControl.Invalidate();
			}
		}

		private void chaptersContextMenuStrip_VisibleChanged(object sender, EventArgs e)
		{
		if(!chaptersContextMenuStrip.Visible)
			{
				tabsControl.chaptersTextState = TabsControl.ButtonState.STANDARD;
				tabsControl.Invalidate();
			}
		}

		private void subtitlesContextMenuStrip_VisibleChanged(object sender, EventArgs e)
		{
		if(!subtitlesContextMenuStrip.Visible)
			{
				tabsControl.subtitlesTextState = TabsControl.ButtonState.STANDARD;
				tabsControl.Invalidate();
			}
		}

		private void menuvContextMenuStrip_VisibleChanged(object sender, EventArgs e)
		{
		if(!menuvContextMenuStrip.Visible)
			{
				tabsControl.videoTextState = TabsControl.ButtonState.STANDARD;
				tabsControl.Invalidate();
			}
		}

		private void menuAContextMenuStrip_VisibleChanged(object sender, EventArgs e)
		{
		if(!menuAContextMenuStrip.Visible)
			{
				tabsControl.audioTextState = TabsControl.ButtonState.STANDARD;
				tabsControl.Invalidate();
			}
		}

		private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
		{
			aboutShow();
		}

		private void updatesToolStripMenuItem_Click(object sender, EventArgs e)
		{
		Process.Start("http://www.media-player.example/update.htm?version=079");
		}

		private void visitToolStripMenuItem_Click(object sender, EventArgs e)
		{
		Process.Start("http://www.media-player.example");
		}

		private void helpContextMenuStrip_VisibleChanged(object sender, EventArgs e)
		{
		if(!helpContextMenuStrip.Visible)
			{
				tabsControl.helpTextState = TabsControl.ButtonState.STANDARD;
				tabsControl.Invalidate();
			}
		}

		private void controlsContextMenuStrip_VisibleChanged(object sender, EventArgs e)
		{
		if(!controlsContextMenuStrip.Visible)
			{
				tabsControl.controlsTextState = TabsControl.ButtonState.STANDARD;
				tabsControl.Invalidate();
			}
		}

		private void volumeMuteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Mute is a step of -100 through the same volumeChange call that the -10 and +10 items
			// use.
			controlPanel.volumeChange(-100);
		}

		private void volumeDownToolStripMenuItem_Click(object sender, EventArgs e)
		{
			controlPanel.volumeChange(-10);
		}

		private void volumeUpToolStripMenuItem_Click(object sender, EventArgs e)
		{
			controlPanel.volumeChange(10);
		}

		private void jumpBackToolStripMenuItem_Click(object sender, EventArgs e)
		{
			rewind();
		}

		private void jumpAheadToolStripMenuItem_Click(object sender, EventArgs e)
		{
			fastforward();
		}

		private void previousToolStripMenuItem_Click(object sender, EventArgs e)
		{
			skipBackward();
		}

		private void nextToolStripMenuItem_Click(object sender, EventArgs e)
		{
			skipForward();
		}

		private void stopToolStripMenuItem_Click(object sender, EventArgs e)
		{
			stop();
		}

		private void playPauseToolStripMenuItem_Click(object sender, EventArgs e)
		{
			togglePause();
		}
		
		/// <summary>
		/// Pauses only in VIDEOPLAYING or MUSICPLAYING; every other state, buffering included, goes
		/// to play().
		/// </summary>
		private void togglePause()
		{
			 if (outputWindow.mediaState == OutputWindow.MediaState.VIDEOPLAYING ||
				 outputWindow.mediaState == OutputWindow.MediaState.MUSICPLAYING)
			{
				pause();
			}
			else
			{
				play();
			}
		}

		private void playContextMenuStrip_VisibleChanged(object sender, EventArgs e)
		{
			if (!playContextMenuStrip.Visible)
			{
				tabsControl.playTextState = TabsControl.ButtonState.STANDARD;
				tabsControl.Invalidate();
			}
		}

		/// <summary>
		/// Loads plugin instances from the per-user plugins folder and returns them, with names
		/// holding the source file path for each instance at the same index. A file that holds two
		/// plugin types gives two instances and the same path twice.
		/// </summary>
		private List<PluginControl.PluginMain> loadPlugins(out List<string> names)
		{
			names = new List<string>();
			List<PluginControl.PluginMain> plugins = new List<PluginControl.PluginMain>();

			// The folder is created on first run, so GetFiles below always has a directory to
			// read.
			if(!Directory.Exists(Application.UserAppDataPath + "\\plugins\\"))
				Directory.CreateDirectory(Application.UserAppDataPath + "\\plugins\\");

			DirectoryInfo pluginsDir = new DirectoryInfo(Application.UserAppDataPath + "\\plugins\\");
			FileInfo[] files = pluginsDir.GetFiles("*.kantaris");

			foreach (FileInfo curPlugin in files)
			{
				try
				{
					// The assembly is loaded from the file's bytes rather than its path, so the
					// file is not held open and can still be deleted in the catch block.
					Assembly pluginAssembly = Assembly.Load(File.ReadAllBytes(curPlugin.FullName));
					Type[] pluginTypes = pluginAssembly.GetTypes();
					foreach (Type curType in pluginTypes)
					{
						// Only a type whose direct base type is PluginMain is taken; a class that
						// derives from it through another class is skipped.
						if (curType.BaseType == typeof(PluginControl.PluginMain))
						{
							plugins.Add((PluginControl.PluginMain)Activator.CreateInstance(curType));
							names.Add(curPlugin.FullName);
						}
					}
				}
				catch (Exception ex)
				{
					// Activator wraps constructor failures, which is why InnerException is
					// shown instead of the outer message; a file that does not load has none.
					System.Windows.Forms.DialogResult dr = MessageBox.Show("Kantaris can't load " + curPlugin.FullName + ", \nError message:" + (ex.InnerException ?? ex) + " \nDo you want to uninstall this plugin?", "Problem with plugin", MessageBoxButtons.YesNo, MessageBoxIcon.Hand);
					// Choosing Yes deletes the file so it is not offered again on the next load;
					// choosing No keeps it, and the same prompt comes back next time.
					if (dr == DialogResult.Yes)
					{
						File.Delete(curPlugin.FullName);
					}
				}
			}
			return plugins;
		}

		private void videoAdjustToolStripMenuItem_Click(object sender, EventArgs e)
		{
			outputWindow.videoProperties.Show();
		}

		private void doubleSizeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Sizes are factors of the original video size: 1.4 for this item, 0.7 for the half
			// item and 1 for the original item.
			outputWindow.setVideoSize(1.4);
		}

		private void halfSizeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			outputWindow.setVideoSize(0.7);
		}

		private void origSizeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			outputWindow.setVideoSize(1);
		}

		private void scaleToFitToolStripMenuItem_Click(object sender, EventArgs e)
		{
			outputWindow.videoStretchedToFit();
		}

		private void toggleSubsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The item's text is the only record of the subtitle state: showSubtitles means
			// subtitles are hidden now. Both menus get the same text so the two stay in step, and
			// fullscreen() reads this text too.
			if (toggleSubsToolStripMenuItem.Text.Equals(showSubtitles))
			{
				outputWindow.showSubtitle();
				toggleSubsToolStripMenuItem.Text = hideSubtitles;
				menutoggleSubsToolStripMenuItem.Text = hideSubtitles;
			}
			else
			{
				outputWindow.hideSubtitle();
				toggleSubsToolStripMenuItem.Text = showSubtitles;
				menutoggleSubsToolStripMenuItem.Text = showSubtitles;
			}
		}

		private void syncSubtitlesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			outputWindow.showSyncSubs();
		}

		private void onlineSubtitlesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			outputWindow.openSubShow();
		}

		private void subFromFile_Click(object sender, EventArgs e)
		{
			fileForm = new FileForm();
			fileForm.Show();
			// openSubtitles returns null when no file is picked, and then the current subtitle is
			// left alone.
			string subPathName = fileForm.openSubtitles();
			if (subPathName != null)
				outputWindow.setSubtitle(subPathName);
			fileForm.Close();
		}

		private void syncAudioToolStripMenuItem_Click(object sender, EventArgs e)
		{
			outputWindow.syncSubtitles();
		}

		private void fullscreenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			            this.fullscreen();
        }

		private void SettingsStripMenuItem_Click(object sender, EventArgs e)
		{
			settingsShow();
		}

		private void internetStreamToolStripMenuItem_Click(object sender, EventArgs e)
		{
			openStream();
		}

		private void audioCDToolStripMenuItem_Click(object sender, EventArgs e)
		{
			openCD();
		}

		private void dVDToolStripMenuItem_Click(object sender, EventArgs e)
		{
			openDVD();
		}

		private void folderToolStripMenuItem_Click(object sender, EventArgs e)
		{
			openFolder();
		}

		private void loadFileToolStripMenuItem_Click(object sender, EventArgs e)
		{
			openFile();
		}

        private void rightEdge_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the left button starts a drag-resize. The timer polls the cursor until MouseUp
            // stops it.
            if (e.Button == MouseButtons.Left)
                timerRight.Start();
        }

        /// <summary>
        /// Copies a width by height block starting at (x, y) in the source into a new bitmap of the
        /// same size, with no scaling. For example, crop(img, 100, 50, 20, 10) gives pixels 20 to
        /// 119 across and 10 to 59 down.
        /// </summary>
        public Image crop(Image image, int width, int height, int x, int y)
        {
            try
            {
                Bitmap bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
                Graphics gfx = Graphics.FromImage(bmp);
                gfx.DrawImage(image, new Rectangle(0, 0, width, height), x, y, width, height, GraphicsUnit.Pixel);
                gfx.Dispose();
                return bmp;
            }
            catch (Exception)
            {
                // Any failure in allocating or drawing returns null rather than throwing, so
                // callers must check for null.
                return null;
            }
        }

        private void rightEdge_MouseUp(object sender, MouseEventArgs e)
        {
            timerRight.Stop();
        }

        /// <summary>
        /// The cursor that the right edge shows picks the mode: SizeWE moves only the right side,
        /// SizeNESW the top-right corner, and SizeNWSE the bottom-right corner.
        /// </summary>
        private void timerRight_Tick(object sender, EventArgs e)
        {
            int X = System.Windows.Forms.Control.MousePosition.X;
            int Y = System.Windows.Forms.Control.MousePosition.Y;

            if (rightEdge.Cursor == System.Windows.Forms.Cursors.SizeWE)
            {
                this.Width = System.Windows.Forms.Control.MousePosition.X - this.Location.X;
            }
            else if (rightEdge.Cursor == System.Windows.Forms.Cursors.SizeNESW)
            {

                // H is the bottom edge, kept so the bottom stays put while the top follows the
                // cursor. With Location.Y 100 and Height 400, H is 500; a cursor at Y 150 gives
                // top 150 and height 350.
                int H = Location.Y + this.Height;

                Location = new Point(Location.X, Y);


                this.Height = H - Y;
                this.Width = X - Location.X;
            }
            else if (rightEdge.Cursor == System.Windows.Forms.Cursors.SizeNWSE)
            {
                // The bottom-right corner leaves the location alone, so width and height are just
                // the cursor's distance from the top-left corner.
                this.Height = Y - Location.Y;
                this.Width = X - Location.X;
            }
        }



        private void leftEdge_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                timerLeft.Start();
        }

        private void leftEdge_MouseUp(object sender, MouseEventArgs e)
        {
            timerLeft.Stop();
        }

        /// <summary>
        /// Mirrors timerRight_Tick for the left edge: the left side follows the cursor while the
        /// right edge stays fixed.
        /// </summary>
        private void timerLeft_Tick(object sender, EventArgs e)
        {

            int X = System.Windows.Forms.Control.MousePosition.X;
            int Y = System.Windows.Forms.Control.MousePosition.Y;

            if (leftEdge.Cursor == System.Windows.Forms.Cursors.SizeWE)
            {
                // W is the right edge. With Location.X 300 and Width 500, W is 800; a cursor at X
                // 250 gives a left edge at 250 and a width of 550.
                int W = Location.X + this.Width;
                Location = new Point(X, Location.Y);

                this.Width = W - X;
            }

            else if (leftEdge.Cursor == System.Windows.Forms.Cursors.SizeNESW)
            {
                int W = Location.X + this.Width;
                Location = new Point(X, Location.Y);

                this.Width = W - X;
                // Bottom-left corner: the bottom follows the cursor, measured from the unchanged
                // top.
                this.Height = Y - Location.Y;
            }
            else if (leftEdge.Cursor == System.Windows.Forms.Cursors.SizeNWSE)
            {
                // Top-left corner: the right and bottom edges are saved first, because moving
                // Location would otherwise change the edges they are measured from.
                int W = Location.X + this.Width;
                int H = Location.Y + this.Height;
                Location = new Point(X, Y);

                this.Width = W - X;
                this.Height = H - Y;

            }
        }

        private void controlPanel_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the bottom-edge cursor starts a resize from the control panel; a press anywhere
            // else on it does not.
            if (controlPanel.Cursor == System.Windows.Forms.Cursors.SizeNS)
                timerDown.Start();
        }

        private void controlPanel_MouseUp(object sender, MouseEventArgs e)
        {
            timerDown.Stop();
        }

        /// <summary>
        /// The bottom edge follows the cursor and the top stays put.
        /// </summary>
        private void timerDown_Tick(object sender, EventArgs e)
        {
            this.Height = System.Windows.Forms.Control.MousePosition.Y - this.Location.Y;
        }

        /// <summary>
        /// The top edge follows the cursor. H is the bottom edge worked out before anything moves,
        /// so setting Height and then Location leaves the bottom fixed.
        /// </summary>
        private void timerUp_Tick(object sender, EventArgs e)
        {
            int H = Location.Y + this.Height;
            int Y = System.Windows.Forms.Control.MousePosition.Y;

            this.Height = H - Y;
            Location = new Point(Location.X, Y);
        }

        /// <summary>
        /// grabOffset is the grab offset inside the form, so the point that was grabbed stays under
        /// the cursor while the window moves.
        /// </summary>
        private void timerMove_Tick(object sender, EventArgs e)
        {

            Point cursorPosition = System.Windows.Forms.Control.MousePosition;
            this.Location = new Point(cursorPosition.X - grabOffset.X, cursorPosition.Y - grabOffset.Y);
        }
        /// <summary>
        /// Raised by a press on the tab strip. The cursor shape picks between resizing from the top
        /// edge and dragging the whole window.
        /// </summary>
        private void tabsControl_TopEvent(object sender, EventArgs e)
        {

            // In fullscreen the window neither moves nor resizes; the cursor is reset and nothing
            // starts.
            if (fullScreen == true)
            {
                Cursor.Current = Cursors.Default;
                return;
            }

            if (tabsControl.Cursor == System.Windows.Forms.Cursors.SizeNS)
            {
                timerUp.Start();
            }
            else
            {
                // The grab point is stored in client coordinates for timerMove_Tick to subtract
                // from each cursor position.
                grabOffset = this.PointToClient(System.Windows.Forms.Control.MousePosition);
                timerMove.Start();
            }
        }

        private void tabsControl_MouseUp(object sender, MouseEventArgs e)
        {
            // Both timers are stopped, whichever was started, since the mouse-up handler does not
            // know which drag was running.
            timerUp.Stop();
            timerMove.Stop();
        }

		private void tabsControl_MinimizedEvent(object sender, EventArgs e)
		{
			this.WindowState = FormWindowState.Minimized;
		}

        private void tabsControl_MaximizedEvent(object sender, EventArgs e)
        {
            // Mono reports a maximized window as Normal; its bounds tell (a fullscreen window may
            // fill the working area too).
            if (WindowState == FormWindowState.Maximized || (!fullScreen && Bounds == SystemInformation.WorkingArea))
            {
                // Restore path. fullscreen() toggles the flag, so calling it while fullScreen is
                // true leaves fullscreen and puts back the saved bounds.
                WindowState = FormWindowState.Normal;
                tabsControl.maxState = TabsControl.ButtonState.STANDARD;
                if (fullScreen == true)
                {
                    fullscreen();
                }
                // Mono does not restore a window that it reads as Normal: the bounds kept on maximize
                // are set back.
                if (Bounds == MaximizedBounds)
                    Bounds = new Rectangle(oldLocation, new Size(oldWidth, oldHeight));
                // If the width still equals the working area, no usable normal bounds were
                // restored, so a fixed 720 by 536 window at (200, 100) is used instead.
                if (Width == SystemInformation.WorkingArea.Width)
                {
                    Location = new Point(200, 100);
                    Size = new Size(720, 536);
                }
            }
            else
            {
                // Maximize path. Fullscreen is left first so its saved bounds come back before the
                // window is maximized.
                if (fullScreen == true)
                {
                    fullscreen();
                }
                // MaximizedBounds is set to the working area so a maximized window leaves the
                // taskbar visible; the restore checks above compare against this value.
                MaximizedBounds = SystemInformation.WorkingArea;
                // Mono cannot tell a maximized window (it reads Normal), so it could not restore one
                // that the window manager maximized: there the bounds alone maximize, and the normal
                // bounds are kept as for fullscreen.
                if (Type.GetType("Mono.Runtime") == null)
                    WindowState = FormWindowState.Maximized;
                else
                {
                    oldLocation = Location;
                    oldWidth = Width;
                    oldHeight = Height;
                    Bounds = MaximizedBounds;
                }
            }
        }

        private void tabsControl_FullscreenEvent(object sender, EventArgs e)
        {
            fullscreen();
        }

        /// <summary>
        /// Toggles fullscreen and keeps tabsControl, controlPanel, the edge strips and the saved
        /// bounds in step with fullScreen.
        /// </summary>
        private void fullscreen()
        {

            fullScreen = !fullScreen;
            tabsControl.setFullscreen(fullScreen);
            controlPanel.setFullscreen(fullScreen);
            if (fullScreen)
            {
                // The window is made Normal and any maximized bounds are undone before oldLocation
                // and the sizes are saved, so leaving fullscreen returns to normal bounds, not to
                // the maximized ones.
                this.WindowState = FormWindowState.Normal;
                // Mono does not restore a window that it reads as Normal (see tabsControl_MaximizedEvent).
                if (Bounds == MaximizedBounds)
                    Bounds = new Rectangle(oldLocation, new Size(oldWidth, oldHeight));
                tabsControl.maxState = TabsControl.ButtonState.STANDARD;
                tabsControl.fullState = TabsControl.ButtonState.ACTIVE;
                // The resize edges are hidden, since resizing is blocked while in fullscreen.
                this.leftEdge.Visible = false;
                this.rightEdge.Visible = false;
                oldLocation = Location;
                oldWidth = Width;
                oldHeight = Height;
                // The screen that holds most of the window is filled, which keeps fullscreen on
                // the current monitor when there are several.
                Screen currentScreen = Screen.FromControl(this);

                Location = currentScreen.Bounds.Location;
                Width = currentScreen.Bounds.Width;
                Height = currentScreen.Bounds.Height;


                // The cursor position is kept when fullscreen starts, for mouseCheck, which is
                // started at the end of this branch.
                oldmousePosition = Control.MousePosition;

                this.TopMost = true;
                // The menu text shows subtitles are on, so showSubs is called again once the
                // window changes size; the same check runs when fullscreen ends.
                if (!toggleSubsToolStripMenuItem.Text.Equals(showSubtitles))
                {
                    outputWindow.showSubs();
                }
                mouseCheck.Start();
            }
            else
            {
                // Leaving: the saved bounds come back and TopMost is dropped from the form and
                // from the subtitles.
                tabsControl.fullState = TabsControl.ButtonState.STANDARD;
                this.WindowState = FormWindowState.Normal;
                this.leftEdge.Visible = true;
                this.rightEdge.Visible = true;
                Location = oldLocation;
                Width = oldWidth;
                Height = oldHeight;
                this.TopMost = false;
                outputWindow.removeSubsTopMost();

                mouseCheck.Stop();
                if (!toggleSubsToolStripMenuItem.Text.Equals(showSubtitles))
                {
                    outputWindow.showSubs();
                }
            }
        }

        /// <summary>
        /// Saves the window state to the settings before stopping and exiting. In fullscreen the
        /// saved rectangle is the bounds kept before entering it, so the next start does not open
        /// at full-screen size.
        /// </summary>
        private void tabsControl_CloseEvent(object sender, EventArgs e)
        {
            Settings.Default.WState = WindowState;
            Settings.Default.WFull = fullScreen;
			if (!fullScreen)
			{
				Settings.Default.WRect = new Rectangle(Location, Size);
			}
			else
			{
				Settings.Default.WRect = new Rectangle(oldLocation, new Size(oldWidth, oldHeight));
			}
            
			// Saved before stop() and the cleanup below, so a failure later on cannot lose the
			// window settings.
			Settings.Default.Save();
            
            stop();
            // Removes the temp folder that holds buffered stream files. Any error, such as a file
            // still in use, is ignored so the exit still happens.
            try
            {
                DirectoryInfo tempInfo = new DirectoryInfo(Path.GetTempPath() + "kantaris\\");
                if (tempInfo.Exists)
                {
                    tempInfo.Delete(true);
                }
            }
            catch (Exception)
            {
                
            }
            // The screensaver is switched back on only if it was on before; the flag is set
            // elsewhere.
            if (screenSaverWasActive)
            {
                SystemParametersInfo(SPI_SETSCREENSAVEACTIVE, true, 0, 0);
            }
            Application.Exit();
        }
       
        /// <summary>
        /// Several picked files are added to the playlist, which is then shown. A single file goes
        /// through fileHandler only if it exists. A cancelled dialog returns null and nothing is
        /// added.
        /// </summary>
        private void openFile()
        {
            fileForm = new FileForm();
			fileForm.Show();
			// The dialog form is kept on top so it is not hidden behind a TopMost fullscreen
			// window.
			fileForm.TopMost = true;
			string[] files = fileForm.openFile();
			fileForm.Close();
			if (files != null)
			{
				if(files.Length > 1)
				{
					for(int i = 0; i < files.Length; i++)
					{
						playlistcontrol1.add(files[i]);
					}
					playlistcontrol1.updateList();
					playlistShow();
				}
				else if(File.Exists(files[0]))
				{
					fileHandler(files[0]);
					}
			}
			fileForm.Close();
			// TopMost is set again in fullscreen so the player stays above other windows after the
			// dialog closes.
			if (fullScreen)
			{
				TopMost = true;
			}
        }

        private void playlistShow()
        {
            splitContainer.Panel2Collapsed = false;
            // Widens the playlist to 250 pixels when it is narrower and the form is wider than
            // 250. With Width 800 and SplitterDistance 700, the panel is 100 wide, so the splitter
            // moves to 550.
            if (((this.Width - this.splitContainer.SplitterDistance) < 250) && this.Width > 250)
            {
                this.splitContainer.SplitterDistance = this.Width - 250;
            }
            controlPanel.playlistState = ControlPanel.ButtonState.ACTIVE;
            updateControls();
        }

        private void playlistHide()
        {
            splitContainer.Panel2Collapsed = true;
            controlPanel.playlistState = ControlPanel.ButtonState.STANDARD;
            updateControls();
        }

        /// <summary>
        /// Appends a file and plays it by its new index. The index is the count before the add, so
        /// with an empty playlist it is 0 and playIndex is not called.
        /// </summary>
        private void fileHandler(string filePath)
        {
            int index = playlistcontrol1.count;
            playlistcontrol1.add(filePath);
            playlistcontrol1.updateList();

            if (index > 0)
            {
                playlistcontrol1.playIndex(index);
            }
        }

        /// <summary>
        /// Opens files from the control panel, then returns the eject button to STANDARD and
        /// redraws the controls.
        /// </summary>
        private void controlPanel_OpenEvent(object sender, EventArgs e)
        {
			this.openFile();
            controlPanel.ejectState = ControlPanel.ButtonState.STANDARD;
            updateControls();
        }

        //file related code

        private void playlistcontrol1_PlayEvent(object sender, PlayItem pi)
        {
            // A file ending in .kan is unzipped before anything else is done with the item; an
            // empty file name skips that step.
            string file = pi.filename;
            if(pi.filename != "")
                if (file.ToLower().EndsWith(".kan"))
                {
                    UnZip zip = new UnZip();
                    zip.UnZipFile(file);
                }
            // Each new item resets the title to loading, the subtitle toggle to show, the update
            // timer and any loaded subtitle. waitingFile is cleared too, so an earlier pending
            // stream is dropped.
            controlPanel.titleText = "loading...";
            toggleSubsToolStripMenuItem.Text = showSubtitles;
            menutoggleSubsToolStripMenuItem.Text = showSubtitles;
            controlPanel.Invalidate();
            timerUpdate.Stop();
            outputWindow.removeSub();
            waitingFile = "";
            // Buffered items are downloaded by bufferWorker into the temp folder before or while
            // they play.
            if (pi.buffer)
            {
                stop();
                // An idle worker starts on this stream, with its stop flag cleared and the start
                // time taken for measuring the download.
                if (!bufferWorker.IsBusy)
                {
                    bufferStop = false;
                    bufferLoaded = false;
					startTime = DateTime.Now;
                    currBuffer = pi.filename;
                    
                    bufferWorker.RunWorkerAsync(pi.filename);
                }
                else
                {
                    // The same stream is already downloading, so the part already buffered in the
                    // temp folder is loaded instead of starting again.
                    if (currBuffer.Equals(pi.filename))
                    {
                        // URL-like names keep their last path segment as the temp file name; any
                        // other name uses a fixed buffer file.
                        if (currBuffer.Contains("/"))
                        {
                            String bufferedFile = Path.GetTempPath() + "kantaris\\" + currBuffer.Substring(currBuffer.LastIndexOf('/') + 1);
                            outputWindow.load(new PlayItem() { filename = bufferedFile });
                        }
                        else
                        {
                            String bufferedFile = Path.GetTempPath() + "kantaris\\buffer";
                            outputWindow.load(new PlayItem() { filename = bufferedFile });
                        }
                    }
                    else
                    {
                        // A different stream is wanted while the worker is busy: the worker is
                        // told to stop and the new name is kept in waitingFile.
                        bufferStop = true;
                        waitingFile = pi.filename;
                    }
                }
                
            }
            else if (pi.isVideo)
            {
                // Any non-buffered item sets bufferStop, so a download still running for another
                // item is told to stop.
                bufferStop = true;
                outputWindow.playVideo(pi);
            }
            else
            {
                bufferStop = true;
                string nextFile = pi.filename;
                if (nextFile.ToLower().EndsWith(".m3u"))
                {
                    // A playlist file is replaced by its contents: the last playlist entry is
                    // removed and the file's entries are loaded, and the same steps repeat for
                    // .asx, .pls and .xspf.
                    playlistcontrol1.remove(playlistcontrol1.count - 1);
                    playlistcontrol1.load(nextFile);
                    playlistcontrol1.updateList();
                    playlistShow();
                }
                else if (nextFile.ToLower().EndsWith(".asx"))
                {
                    playlistcontrol1.remove(playlistcontrol1.count - 1);
                    playlistcontrol1.loadASX(File.ReadAllText(nextFile), false);
                    playlistcontrol1.updateList();
                    playlistShow();
                }
                else if (nextFile.ToLower().EndsWith(".pls"))
                {
                    playlistcontrol1.remove(playlistcontrol1.count - 1);
                    playlistcontrol1.loadPLS(nextFile);
                    playlistcontrol1.updateList();
                    playlistShow();
                }
                else if (nextFile.ToLower().EndsWith(".xspf"))
                {
                    playlistcontrol1.remove(playlistcontrol1.count - 1);
                    playlistcontrol1.loadXSPF(nextFile);
                    playlistcontrol1.updateList();
                    playlistShow();
                }
                else if (nextFile.ToLower().EndsWith(".cda"))
                {
                    // The track's folder is the drive root for the CD lookup ("D:\" on Windows).
                    int cdDrive = outputWindow.getAudioCDDrive(Path.GetDirectoryName(nextFile) + "\\");
                    // A negative result means no CD drive was found for that root, and then
                    // nothing plays.
                    if (cdDrive >= 0)
                    {
                        audioCD(cdDrive);
                    }
                }
                else if (nextFile.Length == 3 && nextFile[2] == '"')
                {
                    if (new DirectoryInfo(nextFile.Substring(0, 2) + "\\Video_TS").Exists)
                    {
                        outputWindow.load(new PlayItem() { filename = "dvd://" + nextFile.Substring(0, 2) });
                        // The double-click handler is taken off the video panel while the DVD
                        // plays.
                        outputWindow.backPanel.DoubleClick -= new System.EventHandler(this.outputWindow_DoubleClick);
                    }
                    else
                    {
                        // Without a Video_TS folder the drive is tried as an audio CD; the drive
                        // entry itself is removed from the playlist before the tracks are loaded.
                        int cdDrive = outputWindow.getAudioCDDrive(nextFile.Substring(0, 2) + "\\");
                        if (cdDrive >= 0)
                        {
                            playlistcontrol1.remove(playlistcontrol1.count - 1);
                            audioCD(cdDrive);
                        }
                    }
                }
                else
                {
                    // Everything else goes to outputWindow.load unchanged.
                    outputWindow.load(pi);
                }
            }
        }

        /// <summary>
        /// Polls playback on each tick. While media plays it refreshes the progress bar, the times,
        /// the window title, the context menu and the tab play state. Once playback stops it moves
        /// to the next track, or resets everything to idle when none is left.
        /// </summary>
        private void timerUpdate_Tick(object sender, EventArgs e)
        {
            if (outputWindow.IsPlaying())
            {
                // While music buffers, only the title changes; times and menus are left as they
                // were.
                if (outputWindow.mediaState == OutputWindow.MediaState.MUSICBUFFERING)
                {
                    controlPanel.titleText = "buffering...";
                    controlPanel.Invalidate();
                }
                else if (outputWindow.mediaState == OutputWindow.MediaState.VIDEOPLAYING)
                {
                    long total = outputWindow.getTotalTime();
                    long elapsed = outputWindow.elapsedTime();
                    long remaining = total - elapsed;
                    // The progress bar takes the elapsed share of the total, from 0 to 1: 30000
                    // elapsed of 120000 gives 0.25.
                    controlPanel.setProgress((double)elapsed / (double)total);
                    // For a buffered stream the title shows how much is downloaded instead of the
                    // track name.
                    if (playlistcontrol1.getCurrent() != null && playlistcontrol1.getCurrent().buffer)
                    {
                        controlPanel.titleText = "buffering:" + (bufferBytes / 10485.76 / 10);
                    }
                    else
                    {
                        if (playlistcontrol1.getCurrent() != null)
                        {
                            PlayItem currentFile = playlistcontrol1.getCurrent();
                            controlPanel.titleText = currentFile.title;
                            // Video times are divided by 1000 before FixTimespan; in the audio
                            // branch below, the values are passed in unchanged.
                            this.Text = currentFile.title + " " + string.Format("{0:#0.00} - {1:#0.00}", outputWindow.FixTimespan(elapsed / 1000), outputWindow.FixTimespan(total / 1000));
                        }
                        else
                        {
                            this.Text = string.Format("{0:#0.00} - {1:#0.00}", outputWindow.FixTimespan(elapsed / 1000), outputWindow.FixTimespan(total / 1000));
                        }
                    }
                    tabsControl.titleBarText = this.Text;
                    controlPanel.timePText = string.Format("{0:#0.00}", outputWindow.FixTimespan(elapsed / 1000));
                    controlPanel.timeRText = "-" + string.Format("{0:#0.00}", outputWindow.FixTimespan(remaining / 1000));
                    tabsControl.Invalidate();
                    // The context menu and the enabled state of the transport items change only
                    // when the mode changes, not on every tick.
                    if (outputWindow.ContextMenuStrip != videoContextMenuStrip)
                    {
                        outputWindow.ContextMenuStrip = videoContextMenuStrip;
                    }

                    if (tabsControl.playState != TabsControl.PlayState.VIDEO)
                    {
                        tabsControl.playState = TabsControl.PlayState.VIDEO;
                        stopToolStripMenuItem.Enabled = true;
                        nextToolStripMenuItem.Enabled = true;
                        previousToolStripMenuItem.Enabled = true;
                        jumpAheadToolStripMenuItem.Enabled = true;
                        jumpBackToolStripMenuItem.Enabled = true;
                        tabsControl.Invalidate();
                    }

                    // Only DVDs have their subtitle, audio and chapter menus rebuilt on each tick.
                    if (outputWindow.playingDVD)
                    {
                        videoUpdate();
                    }
                }
                else if (outputWindow.mediaState == OutputWindow.MediaState.MUSICPLAYING)
                {
                    long total = outputWindow.getTotalTime();
                    long elapsed = outputWindow.elapsedTime();
                    long remaining = total - elapsed;
                    controlPanel.setProgress((double)elapsed / (double)total);

                    PlayItem currentFile = playlistcontrol1.getCurrent();
                    if (currentFile != null && currentFile.buffer)
                    {
                        controlPanel.titleText = "buffering:" + (bufferBytes / 10485.76 / 10);
                    }
                    else
                    {
                        if (currentFile != null)
                        {
                            // In the audio branch the window title is set only when no buffering
                            // text is shown, but titleBarText copies it either way.
                            this.Text = currentFile.title + " " + string.Format("{0:#0.00} - {1:#0.00}", outputWindow.FixTimespan(elapsed), outputWindow.FixTimespan(total));
                        }
                        else
                        {
                            this.Text = string.Format("{0:#0.00} - {1:#0.00}", outputWindow.FixTimespan(elapsed), outputWindow.FixTimespan(total));
                        }
                    }
                    tabsControl.titleBarText = this.Text;
                    controlPanel.timePText = string.Format("{0:#0.00}", outputWindow.FixTimespan(elapsed));
                    controlPanel.timeRText = "-" + string.Format("{0:#0.00}", outputWindow.FixTimespan(remaining));
                    tabsControl.Invalidate();

                    if (outputWindow.ContextMenuStrip != audioContextMenuStrip)
                    {
                        outputWindow.ContextMenuStrip = audioContextMenuStrip;
                    }
                    if (tabsControl.playState != TabsControl.PlayState.AUDIO)
                    {
                        tabsControl.playState = TabsControl.PlayState.AUDIO;
                        stopToolStripMenuItem.Enabled = true;
                        nextToolStripMenuItem.Enabled = true;
                        previousToolStripMenuItem.Enabled = true;
                        jumpAheadToolStripMenuItem.Enabled = true;
                        jumpBackToolStripMenuItem.Enabled = true;
                        tabsControl.Invalidate();
                    }
                }
            }
            else
            {
                // nextTrack returns false when no track follows; only then is the player reset to
                // idle.
                if (!playlistcontrol1.nextTrack())
                {
                    timerUpdate.Stop();
                    outputWindow.removeSub();
                    controlPanel.playState = ControlPanel.ButtonState.STANDARD;
                    updateControls();
                    outputWindow.clearVis();
                    if (outputWindow.ContextMenuStrip != contextMenuStrip)
                    {
                        outputWindow.ContextMenuStrip = contextMenuStrip;
                    }
                    if (tabsControl.playState != TabsControl.PlayState.IDLE)
                    {
                        tabsControl.playState = TabsControl.PlayState.IDLE;
                        stopToolStripMenuItem.Enabled = false;
                        nextToolStripMenuItem.Enabled = false;
                        previousToolStripMenuItem.Enabled = false;
                        jumpAheadToolStripMenuItem.Enabled = false;
                        jumpBackToolStripMenuItem.Enabled = false;
                        tabsControl.Invalidate();
                    }
                    // The chapter count goes back to zero so the next DVD rebuilds its chapter
                    // menus even if its count matches the previous one.
                    oldChapterCount = 0;
                    chaptersToolStripMenuItem.DropDownItems.Clear();
                    chaptersContextMenuStrip.Items.Clear();
                }
            }
        }

        /// <summary>
        /// Rebuilds the embedded-subtitle and audio-language menus in both menus from the playing
        /// video, and the chapter menus when the chapter count changes. It is called on every tick
        /// while a DVD plays.
        /// </summary>
        private void videoUpdate()
        {
            ArrayList subs = outputWindow.getSubinVideo();
            // A menu is cleared only when the new list has entries, so an empty list leaves the
            // earlier entries in place.
            if (subs.Count > 0)
            {
                embeddedSubtitlesToolStripMenuItem.DropDownItems.Clear();
                menuembeddedSubtitlesToolStripMenuItem.DropDownItems.Clear();
            }
            // Both menus get the same entries in the same order, so a clicked item's index is the
            // same track number in either menu.
            for (int i = 0; i < subs.Count; i++)
            {
                embeddedSubtitlesToolStripMenuItem.DropDownItems.Add((string)subs[i]);
                menuembeddedSubtitlesToolStripMenuItem.DropDownItems.Add((string)subs[i]);
                embeddedSubtitlesToolStripMenuItem.DropDownItems[embeddedSubtitlesToolStripMenuItem.DropDownItems.Count - 1].Click += new EventHandler(subLanguageClicked);
                menuembeddedSubtitlesToolStripMenuItem.DropDownItems[menuembeddedSubtitlesToolStripMenuItem.DropDownItems.Count - 1].Click += new EventHandler(subLanguageClicked);
            }

            ArrayList streams = outputWindow.getAudioStreamsinVideo();
            if (streams.Count > 0)
            {
                languageToolStripMenuItem.DropDownItems.Clear();
                menulanguageToolStripMenuItem.DropDownItems.Clear();
            }
            for (int i = 0; i < streams.Count; i++)
            {
                languageToolStripMenuItem.DropDownItems.Add((string)streams[i]);
                menulanguageToolStripMenuItem.DropDownItems.Add((string)streams[i]);
                languageToolStripMenuItem.DropDownItems[languageToolStripMenuItem.DropDownItems.Count - 1].Click += new EventHandler(languageClicked);
                menulanguageToolStripMenuItem.DropDownItems[menulanguageToolStripMenuItem.DropDownItems.Count - 1].Click += new EventHandler(languageClicked);
            }

            // Chapters are rebuilt only when the count changes, so items are not recreated on
            // every tick; for 3 chapters the items are "Chapter 1" to "Chapter 3".
            int newChapterCount = outputWindow.getChapters();
            if (newChapterCount != oldChapterCount)
            {
                oldChapterCount = newChapterCount;
                chaptersToolStripMenuItem.DropDownItems.Clear();
                chaptersContextMenuStrip.Items.Clear();
                int chapters = outputWindow.getChapters();
                for (int i = 0; i < chapters; i++)
                {
                    chaptersToolStripMenuItem.DropDownItems.Add("Chapter " + (i + 1));
                    chaptersToolStripMenuItem.DropDownItems[chaptersToolStripMenuItem.DropDownItems.Count - 1].Click += new EventHandler(chaptersClicked);
                    chaptersContextMenuStrip.Items.Add("Chapter " + (i + 1));
                    chaptersContextMenuStrip.Items[chaptersContextMenuStrip.Items.Count - 1].Click += new EventHandler(chaptersClicked);
                }
            }
            // The video size is updated on each call, after the menus.
            outputWindow.updateVideoSize();
        }

        /// <summary>
        /// Finds the clicked item's position in whichever of the two language menus holds it and
        /// passes that index on as the audio stream number.
        /// </summary>
        private void languageClicked(object sender, EventArgs e)
        {
            ToolStripItem item = (ToolStripItem)sender;
            int index = languageToolStripMenuItem.DropDownItems.IndexOf(item);
            if (index < 0)
            {
                index = menulanguageToolStripMenuItem.DropDownItems.IndexOf(item);
            }
            // If the item is in neither menu, IndexOf gives -1 and that is what gets passed.
            outputWindow.setAudioStream(index);
        }

        /// <summary>
        /// Works like languageClicked, for the embedded subtitle menus.
        /// </summary>
        private void subLanguageClicked(object sender, EventArgs e)
        {
            ToolStripItem item = (ToolStripItem)sender;
            int index = embeddedSubtitlesToolStripMenuItem.DropDownItems.IndexOf(item);
            if (index < 0)
            {
                index = menuembeddedSubtitlesToolStripMenuItem.DropDownItems.IndexOf(item);
            }
            outputWindow.setSubTrack(index);
        }

		/// <summary>
		/// Turns a menu label into the argument for setAspectRatio.
		/// </summary>
		private void aspectRatioClicked(object sender, EventArgs e)
		{
			ToolStripItem item = (ToolStripItem)sender;
			// A label with a dot loses the dot and gets "00" added, so "1.85" becomes "18500"; a
			// label without a dot, such as "16:9", is passed as it is.
			if (item.Text.Contains("."))
			{
				outputWindow.setAspectRatio(item.Text.Replace(".", "")+"00");
			}
			else
			{
				outputWindow.setAspectRatio(item.Text);
			}
		}
	}
}
