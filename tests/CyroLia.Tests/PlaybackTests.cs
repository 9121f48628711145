using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PlayUtilities;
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
                    SynchronizationContext.SetSynchronizationContext(new FormContext(f.Form));
                    call(f.Form, "Kantaris_DragDrop", f.Form, new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { dir }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None));
                    Stopwatch sw = Stopwatch.StartNew();
                    while ((f.Get<BackgroundWorker>("dirSearch").IsBusy || pl.count < 2) && sw.ElapsedMilliseconds < 5000)
                        f.Pump();
                    Assert.Equal(2, pl.count);
                    Assert.Equal(OutputWindow.MediaState.MUSICPLAYING, ow.mediaState);
                    Assert.Contains("song", cp.titleText);
                    Assert.True(f.Get<System.Windows.Forms.Timer>("timerUpdate").Enabled);

                    // paused time stands still; a seek moves it
                    call(f.Form, "controlPanel_PauseEvent", cp, EventArgs.Empty);
                    long paused = ow.elapsedTime();
                    Thread.Sleep(1100);
                    Assert.Equal(paused, ow.elapsedTime());
                    call(f.Form, "controlPanel_SeekChange", cp, 0.5);
                    call(f.Form, "controlPanel_PlayEvent", cp, EventArgs.Empty);
                    call(f.Form, "timerUpdate_Tick", f.Form, EventArgs.Empty);
                    Assert.Equal("0.02", cp.timePText);
                    Assert.Equal("-0.02", cp.timeRText);
                    call(f.Form, "controlPanel_rewind", cp, EventArgs.Empty);
                    Assert.Equal(0, ow.elapsedTime());

                    call(f.Form, "controlPanel_SkipForward", cp, EventArgs.Empty);
                    Assert.Equal(OutputWindow.MediaState.VIDEOPLAYING, ow.mediaState);
                    call(f.Form, "timerUpdate_Tick", f.Form, EventArgs.Empty);
                    Assert.EndsWith("clip 0.00 - 0.03", f.Form.Text);
                    call(f.Form, "controlPanel_SkipBackward", cp, EventArgs.Empty);
                    Assert.Equal(OutputWindow.MediaState.MUSICPLAYING, ow.mediaState);

                    call(f.Form, "controlPanel_StopEvent", cp, EventArgs.Empty);
                    Assert.Equal(OutputWindow.MediaState.IDLE, ow.mediaState);
                    Assert.False(f.Get<System.Windows.Forms.Timer>("timerUpdate").Enabled);
                    Assert.Equal("0.00", cp.timePText);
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
                    call(f.Form, "fileHandler", song);
                    pl.add(broken);
                    pl.updateList();
                    Thread.Sleep(400);
                    call(f.Form, "timerUpdate_Tick", f.Form, EventArgs.Empty);
                    Assert.Equal(1, pl.getCurrentIndex());
                    Thread.Sleep(300);
                    call(f.Form, "timerUpdate_Tick", f.Form, EventArgs.Empty);
                    Assert.Equal(OutputWindow.MediaState.IDLE, ow.mediaState);
                    Assert.False(f.Get<System.Windows.Forms.Timer>("timerUpdate").Enabled);
                    Assert.Equal(ControlPanel.ButtonState.STANDARD, f.Get<ControlPanel>("controlPanel").playState);
                });
            } finally {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ElapsedTimeIsSecondsForMusicAndMillisecondsForVideo() {
            string dir = MediaFiles.Folder();
            OutputWindow ow = new OutputWindow();
            try {
                ow.load(new PlayItem() { filename = MediaFiles.Wav(Path.Combine(dir, "a.wav"), 4) });
                ow.pause();
                ow.seek(0.5);
                Assert.Equal(2, ow.elapsedTime());
                Assert.Equal(4, ow.getTotalTime());
                ow.playVideo(new PlayItem() { filename = MediaFiles.Avi(Path.Combine(dir, "v.avi"), 30, 10) });
                ow.pause();
                ow.seek(0.5);
                Assert.Equal(1500, ow.elapsedTime());
                Assert.Equal(3000, ow.getTotalTime());
                Assert.Equal(2.05, ow.FixTimespan(125), 6);
            } finally {
                ow.stop();
                ow.Dispose();
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// Mono's WindowsFormsSynchronizationContext posts through one control, made on the first
        /// thread that made a control (an earlier test's, gone by now); the folder search's worker
        /// reports to this form's thread instead.
        /// </summary>
        class FormContext : SynchronizationContext {
            readonly Control form;
            public FormContext(Control form) { this.form = form; }
            public override void Post(SendOrPostCallback d, object state) { form.BeginInvoke(d, state); }
        }

        // A private member of the main form, called as its events call it.
        static void call(Kantaris form, string name, params object[] args) {
            typeof(Kantaris).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, args);
        }
    }
}
