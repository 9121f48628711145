// Stand-in for the DirectX managed assemblies (Microsoft.DirectX.Direct3D): no rendering.
// Textures remember only their size; vertices carry position, normal and texture coordinates.
using System;
using System.Drawing;

namespace Microsoft.DirectX.Direct3D
{
    public class BaseTexture
    {
    }

    public class Texture : BaseTexture
    {
        readonly int Width, Height;

        Texture(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public static Texture FromBitmap(Device device, Bitmap image, Usage usage, Pool pool)
        {
            if (device == null || image == null)
                throw new ArgumentNullException(device == null ? "device" : "image");
            lock (image)
                return new Texture(image.Width, image.Height);
        }
    }

    public class CustomVertex
    {
        public struct PositionNormalTextured
        {
            public float X, Y, Z, Nx, Ny, Nz, Tu, Tv;
            public const VertexFormats Format = VertexFormats.Position | VertexFormats.Normal | VertexFormats.Texture1;

            public PositionNormalTextured(Vector3 position, Vector3 normal, float tu, float tv)
            {
                X = position.X; Y = position.Y; Z = position.Z;
                Nx = normal.X; Ny = normal.Y; Nz = normal.Z;
                Tu = tu; Tv = tv;
            }
        }
    }
}
