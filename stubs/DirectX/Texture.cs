// Stand-in for the DirectX managed assemblies (Microsoft.DirectX.Direct3D): no rendering.
// Textures hold no pixels; a vertex keeps its position, which picking reads.
using System;
using System.Drawing;

namespace Microsoft.DirectX.Direct3D
{
    public class BaseTexture
    {
    }

    public class Texture : BaseTexture
    {
        Texture()
        {
        }

        public static Texture FromBitmap(Device device, Bitmap image, Usage usage, Pool pool)
        {
            if (device == null || image == null)
                throw new ArgumentNullException(device == null ? "device" : "image");
            return new Texture();
        }
    }

    public class CustomVertex
    {
        public struct PositionNormalTextured
        {
            public float X, Y, Z;
            public const VertexFormats Format = VertexFormats.Position | VertexFormats.Normal | VertexFormats.Texture1;

            public PositionNormalTextured(Vector3 position, Vector3 normal, float tu, float tv)
            {
                X = position.X; Y = position.Y; Z = position.Z;
            }
        }
    }
}
