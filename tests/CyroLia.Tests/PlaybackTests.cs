/*
 * Drives the main form's playback by calling its private handlers by name through MainFormFixture,
 * and checks the output window's state, the control panel's texts and the update timer. One test
 * drops a folder holding a four-second wav, a clip and a text file, then walks through pause,
 * seek, play, rewind, both skips and stop. The other plays a 0.3-second wav that is followed by an
 * unreadable mp3, and lets timer ticks carry playback past the unreadable file to the idle state.
 * Each test deletes its temporary folder in a finally block.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CyroLia.Tests {
    public class PlaybackTests {
        [Fact]
        public void DroppedFolderFillsThePlaylistAndTheControlsAct() {
            string dir = MediaFiles.Folder();
            MediaFiles.Wav(Path.Combine(dir, "1 song.wav"), 4);
            MediaFiles.Avi(Path.Combine(dir, "2 clip.avi"), 30, 10);
            File.WriteAllText(Path.Combine(dir, "notes.txt"), "not media");
            try {
                MainFormFixture.Run(f => {
                    OutputWindow ow = f.Get<OutputWindow>("outputWindow");
                    ControlPanel cp = f.Get<ControlPanel>("controlPanel");
                    playlistcontrol pl = f.Get<playlistcontrol>("playlistcontrol1");
                    // The drop carries only the folder's path as FileDrop data, with the form
                    // itself as the sender.
                    f.Call("Kantaris_DragDrop", f.Form, new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { dir }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None));
                    Stopwatch sw = Stopwatch.StartNew();
                    // Pumps until the dirSearch worker is idle and two items are listed, or five
                    // seconds pass. notes.txt is expected to be left out, which gives a count of
                    // 2.
                    while ((f.Get<BackgroundWorker>("dirSearch").IsBusy || pl.count < 2) && sw.ElapsedMilliseconds < 5000)
                        f.Pump();
                    Assert.Equal(2, pl.count);
                    Assert.Equal(OutputWindow.MediaState.MUSICPLAYING, ow.mediaState);
                    Assert.Contains("song", cp.titleText);
                    Assert.True(f.Get<System.Windows.Forms.Timer>("timerUpdate").Enabled);

                    // paused time stands still; a seek moves it
                    f.Call("controlPanel_PauseEvent", cp, EventArgs.Empty);
                    long paused = ow.elapsedTime();
                    // More than a second of sleep while paused must leave elapsedTime unchanged.
                    Thread.Sleep(1100);
                    Assert.Equal(paused, ow.elapsedTime());
                    // Half of the four-second song is two seconds. After a tick, the texts read
                    // "0.02" elapsed and "-0.02" remaining: minutes, then seconds written as
                    // hundredths.
                    f.Call("controlPanel_SeekChange", cp, 0.5);
                    f.Call("controlPanel_PlayEvent", cp, EventArgs.Empty);
                    f.Call("timerUpdate_Tick", f.Form, EventArgs.Empty);
                    Assert.Equal("0.02", cp.timePText);
                    Assert.Equal("-0.02", cp.timeRText);
                    f.Call("controlPanel_rewind", cp, EventArgs.Empty);
                    Assert.Equal(0, ow.elapsedTime());

                    f.Call("controlPanel_SkipForward", cp, EventArgs.Empty);
                    Assert.Equal(OutputWindow.MediaState.VIDEOPLAYING, ow.mediaState);
                    f.Call("timerUpdate_Tick", f.Form, EventArgs.Empty);
                    // The form title ends with the clip's name, its elapsed 0.00 and its length
                    // 0.03.
                    Assert.EndsWith("clip 0.00 - 0.03", f.Form.Text);
                    f.Call("controlPanel_SkipBackward", cp, EventArgs.Empty);
                    Assert.Equal(OutputWindow.MediaState.MUSICPLAYING, ow.mediaState);

                    f.Call("controlPanel_StopEvent", cp, EventArgs.Empty);
                    Assert.Equal(OutputWindow.MediaState.IDLE, ow.mediaState);
                    Assert.False(f.Get<System.Windows.Forms.Timer>("timerUpdate").Enabled);
                    Assert.Equal("0.00", cp.timePText);
                    // 125 seconds is 2 minutes and 5 seconds, so the result is 2.05. It is
                    // compared to six decimal places because it is a double.
                    Assert.Equal(2.05, ow.FixTimespan(125), 6);
                });
            } finally {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void AtTheEndOfATrackTheNextPlaysAndAnUnreadableFileIsPassedOver() {
            string dir = MediaFiles.Folder();
            string song = MediaFiles.Wav(Path.Combine(dir, "short.wav"), 0.3);
            string broken = Path.Combine(dir, "broken.mp3");
            File.WriteAllText(broken, "not audio");
            try {
                MainFormFixture.Run(f => {
                    OutputWindow ow = f.Get<OutputWindow>("outputWindow");
                    playlistcontrol pl = f.Get<playlistcontrol>("playlistcontrol1");
                    f.Call("fileHandler", song);
                    pl.add(broken);
                    pl.updateList();
                    // 400 ms is past the 0.3-second song, so this tick is expected to move on to
                    // the unreadable file at index 1.
                    Thread.Sleep(400);
                    f.Call("timerUpdate_Tick", f.Form, EventArgs.Empty);
                    Assert.Equal(1, pl.getCurrentIndex());
                    Thread.Sleep(300);
                    // The next tick passes over the unreadable file. With nothing left to play,
                    // the player goes idle, the timer stops and the play button returns to
                    // STANDARD.
                    f.Call("timerUpdate_Tick", f.Form, EventArgs.Empty);
                    Assert.Equal(OutputWindow.MediaState.IDLE, ow.mediaState);
                    Assert.False(f.Get<System.Windows.Forms.Timer>("timerUpdate").Enabled);
                    Assert.Equal(ControlPanel.ButtonState.STANDARD, f.Get<ControlPanel>("controlPanel").playState);
                });
            } finally {
                Directory.Delete(dir, true);
            }
        }
    }
}
