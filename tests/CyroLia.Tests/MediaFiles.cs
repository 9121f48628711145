using System.IO;
using System.Text;

namespace CyroLia.Tests {
    /// <summary>
    /// Writes small media files for the tests: a silent PCM WAV, and an AVI of uncompressed
    /// frames that libmediainfo reads as video with a duration.
    /// </summary>
    static class MediaFiles {
        internal static string Folder() {
            string dir = Path.Combine(Path.GetTempPath(), "media-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        internal static string Wav(string path, double seconds) {
            int rate = 8000, bytes = (int)(rate * seconds) * 2;
            using (BinaryWriter w = new BinaryWriter(File.Create(path))) {
                w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + bytes); w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(rate); w.Write(rate * 2); w.Write((short)2); w.Write((short)16);
                w.Write(Encoding.ASCII.GetBytes("data")); w.Write(bytes); w.Write(new byte[bytes]);
            }
            return path;
        }

        internal static string Avi(string path, int frames, int fps) {
            const int size = 8, frame = size * size * 3;
            using (BinaryWriter w = new BinaryWriter(File.Create(path))) {
                int movi = 4 + frames * (8 + frame);
                int hdrl = 4 + (8 + 56) + 8 + 4 + (8 + 56) + (8 + 40);
                w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(4 + 8 + hdrl + 8 + movi + 8 + frames * 16); w.Write(Encoding.ASCII.GetBytes("AVI "));
                w.Write(Encoding.ASCII.GetBytes("LIST")); w.Write(hdrl); w.Write(Encoding.ASCII.GetBytes("hdrl"));
                w.Write(Encoding.ASCII.GetBytes("avih")); w.Write(56);
                foreach (int v in new[] { 1000000 / fps, frame * fps, 0, 0x10, frames, 0, 1, frame, size, size, 0, 0, 0, 0 }) w.Write(v);
                w.Write(Encoding.ASCII.GetBytes("LIST")); w.Write(4 + (8 + 56) + (8 + 40)); w.Write(Encoding.ASCII.GetBytes("strl"));
                w.Write(Encoding.ASCII.GetBytes("strh")); w.Write(56); w.Write(Encoding.ASCII.GetBytes("vidsDIB "));
                foreach (int v in new[] { 0, 0, 0, 1, fps, 0, frames, frame, -1, 0 }) w.Write(v);
                w.Write((short)0); w.Write((short)0); w.Write((short)size); w.Write((short)size);
                w.Write(Encoding.ASCII.GetBytes("strf")); w.Write(40);
                w.Write(40); w.Write(size); w.Write(size); w.Write((short)1); w.Write((short)24);
                foreach (int v in new[] { 0, frame, 0, 0, 0, 0 }) w.Write(v);
                w.Write(Encoding.ASCII.GetBytes("LIST")); w.Write(movi); w.Write(Encoding.ASCII.GetBytes("movi"));
                for (int i = 0; i < frames; i++) {
                    w.Write(Encoding.ASCII.GetBytes("00db")); w.Write(frame); w.Write(new byte[frame]);
                }
                w.Write(Encoding.ASCII.GetBytes("idx1")); w.Write(frames * 16);
                for (int i = 0; i < frames; i++) {
                    w.Write(Encoding.ASCII.GetBytes("00db")); w.Write(0x10); w.Write(4 + i * (8 + frame)); w.Write(frame);
                }
            }
            return path;
        }
    }
}
