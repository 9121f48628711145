// Stand-in for the DirectX managed assemblies (Microsoft.DirectX.Direct3D): no rendering. The
// device keeps its states, transforms and viewport; draw calls and Present draw nothing (no GPU
// here). It starts only on a live window.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.DirectX.Direct3D
{
    public enum DeviceType { Hardware }
    [Flags]
    public enum CreateFlags { SoftwareVertexProcessing = 1, HardwareVertexProcessing = 2 }
    public enum SwapEffect { Discard }
    public enum DepthFormat { D16 }
    public enum Blend { Zero, One, SourceAlpha, InvSourceAlpha }
    public enum TextureFilter { Point, Linear }
    public enum TextureAddress { Wrap, Clamp }
    public enum PrimitiveType { TriangleList }
    [Flags]
    public enum ClearFlags { Target = 1 }
    public enum Pool { Managed }
    [Flags]
    public enum Usage { None = 0 }
    /// <summary>
    /// These flag values differ from Direct3D's, where Position, Normal and Texture1 are 0x2, 0x10
    /// and 0x100, so a raw number does not carry over.
    /// </summary>
    [Flags]
    public enum VertexFormats { None = 0, Position = 1, Normal = 2, Texture1 = 4 }

    public class PresentParameters
    {
        public bool Windowed;
        public int BackBufferWidth, BackBufferHeight;
        public SwapEffect SwapEffect;
        public DepthFormat AutoDepthStencilFormat;
    }

    public struct Viewport
    {
        public int X, Y, Width, Height;
        public float MinZ, MaxZ;
    }

    public class TransformSet
    {
        public Matrix Projection = Matrix.Identity, View = Matrix.Identity;
    }

    public class RenderStateSet
    {
        public Blend SourceBlend = Blend.One, DestinationBlend = Blend.Zero;
        public bool AlphaBlendEnable, Lighting = true;
    }

    public class SamplerSet
    {
        public TextureFilter MinFilter = TextureFilter.Point, MagFilter = TextureFilter.Point;
        public TextureAddress AddressU, AddressV;
    }

    public class SamplerSetList
    {
        SamplerSet[] samplers = { new SamplerSet(), new SamplerSet(), new SamplerSet(), new SamplerSet(), new SamplerSet(), new SamplerSet(), new SamplerSet(), new SamplerSet() };
        public SamplerSet this[int stage] { get { return samplers[stage]; } }
    }

    public class Device : IDisposable
    {
        Control window;
        Viewport viewport;
        BaseTexture[] textures = new BaseTexture[8];
        TransformSet transform = new TransformSet();
        RenderStateSet renderState = new RenderStateSet();
        SamplerSetList samplerState = new SamplerSetList();

        public VertexFormats VertexFormat;
        /// <summary>
        /// Raised when the window is resized; unless cancelled, the back buffer (and the
        /// viewport) takes the new client size.
        /// </summary>
        public event CancelEventHandler DeviceResizing;

        public Device(int adapter, DeviceType deviceType, IntPtr renderWindowHandle, CreateFlags behaviorFlags, params PresentParameters[] presentationParameters)
        {
            // Direct3D takes any window handle and also full-screen parameters; here only a
            // Windows Forms control of this process and a windowed device are accepted.
            window = Control.FromHandle(renderWindowHandle);
            if (window == null || presentationParameters.Length == 0 || !presentationParameters[0].Windowed)
                throw new ArgumentException("a windowed device needs a live window");
            PresentParameters p = presentationParameters[0];
            // A zero back buffer size takes the window's client size.
            setBackBuffer(p.BackBufferWidth > 0 ? p.BackBufferWidth : window.ClientSize.Width, p.BackBufferHeight > 0 ? p.BackBufferHeight : window.ClientSize.Height);
            window.Resize += window_Resize;
        }

        void setBackBuffer(int w, int h)
        {
            if (w <= 0 || h <= 0)
                throw new ArgumentException("empty back buffer");
            viewport.Width = w;
            viewport.Height = h;
            viewport.MaxZ = 1;
        }

        void window_Resize(object sender, EventArgs e)
        {
            CancelEventArgs c = new CancelEventArgs();
            if (DeviceResizing != null)
                DeviceResizing(this, c);
            if (!c.Cancel && window.ClientSize.Width > 0 && window.ClientSize.Height > 0)
                setBackBuffer(window.ClientSize.Width, window.ClientSize.Height);
        }

        public Viewport Viewport { get { return viewport; } }
        public TransformSet Transform { get { return transform; } }
        public RenderStateSet RenderState { get { return renderState; } }
        public SamplerSetList SamplerState { get { return samplerState; } }

        public void SetTexture(int stage, BaseTexture texture) { textures[stage] = texture; }
        public void DrawUserPrimitives(PrimitiveType primitiveType, int primitiveCount, object vertexStreamZeroData) { }
        /// <summary>
        /// Clear does nothing either, where Direct3D fills the render target with the colour.
        /// </summary>
        public void Clear(ClearFlags flags, Color color, float zdepth, int stencil) { }
        public void BeginScene() { }
        public void EndScene() { }
        public void Present() { }

        public void Dispose()
        {
            if (window != null)
                window.Resize -= window_Resize;
            window = null;
        }
    }
}
