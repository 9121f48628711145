using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Checksum;
using WebStandIn;

namespace CyroLia.Tests {
    /// <summary>
    /// Media files for the tests: a WAV tone and an 8x8 AVI of uncompressed frames that
    /// libmediainfo reads as video with a duration (written as the web stand-in writes its
    /// samples), and a RAR archive of one file.
    /// </summary>
    static class MediaFiles {
        internal static string Folder() {
            string dir = Path.Combine(Path.GetTempPath(), "media-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        internal static string Wav(string path, double seconds) {
            File.WriteAllBytes(path, SampleMedia.Wav(8000, seconds));
            return path;
        }

        internal static string Avi(string path, int frames, int fps) {
            File.WriteAllBytes(path, SampleMedia.Avi(8, 8, fps, frames, 0));
            return path;
        }

        // A RAR 4 archive of one file, written from the format's public description: the marker,
        // the archive header, a file header (method 0x30 stored, or 0x33 with a block of the 2.9
        // LZ coding that holds literals only) and the end block. Header CRCs are the low 16 bits
        // of CRC-32.
        internal static byte[] Rar(string name, byte[] data, bool compress) {
            byte[] packed = compress ? literals(data) : data;
            var o = new List<byte> { 0x52, 0x61, 0x72, 0x21, 0x1a, 0x07, 0x00 };
            block(o, 0x73, 0, new byte[6]);
            var h = new List<byte>();
            h.AddRange(BitConverter.GetBytes(packed.Length));
            h.AddRange(BitConverter.GetBytes(data.Length));
            h.Add(0); // MS-DOS host
            h.AddRange(BitConverter.GetBytes((uint)crc(data)));
            h.AddRange(BitConverter.GetBytes(0x50210000)); // 2020-01-01
            h.Add(29);
            h.Add((byte)(compress ? 0x33 : 0x30));
            h.AddRange(BitConverter.GetBytes((short)name.Length));
            h.AddRange(BitConverter.GetBytes(0x20));
            h.AddRange(System.Text.Encoding.ASCII.GetBytes(name));
            block(o, 0x74, 0x8000, h.ToArray());
            o.AddRange(packed);
            block(o, 0x7b, 0x4000, new byte[0]);
            return o.ToArray();
        }

        static long crc(byte[] b) { var c = new Crc32(); c.Update(b); return c.Value; }

        static void block(List<byte> o, byte type, int flags, byte[] rest) {
            var b = new List<byte> { type };
            b.AddRange(BitConverter.GetBytes((ushort)flags));
            b.AddRange(BitConverter.GetBytes((short)(7 + rest.Length)));
            b.AddRange(rest);
            o.AddRange(BitConverter.GetBytes((short)crc(b.ToArray())));
            o.AddRange(b);
        }

        // Bit lengths: 2 for the table codes 8, 9, 18 and 19; in the main table 8 for literals
        // 0-254 and 9 for 255 and 256 (end of block), so literal b has the code b and 255, 256
        // have 510, 511.
        static byte[] literals(byte[] data) {
            var bits = new List<bool>();
            Action<int, int> put = (v, n) => { for (int i = n - 1; i >= 0; i--) bits.Add(((v >> i) & 1) == 1); };
            put(0, 2); // LZ block, fresh tables
            for (int i = 0; i < 20; i++) put(i == 8 || i == 9 || i == 18 || i == 19 ? 2 : 0, 4);
            for (int i = 0; i < 255; i++) put(0, 2);
            put(1, 2); put(1, 2);
            put(3, 2); put(138 - 11, 7); put(2, 2); put(9 - 3, 3); // 147 zeros
            foreach (byte b in data) { if (b < 255) put(b, 8); else put(510, 9); }
            put(511, 9); put(0, 2); // end of block, end of file
            var o = new byte[(bits.Count + 7) / 8];
            for (int i = 0; i < bits.Count; i++) if (bits[i]) o[i / 8] |= (byte)(0x80 >> (i % 8));
            return o;
        }
    }
}
