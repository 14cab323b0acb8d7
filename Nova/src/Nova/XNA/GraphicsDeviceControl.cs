using System;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Graphics;

namespace Nova.XNA
{
    /// <summary>
    /// A control that XNA draws into: it makes a graphics device for its own window, calls
    /// Initialize once, and on each paint sets the viewport to its size, calls Draw and presents.
    /// </summary>
    abstract class GraphicsDeviceControl : Control
    {
        public GraphicsDevice GraphicsDevice { get; private set; }

        /// <summary>Paces redraws; see Invalidate.</summary>
        private readonly Timer RedrawTimer = new Timer { Interval = 15 };

        protected GraphicsDeviceControl()
        {
            RedrawTimer.Tick += delegate
            {
                RedrawTimer.Stop();
                base.Invalidate();
            };
        }

        /// <summary>
        /// Asks for a redraw while the control is visible, at most one each timer interval. An
        /// animation that asks for one on every Application.Idle would otherwise keep the message
        /// loop from ever waiting, and under Mono no other window would paint nor timer fire.
        /// </summary>
        public new void Invalidate()
        {
            if (Visible && !RedrawTimer.Enabled)
                RedrawTimer.Start();
        }

        protected override void OnCreateControl()
        {
            if (!DesignMode)
            {
                PresentationParameters Parameters = new PresentationParameters();
                Parameters.BackBufferWidth = Math.Max(ClientSize.Width, 1);
                Parameters.BackBufferHeight = Math.Max(ClientSize.Height, 1);
                Parameters.DeviceWindowHandle = Handle;
                GraphicsDevice = new GraphicsDevice(GraphicsAdapter.DefaultAdapter, GraphicsProfile.Reach, Parameters);
                Initialize();
            }
            base.OnCreateControl();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                RedrawTimer.Dispose();
            if (disposing && GraphicsDevice != null)
            {
                GraphicsDevice.Dispose();
                GraphicsDevice = null;
            }
            base.Dispose(disposing);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (GraphicsDevice == null || ClientSize.Width == 0 || ClientSize.Height == 0)
                return;

            // The back buffer grows with the control, since the viewport must fit inside it.
            PresentationParameters Parameters = GraphicsDevice.PresentationParameters;
            if (ClientSize.Width > Parameters.BackBufferWidth || ClientSize.Height > Parameters.BackBufferHeight)
            {
                Parameters.BackBufferWidth = Math.Max(ClientSize.Width, Parameters.BackBufferWidth);
                Parameters.BackBufferHeight = Math.Max(ClientSize.Height, Parameters.BackBufferHeight);
                GraphicsDevice.Reset(Parameters);
            }

            GraphicsDevice.Viewport = new Viewport(0, 0, ClientSize.Width, ClientSize.Height);
            Draw();
            Microsoft.Xna.Framework.Rectangle Area = new Microsoft.Xna.Framework.Rectangle(0, 0, ClientSize.Width, ClientSize.Height);
            GraphicsDevice.Present(Area, null, Handle);
        }

        /// <summary>The device paints the whole control, so no background is painted first.</summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        protected abstract void Initialize();

        protected abstract void Draw();
    }
}
