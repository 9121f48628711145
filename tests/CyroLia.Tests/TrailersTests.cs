/*
 * Tests the trailers page and its 3D cover view. A local TCP listener, reached through the
 * process-wide web proxy, answers the page's feed and poster requests. `withPage` hosts the page
 * in a form, waits for the cover view's FinishedEvent and then runs a test body. The tests reach
 * private fields by reflection, raise clicks by calling OnMouseDown and OnMouseUp, and use `find`
 * to scan the view for a pixel that lands inside a given quad. The checks cover: one cover per
 * trailer, clicking a cover and then its play quad, a poster that is not found, timers stopping on
 * dispose, and a trailer played from the main form's tab being buffered to a local copy. A last
 * test checks picking under a different window size and camera position.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using PlayUtilities;
using Xunit;

namespace CyroLia.Tests {
    public class TrailersTests {
        static object field(object o, string name) {
            // GetType is the runtime type, and GetField with these flags does not return private
            // fields declared on base classes, so each name must be declared on that type itself.
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        static void pump(Func<bool> done) {
            DateTime end = DateTime.Now.AddSeconds(20);
            // The wait gives up silently after 20 s, unlike waitFor, so the assertions after each
            // call are what catch a timeout.
            while (!done() && DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(10); }
        }

        static void click(Control c, Point p) {
            MethodInfo down = typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
            MethodInfo up = typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance);
            // Down and up go straight to the control's handlers at the same point, with no real
            // mouse message involved.
            down.Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0) });
            up.Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0) });
        }

        // The first screen point whose ray meets the cover plane inside the given quad.
        static Point find(Control covers, Common3D c3d, CustomVertex.PositionNormalTextured[] q) {
            // A 3-pixel grid is fine enough for the cover and button quads used here, and keeps
            // the scan short.
            for (int y = 0; y < covers.Height; y += 3)
                for (int x = 0; x < covers.Width; x += 3) {
                    Microsoft.DirectX.Vector3 w = c3d.calculateWorldPoint(x, y);
                    // Vertices 0 and 3 are taken as opposite corners, and the bounds are strict,
                    // so a point exactly on an edge does not count. Only X and Y are compared,
                    // because each world point already lies on the cover plane.
                    if (w.X > Math.Min(q[0].X, q[3].X) && w.X < Math.Max(q[0].X, q[3].X) && w.Y > Math.Min(q[0].Y, q[3].Y) && w.Y < Math.Max(q[0].Y, q[3].Y))
                        return new Point(x, y);
                }
            throw new Exception("quad not on screen");
        }

        // Answers proxy requests (absolute URLs) with a feed of n trailers and their posters; the
        // poster of trailer `missing` is not found.
        static void serve(TcpListener listener, int n, int missing = -1) {
            while (true) {
                TcpClient client;
                // Stopping the listener makes AcceptTcpClient throw, which is how the server
                // thread ends.
                try { client = listener.AcceptTcpClient(); } catch (Exception) { return; }
                using (client) {
                    NetworkStream s = client.GetStream();
                    StreamReader r = new StreamReader(s, Encoding.ASCII);
                    // Through a proxy the request line is "METHOD absolute-url VERSION", so the
                    // second word is the full URL, and that is what gets compared.
                    string url = r.ReadLine().Split(' ')[1];
                    // Request headers are skipped up to the blank line; no request body is read.
                    while (r.ReadLine() != "") { }
                    byte[] body;
                    if (url == "http://www.apple.com/trailers/home/xml/current.xml") {
                        StringBuilder sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?><records>");
                        // Trailer i gets a poster path under the "missing" segment when i equals
                        // missing, and its preview stream name carries the index, so trailer 2
                        // streams m2_480.mov.
                        for (int i = 0; i < n; i++)
                            sb.AppendFormat("<movieinfo><info><title>Movie {0}</title><runtime>1:40</runtime><rating>PG</rating><studio>S</studio><postdate>2009-01-01</postdate>"
                                + "<releasedate>2009-02-13</releasedate><copyright>(c)&nbsp;S</copyright><director>D{0}</director><description>Plot {0}</description></info>"
                                + "<genre><name>Drama</name></genre><poster><location>http://www.apple.com/trailers/s/{1}{0}/images/poster.png</location></poster>"
                                + "<preview><large>http://movies.apple.com/movies/s/m{0}/m{0}_480.mov</large></preview></movieinfo>", i, i == missing ? "missing" : "trailertest");
                        body = Encoding.UTF8.GetBytes(sb.Append("</records>").ToString());
                    } else if (url.Contains("/missing")) {
                        // A poster under the missing path gets a 404 with an empty body. The
                        // continue still disposes the client through the using block.
                        byte[] none = Encoding.ASCII.GetBytes("HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                        s.Write(none, 0, none.Length);
                        continue;
                    } else {
                        MemoryStream ms = new MemoryStream();
                        // Any other request gets an 18×25 PNG as the poster.
                        new Bitmap(18, 25).Save(ms, ImageFormat.Png);
                        body = ms.ToArray();
                    }
                    // Content-Length and Connection: close give the client the end of each
                    // response.
                    byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                    s.Write(head, 0, head.Length);
                    s.Write(body, 0, body.Length);
                }
            }
        }

        // Shows the trailers page in a form against a feed of n trailers (see serve), waits until
        // its covers are loaded and hands the form, the page and its covers to test.
        static void withPage(int n, int missing, Action<Form, AppleTrailers, DXcovers> test) {
            // Port 0 lets the system choose a free port, which is read back from LocalEndpoint for
            // the proxy address.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // A background thread does not keep the test process alive if the listener is never
            // stopped.
            new Thread(() => serve(listener, n, missing)) { IsBackground = true }.Start();
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            SynchronizationContext context = SynchronizationContext.Current;
            // With a Windows Forms context installed, work posted through SynchronizationContext,
            // such as BackgroundWorker completions, runs on this thread whenever pump calls
            // DoEvents. The old context is restored in the finally block.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Form form = new Form { Size = new Size(800, 600) };
            try {
                AppleTrailers plugin = new AppleTrailers { Dock = DockStyle.Fill };
                form.Controls.Add(plugin);
                form.Show();
                plugin.init();
                DXcovers covers = (DXcovers)field(plugin, "directxCovers1");
                bool loaded = false;
                covers.FinishedEvent += (sender, e) => loaded = true;
                // The covers are ready once FinishedEvent has fired; if it has not fired within
                // pump's 20 s, the test body still runs and fails on its own assertions.
                pump(() => loaded);
                test(form, plugin, covers);
            } finally {
                form.Dispose();
                // Stopping the listener ends the serve thread, and the proxy is put back for the
                // other tests.
                listener.Stop();
                WebRequest.DefaultWebProxy = proxy;
                SynchronizationContext.SetSynchronizationContext(context);
            }
        }

        [Fact]
        public void OneCoverPerTrailerAndPlayRequestsTheClickedTrailersStream() {
            withPage(3, -1, (form, plugin, covers) => {
                PlayItem played = null;
                plugin.PlayEvent += (sender, pi) => played = pi;
                Common3D c3d = (Common3D)field(covers, "c3d");
                var verts = (CustomVertex.PositionNormalTextured[])field(covers, "verticesarray");
                // Each cover takes six vertices, so 18 vertices mean three covers.
                Assert.Equal(3, verts.Length / 6);
                Assert.All((Texture[])field(covers, "scenerytextures"), Assert.NotNull);

                // Cover 2 is the lone cover of the second column; the first click opens its details.
                var cover2 = new CustomVertex.PositionNormalTextured[] { verts[12], verts[13], verts[14], verts[15] };
                click(covers, find(covers, c3d, cover2));
                pump(() => (bool)field(covers, "infoShow") && field(covers, "infoCover") != null);
                Assert.NotNull(field(covers, "infoText"));
                // The details opened by the first click belong to trailer 2, whose preview stream
                // ends in m2_480.mov.
                Assert.Equal("http://movies.apple.com/movies/s/m2/m2_480.mov", covers.getStreamURL());

                // The play quad is scanned for only after infoY has reached 50.
                pump(() => (int)field(covers, "infoY") >= 50);
                click(covers, find(covers, c3d, (CustomVertex.PositionNormalTextured[])field(covers, "playarray")));
                Assert.Equal("http://movies.apple.com/movies/s/m2/m2_480.mov", played.filename);
                // Play is requested as a buffered stream of the clicked trailer's preview, not as
                // a download.
                Assert.True(played.stream && played.buffer);
            });
        }

        [Fact]
        public void ACoverWhosePosterIsNotFoundLeavesTheOtherCoversShownAndClickable() {
            // missing = 0, so only trailer 0's poster request gets the 404.
            withPage(3, 0, (form, plugin, covers) => {
                // The first poster is not found: its slot stays empty, the other two covers are there.
                var verts = (CustomVertex.PositionNormalTextured[])field(covers, "verticesarray");
                Assert.NotNull(verts);
                Assert.Equal(3, verts.Length / 6);
                Texture[] textures = (Texture[])field(covers, "scenerytextures");
                // Only the slot of the missing poster is null; the vertex array still holds all
                // three covers.
                Assert.Null(textures[0]);
                Assert.NotNull(textures[1]);
                Assert.NotNull(textures[2]);

                // Cover 2 is still found and opened, so a failed poster does not break picking for
                // the other covers.
                click(covers, find(covers, (Common3D)field(covers, "c3d"), new CustomVertex.PositionNormalTextured[] { verts[12], verts[13], verts[14], verts[15] }));
                pump(() => field(covers, "infoCover") != null);
                Assert.Equal("http://movies.apple.com/movies/s/m2/m2_480.mov", covers.getStreamURL());
            });
        }

        [Fact]
        public void DisposingThePageStopsItsTimers() {
            withPage(1, -1, (form, plugin, covers) => {
                System.Windows.Forms.Timer fps = (System.Windows.Forms.Timer)field(plugin, "fps"), select = (System.Windows.Forms.Timer)field(covers, "selectTimer");
                // Both timers are running while the page is shown.
                Assert.True(fps.Enabled && select.Enabled);

                // The host disposes the page (its form closing): no timer ticks on.
                form.Dispose();
                Assert.True(plugin.IsDisposed);
                Assert.False(fps.Enabled);
                Assert.False(select.Enabled);
            });
        }

        [Fact]
        public void TrailerPlayedFromItsTabInTheMainFormIsBufferedToTheTempFolderAndPlaysOnceFromThere() {
            // A random data folder, and a media name that is new on every run, so the buffered
            // copy in the temp folder cannot be left over from an earlier run.
            string data = Path.Combine(Path.GetTempPath(), "trailers-" + Path.GetRandomFileName()), media = "t" + Guid.NewGuid().ToString("N") + ".wav";
            foreach (string t in new[] { "a", "b" }) {
                // Trailers "a" and "b" each get a details file, a poster and the same short WAV,
                // so the one played can be told apart only by its folder in the URL.
                string dir = Directory.CreateDirectory(Path.Combine(data, "trailers", t)).FullName;
                File.WriteAllText(Path.Combine(dir, "details.txt"), "title: Movie " + t);
                new Bitmap(18, 25).Save(Path.Combine(dir, "poster.png"), ImageFormat.Png);
                MediaFiles.Wav(Path.Combine(dir, media), 20);
            }
            // Installed as the plug-in manager leaves it: the plug-in's assembly as Trailers.kantaris.
            string installed = Path.Combine(Directory.CreateDirectory(Path.Combine(Application.UserAppDataPath, "plugins")).FullName, "Trailers.kantaris");
            // The test assembly is copied over any earlier file, so the main form loads the
            // current build of the page.
            File.Copy(typeof(AppleTrailers).Assembly.Location, installed, true);
            var server = new WebStandIn.WebServer(data);
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            // The server serves the data folder, and every web request of the main form goes
            // through it as its proxy.
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", server.Start(0));
            try {
                MainFormFixture.Run(f => {
                    // The plug-in is found by the title it reports, not by its position in the
                    // list.
                    var plugin = f.Get<List<PluginControl.PluginMain>>("pluginControls").Find(p => p.getTitle() == "MOVIE TRAILERS");
                    var ow = f.Get<OutputWindow>("outputWindow");
                    var pc = f.Get<playlistcontrol>("playlistcontrol1");
                    int loads = 0;
                    // Counts every load of the output window; the test ends by asserting there was
                    // exactly one.
                    ow.PlayEvent += (s, e) => loads++;
                    // tabSelect is private; index 2 is passed to it by reflection.
                    typeof(Kantaris).GetMethod("tabSelect", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f.Form, new object[] { 2 });
                    object covers = field(plugin, "directxCovers1"), c3d = field(covers, "c3d");
                    // The cover view's background worker must be idle before the vertex array can
                    // be read.
                    pump(() => !((BackgroundWorker)field(covers, "backgroundWorker1")).IsBusy);
                    var verts = (Array)field(covers, "verticesarray");
                    // Two trailer folders give two covers of six vertices each.
                    Assert.Equal(2, verts.Length / 6);

                    // A click on cover 1 opens its details; the play button raises the plug-in's TrailerEvent.
                    MethodInfo pointingAt = c3d.GetType().GetMethod("pointingAt", BindingFlags.NonPublic | BindingFlags.Instance);
                    Point p1 = Point.Empty;
                    // pointingAt returns the index of the cover under a point. The scan stops at
                    // the first point on cover 1; a 4-pixel step is fine enough for a whole cover.
                    for (int y = 0; y < ((Control)covers).Height && p1.IsEmpty; y += 4)
                        for (int x = 0; x < ((Control)covers).Width && p1.IsEmpty; x += 4)
                            if ((int)pointingAt.Invoke(c3d, new object[] { x, y, verts }) == 1) p1 = new Point(x, y);
                    f.Click((Control)covers, p1);
                    // Cover 1 is trailer "b", so its URL ends in that folder's copy of the WAV.
                    string url = "http://www.apple.com/trailers/b/media/" + media;
                    pump(() => url.Equals(field(covers, "trailerURL")));
                    // The handler is called directly instead of clicking the play button. It adds
                    // the trailer to the playlist and starts it.
                    plugin.GetType().GetMethod("directxCovers1_TrailerEvent", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(plugin, new object[] { covers, EventArgs.Empty });

                    // In the playlist, its row marked playing.
                    Assert.Equal(url, pc.getCurrent().filename);
                    // The trailer is the only playlist row, so playingIndex 0 marks it as playing.
                    Assert.Equal(0, pc.kantarisList1.playingIndex);
                    string copy = Path.Combine(Path.GetTempPath(), "kantaris", media);
                    // The WAV plays as music, and the pump waits until buffering has finished as
                    // well, so the copy is complete before it is compared.
                    pump(() => ow.mediaState == OutputWindow.MediaState.MUSICPLAYING && !f.Get<BackgroundWorker>("bufferWorker").IsBusy);
                    f.Pump();
                    // The output window now plays the local copy under the temp folder, not the
                    // web URL.
                    Assert.Equal(copy, Path.GetFullPath(ow.playItem.filename));
                    // The copy holds the same bytes the server sent from folder b.
                    Assert.Equal(File.ReadAllBytes(Path.Combine(data, "trailers", "b", media)), File.ReadAllBytes(copy));
                    // Loaded once: not first from a copy that is not there yet.
                    Assert.Equal(1, loads);
                    // The copy is deleted here, because the finally block removes only the data
                    // folder and the installed plug-in file.
                    File.Delete(copy);
                });
            } finally {
                WebRequest.DefaultWebProxy = proxy;
                server.Stop();
                // The installed plug-in file is removed, so later main-form runs do not load it.
                File.Delete(installed);
                Directory.Delete(data, true);
            }
        }

        [Fact]
        public void PickingFindsTheCoverUnderThePointerWhereverTheCameraAndWindowSize() {
            using (Control window = new Control { Size = new Size(800, 600) }) {
                // A window of 800×600 with the initial size the same, so no stretch applies at
                // first.
                Common3D c3d = new Common3D { width = 800, height = 600, initW = 800, initH = 600 };
                c3d.InitializeDevice(window.Handle, 800, 600);
                c3d.setNbrOfCovers(2);
                c3d.SetUpCamera();
                // World +X lies screen-left: the cover spanning X 0..0.9 is just left of the centre.
                var covers = new CustomVertex.PositionNormalTextured[12];
                for (int k = 0; k < 2; k++) {
                    float x = -0.9f * k;
                    covers[k * 6] = new CustomVertex.PositionNormalTextured(new Microsoft.DirectX.Vector3(x, 0, 0), new Microsoft.DirectX.Vector3(0, 0, 1), 1, 1);
                    covers[k * 6 + 1] = new CustomVertex.PositionNormalTextured(new Microsoft.DirectX.Vector3(x + 0.9f, 0, 0), new Microsoft.DirectX.Vector3(0, 0, 1), 0, 1);
                    covers[k * 6 + 2] = new CustomVertex.PositionNormalTextured(new Microsoft.DirectX.Vector3(x + 0.9f, 1.25f, 0), new Microsoft.DirectX.Vector3(0, 0, 1), 0, 0);
                }
                // The screen centre maps to the world origin, which is the shared edge of the two
                // covers.
                Microsoft.DirectX.Vector3 centre = c3d.calculateWorldPoint(400, 300);
                Assert.Equal(0, centre.X, 4);
                Assert.Equal(0, centre.Y, 4);
                // A point 50 px left of and above the centre has X > 0 and Y > 0, so it lands on
                // cover 0. The same offset to the right lands on cover 1, and a point below the
                // centre has Y < 0, so it hits nothing (−1).
                Assert.Equal(0, c3d.pointingAt(350, 250, covers));
                Assert.Equal(1, c3d.pointingAt(450, 250, covers));
                Assert.Equal(-1, c3d.pointingAt(450, 350, covers));
                // A window stretched to twice the width shows the same back buffer twice as wide.
                c3d.width = 1600;
                c3d.transformView(1600, 600);
                // At 1600 px wide the centre is at 800. The point at 700 is 100 window pixels left
                // of it, which is 50 back-buffer pixels, the same as 350 at 800 wide, so it lands
                // on cover 0.
                Assert.Equal(0, c3d.pointingAt(700, 250, covers));
                // Moving right along the covers brings cover 1 under the pointer left of the centre.
                c3d.width = 800;
                c3d.transformView(800, 600);
                c3d.arrowMovement = -1;
                for (int f = 0; f < 200; f++)
                    c3d.cameraMove(0);
                c3d.SetUpCamera();
                Assert.Equal(1, c3d.pointingAt(350, 250, covers));
            }
        }
    }
}
