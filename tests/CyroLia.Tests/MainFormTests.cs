/*
 * Each test gets the main form from MainFormFixture.Run on that helper's own STA thread, reaches
 * private fields and methods by reflection, and clicks at rectangles the controls compute while
 * painting, so a Pump comes before each rectangle is read. Dialogs that block the caller are
 * handled from a WinForms Timer: its ticks run inside the dialog's modal loop, so they can find
 * the dialog in Application.OpenForms and close or answer it, after which the blocking call
 * returns. Settings start from a reset in the fixture, and the close test then reads back what the
 * form saved.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.VisualBasic.ApplicationServices;
using Xunit;

namespace CyroLia.Tests {
    public class MainFormTests {
        /// <summary>
        /// Private instance members of the form and its controls, for the reflection lookups below.
        /// </summary>
        const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;

        // A title-bar button keeps its distance from the bar's right edge.
        static Point rightButton(TabsControl tabs, Rectangle r) {
            // The rectangle r is placed as if the bar's right edge were backRect's right edge: X
            // is shifted by the gap between that edge and the current width, and Y is made
            // relative to backRect's top; e.g. width 720 with back at X 600, width 100 shifts by
            // 20, so r.X 650 becomes 670.
            Rectangle back = tabs.backRect;
            return MainFormFixture.Center(new Rectangle(tabs.Width - (back.X + back.Width) + r.X, r.Y - back.Y, r.Width, r.Height));
        }

        [Fact]
        public void WindowComesUpSkinnedAndItsMenusFullscreenSecondLaunchAndCloseAct() {
            MainFormFixture.Run(f => {
                var tabs = f.Get<TabsControl>("tabsControl");
                var panel = f.Get<ControlPanel>("controlPanel");
                // These sizes, titles and font are read after the fixture has pointed the form at
                // the test output folder, from which loadSkin reads the skin.
                Assert.Equal(41, tabs.Height);
                Assert.Equal(76, panel.Height);
                Assert.Equal(new[] { "PLAYBACK", "PLUGIN MANAGER" }, tabs.tabTitles);
                Assert.Equal("DejaVu Sans Mono", panel.titleFont.Name);

                // Each text of the title bar opens its strip under it; closing the strip sets the
                // text back. Audio and video playing add their texts.
                var menus = new[] {
                    (TabsControl.PlayState.IDLE, "play", "playContextMenuStrip"),
                    (TabsControl.PlayState.IDLE, "controls", "controlsContextMenuStrip"),
                    (TabsControl.PlayState.IDLE, "help", "helpContextMenuStrip"),
                    (TabsControl.PlayState.AUDIO, "visualization", "visualizationContextMenuStrip"),
                    (TabsControl.PlayState.VIDEO, "video", "menuvContextMenuStrip"),
                    (TabsControl.PlayState.VIDEO, "audio", "menuAContextMenuStrip"),
                    (TabsControl.PlayState.VIDEO, "subtitles", "subtitlesContextMenuStrip") };
                foreach (var menu in menus) {
                    // The texts shown depend on playState, and their rectangles are only set while
                    // painting, so the bar is repainted before the rectangle is read.
                    tabs.playState = menu.Item1;
                    f.Pump();
                    // The rectangle and, below, the button state are private fields named from the
                    // menu's text, e.g. "play" gives playTextRect and playTextState.
                    var text = (Rectangle)typeof(TabsControl).GetField(menu.Item2 + "TextRect", flags).GetValue(tabs);
                    var strip = f.Get<ContextMenuStrip>(menu.Item3);
                    f.Click(tabs, MainFormFixture.Center(text));
                    Assert.True(strip.Visible, menu.Item2);
                    // The strip opens at the text's lower left corner, compared in the bar's own
                    // coordinates.
                    Assert.Equal(new Point(text.X, text.Bottom), tabs.PointToClient(strip.Location));
                    strip.Close();
                    f.Pump();
                    Assert.Equal(TabsControl.ButtonState.STANDARD, typeof(TabsControl).GetField(menu.Item2 + "TextState", flags).GetValue(tabs));
                }
                // Back to idle so the button clicks below run against the bar as it was first laid
                // out.
                tabs.playState = TabsControl.PlayState.IDLE;

                // The location is set before the normal bounds are taken, so the saved rectangle
                // checked at the end carries 123, 45.
                f.Form.Location = new Point(123, 45);
                Rectangle normal = f.Form.Bounds;
                f.Click(tabs, rightButton(tabs, tabs.fullRect));
                Assert.Equal(Screen.FromControl(f.Form).Bounds, f.Form.Bounds);
                // The form's edge controls are hidden while fullscreen.
                Assert.False(f.Get<formEdge>("leftEdge").Visible);
                f.Click(tabs, rightButton(tabs, tabs.fullRect));
                Assert.Equal(normal, f.Form.Bounds);

                // Maximize fills the working area, also from fullscreen (whose bounds may be the
                // same); restore, or fullscreen and back, bring back the bounds it had before.
                f.Click(tabs, rightButton(tabs, tabs.maxRect));
                Assert.Equal(SystemInformation.WorkingArea, f.Form.Bounds);
                f.Click(tabs, rightButton(tabs, tabs.maxRect));
                Assert.Equal(normal, f.Form.Bounds);
                f.Click(tabs, rightButton(tabs, tabs.fullRect));
                f.Click(tabs, rightButton(tabs, tabs.maxRect));
                Assert.Equal(SystemInformation.WorkingArea, f.Form.Bounds);
                f.Click(tabs, rightButton(tabs, tabs.fullRect));
                f.Click(tabs, rightButton(tabs, tabs.fullRect));
                Assert.Equal(normal, f.Form.Bounds);

                string a = Path.GetTempFileName(), b = Path.GetTempFileName();
                // Two files as a second launch would pass them; both go into the playlist and the
                // playlist panel is shown.
                f.Form.NextInstance(new StartupNextInstanceEventArgs(new ReadOnlyCollection<string>(new[] { a, b }), false));
                Assert.Equal(2, f.Get<playlistcontrol>("playlistcontrol1").count);
                Assert.False(f.Get<CustomSplitContainer>("splitContainer").Panel2Collapsed);

                // Closing ends in Application.Exit, which is why this runs on the fixture's own
                // thread rather than the test thread.
                f.Click(tabs, rightButton(tabs, tabs.closeRect));
                // Reload reads the stored settings back, so the assertion sees what the close
                // wrote and not only the value in memory.
                Properties.Settings.Default.Reload();
                Assert.Equal(new Rectangle(123, 45, 720, 536), Properties.Settings.Default.WRect);
            });
        }

        [Fact]
        public void ControlPanelTurnsClicksIntoSeekVolumeAndPlayOrPause() {
            MainFormFixture.Run(f => {
                var panel = f.Get<ControlPanel>("controlPanel");
                // Each value starts where no event could have left it, so an assertion passes only
                // if the matching event fired.
                double seek = -1;
                int volume = -1;
                string pressed = "";
                panel.SeekChange += (s, p) => seek = p;
                panel.VolumeChange += (s, v) => volume = v;
                panel.PlayEvent += (s, e) => pressed += "play ";
                panel.PauseEvent += (s, e) => pressed += "pause ";

                Rectangle seekBar = panel.stretchRect(panel.seekBackRect);
                // A click a quarter of the way along the placed seek bar reports 0.25, checked to
                // two decimals.
                f.Click(panel, new Point(seekBar.X + seekBar.Width / 4, seekBar.Y + seekBar.Height / 2));
                Assert.Equal(0.25, seek, 2);

                panel.volumeChange(10);
                Assert.Equal(100, volume);
                panel.volumeChange(-100);
                Assert.Equal(0, volume);
                Rectangle volumeBar = panel.rightRect(panel.volBackRect);
                // The middle of the placed volume bar gives 50 of the 0 to 100 range seen above.
                f.Click(panel, MainFormFixture.Center(volumeBar));
                Assert.Equal(50, volume);

                Point play = MainFormFixture.Center(panel.leftRect(panel.playRect));
                f.Click(panel, play);
                // The same button raises PauseEvent once playState is ACTIVE, so which event it
                // fires depends on that state and not on the earlier click; the two clicks give
                // "play pause ".
                panel.playState = ControlPanel.ButtonState.ACTIVE;
                f.Click(panel, play);
                Assert.Equal("play pause ", pressed);
            });
        }

        [Fact]
        public void APluginsSettingsOpenAsADialogWhileItsEventHasShownThemWithoutBlocking() {
            MainFormFixture.Run(f => {
                var plugin = new PluginControl.PluginMain();
                // The plug-in's settings, then the main Settings button, each while the event's form is open.
                foreach (System.Action open in new System.Action[] { () => f.Call("pcontrol_SettingsEvent", plugin), () => f.Call("settingsShow") }) {
                    // The event shows opt without a modal loop, so this call returns with opt
                    // still visible.
                    f.Call("pcontrol_EventToSettings", plugin, "ping", 1);
                    var opt = f.Get<Options>("opt");
                    Assert.True(opt.Visible);
                    Options dialog = null;
                    var timer = new Timer { Interval = 50 };
                    timer.Tick += (s, e) => {
                        // Only a modal Options counts, so the modeless one already open is not the
                        // one closed; finding one shows a modal dialog comes up while the modeless
                        // one is open.
                        dialog = Application.OpenForms.OfType<Options>().FirstOrDefault(o => o.Visible && o.Modal);
                        if (dialog != null) {
                            timer.Stop();
                            dialog.Close();
                        }
                    };
                    timer.Start();
                    try {
                        open();
                    } finally {
                        // Disposing stops the timer even when open() throws, so no tick reaches
                        // the next pass of the loop.
                        timer.Dispose();
                    }
                    Assert.NotNull(dialog);
                    Assert.False(dialog.Visible);
                }
            });
        }

        [Fact]
        public void EachEntryOfTheVideoStripsVideoPropertiesRunsItsActionOnce() {
            MainFormFixture.Run(f => {
                foreach (string name in new[] { "videoAdjustToolStripMenuItem", "scaleToFitToolStripMenuItem", "origSizeToolStripMenuItem", "halfSizeToolStripMenuItem", "doubleSizeToolStripMenuItem" }) {
                    var item = f.Get<ToolStripMenuItem>(name);
                    // Handlers of a ToolStripItem's Click event sit in Component.Events under a
                    // static key object; the key field is looked up under either of two names,
                    // since the runtime's ToolStripItem may use either.
                    var events = (EventHandlerList)typeof(Component).GetProperty("Events", flags).GetValue(item);
                    FieldInfo key = typeof(ToolStripItem).GetField("ClickEvent", BindingFlags.NonPublic | BindingFlags.Static) ?? typeof(ToolStripItem).GetField("EventClick", BindingFlags.NonPublic | BindingFlags.Static);
                    // Exactly one handler, so a single click runs the item's action once.
                    Assert.Single(events[key.GetValue(null)].GetInvocationList());
                }
            });
        }

        [Fact]
        public void APluginFileThatDoesNotLoadIsOfferedForRemovalAndThePluginsStillLoad() {
            string file = Path.Combine(Directory.CreateDirectory(Path.Combine(Application.UserAppDataPath, "plugins")).FullName, "broken.kantaris");
            try {
                MainFormFixture.Run(f => {
                    // The file is written once the form is up, so the prompt is expected during
                    // the addPlugins call below.
                    File.WriteAllText(file, "not an assembly");
                    string asked = null;
                    var timer = new Timer { Interval = 50 };
                    timer.Tick += (s, e) => {
                        foreach (Form open in Application.OpenForms)
                            if (open.Text == "Problem with plugin") {
                                asked = open.Text;
                                timer.Stop();
                                // Setting DialogResult on a modal form closes it; Yes takes the
                                // offer, so the file is removed.
                                open.DialogResult = DialogResult.Yes;
                                return;
                            }
                    };
                    timer.Start();
                    try {
                        f.Call("addPlugins");
                    } finally {
                        timer.Dispose();
                    }
                    Assert.NotNull(asked);
                    Assert.False(File.Exists(file));
                    // The broken file adds no tab and the tabs stay as they were.
                    Assert.Equal(new[] { "PLAYBACK", "PLUGIN MANAGER" }, f.Get<TabsControl>("tabsControl").tabTitles);
                });
            } finally {
                // Deleting a file that is gone does not throw, so this also covers a removal that
                // happened.
                File.Delete(file);
            }
        }

        [Fact]
        public void AFolderThatCannotBeWrittenIsNotTakenForAWritableOne() {
            MethodInfo canWrite = typeof(Helper).GetMethod("CanWriteToFolder", BindingFlags.NonPublic | BindingFlags.Static);
            // The folder path ends in a separator, matching the form "/proc/" used below.
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "helper-" + Path.GetRandomFileName())).FullName + Path.DirectorySeparatorChar;
            try {
                Assert.True((bool)canWrite.Invoke(null, new object[] { dir }));
                // The check leaves no file behind in the folder it tests.
                Assert.Empty(Directory.GetFiles(dir));
                // Nothing may make a file in /proc, not even root.
                Assert.False((bool)canWrite.Invoke(null, new object[] { "/proc/" }));
            } finally {
                Directory.Delete(dir, true);
            }
        }
    }
}
