using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualBasic.ApplicationServices;
using PlayUtilities;
using Xunit;

namespace CyroLia.Tests
{
    public class PlaybackTests
    {
        [Fact]
        public void DroppedFolderFillsThePlaylistAndTheControlsAct()
        {
            string dir = MediaFiles.Folder();
            MediaFiles.Wav(Path.Combine(dir, "1 song.wav"), 4);
            MediaFiles.Avi(Path.Combine(dir, "2 clip.avi"), 30, 10);
            File.WriteAllText(Path.Combine(dir, "notes.txt"), "not media");
            Kantaris form = newForm();
            try
            {
                OutputWindow ow = field<OutputWindow>(form, "outputWindow");
                ControlPanel cp = field<ControlPanel>(form, "controlPanel");
                playlistcontrol pl = field<playlistcontrol>(form, "playlistcontrol1");
                call(form, "Kantaris_DragDrop", form, new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { dir }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None));
                Stopwatch sw = Stopwatch.StartNew();
                while (field<System.ComponentModel.BackgroundWorker>(form, "dirSearch").IsBusy && sw.ElapsedMilliseconds < 5000 || pl.count < 2)
                    Application.DoEvents();
                Assert.Equal(2, pl.count);
                Assert.Equal(OutputWindow.MediaState.MUSICPLAYING, ow.mediaState);
                Assert.Contains("song", cp.titleText);
                Assert.True(field<System.Windows.Forms.Timer>(form, "timerUpdate").Enabled);

                // paused time stands still; a seek moves it
                call(form, "controlPanel_PauseEvent", cp, EventArgs.Empty);
                long paused = ow.elapsedTime();
                Thread.Sleep(1100);
                Assert.Equal(paused, ow.elapsedTime());
                call(form, "controlPanel_SeekChange", cp, 0.5);
                call(form, "controlPanel_PlayEvent", cp, EventArgs.Empty);
                call(form, "timerUpdate_Tick", form, EventArgs.Empty);
                Assert.Equal("0.02", cp.timePText);
                Assert.Equal("-0.02", cp.timeRText);
                call(form, "controlPanel_rewind", cp, EventArgs.Empty);
                Assert.Equal(0, ow.elapsedTime());

                call(form, "controlPanel_SkipForward", cp, EventArgs.Empty);
                Assert.Equal(OutputWindow.MediaState.VIDEOPLAYING, ow.mediaState);
                call(form, "timerUpdate_Tick", form, EventArgs.Empty);
                Assert.Equal("-0.03", cp.timeRText);
                call(form, "controlPanel_SkipBackward", cp, EventArgs.Empty);
                Assert.Equal(OutputWindow.MediaState.MUSICPLAYING, ow.mediaState);

                call(form, "controlPanel_StopEvent", cp, EventArgs.Empty);
                Assert.Equal(OutputWindow.MediaState.IDLE, ow.mediaState);
                Assert.False(field<System.Windows.Forms.Timer>(form, "timerUpdate").Enabled);
                Assert.Equal("0.00", cp.timePText);
            }
            finally
            {
                form.Dispose();
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void AtTheEndOfATrackTheNextPlaysAndAnUnreadableFileIsPassedOver()
        {
            string dir = MediaFiles.Folder();
            string song = MediaFiles.Wav(Path.Combine(dir, "short.wav"), 0.3);
            string broken = Path.Combine(dir, "broken.mp3");
            File.WriteAllText(broken, "not audio");
            Kantaris form = newForm();
            try
            {
                OutputWindow ow = field<OutputWindow>(form, "outputWindow");
                playlistcontrol pl = field<playlistcontrol>(form, "playlistcontrol1");
                call(form, "fileHandler", song);
                pl.add(broken);
                pl.updateList();
                Thread.Sleep(400);
                call(form, "timerUpdate_Tick", form, EventArgs.Empty);
                Assert.Equal(1, pl.getCurrentIndex());
                Thread.Sleep(300);
                call(form, "timerUpdate_Tick", form, EventArgs.Empty);
                Assert.Equal(OutputWindow.MediaState.IDLE, ow.mediaState);
                Assert.False(field<System.Windows.Forms.Timer>(form, "timerUpdate").Enabled);
                Assert.Equal(ControlPanel.ButtonState.STANDARD, field<ControlPanel>(form, "controlPanel").playState);
            }
            finally
            {
                form.Dispose();
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ElapsedTimeIsSecondsForMusicAndMillisecondsForVideo()
        {
            string dir = MediaFiles.Folder();
            OutputWindow ow = new OutputWindow();
            try
            {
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
            }
            finally
            {
                ow.stop();
                ow.Dispose();
                Directory.Delete(dir, true);
            }
        }

        static Kantaris newForm()
        {
            return new Kantaris(new StartupEventArgs(new ReadOnlyCollection<string>(new string[0])));
        }

        static T field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        static void call(object o, string name, params object[] args)
        {
            o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args);
        }
    }
}
