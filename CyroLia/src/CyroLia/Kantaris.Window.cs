using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualBasic.ApplicationServices;

namespace CyroLia
{
    // The window: configuration, menus of the title bar, activation, fullscreen mouse and a
    // second launch.
    public partial class Kantaris
    {
        /// <summary>
        /// Reads the language lines ("[Key]=Text") from the resource config into the strings the
        /// form uses, and hands them to the title bar and the playlist.
        /// </summary>
        private void loadConfig() {
            lines = Encoding.UTF8.GetString(Properties.Resources.config).Replace("\r", "").Split('\n');
            showSubtitles = configText("[Show subtitles]");
            hideSubtitles = configText("[Hide subtitles]");
            disableString = configText("[Disable]");
            playString = configText("[Play]");
            buffString = configText("[Buffer]");
            cancelString = configText("[Cancel]");
            streamString = configText("[Stream]");
            // The subtitle toggles start on the "show" text, which the menus compare against.
            toggleSubsToolStripMenuItem.Text = showSubtitles;
            menutoggleSubsToolStripMenuItem.Text = showSubtitles;
            tabsControl.setLanguage(lines);
            playlistcontrol1.setLanguage(lines);
            Options.setLanguage(lines);
        }

        /// <summary>
        /// The text after "=" on the line that starts with key; empty when no line has it.
        /// </summary>
        private string configText(string key) {
            foreach (string line in lines)
                if (line.StartsWith(key + "="))
                    return line.Substring(key.Length + 1);
            return "";
        }

        /// <summary>
        /// The default key map, one "Name=KeyValue" line each; the keys in use are in Settings.
        /// </summary>
        private void loadKeyMap() {
            keymap = Encoding.UTF8.GetString(Properties.Resources.keymap1).Replace("\r", "").Split('\n');
        }

        /// <summary>
        /// Shows a menu strip under its text on the title bar. A strip with no items does not
        /// open, so its text is set back at once.
        /// </summary>
        private void showMenuStrip(ContextMenuStrip strip, System.Drawing.Rectangle textRect, ref TabsControl.ButtonState textState) {
            strip.Show(tabsControl, textRect.X, textRect.Bottom);
            if (!strip.Visible) {
                textState = TabsControl.ButtonState.STANDARD;
                tabsControl.Invalidate();
            }
        }

        private void tabsControl_MenuPlayEvent(object sender, EventArgs e) {
            showMenuStrip(playContextMenuStrip, tabsControl.playTextRect, ref tabsControl.playTextState);
        }

        private void tabsControl_MenuControlsEvent(object sender, EventArgs e) {
            showMenuStrip(controlsContextMenuStrip, tabsControl.controlsTextRect, ref tabsControl.controlsTextState);
        }

        private void tabsControl_MenuAudioEvent(object sender, EventArgs e) {
            showMenuStrip(menuAContextMenuStrip, tabsControl.audioTextRect, ref tabsControl.audioTextState);
        }

        private void tabsControl_MenuVideoEvent(object sender, EventArgs e) {
            showMenuStrip(menuvContextMenuStrip, tabsControl.videoTextRect, ref tabsControl.videoTextState);
        }

        private void tabsControl_MenuSubtitlesEvent(object sender, EventArgs e) {
            showMenuStrip(subtitlesContextMenuStrip, tabsControl.subtitlesTextRect, ref tabsControl.subtitlesTextState);
        }

        /// <summary>
        /// The equalizer has no strip: it opens the panel and sets the text back.
        /// </summary>
        private void tabsControl_MenuEqualizerEvent(object sender, EventArgs e) {
            outputWindow.showEqualizer();
            tabsControl.equalizerTextState = TabsControl.ButtonState.STANDARD;
            tabsControl.Invalidate();
        }

        private void tabsControl_MenuVisualizationEvent(object sender, EventArgs e) {
            showMenuStrip(visualizationContextMenuStrip, tabsControl.visualizationTextRect, ref tabsControl.visualizationTextState);
        }

        private void tabsControl_MenuHelpEvent(object sender, EventArgs e) {
            showMenuStrip(helpContextMenuStrip, tabsControl.helpTextRect, ref tabsControl.helpTextState);
        }

        private void tabsControl_MenuChaptersEvent(object sender, EventArgs e) {
            showMenuStrip(chaptersContextMenuStrip, tabsControl.chaptersTextRect, ref tabsControl.chaptersTextState);
        }

        /// <summary>
        /// The settings button and the Settings text of the title bar; the text is set back when
        /// the dialog closes.
        /// </summary>
        private void controlPanel_ShowSettingsEvent(object sender, EventArgs e) {
            settingsShow();
            tabsControl.settingsTextState = TabsControl.ButtonState.STANDARD;
            tabsControl.Invalidate();
        }

        /// <summary>
        /// Shows the options dialog as pcontrol_SettingsEvent does, without a plug-in page. A
        /// dialog that was closed and disposed is made anew with the form's handlers.
        /// </summary>
        private void settingsShow() {
            // A form that a plug-in's event has shown without blocking cannot be shown as a
            // dialog, so that one is closed and a new one is made.
            if (opt != null && opt.Visible)
                opt.Close();
            if (opt == null || opt.IsDisposed) {
                opt = new Options();
                opt.FormClosed += new FormClosedEventHandler(opt_FormClosed);
                opt.SaveEvent += new Options.SaveEventDelegate(opt_SaveEvent);
                opt.EventToMain += new Options.EventToMainDelegate(opt_EventToMain);
            }
            if (!opt.hasInit())
                opt.init();
            if (fullScreen)
                opt.TopMost = true;
            opt.ShowDialog();
        }

        private void opt_FormClosed(object sender, FormClosedEventArgs e) {
            tabsControl.settingsTextState = TabsControl.ButtonState.STANDARD;
            tabsControl.Invalidate();
            // Under Mono the keys stay with the closed dialog; once it is gone the form takes them
            // back, so the hot keys act again.
            BeginInvoke(new MethodInvoker(delegate { Focus(); }));
        }

        private void aboutShow() {
            MessageBox.Show(this, Application.ProductName + " " + Application.ProductVersion +
                "\nA skinned media player with plug-ins.", "About " + Application.ProductName,
                MessageBoxButtons.OK, MessageBoxIcon.Information);
            Focus();
        }

        /// <summary>
        /// Runs while fullscreen. After the mouse has rested for 3 s (30 ticks of 100 ms) outside
        /// the bars, the bars and the cursor hide; the next move shows them again.
        /// </summary>
        private void mouseCheck_Tick(object sender, EventArgs e) {
            if (Control.MousePosition != oldmousePosition) {
                oldmousePosition = Control.MousePosition;
                mouseIdleTicks = 0;
                if (!controlPanel.Visible) {
                    controlPanel.Visible = true;
                    tabsControl.animate();
                }
            }
            else if (++mouseIdleTicks >= 30 && controlPanel.Visible &&
                !controlPanel.ClientRectangle.Contains(controlPanel.PointToClient(oldmousePosition))) {
                controlPanel.Visible = false;
                tabsControl.Visible = false;
            }
        }

        /// <summary>
        /// The cursor shows and hides with the control panel. Leaving fullscreen shows the panel,
        /// so the cursor comes back too. Mono does not hide the cursor for ShowCursor, so the form
        /// also takes a blank cursor meanwhile.
        /// </summary>
        private void controlPanel_VisibleChanged(object sender, EventArgs e) {
            if (controlPanel.Visible != showMouse && (fullScreen || !showMouse)) {
                showMouse = controlPanel.Visible;
                if (showMouse) {
                    Cursor = myCursor;
                } else {
                    if (hiddenCursor == null)
                        hiddenCursor = blankCursor();
                    myCursor = Cursor;
                    Cursor = hiddenCursor;
                }
                ShowCursor(showMouse);
            }
        }

        /// <summary>
        /// A 32x32 cursor file whose AND mask leaves every pixel transparent.
        /// </summary>
        private static Cursor blankCursor() {
            byte[] cur = new byte[22 + 40 + 8 + 128 + 128];
            BitConverter.GetBytes((short)2).CopyTo(cur, 2);        // a cursor file
            BitConverter.GetBytes((short)1).CopyTo(cur, 4);        // one image
            cur[6] = 32;
            cur[7] = 32;
            BitConverter.GetBytes(cur.Length - 22).CopyTo(cur, 14);
            BitConverter.GetBytes(22).CopyTo(cur, 18);
            BitConverter.GetBytes(40).CopyTo(cur, 22);             // BITMAPINFOHEADER
            BitConverter.GetBytes(32).CopyTo(cur, 26);
            BitConverter.GetBytes(64).CopyTo(cur, 30);             // XOR and AND masks
            BitConverter.GetBytes((short)1).CopyTo(cur, 34);
            BitConverter.GetBytes((short)1).CopyTo(cur, 36);       // 1 bit per pixel
            for (int i = 22 + 40 + 8 + 128; i < cur.Length; i++)
                cur[i] = 0xFF;
            return new Cursor(new MemoryStream(cur));
        }

        /// <summary>
        /// A fullscreen window stays on top only while it is the active one.
        /// </summary>
        private void Kantaris_Activated(object sender, EventArgs e) {
            if (fullScreen)
                TopMost = true;
        }

        private void Kantaris_Deactivate(object sender, EventArgs e) {
            if (fullScreen)
                TopMost = false;
        }

        /// <summary>
        /// Goes back to fullscreen when the window was closed in it, then opens the start
        /// arguments.
        /// </summary>
        private void Kantaris_Shown(object sender, EventArgs e) {
            if (Properties.Settings.Default.WFull)
                fullscreen();
            openArguments(args.CommandLine);
        }

        /// <summary>
        /// The subtitle window lies over the output, so it follows the form.
        /// </summary>
        private void Kantaris_LocationChanged(object sender, EventArgs e) {
            if (loadComplete && !toggleSubsToolStripMenuItem.Text.Equals(showSubtitles))
                outputWindow.showSubs();
        }

        /// <summary>
        /// A later launch hands its arguments to this window (SingleInstanceManager).
        /// </summary>
        internal void NextInstance(StartupNextInstanceEventArgs e) {
            openArguments(e.CommandLine);
        }

        /// <summary>
        /// Opens a launch's arguments or dropped paths as openFile opens a choice: a folder (the
        /// first path) is searched, several files go to the playlist and a single file is played
        /// through fileHandler.
        /// </summary>
        private void openArguments(IList<string> files) {
            if (files.Count == 0)
                return;
            if (Directory.Exists(files[0]))
                searchFolder(files[0]);
            else if (files.Count > 1) {
                foreach (string file in files)
                    playlistcontrol1.add(file);
                playlistcontrol1.updateList();
                playlistShow();
            }
            else if (File.Exists(files[0]))
                fileHandler(files[0]);
        }
    }
}
