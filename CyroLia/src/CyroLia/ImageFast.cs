using System.Drawing;
using System.IO;

namespace CyroLia
{
    /// <summary>
    /// Loads skin images. The file is read through a stream, so MONO_IOMAP maps the backslash
    /// paths, and the bitmap is copied so the file is not kept open.
    /// </summary>
    internal static class ImageFast
    {
        internal static Image FromFile(string path)
        {
            using (FileStream fs = File.OpenRead(path))
            using (Image img = Image.FromStream(fs))
            {
                return new Bitmap(img);
            }
        }
    }
}
