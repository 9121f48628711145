// Stand-in for the MediaInfo wrapper: the members the player calls, handing on to Debian's
// libmediainfo (libmediainfo.so.0) through its MediaInfoA_* exports, with UTF-8 strings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

public enum StreamKind
{
    General = 0,
    Video = 1,
    Audio = 2,
    Text = 3
}

public class MediaInfo
{
    const string Lib = "libmediainfo.so.0";
    [DllImport(Lib)] static extern IntPtr MediaInfoA_New();
    [DllImport(Lib)] static extern void MediaInfoA_Delete(IntPtr handle);
    [DllImport(Lib)] static extern UIntPtr MediaInfoA_Open(IntPtr handle, byte[] fileName);
    [DllImport(Lib)] static extern void MediaInfoA_Close(IntPtr handle);
    [DllImport(Lib)] static extern UIntPtr MediaInfoA_Open_Buffer_Init(IntPtr handle, ulong fileSize, ulong fileOffset);
    [DllImport(Lib)] static extern UIntPtr MediaInfoA_Open_Buffer_Continue(IntPtr handle, byte[] buffer, UIntPtr size);
    [DllImport(Lib)] static extern ulong MediaInfoA_Open_Buffer_Continue_GoTo_Get(IntPtr handle);
    [DllImport(Lib)] static extern UIntPtr MediaInfoA_Open_Buffer_Finalize(IntPtr handle);
    [DllImport(Lib)] static extern IntPtr MediaInfoA_Get(IntPtr handle, int streamKind, UIntPtr streamNumber, byte[] parameter, int infoKind, int searchKind);
    [DllImport(Lib)] static extern IntPtr MediaInfoA_Option(IntPtr handle, byte[] option, byte[] value);
    [DllImport(Lib)] static extern UIntPtr MediaInfoA_Count_Get(IntPtr handle, int streamKind, IntPtr streamNumber);

    // Parameter names the callers use that the library now answers under another name.
    static readonly Dictionary<string, string> renamed = new Dictionary<string, string>() { { "Codec", "Format" } };

    IntPtr handle;

    public MediaInfo()
    {
        handle = MediaInfoA_New();
        MediaInfoA_Option(handle, utf8("CharSet"), utf8("UTF-8"));
    }

    ~MediaInfo()
    {
        if (handle != IntPtr.Zero)
            MediaInfoA_Delete(handle);
    }

    /// <summary>
    /// Returns 1 when the file was read, 0 otherwise.
    /// </summary>
    public int Open(string fileName)
    {
        // The player's paths use backslashes, which Mono maps (MONO_IOMAP) for managed code only.
        if (File.Exists(fileName))
            fileName = Path.GetFullPath(fileName);
        return (int)MediaInfoA_Open(handle, utf8(fileName));
    }

    /// <summary>
    /// As Open, for media read from streams that open() gives (a file inside an archive) of that
    /// length. A jump the library asks for is made by reading on, or from a new stream when back.
    /// </summary>
    public int Open(Func<Stream> open, long length)
    {
        MediaInfoA_Open_Buffer_Init(handle, (ulong)length, 0);
        Stream s = open();
        try
        {
            byte[] buffer = new byte[65536];
            long position = 0;
            int n;
            while ((n = s.Read(buffer, 0, buffer.Length)) > 0)
            {
                position += n;
                // Bit 3 of the answer: the library has read all it needs.
                if (((ulong)MediaInfoA_Open_Buffer_Continue(handle, buffer, (UIntPtr)n) & 8) != 0)
                    break;
                ulong goTo = MediaInfoA_Open_Buffer_Continue_GoTo_Get(handle);
                if (goTo == ulong.MaxValue)
                    continue;
                if ((long)goTo < position)
                {
                    s.Dispose();
                    s = open();
                    position = 0;
                }
                for (; position < (long)goTo && (n = s.Read(buffer, 0, (int)Math.Min(buffer.Length, (long)goTo - position))) > 0; position += n) ;
                MediaInfoA_Open_Buffer_Init(handle, (ulong)length, (ulong)position);
            }
        }
        finally
        {
            s.Dispose();
        }
        MediaInfoA_Open_Buffer_Finalize(handle);
        return 1;
    }

    public void Close()
    {
        MediaInfoA_Close(handle);
    }

    public string Option(string option, string value)
    {
        return text(MediaInfoA_Option(handle, utf8(option), utf8(value)));
    }

    /// <summary>
    /// The text value of a parameter of stream number streamNumber of that kind, "" if none.
    /// Durations ("Duration", "PlayTime") are milliseconds.
    /// </summary>
    public string Get(StreamKind streamKind, int streamNumber, string parameter)
    {
        string s = text(MediaInfoA_Get(handle, (int)streamKind, (UIntPtr)streamNumber, utf8(parameter), 1, 0));
        if (s.Length == 0 && renamed.ContainsKey(parameter))
            s = text(MediaInfoA_Get(handle, (int)streamKind, (UIntPtr)streamNumber, utf8(renamed[parameter]), 1, 0));
        return s;
    }

    /// <summary>
    /// How many streams of that kind the open file has (its video, audio or text tracks).
    /// </summary>
    public int Count_Get(StreamKind streamKind)
    {
        return (int)MediaInfoA_Count_Get(handle, (int)streamKind, (IntPtr)(-1));
    }

    static byte[] utf8(string s)
    {
        return Encoding.UTF8.GetBytes(s + "\0");
    }

    static string text(IntPtr p)
    {
        if (p == IntPtr.Zero)
            return "";
        int n = 0;
        while (Marshal.ReadByte(p, n) != 0)
            n++;
        byte[] b = new byte[n];
        Marshal.Copy(p, b, 0, n);
        return Encoding.UTF8.GetString(b);
    }
}
