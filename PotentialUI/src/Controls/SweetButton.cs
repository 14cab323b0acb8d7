/*
 * Draws a button as a rounded rectangle with a vertical gradient, a translucent gloss band over
 * its upper half and centred text, in three looks: idle, hover and pressed. OnPaint draws the idle
 * look on every normal repaint. The hover and pressed looks are drawn straight onto the screen
 * through CreateGraphics from the mouse handlers and are not stored, so any later repaint brings
 * back the idle look. Mouse enter and left-button release draw hover, left-button press draws
 * pressed, and mouse leave or resize force a repaint back to idle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Potential_UI.Controls
{
    public class SweetButton : Control
    {
        private System.ComponentModel.IContainer components;

        public SweetButton()
        {
            // Also Set This One
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // A transparent BackColor is rejected unless SupportsTransparentBackColor was enabled
            // first, so the order of these two lines must stay; the corners outside the rounded
            // shape are never filled by OnPaint and show the background through.
            this.BackColor = Color.Transparent;
            
            this.InitializeComponent();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // After a left-button release the pointer is still over the control, so the
                // pressed look is replaced by the hover look; going through OnMouseEnter also
                // raises the MouseEnter event again for subscribers.
                this.OnMouseEnter(e);
            }

            base.OnMouseUp(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // Refresh invalidates and repaints at once through OnPaint, which covers the hover or
            // pressed drawing with the idle look.
            this.Refresh();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            PaintMouseOver();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Only the left button shows the pressed look, matching OnMouseUp, which restores
                // hover only for the left button.
                PaintMouseDown();
            }
            
            base.OnMouseDown(e);
        }

        protected override void OnResize(EventArgs e)
        {
            // Every shape is computed from the current size, so a resize needs a full repaint to
            // redraw the outline at the new size.
            this.Refresh();
            base.OnResize(e);
        }

        /// <summary>
        /// Draws the hover look with other colours, ClearType text and high-quality compositing; it
        /// does not invalidate, so the next repaint replaces it.
        /// </summary>
        public void PaintMouseOver()
        {
            // The Graphics returned by CreateGraphics belongs to this method and is disposed at
            // the end.
            var canvas = this.CreateGraphics();
            canvas.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            canvas.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            canvas.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            // Half the client height sizes the gloss: for a 100x30 button min is 15, giving
            // ellipses at (2,2,15,15) and (83,2,15,15) and a top band from x 9 (2 + 15/2 with
            // integer division) 82 pixels wide, which joins the two ellipses into a capsule across
            // the upper half.
            var min = this.ClientSize.Height / 2;
            var brighter = new System.Drawing.Drawing2D.LinearGradientBrush(Point.Empty, new Point(0, this.Height), Color.FromArgb(127, 235, 255), Color.FromArgb(32, 157, 230));
            // Alpha 75 of 255 makes the gloss about 29% opaque so the gradient shows through it.
            var gloss = new SolidBrush(Color.FromArgb(75, 194, 244, 255));
            System.Drawing.StringFormat strFormat = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericDefault);
            strFormat.Alignment = System.Drawing.StringAlignment.Center;
            strFormat.LineAlignment = System.Drawing.StringAlignment.Center;
            // Four 8x8 circles round the corners; the right and bottom ones start at Width - 9 and
            // Height - 9, so on a 100-pixel-wide button the top-right circle covers x 91 to 98.
            var cornerTL = new System.Drawing.Rectangle(0, 0, 8, 8);
            var cornerTR = new System.Drawing.Rectangle(this.Width - 9, 0, 8, 8);
            var cornerBL = new System.Drawing.Rectangle(0, this.Height - 9, 8, 8);
            var cornerBR = new System.Drawing.Rectangle(this.Width - 9, this.Height - 9, 8, 8);
            canvas.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            var leftGloss = new Rectangle(2, 2, min, min);
            var rightGloss = new Rectangle(this.ClientSize.Width - min - 2, 2, min, min);
            var topGloss = new Rectangle(2 + min / 2, 2, this.ClientSize.Width - (min / 2) - 4 - (min / 2), min);
            // Winding fills overlapping figures as a union; with the default Alternate mode the
            // area where the two rectangles cross would be left as a hole.
            path.FillMode = System.Drawing.Drawing2D.FillMode.Winding;
            var rectanglesR1 = new System.Drawing.Rectangle[2];
            // One rectangle spans the full width inset 4 from top and bottom, the other the full
            // height inset 4 from left and right; together they form a cross whose notched corners
            // the circles fill.
            rectanglesR1[0] = new System.Drawing.Rectangle(0, 4, this.ClientSize.Width, this.ClientSize.Height - 8);
            rectanglesR1[1] = new System.Drawing.Rectangle(4, 0, this.ClientSize.Width - 8, this.ClientSize.Height);
            path.AddEllipse(cornerTL);
            path.AddEllipse(cornerTR);
            path.AddEllipse(cornerBL);
            path.AddEllipse(cornerBR);
            path.AddRectangles(rectanglesR1);
            var baseRegion = new System.Drawing.Region(path);
            canvas.FillRegion(brighter, baseRegion);
            // The outline path is disposed before the variable is reused for the gloss, because
            // only the last path is disposed at the end.
            path.Dispose();
            path = new System.Drawing.Drawing2D.GraphicsPath();
            path.FillMode = System.Drawing.Drawing2D.FillMode.Winding;
            path.AddEllipse(leftGloss);
            path.AddEllipse(rightGloss);
            path.AddRectangle(topGloss);
            canvas.FillPath(gloss, path);
            using (var text = new SolidBrush(this.ForeColor))
                canvas.DrawString(this.Text, this.Font, text, this.ClientRectangle, strFormat);
            canvas.Dispose(); brighter.Dispose(); gloss.Dispose(); strFormat.Dispose(); path.Dispose(); baseRegion.Dispose();
        }

        /// <summary>
        /// Draws the pressed look the same way as PaintMouseOver with other colours, but sets only
        /// the smoothing mode, so text and compositing keep the Graphics defaults.
        /// </summary>
        public void PaintMouseDown()
        {
            var canvas = this.CreateGraphics();
            canvas.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            var min = this.ClientSize.Height / 2;
            var brighter = new System.Drawing.Drawing2D.LinearGradientBrush(Point.Empty, new Point(0, this.Height), Color.FromArgb(69, 185, 46), Color.FromArgb(127, 255, 163));
            var gloss = new SolidBrush(Color.FromArgb(75, 194, 255, 234));
            System.Drawing.StringFormat strFormat = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericDefault);
            strFormat.Alignment = System.Drawing.StringAlignment.Center;
            strFormat.LineAlignment = System.Drawing.StringAlignment.Center;
            var cornerTL = new System.Drawing.Rectangle(0, 0, 8, 8);
            var cornerTR = new System.Drawing.Rectangle(this.Width - 9, 0, 8, 8);
            var cornerBL = new System.Drawing.Rectangle(0, this.Height - 9, 8, 8);
            var cornerBR = new System.Drawing.Rectangle(this.Width - 9, this.Height - 9, 8, 8);
            canvas.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            var leftGloss = new Rectangle(2, 2, min, min);
            var rightGloss = new Rectangle(this.ClientSize.Width - min - 2, 2, min, min);
            var topGloss = new Rectangle(2 + min / 2, 2, this.ClientSize.Width - (min / 2) - 4 - (min / 2), min);
            path.FillMode = System.Drawing.Drawing2D.FillMode.Winding;
            var rectanglesR1 = new System.Drawing.Rectangle[2];
            rectanglesR1[0] = new System.Drawing.Rectangle(0, 4, this.ClientSize.Width, this.ClientSize.Height - 8);
            rectanglesR1[1] = new System.Drawing.Rectangle(4, 0, this.ClientSize.Width - 8, this.ClientSize.Height);
            path.AddEllipse(cornerTL);
            path.AddEllipse(cornerTR);
            path.AddEllipse(cornerBL);
            path.AddEllipse(cornerBR);
            path.AddRectangles(rectanglesR1);
            var baseRegion = new System.Drawing.Region(path);
            canvas.FillRegion(brighter, baseRegion);
            path.Dispose();
            path = new System.Drawing.Drawing2D.GraphicsPath();
            path.FillMode = System.Drawing.Drawing2D.FillMode.Winding;
            path.AddEllipse(leftGloss);
            path.AddEllipse(rightGloss);
            path.AddRectangle(topGloss);
            canvas.FillPath(gloss, path);
            using (var text = new SolidBrush(this.ForeColor))
                canvas.DrawString(this.Text, this.Font, text, this.ClientRectangle, strFormat);
            canvas.Dispose(); brighter.Dispose(); gloss.Dispose(); strFormat.Dispose(); path.Dispose(); baseRegion.Dispose();
        }
        
        /// <summary>
        /// Draws the idle look on the Graphics supplied by the paint event, which the framework
        /// owns, so it is not disposed here.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {   
            pe.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            var min = this.ClientSize.Height / 2;
            var brighter = new System.Drawing.Drawing2D.LinearGradientBrush(Point.Empty, new Point(0, this.Height), Color.FromArgb(181, 205, 214), Color.FromArgb(148, 192, 208));
            var gloss = new SolidBrush(Color.FromArgb(75, 194, 254, 255));

            System.Drawing.StringFormat strFormat = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericDefault);
            strFormat.Alignment = System.Drawing.StringAlignment.Center;
            strFormat.LineAlignment = System.Drawing.StringAlignment.Center;

            var cornerTL = new System.Drawing.Rectangle(0, 0, 8, 8);
            var cornerTR = new System.Drawing.Rectangle(this.Width - 9, 0, 8, 8);
            var cornerBL = new System.Drawing.Rectangle(0, this.Height - 9, 8, 8);
            var cornerBR = new System.Drawing.Rectangle(this.Width - 9, this.Height - 9, 8, 8);

            pe.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            var leftGloss = new Rectangle(2, 2, min, min);
            var rightGloss = new Rectangle(this.ClientSize.Width - min - 2, 2, min, min);
            var topGloss = new Rectangle(2 + min / 2, 2, this.ClientSize.Width - (min / 2) - 4 - (min / 2), min);
            path.FillMode = System.Drawing.Drawing2D.FillMode.Winding;
            var rectanglesR1 = new System.Drawing.Rectangle[2];
            // These rectangles subtract 9 where the hover and pressed drawing subtract 8, so the
            // idle body ends one pixel short of theirs on the right and bottom; the three drawing
            // methods each hold their own copy of the geometry, and changing one does not change
            // the others.
            rectanglesR1[0] = new System.Drawing.Rectangle(0, 4, this.ClientSize.Width, this.ClientSize.Height - 9);
            rectanglesR1[1] = new System.Drawing.Rectangle(4, 0, this.ClientSize.Width - 9, this.ClientSize.Height);
            path.AddEllipse(cornerTL);
            path.AddEllipse(cornerTR);
            path.AddEllipse(cornerBL);
            path.AddEllipse(cornerBR);
            path.AddRectangles(rectanglesR1);
            var baseRegion = new System.Drawing.Region(path);
            pe.Graphics.FillRegion(brighter, baseRegion);
            path.Dispose();
            path = new System.Drawing.Drawing2D.GraphicsPath();
            path.FillMode = System.Drawing.Drawing2D.FillMode.Winding;
            path.AddEllipse(leftGloss);
            path.AddEllipse(rightGloss);
            path.AddRectangle(topGloss);
            pe.Graphics.FillPath(gloss, path);
            using (var text = new SolidBrush(this.ForeColor))
                pe.Graphics.DrawString(this.Text, this.Font, text, this.ClientRectangle, strFormat);
            // base.OnPaint raises the Paint event after the button is drawn, so handlers draw on
            // top of it.
            base.OnPaint(pe);
            strFormat.Dispose(); brighter.Dispose(); gloss.Dispose(); path.Dispose(); baseRegion.Dispose();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
