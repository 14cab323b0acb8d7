using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Lizard.Windows.Native;
using Potential_UI.Classes;
using Potential_UI.Controls;
using Potential_UI.Forms;
using Xunit;

namespace Nova.Tests
{
    public class ControlTests
    {
        /// <summary>
        /// Windows message numbers; WM_NCCALCSIZE has the same value as API.WM_NCCALCSIZE.
        /// </summary>
        const int WM_NCCALCSIZE = 0x83, WM_NCHITTEST = 0x84, WM_NCLBUTTONDOWN = 0xA1;

        /// <summary>
        /// Searches depth first, testing each child's Text before descending into it, so a match
        /// deep under an earlier child wins over a later sibling; Parent itself is never tested,
        /// and null means no match.
        /// </summary>
        public static Control Find(Control Parent, string Text)
        {
            foreach (Control c in Parent.Controls)
            {
                if (c.Text == Text) return c;
                Control Inner = Find(c, Text);
                if (Inner != null) return Inner;
            }
            return null;
        }

        /// <summary>
        /// The tests' coordinates assume a 200 by 160 panel placed at (30, 30), so its right edge
        /// is at x 230 and its bottom at y 190 in the form's client coordinates.
        /// </summary>
        static CollapsablePanel ShownPanel()
        {
            Form f = new Form { Size = new Size(500, 400) };
            CollapsablePanel p = new CollapsablePanel { Location = new Point(30, 30), CloseButton = true };
            f.Controls.Add(p);
            f.Show();
            return p;
        }

        /// <summary>Sends a non-client message at a point given in the panel's parent's coordinates.</summary>
        static int SendAt(CollapsablePanel p, int Msg, int X, int Y)
        {
            // Non-client mouse messages carry the screen point as y in the high 16 bits and x in
            // the low 16. For example, (300, 250) packs to 0x00FA012C; wParam is left zero.
            Point s = p.Parent.PointToScreen(new Point(X, Y));
            return NativeMethods.SendMessage(p.Handle, Msg, IntPtr.Zero, (IntPtr)((s.Y << 16) | s.X)).ToInt32();
        }

        static Color Pixel(Control c, int X, int Y)
        {
            // Renders the control into a bitmap of its own size, so the pixel comes from the
            // control's own painting even when it is not on a form.
            using (Bitmap b = new Bitmap(c.Width, c.Height))
            {
                c.DrawToBitmap(b, new Rectangle(Point.Empty, c.Size));
                return b.GetPixel(X, Y);
            }
        }

        class MousedSweetButton : SweetButton
        {
            /// <summary>
            /// These wrappers reach the protected handlers; Press always uses the left button at
            /// (5, 5) with one click.
            /// </summary>
            public void MouseEnters() { OnMouseEnter(EventArgs.Empty); }
            public void Press(bool Down)
            {
                MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
                if (Down) OnMouseDown(e); else OnMouseUp(e);
            }
            public void MouseLeaves() { OnMouseLeave(EventArgs.Empty); }

            /// <summary>The blue of the face's middle, as the screen shows it.</summary>
            public int Blue()
            {
                using (Bitmap b = new Bitmap(1, 1))
                using (Graphics g = Graphics.FromImage(b))
                {
                    // CopyFromScreen reads what the screen actually shows at client point (50,
                    // 25), so the button must be shown and painted first.
                    g.CopyFromScreen(PointToScreen(new Point(50, 25)), Point.Empty, new Size(1, 1));
                    return b.GetPixel(0, 0).B;
                }
            }
        }

        [Fact]
        public void SweetButtonShowsNormalHoverAndPressedLooks()
        {
            Form f = new Form();
            MousedSweetButton b = new MousedSweetButton { Size = new Size(100, 30) };
            f.Controls.Add(b);
            f.Show();
            // Lets pending paint messages run before the first screen read.
            Application.DoEvents();
            int Normal = b.Blue();
            b.MouseEnters();
            int Hover = b.Blue();
            b.Press(true);
            int Pressed = b.Blue();
            b.Press(false);
            int Released = b.Blue();
            b.MouseLeaves();
            // A release returns to the hover look, and leaving returns to the normal look.
            Assert.Equal(new[] { Normal, Hover, Pressed, Hover, Normal }, new[] { Normal, Hover, Pressed, Released, b.Blue() });
            // Normal, hover and pressed must each differ in blue.
            Assert.Equal(3, new[] { Normal, Hover, Pressed }.Distinct().Count());
        }

        [Fact]
        public void PanelArrowBoxCollapsesAndRestoresWithTheLatestWidth()
        {
            CollapsablePanel p = ShownPanel();
            // The point is 11 pixels in from the right edge, at y 40 inside the 20-pixel caption,
            // where the arrow box is hit. Collapsing leaves only the caption's 20 pixels of
            // height.
            SendAt(p, WM_NCLBUTTONDOWN, 30 + 200 - 11, 40);
            Assert.True(p.Collapsed);
            Assert.Equal(20, p.Height);
            p.Width = 150;
            // The click point follows the new right edge. Restoring keeps the width set while
            // collapsed and brings back the earlier height of 160.
            SendAt(p, WM_NCLBUTTONDOWN, 30 + 150 - 11, 40);
            Assert.False(p.Collapsed);
            Assert.Equal(new Size(150, 160), p.Size);
        }

        [Fact]
        public void PanelCloseBoxDisposesItOnlyWhenShown()
        {
            CollapsablePanel p = ShownPanel();
            p.CloseButton = false;
            // The close box lies 35 pixels in from the right edge; with CloseButton off, a click
            // there must leave the panel alive.
            SendAt(p, WM_NCLBUTTONDOWN, 30 + 200 - 35, 40);
            Assert.False(p.IsDisposed);
            p.CloseButton = true;
            SendAt(p, WM_NCLBUTTONDOWN, 30 + 200 - 35, 40);
            Assert.True(p.IsDisposed);
        }

        [Fact]
        public void PanelHitTestFollowsTheDockSide()
        {
            CollapsablePanel p = ShownPanel();
            // (228, 188) is two pixels inside the bottom-right corner at (230, 190); (130, 110)
            // lies below the caption in the client area.
            Assert.Equal((int)NativeMethods.NCHITTEST.CAPTION, SendAt(p, WM_NCHITTEST, 100, 40));
            Assert.Equal((int)NativeMethods.NCHITTEST.BOTTOMRIGHT, SendAt(p, WM_NCHITTEST, 228, 188));
            Assert.Equal((int)NativeMethods.NCHITTEST.CLIENT, SendAt(p, WM_NCHITTEST, 130, 110));
            p.Dock = DockStyle.Top;
            // Docking moves and resizes the panel, so its bounds are read again before the points
            // are chosen.
            Rectangle b = p.Bounds;
            Assert.Equal((int)NativeMethods.NCHITTEST.CLIENT, SendAt(p, WM_NCHITTEST, b.X + 50, b.Y + 60));
            // Docked to the top, the bottom edge resizes, while the top edge answers BORDER and so
            // cannot be dragged.
            Assert.Equal((int)NativeMethods.NCHITTEST.BOTTOM, SendAt(p, WM_NCHITTEST, b.X + 50, b.Bottom - 2));
            Assert.Equal((int)NativeMethods.NCHITTEST.BORDER, SendAt(p, WM_NCHITTEST, b.X + 50, b.Y + 1));
            p.Dock = DockStyle.Left;
            b = p.Bounds;
            // Docked to the left, the right edge resizes, while the bottom edge answers BORDER.
            Assert.Equal((int)NativeMethods.NCHITTEST.RIGHT, SendAt(p, WM_NCHITTEST, b.Right - 2, b.Y + 50));
            Assert.Equal((int)NativeMethods.NCHITTEST.BORDER, SendAt(p, WM_NCHITTEST, b.X + 50, b.Bottom - 2));
        }

        static NativeMethods.RECT CalcSize(Control c, bool WithParams)
        {
            // The block is sized for the full structure even when only a RECT is written, and it
            // is freed in finally whatever the message does.
            IntPtr Memory = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(NativeMethods.NCCALCSIZE_PARAMS)));
            try
            {
                NativeMethods.NCCALCSIZE_PARAMS Params = new NativeMethods.NCCALCSIZE_PARAMS();
                Params.rectProposed = NativeMethods.RECT.FromRectangle(new Rectangle(0, 0, 200, 160));
                // With wParam TRUE, WM_NCCALCSIZE takes an NCCALCSIZE_PARAMS; with FALSE, it takes
                // a bare RECT. Both start with the proposed 0, 0, 200, 160 rectangle.
                if (WithParams) Marshal.StructureToPtr(Params, Memory, false);
                else Marshal.StructureToPtr(Params.rectProposed, Memory, false);
                NativeMethods.SendMessage(c.Handle, WM_NCCALCSIZE, WithParams ? NativeMethods.TRUE : NativeMethods.FALSE, Memory);
                // rectProposed is the first field, so the answer is read back as a RECT from the
                // start in both cases.
                return (NativeMethods.RECT)Marshal.PtrToStructure(Memory, typeof(NativeMethods.RECT));
            }
            finally { Marshal.FreeHGlobal(Memory); }
        }

        [Fact]
        public void PanelClientAreaLeavesCaptionAndEdges()
        {
            CollapsablePanel p = ShownPanel();
            // Two-pixel edges and a 20-pixel caption: 160 - 20 - 2 gives a height of 138, and 200
            // - 2 - 2 gives a width of 196.
            Assert.Equal(new Rectangle(2, 20, 196, 138), CalcSize(p, true).Rect);
            Assert.Equal(new Rectangle(2, 20, 196, 138), CalcSize(p, false).Rect);
            p.DrawEdges = false;
            // Without edges, only the caption's 20 pixels are taken from the top.
            Assert.Equal(new Rectangle(0, 20, 200, 140), CalcSize(p, true).Rect);
        }

        [Fact]
        public void CustomFormShrinksItsClientAreaThroughTheStandIn()
        {
            CustomForm f = new CustomForm();
            f.Show();
            Assert.False(f.DesktopCompositionEnabled());
            Assert.Equal(f.ClientSize, f.ClientRectangle.Size);
            // From the proposed 0, 0, 200, 160, the form keeps 8 pixels on the left, 20 on top, 2
            // on the right and none at the bottom.
            Assert.Equal(Rectangle.FromLTRB(8, 20, 198, 160), CalcSize(f, true).Rect);
        }

        [Fact]
        public void DockMenuChoiceClosesTheMenuWithItsSide()
        {
            DockUserControl Dock = new DockUserControl();
            PotentialContextMenu Menu = new PotentialContextMenu(Dock);
            bool Closed = false;
            Menu.Closing += delegate { Closed = true; };
            Menu.Show(new Point(50, 50));
            Assert.Same(Menu, Dock.Parent);
            ((Button)Find(Dock, ">")).PerformClick();
            Assert.True(Closed);
            Assert.Equal(DockStyle.Right, Dock.StyleDock);
        }

        class PictureBox : PotentialPictureBox
        {
            /// <summary>
            /// A nonzero Delta raises a wheel event and zero raises a move; the class name hides
            /// Windows Forms' PictureBox inside this test class.
            /// </summary>
            public void Mouse(MouseButtons Button, int X, int Y, int Delta)
            {
                MouseEventArgs e = new MouseEventArgs(Button, 0, X, Y, Delta);
                if (Delta != 0) OnMouseWheel(e); else OnMouseMove(e);
            }
        }

        [Fact]
        public void PictureBoxZoomsPansAndResets()
        {
            Bitmap Image = new Bitmap(10, 10);
            using (Graphics g = Graphics.FromImage(Image)) g.Clear(Color.Red);
            PictureBox Box = new PictureBox { Size = new Size(100, 100), Image = Image };
            // The 10-pixel image starts at the origin at 100 %, so (13, 13) lies outside it.
            Assert.NotEqual(Color.Red.ToArgb(), Pixel(Box, 13, 13).ToArgb());
            Box.Mouse(MouseButtons.None, 0, 0, 120);
            Box.Mouse(MouseButtons.None, 0, 0, 120);
            // Two full notches (120 each) make the image more than 13 pixels wide.
            Assert.Equal(Color.Red.ToArgb(), Pixel(Box, 13, 13).ToArgb());
            Box.ContextMenu.MenuItems[3].PerformClick();
            Assert.Equal(Color.Red.ToArgb(), Pixel(Box, 28, 28).ToArgb());
            Box.ContextMenu.MenuItems[0].PerformClick();
            Assert.NotEqual(Color.Red.ToArgb(), Pixel(Box, 3, 3).ToArgb());

            Box.Mouse(MouseButtons.None, 10, 10, 0);
            // A move with the middle button held from (10, 10) to (30, 25) pans by (20, 15).
            Box.Mouse(MouseButtons.Middle, 30, 25, 0);
            Assert.Equal(new Point(20, 15), Box.ImageLocation);
            Box.ContextMenu.MenuItems[4].PerformClick();
            Assert.Equal(Point.Empty, Box.ImageLocation);
            // A third of a notch zooms by a third of a notch's step, to 108 %.
            Box.Mouse(MouseButtons.None, 0, 0, 40);
            // At 108 % the image spans about 10.8 pixels, so (12, 12) is outside it.
            Assert.NotEqual(Color.Red.ToArgb(), Pixel(Box, 12, 12).ToArgb());
        }

        class CrumbBar : PotentialCrumbBar
        {
            public int EnterAt(int X)
            {
                // The entering event carries no point, so the real cursor is moved to the spot
                // first.
                Cursor.Position = PointToScreen(new Point(X, 10));
                OnMouseEnter(EventArgs.Empty);
                return SelectedIndex;
            }
        }

        [Fact]
        public void CrumbBarSelectsTheItemEnteredAndKeepsItPastTheLast()
        {
            Form f = new Form();
            CrumbBar Bar = new CrumbBar { Width = 300 };
            Bar.Items.Add("maps");
            Bar.Items.Add("tags");
            f.Controls.Add(Bar);
            f.Show();
            // x 70 falls on the second crumb; at x 200 it stays selected, and x 10 picks the
            // first.
            Assert.Equal(1, Bar.EnterAt(70));
            Assert.Equal(1, Bar.EnterAt(200));
            Assert.Equal(0, Bar.EnterAt(10));
        }

        [Theory]
        [InlineData("^", DialogResult.OK, DockStyle.Top)]
        [InlineData("v", DialogResult.OK, DockStyle.Bottom)]
        [InlineData("<", DialogResult.OK, DockStyle.Left)]
        [InlineData(">", DialogResult.OK, DockStyle.Right)]
        [InlineData("None", DialogResult.OK, DockStyle.None)]
        [InlineData("Close", DialogResult.Cancel, DockStyle.None)]
        public void DockDialogButtonsGiveResultAndSide(string Button, DialogResult Result, DockStyle Side)
        {
            DockDialog Dialog = new DockDialog();
            // Show instead of ShowDialog, so that PerformClick runs without a modal loop blocking
            // the test.
            Dialog.Show();
            ((Button)Find(Dialog, Button)).PerformClick();
            Assert.Equal(Result, Dialog.DialogResult);
            Assert.Equal(Side, Dialog.StyleDock);
        }
    }
}
