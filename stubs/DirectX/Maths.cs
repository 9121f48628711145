// Stand-in for the DirectX managed assemblies (Microsoft.DirectX): no rendering. Vector3 and
// Matrix compute for real, in Direct3D's left-handed, row-vector convention (v' = v * M), since
// picking covers with the mouse goes through LookAtLH, PerspectiveFovLH and Unproject.
using System;
using Microsoft.DirectX.Direct3D;

namespace Microsoft.DirectX
{
    public struct Vector3
    {
        public float X, Y, Z;

        public Vector3(float x, float y, float z)
        {
            X = x; Y = y; Z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static Vector3 operator *(Vector3 a, float s) { return new Vector3(a.X * s, a.Y * s, a.Z * s); }

        internal static float Dot(Vector3 a, Vector3 b) { return a.X * b.X + a.Y * b.Y + a.Z * b.Z; }

        internal static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        internal static Vector3 Normalize(Vector3 a)
        {
            float l = (float)Math.Sqrt(Dot(a, a));
            return l == 0 ? a : a * (1 / l);
        }

        /// <summary>
        /// Screen point (viewport pixels, depth MinZ..MaxZ) back to object space: the viewport
        /// mapping is undone to clip space, then the point goes through the inverse of
        /// world * view * projection with the homogeneous divide.
        /// </summary>
        public static Vector3 Unproject(Vector3 v, Viewport viewport, Matrix projection, Matrix view, Matrix world)
        {
            double x = (v.X - viewport.X) * 2.0 / viewport.Width - 1;
            double y = 1 - (v.Y - viewport.Y) * 2.0 / viewport.Height;
            double z = (v.Z - viewport.MinZ) / (viewport.MaxZ - viewport.MinZ);
            double[] m = Matrix.Invert((world * view * projection).ToArray());
            double rx = x * m[0] + y * m[4] + z * m[8] + m[12];
            double ry = x * m[1] + y * m[5] + z * m[9] + m[13];
            double rz = x * m[2] + y * m[6] + z * m[10] + m[14];
            double rw = x * m[3] + y * m[7] + z * m[11] + m[15];
            return new Vector3((float)(rx / rw), (float)(ry / rw), (float)(rz / rw));
        }
    }

    public struct Matrix
    {
        public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;

        public static Matrix Identity
        {
            get { Matrix m = new Matrix(); m.M11 = m.M22 = m.M33 = m.M44 = 1; return m; }
        }

        /// <summary>
        /// View matrix for an eye looking at a point: the rows hold the camera axes (x = up
        /// cross forward, y = forward cross x, z = forward), the last row moves the eye to the
        /// origin.
        /// </summary>
        public static Matrix LookAtLH(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUpVector)
        {
            Vector3 z = Vector3.Normalize(cameraTarget - cameraPosition);
            Vector3 x = Vector3.Normalize(Vector3.Cross(cameraUpVector, z));
            Vector3 y = Vector3.Cross(z, x);
            Matrix m = Identity;
            m.M11 = x.X; m.M12 = y.X; m.M13 = z.X;
            m.M21 = x.Y; m.M22 = y.Y; m.M23 = z.Y;
            m.M31 = x.Z; m.M32 = y.Z; m.M33 = z.Z;
            m.M41 = -Vector3.Dot(x, cameraPosition);
            m.M42 = -Vector3.Dot(y, cameraPosition);
            m.M43 = -Vector3.Dot(z, cameraPosition);
            return m;
        }

        /// <summary>
        /// Perspective projection from a vertical field of view: depth zn..zf maps to 0..1 and w
        /// takes the view-space z.
        /// </summary>
        public static Matrix PerspectiveFovLH(float fieldOfViewY, float aspectRatio, float znearPlane, float zfarPlane)
        {
            float yScale = (float)(1 / Math.Tan(fieldOfViewY / 2));
            Matrix m = new Matrix();
            m.M11 = yScale / aspectRatio;
            m.M22 = yScale;
            m.M33 = zfarPlane / (zfarPlane - znearPlane);
            m.M34 = 1;
            m.M43 = -znearPlane * zfarPlane / (zfarPlane - znearPlane);
            return m;
        }

        public static Matrix operator *(Matrix a, Matrix b)
        {
            float[] x = a.ToFloats(), y = b.ToFloats(), r = new float[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++)
                        r[i * 4 + j] += x[i * 4 + k] * y[k * 4 + j];
            return FromFloats(r);
        }

        float[] ToFloats()
        {
            return new float[] { M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44 };
        }

        static Matrix FromFloats(float[] r)
        {
            Matrix m;
            m.M11 = r[0]; m.M12 = r[1]; m.M13 = r[2]; m.M14 = r[3];
            m.M21 = r[4]; m.M22 = r[5]; m.M23 = r[6]; m.M24 = r[7];
            m.M31 = r[8]; m.M32 = r[9]; m.M33 = r[10]; m.M34 = r[11];
            m.M41 = r[12]; m.M42 = r[13]; m.M43 = r[14]; m.M44 = r[15];
            return m;
        }

        internal double[] ToArray()
        {
            return Array.ConvertAll(ToFloats(), f => (double)f);
        }

        /// <summary>
        /// Inverse of a row-major 4x4 by Gauss-Jordan elimination with partial pivoting.
        /// </summary>
        internal static double[] Invert(double[] a)
        {
            double[] inv = new double[16];
            for (int i = 0; i < 4; i++) inv[i * 5] = 1;
            for (int c = 0; c < 4; c++)
            {
                int p = c;
                for (int r = c + 1; r < 4; r++)
                    if (Math.Abs(a[r * 4 + c]) > Math.Abs(a[p * 4 + c])) p = r;
                if (a[p * 4 + c] == 0)
                    throw new InvalidOperationException("matrix cannot be inverted");
                for (int k = 0; k < 4; k++)
                {
                    double t = a[c * 4 + k]; a[c * 4 + k] = a[p * 4 + k]; a[p * 4 + k] = t;
                    t = inv[c * 4 + k]; inv[c * 4 + k] = inv[p * 4 + k]; inv[p * 4 + k] = t;
                }
                double d = a[c * 4 + c];
                for (int k = 0; k < 4; k++) { a[c * 4 + k] /= d; inv[c * 4 + k] /= d; }
                for (int r = 0; r < 4; r++)
                {
                    if (r == c) continue;
                    double f = a[r * 4 + c];
                    for (int k = 0; k < 4; k++) { a[r * 4 + k] -= f * a[c * 4 + k]; inv[r * 4 + k] -= f * inv[c * 4 + k]; }
                }
            }
            return inv;
        }
    }
}
