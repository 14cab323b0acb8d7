// Stand-in for XNA's Microsoft.Xna.Framework.Graphics, which no registry serves for .NET
// Framework. The graphics device is not rebuilt: clearing keeps the colour, presenting paints
// that colour onto the window, and primitives are accepted and draw nothing.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum GraphicsProfile
    {
        Reach,
        HiDef
    }

    public enum PrimitiveType
    {
        TriangleList
    }

    public class GraphicsAdapter
    {
        public static GraphicsAdapter DefaultAdapter { get { return new GraphicsAdapter(); } }
    }

    public class PresentationParameters
    {
        public int BackBufferWidth { get; set; }
        public int BackBufferHeight { get; set; }
        public IntPtr DeviceWindowHandle { get; set; }
    }

    public struct Viewport
    {
        public int X, Y, Width, Height;

        public Viewport(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public float AspectRatio
        {
            get { return Height == 0 ? 0 : (float)Width / Height; }
        }
    }

    public class GraphicsDevice : IDisposable
    {
        private Color BackBuffer;

        public GraphicsDevice(GraphicsAdapter adapter, GraphicsProfile graphicsProfile, PresentationParameters presentationParameters)
        {
            PresentationParameters = presentationParameters;
            Viewport = new Viewport(0, 0, presentationParameters.BackBufferWidth, presentationParameters.BackBufferHeight);
        }

        public PresentationParameters PresentationParameters { get; private set; }

        public Viewport Viewport { get; set; }

        /// <summary>
        /// Only the parameters are replaced here, and Viewport keeps the constructor's size. XNA's
        /// Reset sets it to the new back buffer.
        /// </summary>
        public void Reset(PresentationParameters presentationParameters)
        {
            PresentationParameters = presentationParameters;
        }

        public void Clear(Color color)
        {
            BackBuffer = color;
        }

        public void DrawUserIndexedPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int numVertices, short[] indexData, int indexOffset, int primitiveCount)
        {
        }

        /// <summary>Paints the back buffer's colour onto the window, over the destination.</summary>
        public void Present(Rectangle? sourceRectangle, Rectangle? destinationRectangle, IntPtr overrideWindowHandle)
        {
            Rectangle Area = destinationRectangle ?? sourceRectangle ?? new Rectangle(0, 0, Viewport.Width, Viewport.Height);
            IntPtr Window = overrideWindowHandle != IntPtr.Zero ? overrideWindowHandle : PresentationParameters.DeviceWindowHandle;
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(Window))
            using (System.Drawing.SolidBrush Brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(BackBuffer.A, BackBuffer.R, BackBuffer.G, BackBuffer.B)))
                g.FillRectangle(Brush, Area.X, Area.Y, Area.Width, Area.Height);
        }

        public void Dispose()
        {
        }
    }

    public class EffectPass
    {
        public void Apply()
        {
        }
    }

    public class EffectTechnique
    {
        public EffectPass[] Passes = { new EffectPass() };
    }

    public class BasicEffect : IDisposable
    {
        public BasicEffect(GraphicsDevice device)
        {
            CurrentTechnique = Techniques[0];
        }

        public bool LightingEnabled { get; set; }
        public bool VertexColorEnabled { get; set; }
        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }
        public EffectTechnique[] Techniques = { new EffectTechnique() };
        public EffectTechnique CurrentTechnique { get; set; }

        /// <summary>The stand-in holds nothing on the device, so there is nothing to release.</summary>
        public void Dispose()
        {
        }
    }

    public struct VertexPositionColor
    {
        public Vector3 Position;
        public Color Color;

        public VertexPositionColor(Vector3 position, Color color)
        {
            Position = position;
            Color = color;
        }
    }

    public struct VertexElement
    {
    }
}
