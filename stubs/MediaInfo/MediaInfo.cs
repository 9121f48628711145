// Stand-in for the MediaInfo wrapper: the members the player calls, handing on to Debian's
// libmediainfo (libmediainfo.so.0) through its MediaInfoA_* exports, with UTF-8 strings.
using System;
using System.Collections.Generic;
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
        return (int)MediaInfoA_Open(handle, utf8(fileName));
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
