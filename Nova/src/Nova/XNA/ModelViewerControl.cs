/*
 * Draws a spinning cube whose six faces each have a solid colour, in a control that gets its
 * graphics device from the GraphicsDeviceControl base class. Initialize starts a stopwatch and
 * hooks the application's idle event, so the control is invalidated over and over and Draw keeps
 * running. Each Draw call advances a frame counter, turns it into a rotation angle, and builds a
 * fresh BasicEffect and camera. It then fills the cube's vertex and index arrays and renders them
 * as an indexed triangle list.
 */
#region Using Directives
using System;

using System.Diagnostics;
using System.Collections.Generic;
using System.Windows.Forms;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace Nova.XNA
{
    /// <summary>
    /// Custom control uses the GraphicsDeviceControl graphics device to display a rotating
    /// coloured cube.
    /// </summary>
    class ModelViewerControl : GraphicsDeviceControl
    {
        public List<VertexPositionColor> VertexList = new List<VertexPositionColor>();
        /// <summary>
        /// Taking focus when the pointer enters lets the control receive keyboard input without a
        /// click first.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            Focus();

            base.OnMouseEnter(e);
        }
        public VertexElement[] VertexElements { get; set; }
        Stopwatch timer;
        float updateTimes;

        public VertexPositionColor[] Vertices;
        

        protected override void Initialize()
        {
            // The stopwatch is only started here. Draw's angle comes from the frame counter
            // instead.
            timer = new Stopwatch();

            timer.Start();

            // Hook the idle event to constantly redraw our animation, until the control is
            // disposed.
            EventHandler Redraw = delegate { Invalidate(); };
            // Each idle pass invalidates the control, which repaints it and runs Draw again, so
            // the animation keeps going with no timer.
            Application.Idle += Redraw;
            // Unhooking on dispose stops the static Idle event from invalidating the control after
            // disposal and from keeping it reachable.
            Disposed += delegate { Application.Idle -= Redraw; };
        }

        protected override void Draw()
        {
            Update();
            // Counts Draw calls. The rotation therefore speeds up or slows down with the frame
            // rate.
            updateTimes++;

            // The angle is in radians, at 0.06 per frame. For example, 100 frames give 6.0
            // radians, and a full 2π turn takes about 105 frames.
            float time = (float)(updateTimes * 0.06);

            GraphicsDevice.Clear(Microsoft.Xna.Framework.Color.CornflowerBlue);

            // A new effect is built on every frame and disposed at the end of Draw.
            BasicEffect basicEffect = new BasicEffect(GraphicsDevice);
            basicEffect.LightingEnabled = false;
            basicEffect.VertexColorEnabled = true;

            float aspectRatio = GraphicsDevice.Viewport.AspectRatio;


            // Uses a 45-degree vertical field of view matched to the viewport's shape, with a near
            // plane of 1 and a far plane of 10000.
            Matrix projectionMatrix = Matrix.CreatePerspectiveFieldOfView(
                                    MathHelper.ToRadians(45.0f),
                                    aspectRatio,
                                    1.0f, 10000.0f);//rendered distance

            // The camera sits 20 units up with a z offset of 1. The offset keeps the view
            // direction from being exactly parallel to Vector3.Up, which CreateLookAt cannot turn
            // into a valid view.
            Matrix viewMatrix = Matrix.CreateLookAt(new Vector3(0, 20, 1),//camera position
                                             new Vector3(0, 0, 0),//target
                                             Vector3.Up);

            // Matrices multiply row vectors in XNA, so each vertex is rotated about X first and
            // then about Z, both by the same angle.
            basicEffect.World = Matrix.Identity * Matrix.CreateRotationX(time) * Matrix.CreateRotationZ(time);
            basicEffect.View = viewMatrix;
            basicEffect.Projection = projectionMatrix;

            // Each face gets its own four corners, so 24 vertices in all, so that faces meeting at
            // a shared corner can still have different colours.
            VertexPositionColor[] vertices = new VertexPositionColor[24];

            vertices[0] = new VertexPositionColor(new Vector3(-5, 5, -5), Microsoft.Xna.Framework.Color.White);
            vertices[1] = new VertexPositionColor(new Vector3(5, 5, -5), Microsoft.Xna.Framework.Color.White);
            vertices[2] = new VertexPositionColor(new Vector3(5, 5, 5), Microsoft.Xna.Framework.Color.White);
            vertices[3] = new VertexPositionColor(new Vector3(-5, 5, 5), Microsoft.Xna.Framework.Color.White);

            vertices[4] = new VertexPositionColor(new Vector3(-5, -5, -5), Microsoft.Xna.Framework.Color.Yellow);
            vertices[5] = new VertexPositionColor(new Vector3(5, -5, -5), Microsoft.Xna.Framework.Color.Yellow);
            vertices[6] = new VertexPositionColor(new Vector3(5, -5, 5), Microsoft.Xna.Framework.Color.Yellow);
            vertices[7] = new VertexPositionColor(new Vector3(-5, -5, 5), Microsoft.Xna.Framework.Color.Yellow);

            vertices[8] = new VertexPositionColor(new Vector3(-5, -5, -5), Microsoft.Xna.Framework.Color.Red);
            vertices[9] = new VertexPositionColor(new Vector3(-5, -5, 5), Microsoft.Xna.Framework.Color.Red);
            vertices[10] = new VertexPositionColor(new Vector3(-5, 5, 5), Microsoft.Xna.Framework.Color.Red);
            vertices[11] = new VertexPositionColor(new Vector3(-5, 5, -5), Microsoft.Xna.Framework.Color.Red);

            vertices[12] = new VertexPositionColor(new Vector3(5, -5, -5), Microsoft.Xna.Framework.Color.Orange);
            vertices[13] = new VertexPositionColor(new Vector3(5, -5, 5), Microsoft.Xna.Framework.Color.Orange);
            vertices[14] = new VertexPositionColor(new Vector3(5, 5, 5), Microsoft.Xna.Framework.Color.Orange);
            vertices[15] = new VertexPositionColor(new Vector3(5, 5, -5), Microsoft.Xna.Framework.Color.Orange);

            vertices[16] = new VertexPositionColor(new Vector3(-5, -5, 5), Microsoft.Xna.Framework.Color.Blue);
            vertices[17] = new VertexPositionColor(new Vector3(-5, 5, 5), Microsoft.Xna.Framework.Color.Blue);
            vertices[18] = new VertexPositionColor(new Vector3(5, 5, 5), Microsoft.Xna.Framework.Color.Blue);
            vertices[19] = new VertexPositionColor(new Vector3(5, -5, 5), Microsoft.Xna.Framework.Color.Blue);

            vertices[20] = new VertexPositionColor(new Vector3(-5, -5, -5), Microsoft.Xna.Framework.Color.Green);
            vertices[21] = new VertexPositionColor(new Vector3(-5, 5, -5), Microsoft.Xna.Framework.Color.Green);
            vertices[22] = new VertexPositionColor(new Vector3(5, 5, -5), Microsoft.Xna.Framework.Color.Green);
            vertices[23] = new VertexPositionColor(new Vector3(5, -5, -5), Microsoft.Xna.Framework.Color.Green);

            // Create the index list

            short[] indices = new short[] {0,  1,  2, 2,  3,  0, 6,  5,  4, 4,  7,  6, 10, 9,  8, 8,  11, 10,
                12, 13, 14, 14, 15, 12, 16, 17, 18, 18, 19, 16, 22, 21, 20, 20, 23, 22};


            // Set the current technique and render the cube
            basicEffect.CurrentTechnique = basicEffect.Techniques[0];
            foreach (EffectPass pass in basicEffect.CurrentTechnique.Passes)
            {
                pass.Apply();
                // The 36 indices make 12 triangles, two per face. Opposite faces list their
                // corners in reverse order, so every face has the same winding when seen from
                // outside.
                GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, vertices, 0, vertices.Length, indices, 0, indices.Length / 3);
            }
            // Releases the effect created earlier in this call.
            basicEffect.Dispose();
        }
    }
}
