/*
 * UI tests drive the main form inside MainFormFixture.Run and reach private fields and protected
 * handlers through reflection with the shared binding flags. Most tests first write media into a
 * scratch folder with the MediaFiles helpers and delete it in a finally block. Each test opens
 * media through the form's own handlers, works menus, sliders or drive folders, and then checks
 * the state of OutputWindow, its video player or the BASS effects. Tests that start playback stop
 * it before the fixture closes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Un4seen.Bass;
using Xunit;

namespace CyroLia.Tests
{
    public class VideoTests
    {
        /// <summary>
        /// NonPublic covers both the private fields read below and the protected OnMouse methods of
        /// Control that drag invokes.
        /// </summary>
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;

        [Fact]
        public void VideoMenusSizeTheVideoAreaAndReachTheEngine()
        {
            string dir = MediaFiles.Folder();
            string clip = MediaFiles.Avi(Path.Combine(dir, "clip.avi"), 30, 10);
            string srt = Path.Combine(dir, "clip.srt");
            // One SRT cue spans the first thirty seconds, so the overlay has text while the size
            // menus run.
            File.WriteAllText(srt, "1\r\n00:00:00,000 --> 00:00:30,000\r\none\r\n");
            try
            {
                MainFormFixture.Run(f =>
                {
                    OutputWindow ow = f.Get<OutputWindow>("outputWindow");
                    f.Call("fileHandler", clip);
                    f.Pump();
                    Assert.Equal(OutputWindow.MediaState.VIDEOPLAYING, ow.mediaState);

                    ow.setSubtitle(srt);
                    // The overlay form is private to SubDisplayer, which is private to
                    // OutputWindow, so it takes two reflective reads to reach it.
                    var overlay = (Form)typeof(SubDisplayer).GetField("alphaForm", flags).GetValue(typeof(OutputWindow).GetField("subDisplayer", flags).GetValue(ow));

                    // the clip is 8x8: half is 0.7 of it, double 1.4, centred in the window; the
                    // subtitle band lies over the picture's bottom
                    f.Get<ToolStripMenuItem>("halfSizeToolStripMenuItem").PerformClick();
                    // 8 × 0.7 = 5.6 gives 6, and later 8 × 1.4 = 11.2 gives 11, so the sizes are
                    // rounded to the nearest pixel rather than truncated.
                    Assert.Equal(new Size(6, 6), ow.backPanel.Size);
                    // Integer division centres the panel, so an odd leftover width puts the extra
                    // pixel on the right.
                    Assert.Equal((ow.ClientSize.Width - 6) / 2, ow.backPanel.Left);
                    // The overlay's top-left sits on the panel's last visible row, converted to
                    // screen coordinates.
                    Assert.Equal(ow.PointToScreen(new Point(ow.backPanel.Left, ow.backPanel.Bottom - 1)), overlay.Location);
                    f.Get<ToolStripMenuItem>("menudoubleSizeToolStripMenuItem").PerformClick();
                    Assert.Equal(new Size(11, 11), ow.backPanel.Size);
                    f.Get<ToolStripMenuItem>("origSizeToolStripMenuItem").PerformClick();
                    Assert.Equal(new Size(8, 8), ow.backPanel.Size);
                    f.Get<ToolStripMenuItem>("scaleToFitToolStripMenuItem").PerformClick();
                    Assert.Equal(DockStyle.Fill, ow.backPanel.Dock);
                    Assert.Equal(ow.ClientSize.Width, ow.backPanel.Width);
                    // When the panel fills the window, the band rises from the bottom by width/12
                    // plus height/20; a 600×480 panel gives 480 − 50 − 24 = 406.
                    Assert.Equal(ow.PointToScreen(new Point(0, ow.backPanel.Height - ow.backPanel.Width / 12 - ow.backPanel.Height / 20)), overlay.Location);

                    // Menu text such as 2.21:1 reaches the player as the integer ratio 221:100,
                    // and Standard clears the property to an empty string.
                    item(f, "aspectRatioToolStripMenuItem", "2.21:1").PerformClick();
                    Assert.Equal("221:100", ow.videoPlayer.AspectRatio);
                    item(f, "menucropModesToolStripMenuItem", "1.85:1").PerformClick();
                    Assert.Equal("185:100", ow.videoPlayer.CropGeometry);
                    item(f, "menuaspectRatioToolStripMenuItem", "Standard").PerformClick();
                    Assert.Equal("", ow.videoPlayer.AspectRatio);

                    // a press on each bar of the adjustments at three quarters of its width
                    f.Get<ToolStripMenuItem>("videoAdjustToolStripMenuItem").PerformClick();
                    VideoProperties vp = ow.videoProperties;
                    Assert.True(vp.Visible);
                    // Bar rectangles are laid out relative to backRect, so subtracting its origin
                    // turns them into the control's client coordinates; a bar at X 40 with
                    // backRect X 10 and width 100 gets pressed at 30 + 75 = 105.
                    foreach (Rectangle bar in new[] { vp.brightnessBarRect, vp.contrastBarRect, vp.hueBarRect, vp.saturationBarRect })
                        f.Click(vp, new Point(bar.X - vp.backRect.X + bar.Width * 3 / 4, bar.Y - vp.backRect.Y + bar.Height / 2));
                    // A press on any bar is expected to switch the adjust filter on as well as set
                    // its value.
                    Assert.True(ow.videoPlayer.Adjust.Enabled);
                    // Three quarters of a bar gives 1.5 for brightness, contrast and saturation,
                    // checked to two decimals, and 90 for hue in whole units.
                    Assert.Equal(1.5, ow.videoPlayer.Adjust.Brightness, 2);
                    Assert.Equal(1.5, ow.videoPlayer.Adjust.Contrast, 2);
                    Assert.Equal(90, ow.videoPlayer.Adjust.Hue, 0);
                    Assert.Equal(1.5, ow.videoPlayer.Adjust.Saturation, 2);
                    ow.stop();
                });
            }
            finally
            {
                // The recursive delete removes the generated clip and subtitle together.
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void EqualizerSetsItsBandAndVisualizationsStartAndStopOnTheMusic()
        {
            string dir = MediaFiles.Folder();
            string song = MediaFiles.Wav(Path.Combine(dir, "song.wav"), 30);
            // beside the program: under dotnet test the fixture's folder
            string vis = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Vis");
            // The two subfolders should become the menu entries after Disable, in the order the
            // assertion lists them.
            Directory.CreateDirectory(Path.Combine(vis, "Bars"));
            Directory.CreateDirectory(Path.Combine(vis, "Waves"));
            try
            {
                MainFormFixture.Run(f =>
                {
                    OutputWindow ow = f.Get<OutputWindow>("outputWindow");
                    // visPath is given a trailing separator.
                    ow.visPath = vis + "/";
                    f.Call("fileHandler", song);
                    Assert.Equal(OutputWindow.MediaState.MUSICPLAYING, ow.mediaState);

                    // The handler is called with the form as sender, just as the tab control's
                    // menu event would deliver it.
                    f.Call("tabsControl_MenuEqualizerEvent", f.Form, EventArgs.Empty);
                    Assert.True(ow.equalizer.Visible);
                    // A single PageUp on the third slider should leave that band's DirectX
                    // parametric EQ gain at 5 dB.
                    ow.equalizer.sliders[2].KeyWasPressed(new KeyEventArgs(Keys.PageUp));
                    BASS_DX8_PARAMEQ eq = new BASS_DX8_PARAMEQ();
                    // eqEffects is a private array of BASS FX handles indexed by band, so index 2
                    // matches slider 2; BASS_FXGetParameters fills eq and returns false on
                    // failure.
                    Assert.True(Bass.BASS_FXGetParameters(((int[])typeof(OutputWindow).GetField("eqEffects", flags).GetValue(ow))[2], eq));
                    Assert.Equal(5f, eq.fGain);
                    Assert.Equal(Equalizer.centers[2], eq.fCenter);

                    ContextMenuStrip strip = f.Get<ContextMenuStrip>("visualizationContextMenuStrip");
                    Assert.Equal(new[] { "Disable", "Bars", "Waves" }, new[] { strip.Items[0].Text, strip.Items[1].Text, strip.Items[2].Text });
                    strip.Items[2].PerformClick();
                    Timer timerVis = (Timer)typeof(VisualizationControl).GetField("timerVis", flags).GetValue(ow.vis);
                    Assert.True(timerVis.Enabled);
                    // A loaded plugin leaves a nonzero handle, and the visualization must be bound
                    // to the same stream that is playing.
                    Assert.NotEqual(0, ow.vis.plugin);
                    Assert.Equal(ow.stream, ow.vis._stream);
                    Assert.True(ow.vis.Visible);
                    // Disable must both stop the timer and clear the plugin handle back to zero.
                    strip.Items[0].PerformClick();
                    Assert.False(timerVis.Enabled);
                    Assert.Equal(0, ow.vis.plugin);
                    ow.stop();
                });
            }
            finally
            {
                Directory.Delete(dir, true);
                // The Vis folder lies beside the test binaries, outside the scratch folder, so it
                // is deleted on its own.
                Directory.Delete(vis, true);
            }
        }

        [Fact]
        public void EqualizerSliderThumbsSitAtTheirValueAndDragFromWhereThePressStarts()
        {
            MainFormFixture.Run(f =>
            {
                OutputWindow ow = f.Get<OutputWindow>("outputWindow");
                f.Call("tabsControl_MenuEqualizerEvent", f.Form, EventArgs.Empty);
                f.Pump();
                EQSlider slider = ow.equalizer.sliders[1];
                PictureBox thumb = (PictureBox)typeof(EQSlider).GetField("pbSlider", flags).GetValue(slider);

                // gain 0 is the middle of -15..15, on the height the equalizer gave the slider
                Assert.NotEqual(120, slider.Height);
                // The thumb is centred vertically for gain 0: with height 200 and a 20 px thumb,
                // 200 − 90 − 20 = 90 = (200 − 20) / 2.
                Assert.Equal(slider.Height - (slider.Height - thumb.Height) / 2 - thumb.Height, thumb.Top);

                // the first drag: the thumb follows the pointer 10 px up
                int top = thumb.Top;
                drag(thumb, -10);
                Assert.Equal(top - 10, thumb.Top);
                // Dragging upward raises the value above zero.
                Assert.True(slider.Value > 0);

                // after keys moved the thumb, a drag 4 px down moves it 4 px
                slider.KeyWasPressed(new KeyEventArgs(Keys.PageDown));
                slider.KeyWasPressed(new KeyEventArgs(Keys.PageDown));
                top = thumb.Top;
                drag(thumb, 4);
                // The thumb moves by exactly 4 px from where the keys left it, so the drag is
                // measured from the press point and not from an earlier one.
                Assert.Equal(top + 4, thumb.Top);
            });
        }

        [Fact]
        public void NewSliderShowsItsDefaultValue()
        {
            EQSlider slider = new EQSlider();
            PictureBox thumb = (PictureBox)typeof(EQSlider).GetField("pbSlider", flags).GetValue(slider);
            // A fresh slider reports 50 and is drawn with its thumb centred by the same formula
            // used above.
            Assert.Equal(50, slider.Value);
            Assert.Equal(slider.Height - (slider.Height - thumb.Height) / 2 - thumb.Height, thumb.Top);
            slider.Dispose();
        }

        // A press on the thumb's middle and a move of the pointer by dy, the thumb's handlers
        // reading the pointer's screen place as it moves.
        static void drag(PictureBox thumb, int dy)
        {
            // Centre of the thumb in screen coordinates, because the handlers read the real
            // cursor.
            Point p = thumb.PointToScreen(new Point(thumb.Width / 2, thumb.Height / 2));
            Cursor.Position = p;
            var e = new MouseEventArgs(MouseButtons.Left, 1, thumb.Width / 2, thumb.Height / 2, 0);
            typeof(Control).GetMethod("OnMouseDown", flags).Invoke(thumb, new object[] { e });
            Cursor.Position = new Point(p.X, p.Y + dy);
            // The move is checked here, so a desktop that refuses to move the cursor fails at this
            // point rather than in a later thumb assertion.
            Assert.Equal(p.Y + dy, Cursor.Position.Y);
            typeof(Control).GetMethod("OnMouseMove", flags).Invoke(thumb, new object[] { new MouseEventArgs(MouseButtons.Left, 0, thumb.Width / 2, thumb.Height / 2 + dy, 0) });
            // The release reuses the press arguments.
            typeof(Control).GetMethod("OnMouseUp", flags).Invoke(thumb, new object[] { e });
        }

        [Fact]
        public void DiscDrivesPlayTheDvdsChaptersAndTheCdsTracks()
        {
            string dir = MediaFiles.Folder();
            string dvd = Path.Combine(dir, "dvd"), cd = Path.Combine(dir, "cd");
            Directory.CreateDirectory(Path.Combine(dvd, "VIDEO_TS"));
            MediaFiles.Avi(Path.Combine(dvd, "VIDEO_TS", "VTS_01_1.VOB"), 30, 10);
            // Two title files should yield two chapter entries.
            MediaFiles.Avi(Path.Combine(dvd, "VIDEO_TS", "VTS_01_2.VOB"), 20, 10);
            Directory.CreateDirectory(cd);
            // Audio CDs hold 75 sectors per second, so these tracks last 200 s and 100 s, the
            // totals asserted later.
            cda(Path.Combine(cd, "Track01.cda"), 1, 75 * 200);
            cda(Path.Combine(cd, "Track02.cda"), 2, 75 * 100);
            // Lists the CD folder before the DVD folder, joined with the platform path separator,
            // and it is cleared in finally so later tests start without it.
            Environment.SetEnvironmentVariable("BASSCD_DRIVES", cd + Path.PathSeparator + dvd);
            try
            {
                MainFormFixture.Run(f =>
                {
                    OutputWindow ow = f.Get<OutputWindow>("outputWindow");
                    f.Call("openDVD");
                    Assert.True(ow.playingDVD);
                    // Calling the timer handler directly fills the chapters menu without waiting
                    // for the timer.
                    f.Call("timerUpdate_Tick", f.Form, EventArgs.Empty);
                    ContextMenuStrip chapters = f.Get<ContextMenuStrip>("chaptersContextMenuStrip");
                    Assert.Equal(2, chapters.Items.Count);
                    chapters.Items[1].PerformClick();
                    // The second chapter puts elapsed time between 3000 and 3500, and the first
                    // chapter brings it back near zero.
                    Assert.InRange(ow.elapsedTime(), 3000, 3500);
                    // the menu's first button plays the first chapter
                    ow.DvdNavUp();
                    ow.DvdNavActivate();
                    Assert.InRange(ow.elapsedTime(), 0, 500);

                    f.Call("openCD");
                    // Each .cda file becomes one playlist entry.
                    Assert.Equal(2, f.Get<playlistcontrol>("playlistcontrol1").count);
                    Assert.Equal(OutputWindow.MediaState.MUSICPLAYING, ow.mediaState);
                    Assert.Equal(200, ow.getTotalTime());
                    // the next track is found from its .cda file's folder
                    f.Call("skipForward");
                    Assert.Equal(100, ow.getTotalTime());
                    ow.stop();
                });
            }
            finally
            {
                Environment.SetEnvironmentVariable("BASSCD_DRIVES", null);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void AspectAndCropCyclesWrapToStandard()
        {
            MainFormFixture.Run(f =>
            {
                OutputWindow ow = f.Get<OutputWindow>("outputWindow");
                f.Call("cycleAspect");
                // One cycle from Standard gives 1:1, and six more return to the empty string, so
                // the aspect cycle has seven positions counting Standard.
                Assert.Equal("1:1", ow.videoPlayer.AspectRatio);
                for (int i = 0; i < 6; i++)
                    f.Call("cycleAspect");
                Assert.Equal("", ow.videoPlayer.AspectRatio);
                for (int i = 0; i < 8; i++)
                    f.Call("cycleCrop");
                // The eighth crop step is 235:100, and two more wrap to empty, so the crop cycle
                // has ten positions counting none.
                Assert.Equal("235:100", ow.videoPlayer.CropGeometry);
                f.Call("cycleCrop");
                f.Call("cycleCrop");
                Assert.Equal("", ow.videoPlayer.CropGeometry);
            });
        }

        static ToolStripItem item(MainFormFixture f, string menu, string text)
        {
            // Exact text match on direct dropdown children only; nested submenus are not searched.
            foreach (ToolStripItem i in f.Get<ToolStripMenuItem>(menu).DropDownItems)
                if (i.Text == text)
                    return i;
            // The missing text is carried in the exception so that a renamed entry is easy to
            // identify.
            throw new ArgumentException(text);
        }

        // A Windows CD track file: RIFF "CDDA" with the track number and its length in sectors.
        static void cda(string path, int track, int sectors)
        {
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                // 36 counts what follows the size field: 8 bytes of CDDAfmt, 4 for the chunk size
                // and the 24-byte chunk.
                w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36); w.Write(Encoding.ASCII.GetBytes("CDDAfmt "));
                // 24 bytes are two shorts and five ints: the format tag 1, the track, then three
                // ints with sectors last and the two zero ints that follow.
                w.Write(24); w.Write((short)1); w.Write((short)track); w.Write(0x1234); w.Write(0); w.Write(sectors);
                w.Write(0); w.Write(0);
            }
        }
    }
}
