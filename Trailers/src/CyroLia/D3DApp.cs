using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;

namespace CyroLia
{
    /// <summary>
    /// The strip's small Direct3D surface; init() creates its device (and fails where the card
    /// has none), Heartbeat() renders one frame.
    /// </summary>
    public class D3DApp : Control
    {
        private Device device;

        public D3DApp()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, true);
        }

        public void init()
        {
            PresentParameters pres = new PresentParameters();
            pres.Windowed = true;
            pres.SwapEffect = SwapEffect.Discard;
            device = new Device(0, DeviceType.Hardware, this.Handle, CreateFlags.SoftwareVertexProcessing, pres);
        }

        /// <summary>
        /// Renders one frame in the strip's colour; called by the page's frame timer
        /// </summary>
        public void Heartbeat()
        {
            if (device == null)
                return;
            device.Clear(ClearFlags.Target, Parent != null ? Parent.BackColor : Color.Black, 1.0f, 0);
            device.BeginScene();
            device.EndScene();
            device.Present();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && device != null)
            {
                device.Dispose();
                device = null;
            }
            base.Dispose(disposing);
        }
    }
}
