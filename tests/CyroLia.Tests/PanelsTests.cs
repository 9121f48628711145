/*
 * Exercises two panels through reflection: ProjectPlaylist's search against a loopback HTTP
 * listener, and SubsPanel's loader animation. The search helper starts a background thread that
 * answers every request, points the process-wide default web proxy at it, and installs a
 * synchronization context. It then clicks the search button through its private handler and pumps
 * Windows messages until the panel's BackgroundWorker completes. Its finally block restores the
 * proxy and the context. Each test's page function chooses every response by URL, so one test
 * makes the direct search fail partway and another holds a playlist back until a second click. A
 * hand-built two-frame GIF checks that the loader's frame changes only when OnPaint runs.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CyroLia.Tests {
    public class PanelsTests {
        /// <summary>
        /// Reaches the private instance members that the tests call, read or set: handlers, the
        /// worker field, the image field and OnPaint.
        /// </summary>
        const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;

        // Answers proxy requests (absolute URLs) with what page gives for the URL; null is a 404.
        static void serve(TcpListener listener, Func<string, string> page) {
            while (true) {
                TcpClient client;
                // AcceptTcpClient throws once search's finally block calls listener.Stop(), which
                // ends this loop and the thread with it.
                try { client = listener.AcceptTcpClient(); } catch (Exception) { return; }
                using (client) {
                    NetworkStream s = client.GetStream();
                    StreamReader r = new StreamReader(s, Encoding.ASCII);
                    string url = r.ReadLine().Split(' ')[1];
                    // Headers are read up to the blank line and dropped, and no request body is
                    // ever read.
                    while (r.ReadLine() != "") { }
                    string text = page(url);
                    byte[] body = Encoding.UTF8.GetBytes(text ?? "");
                    // Content-Length is the UTF-8 byte count of the body rather than its character
                    // count. "Connection: close" matches the using block, which closes the socket
                    // after one response.
                    byte[] head = Encoding.ASCII.GetBytes((text == null ? "HTTP/1.1 404 Not Found" : "HTTP/1.1 200 OK") + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                    s.Write(head, 0, head.Length);
                    s.Write(body, 0, body.Length);
                }
            }
        }

        // A search page in the markup the playlist search reads, one entry per id and name.
        static string results(params string[] idsAndNames) {
            StringBuilder sb = new StringBuilder("<html><body><ul class=\"results\">");
            for (int i = 0; i < idsAndNames.Length; i += 2)
                sb.AppendFormat("<li id=\"{0}\" class=\"playlist   item\"><a href=\"/playlist/{0}\">{1}</a><span class=\"length\">3:0{2}</span></li>", idsAndNames[i], idsAndNames[i + 1], i / 2);
            return sb.Append("</ul></body></html>").ToString();
        }

        // Runs a search with the text "rock" against page, hands whileRunning the search button's
        // click once the first item is in, and returns the playlist once the search has ended.
        static ProjectPlaylist search(Func<string, string> page, Action<Action> whileRunning) {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint to
            // build the proxy address.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            new Thread(() => serve(listener, page)) { IsBackground = true }.Start();
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            // Every WebRequest that uses the default proxy now reaches serve, so the hostnames in
            // the tests never have to resolve.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            SynchronizationContext context = SynchronizationContext.Current;
            // The worker's events come to this thread through a control made on it.
            var poster = new Control();
            // Creating the handle on the test thread means that calls posted through it run here,
            // during the Application.DoEvents loops below.
            poster.CreateControl();
            SynchronizationContext.SetSynchronizationContext(new MainFormFixture.FormContext(poster));
            try {
                var pl = new ProjectPlaylist();
                pl.textBox1.Text = "rock";
                MethodInfo click = typeof(ProjectPlaylist).GetMethod("searchButton_Click", flags);
                var bw = (System.ComponentModel.BackgroundWorker)typeof(ProjectPlaylist).GetField("bw", flags).GetValue(pl);
                bool done = false;
                // The handler is attached before the first click so that completion cannot be
                // missed. It runs on this thread through the installed context, so done is written
                // and read on one thread.
                bw.RunWorkerCompleted += (s, e) => done = true;
                click.Invoke(pl, new object[] { null, null });
                // Pumps for up to ten seconds until a first row is listed, so whileRunning gets
                // called once results have started arriving. A timeout here does not fail on its
                // own; the check on done below does.
                for (var sw = Stopwatch.StartNew(); pl.kantarisList1.Items.Count == 0 && sw.ElapsedMilliseconds < 10000; ) Application.DoEvents();
                // The action handed to whileRunning repeats the same reflective click, with a null
                // sender and null arguments.
                whileRunning(() => click.Invoke(pl, new object[] { null, null }));
                for (var sw = Stopwatch.StartNew(); !done && sw.ElapsedMilliseconds < 10000; ) Application.DoEvents();
                // If ten seconds pass without completion, done stays false and the test fails here
                // rather than returning a panel that is still searching.
                Assert.True(done);
                return pl;
            } finally {
                // Stopping the listener ends the server thread. Restoring the proxy and the
                // context keeps later tests in the process from inheriting them, even after a
                // failed assertion.
                listener.Stop();
                WebRequest.DefaultWebProxy = proxy;
                SynchronizationContext.SetSynchronizationContext(context);
                poster.Dispose();
            }
        }

        // Each listed item's playlist is the one fetched for it, and the link item comes last.
        static void assertItemsMatchTheirPlaylists(ProjectPlaylist pl, params string[] names) {
            // Row text is read from each item's artist field. The expected rows are the names in
            // order, then exactly one trailing link row.
            Assert.Equal(names.Concat(new[] { "Find more playlists at Playlist.com..." }), pl.kantarisList1.Items.Select(i => i.artist));
            for (int i = 0; i < names.Length; i++) {
                // Selecting row i this way, the test expects getSelectedPlaylist to return the asx
                // text served for that row's id. A row paired with another row's playlist fails
                // here.
                pl.kantarisList1.playingIndex = i;
                Assert.Equal("asx of " + names[i], pl.getSelectedPlaylist());
            }
        }

        [Fact]
        public void PlaylistsOfTheRelayAreListedAloneWhenTheDirectSearchFailsPartway() {
            // The relay host answers its own search with r1 and r2, and serves an asx for each.
            // The direct search lists d1 and d2, but only d1's asx is served, so d2 gets a 404.
            ProjectPlaylist pl = search(url => {
                if (url.StartsWith("http://relay.example/"))
                    return url.Contains("searchbeta") ? results("r1", "Relay One", "r2", "Relay Two")
                        : url.Contains("/r1/asx") ? "asx of Relay One" : url.Contains("/r2/asx") ? "asx of Relay Two" : null;
                if (url.StartsWith("http://www.playlist.com/searchbeta?searchfor=rock&"))
                    return results("d1", "Direct One", "d2", "Direct Two");
                // The second direct playlist cannot be fetched, which ends the direct search.
                return url == "http://www.playlist.com/playlist/d1/asx" ? "asx of Direct One" : null;
            }, again => { });
            assertItemsMatchTheirPlaylists(pl, "Relay One", "Relay Two");
        }

        [Fact]
        public void SearchingAgainWhileASearchRunsKeepsItsItemsInStepWithTheirPlaylists() {
            // Holds the server thread's answer for d2 until whileRunning has clicked the button a
            // second time.
            var clicked = new ManualResetEvent(false);
            ProjectPlaylist pl = search(url => {
                if (url.StartsWith("http://www.playlist.com/searchbeta?searchfor=rock&"))
                    return results("d1", "Direct One", "d2", "Direct Two");
                // The second playlist comes once the button has been clicked again.
                if (url == "http://www.playlist.com/playlist/d2/asx")
                    clicked.WaitOne(10000);
                return url.StartsWith("http://www.playlist.com/playlist/d") ? "asx of Direct " + (url.Contains("d1") ? "One" : "Two") : null;
            }, again => { again(); clicked.Set(); });
            assertItemsMatchTheirPlaylists(pl, "Direct One", "Direct Two");
        }

        // A 1x1 GIF of two frames a tenth of a second each, red then blue, looping.
        static byte[] twoFrameGif() {
            var o = new MemoryStream();
            o.Write(new byte[] { (byte)'G', (byte)'I', (byte)'F', (byte)'8', (byte)'9', (byte)'a', 1, 0, 1, 0, 0x80, 0, 0, 255, 0, 0, 0, 0, 255 }, 0, 19);
            byte[] loop = { 0x21, 0xFF, 11, (byte)'N', (byte)'E', (byte)'T', (byte)'S', (byte)'C', (byte)'A', (byte)'P', (byte)'E', (byte)'2', (byte)'.', (byte)'0', 3, 1, 0, 0, 0 };
            o.Write(loop, 0, loop.Length);
            foreach (int colour in new[] { 0, 1 }) {
                // Graphic control (delay 10/100 s), the image descriptor, then LZW codes clear, colour, end.
                byte[] frame = { 0x21, 0xF9, 4, 0, 10, 0, 0, 0, 0x2C, 0, 0, 0, 0, 1, 0, 1, 0, 0, 2, 2, (byte)(4 | (colour << 3) | (1 << 6)), 1, 0 };
                o.Write(frame, 0, frame.Length);
            }
            o.WriteByte(0x3B);
            return o.ToArray();
        }

        [Fact]
        public void LoaderFrameMovesOnOnlyWhenThePanelPaintsIt() {
            var panel = new SubsPanel();
            Bitmap loader = (Bitmap)Image.FromStream(new MemoryStream(twoFrameGif()));
            // The GIF is placed in the private field before startAnimation, so the animation runs
            // on this bitmap.
            typeof(SubsPanel).GetField("animatedImage", flags).SetValue(panel, loader);
            // Red is the colour of the first frame, which the loop below expects to stay in place.
            int red = Color.FromArgb(255, 0, 0).ToArgb();
            panel.startAnimation();
            try {
                // The animator's thread reports several frame changes meanwhile.
                for (var sw = Stopwatch.StartNew(); sw.ElapsedMilliseconds < 600; Thread.Sleep(5))
                    Assert.Equal(red, loader.GetPixel(0, 0).ToArgb());
                using (Bitmap screen = new Bitmap(panel.Width, panel.Height))
                using (Graphics g = Graphics.FromImage(screen))
                    typeof(SubsPanel).GetMethod("OnPaint", flags).Invoke(panel, new object[] { new PaintEventArgs(g, panel.ClientRectangle) });
                // After one paint, the bitmap is expected to be on its second, blue frame.
                Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), loader.GetPixel(0, 0).ToArgb());
            } finally {
                // Runs even after a failed assertion, so the animation does not keep running on
                // this bitmap.
                panel.stopAnimation();
            }
        }
    }
}
