using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using CookComputing.XmlRpc;
using Xunit;

namespace CyroLia.Tests {
    public class OnlineSubtitlesTests {
        [Fact]
        public void SearchByHashAndSizeFindsTheSubtitleAndDownloadsIt() {
            string data = Path.Combine(Path.GetTempPath(), "subs-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(data, "subtitles"));
            string srt = "1\r\n00:00:01,000 --> 00:00:02,000\r\nHello\r\n\r\n";
            File.WriteAllText(Path.Combine(data, "subtitles", "film.eng.srt"), srt);
            File.WriteAllText(Path.Combine(data, "subtitles", "other.eng.srt"), srt);
            File.WriteAllText(Path.Combine(data, "subtitles", "index.txt"),
                "film.eng.srt\t8e245d9679d31e12\t12909756\teng\tSome Film\n" +
                "other.eng.srt\t0123456789abcdef\t12909756\teng\tOther Film\n");
            var server = new WebStandIn.WebServer(data);
            IWebProxy old = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", server.Start(0));
            try {
                IOpenSubtitles os = XmlRpcProxyGen.Create<IOpenSubtitles>();
                string token = (string)os.LogIn("", "", "en", "test")["token"];
                var query = new XmlRpcStruct { { "moviehash", "8e245d9679d31e12" }, { "moviebytesize", 12909756.0 } };
                object[] rows = (object[])os.SearchSubtitles(token, new[] { query })["data"];
                var row = (Hashtable)Assert.Single(rows);
                Assert.Equal("film.eng.srt", row["SubFileName"]);
                Assert.Equal("Some Film", row["MovieName"]);

                object[] files = (object[])os.DownloadSubtitles(token, new[] { (string)row["IDSubtitleFile"] })["data"];
                byte[] gz = System.Convert.FromBase64String((string)((Hashtable)Assert.Single(files))["data"]);
                var text = new MemoryStream();
                new GZipStream(new MemoryStream(gz), CompressionMode.Decompress).CopyTo(text);
                Assert.Equal(srt, Encoding.UTF8.GetString(text.ToArray()));
            } finally {
                WebRequest.DefaultWebProxy = old;
                server.Stop();
                Directory.Delete(data, true);
            }
        }
    }
}
