// Web stand-in, sample media: writes the small media files of the sample data by code, so that no
// media binary is kept in git. Run by the build (WebStandIn.exe --samples <dataDir>); files that
// exist are left alone. It writes:
//   trailers/<folder>/<folder>.avi   for each trailer folder that has no media file yet
//   media/media.example/clip.avi     the video the sample subtitles were written for (its hash and
//                                    size are in subtitles/index.txt, so its bytes must not change)
//   media/media.example/tone.wav     a short tone, an audio stream
// The tests write their media files with Avi and Wav too.
using System;
using System.IO;
using System.Text;

namespace WebStandIn
{
    public static class SampleMedia
    {
        internal static void Write(string data)
        {
            string trailers = Path.Combine(data, "trailers");
            if (Directory.Exists(trailers))
            {
                string[] folders = Directory.GetDirectories(trailers);
                Array.Sort(folders, StringComparer.Ordinal);
                for (int i = 0; i < folders.Length; i++)
                {
                    bool hasMedia = false;
                    foreach (string f in Directory.GetFiles(folders[i]))
                    {
                        string n = Path.GetFileName(f);
                        hasMedia |= n != "details.txt" && !n.StartsWith("poster.", StringComparison.OrdinalIgnoreCase);
                    }
                    if (!hasMedia)
                        File.WriteAllBytes(Path.Combine(folders[i], Path.GetFileName(folders[i]) + ".avi"), Avi(32, 24, 1, 15, i + 1));
                }
            }
            string media = Path.Combine(data, "media", "media.example");
            Directory.CreateDirectory(media);
            if (!File.Exists(Path.Combine(media, "clip.avi")))
                File.WriteAllBytes(Path.Combine(media, "clip.avi"), Avi(64, 48, 2, 24, 0));
            if (!File.Exists(Path.Combine(media, "tone.wav")))
                File.WriteAllBytes(Path.Combine(media, "tone.wav"), Wav(8000, 2));
        }

        /// <summary>An uncompressed 24-bit RIFF AVI of frames shaded by frame number and seed.</summary>
        public static byte[] Avi(int width, int height, int fps, int frames, int seed)
        {
            int frameSize = width * height * 3;
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(0); w.Write(Encoding.ASCII.GetBytes("AVI "));
            w.Write(Encoding.ASCII.GetBytes("LIST")); w.Write(4 + 8 + 56 + 12 + 8 + 56 + 8 + 40); w.Write(Encoding.ASCII.GetBytes("hdrl"));
            // main header
            w.Write(Encoding.ASCII.GetBytes("avih")); w.Write(56);
            w.Write(1000000 / fps); w.Write(frameSize * fps); w.Write(0); w.Write(0x10);
            w.Write(frames); w.Write(0); w.Write(1); w.Write(frameSize); w.Write(width); w.Write(height);
            w.Write(0); w.Write(0); w.Write(0); w.Write(0);
            // the video stream
            w.Write(Encoding.ASCII.GetBytes("LIST")); w.Write(4 + 8 + 56 + 8 + 40); w.Write(Encoding.ASCII.GetBytes("strl"));
            w.Write(Encoding.ASCII.GetBytes("strh")); w.Write(56);
            w.Write(Encoding.ASCII.GetBytes("vidsDIB ")); w.Write(0); w.Write((short)0); w.Write((short)0);
            w.Write(0); w.Write(1); w.Write(fps); w.Write(0); w.Write(frames); w.Write(frameSize); w.Write(-1); w.Write(0);
            w.Write((short)0); w.Write((short)0); w.Write((short)width); w.Write((short)height);
            w.Write(Encoding.ASCII.GetBytes("strf")); w.Write(40);
            w.Write(40); w.Write(width); w.Write(height); w.Write((short)1); w.Write((short)24);
            w.Write(0); w.Write(frameSize); w.Write(0); w.Write(0); w.Write(0); w.Write(0);
            // the frames
            w.Write(Encoding.ASCII.GetBytes("LIST")); w.Write(4 + frames * (8 + frameSize)); w.Write(Encoding.ASCII.GetBytes("movi"));
            byte[] frame = new byte[frameSize];
            for (int f = 0; f < frames; f++)
            {
                for (int p = 0; p < frameSize; p += 3)
                {
                    int x = (p / 3) % width, y = (p / 3) / width;
                    frame[p] = (byte)(x * 255 / width);
                    frame[p + 1] = (byte)(y * 255 / height);
                    frame[p + 2] = (byte)((f * 255 / frames + seed * 60) % 256);
                }
                w.Write(Encoding.ASCII.GetBytes("00db")); w.Write(frameSize); w.Write(frame);
            }
            // the index: offsets from the "movi" tag
            w.Write(Encoding.ASCII.GetBytes("idx1")); w.Write(frames * 16);
            for (int f = 0; f < frames; f++)
            {
                w.Write(Encoding.ASCII.GetBytes("00db")); w.Write(0x10); w.Write(4 + f * (8 + frameSize)); w.Write(frameSize);
            }
            w.Flush();
            ms.Position = 4;
            w.Write((int)ms.Length - 8);
            w.Flush();
            return ms.ToArray();
        }

        /// <summary>A 16-bit mono PCM WAV: a 440 Hz square tone.</summary>
        public static byte[] Wav(int rate, double seconds)
        {
            int n = (int)(rate * seconds);
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + n * 2); w.Write(Encoding.ASCII.GetBytes("WAVE"));
            w.Write(Encoding.ASCII.GetBytes("fmt ")); w.Write(16); w.Write((short)1); w.Write((short)1);
            w.Write(rate); w.Write(rate * 2); w.Write((short)2); w.Write((short)16);
            w.Write(Encoding.ASCII.GetBytes("data")); w.Write(n * 2);
            for (int i = 0; i < n; i++)
                w.Write((short)((i * 440 * 2 / rate) % 2 == 0 ? 6000 : -6000));
            w.Flush();
            return ms.ToArray();
        }
    }
}
