/*
 * Draws one image at an adjustable offset and zoom over a tiled transparency background. Dragging
 * with the middle button moves the image, and the mouse wheel and the context menu change the
 * zoom. Every change calls Refresh so that OnPaint redraws at once. OnPaint clamps the zoom to
 * 0.2–32 before drawing, then writes the zoom and the offset in the bottom corners.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Potential_UI.Properties;

namespace Potential_UI.Controls
{
    public class PotentialPictureBox : ScrollableControl
    {

        public Image Image
        {
            get
            {
                return displayImg;
            }

            set
            {
                displayImg = value;
                
                Refresh();
            }
        }

        /// <summary>
        /// Top-left corner, in client pixels, where the image is drawn; middle-button drags move it
        /// and Reset puts it back at the origin.
        /// </summary>
        public Point ImageLocation
        {
            get;
            set;
        }

        /// <summary>
        /// Cursor position from the last mouse move without the middle button held; a drag measures
        /// its travel from here.
        /// </summary>
        private int x;
        private int y;
        /// <summary>
        /// Image location captured together with the anchor, so a drag adds the cursor's travel to
        /// where the image started.
        /// </summary>
        private int oldx;
        private int oldy;

        /// <summary>
        /// Zoom factor for the image size; it is clamped only in OnPaint, so it can briefly leave
        /// 0.2–32 until the repaint runs.
        /// </summary>
        double Multiplier = 1;

        private Image displayImg;

        public PotentialPictureBox()
        {
            ImageLocation = new Point(0, 0);
            x = 0;
            y = 0;

            //Styling.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackgroundImage = Resources.Transparency;
            BackgroundImageLayout = ImageLayout.Tile;
            DoubleBuffered = true;

            ContextMenu = new ContextMenu();
            ContextMenu.MenuItems.Add(new MenuItem("20%", click20));
            ContextMenu.MenuItems.Add(new MenuItem("100%", click100));
            ContextMenu.MenuItems.Add(new MenuItem("200%", click200));
            ContextMenu.MenuItems.Add(new MenuItem("300%", click300));
            ContextMenu.MenuItems.Add(new MenuItem("Reset", clickReset));
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // Taking focus on hover lets wheel events reach the control without a click first.
            Focus();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // A notch of 120 adds 0.24 and a notch of -120 subtracts 0.24; a part of a notch
            // zooms by that part.
            Multiplier += e.Delta * 2 / 1000d;

            Refresh();
            base.OnMouseWheel(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Middle)
            {
                // Example: anchor x = 10, oldx = 0 and cursor now at 50 give newX = 40.
                int newX = oldx + (e.X - x);
                int newY = oldy + (e.Y - y);

                ImageLocation = new Point(newX, newY);

                Refresh();
            }
            else
            {
                // Each move without the middle button resets the anchor, so a drag starts from the
                // last point before the button went down.
                x = e.X;
                y = e.Y;

                oldx = ImageLocation.X;
                oldy = ImageLocation.Y;
            }

            base.OnMouseMove(e);
        }

        protected override void OnResize(EventArgs e)
        {
            Refresh();
            base.OnResize(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            e.Graphics.CompositingMode = CompositingMode.SourceOver;
            e.Graphics.CompositingQuality = CompositingQuality.Default;
            e.Graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
            // Nearest-neighbour sampling keeps enlarged pixels as sharp blocks instead of blurring
            // them.
            e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

            // Example: 31.9 plus one wheel notch gives 32.14, which is cut back to 32.
            if (Multiplier > 32)
            {
                Multiplier = 32;
            }
            else if (Multiplier < 0.2d)
            {
                Multiplier = 0.2d;
            }

            if (Image != null)
            {
                Rectangle RectImage = new Rectangle(ImageLocation, Image.Size);
                // Size is truncated to whole pixels: a 100 by 50 image at 0.2 is drawn 20 by 10.
                RectImage.Size = new Size((int)(Image.Size.Width * Multiplier), (int)(Image.Size.Height * Multiplier));
                e.Graphics.DrawImage(Image, RectImage);
            }

            StringFormat format = new StringFormat();
            SolidBrush TextBrush = new SolidBrush(ForeColor);

            format.Alignment = StringAlignment.Near;
            format.LineAlignment = StringAlignment.Far;
            // Zoom shown bottom-left as a whole percentage, truncated toward zero.
            e.Graphics.DrawString(((int)(Multiplier * 100)).ToString() + "%", Font,
                TextBrush, ClientRectangle, format);

            format.Alignment = StringAlignment.Far;
            format.LineAlignment = StringAlignment.Far;
            e.Graphics.DrawString("(" + ImageLocation.X.ToString() + ", " + ImageLocation.Y.ToString() + ")", Font,
                TextBrush, ClientRectangle, format);

            format.Dispose();
            TextBrush.Dispose();
        }

        private void clickReset(object sender, EventArgs e)
        {
            // Reset restores both zoom and offset; the preset items below change only the zoom.
            Multiplier = 1;

            ImageLocation = new Point(0, 0);

            Refresh();
        }

        private void click20(object sender, EventArgs e)
        {
            Multiplier = 0.2d;
            Refresh();
        }

        private void click100(object sender, EventArgs e)
        {
            Multiplier = 1;
            Refresh();
        }

        private void click200(object sender, EventArgs e)
        {
            Multiplier = 2d;
            Refresh();
        }

        private void click300(object sender, EventArgs e)
        {
            Multiplier = 3d;
            Refresh();
        }
    }
}
