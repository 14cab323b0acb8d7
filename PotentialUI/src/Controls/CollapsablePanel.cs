using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;

using Lizard.Windows.Native;

namespace Potential_UI.Controls
{
    /// <summary>
    /// A container whose frame is a custom 20-pixel caption plus optional 2-pixel edges. The
    /// non-client messages below size, paint and hit-test that frame in place of the default.
    /// </summary>
    public class CollapsablePanel : ContainerControl
    {
        #region Message integer value constants

        private const int WM_NCCALCSIZE = 0x0083;
        private const int WM_NCPAINT = 0x0085;
        private const int WM_NCHITTEST = 0x0084;
        /// <summary>
        /// 0x00A1 is the left-button press in the non-client area, so other buttons never reach
        /// that handler.
        /// </summary>
        private const int WM_NCMOUSEDOWN = 0x00A1;

        #endregion

        #region Properties

        /// Contains the text property, we don't use Text because the Graphics object does that to a higher level.
        [Browsable(true), Category("Appearance"), Description("The text to be displayed on the caption of the control.")]
        public override string Text { get; set; }
        /// Sets the visibility of the close button.
        [Browsable(true), Category("Behaivor"), Description("Tells the control to draw a Close button or not.")]
        public bool CloseButton { get; set; }

        /// The color the the text will be on the non-client display
        [Browsable(true), Category("Appearance"), Description("The color of the text to be displayed on the caption of the control.")]
        public Color TextColor { get; set; }
        [Browsable(true), Category("Non-Client Area"), Description("If true, the control will not draw the left, right, and bottom edges.")]

        /// If set to false the left, right, and bottom edges will not be drawn on the control.
        public bool DrawEdges { get; set; }

        /// If true, Then the control is Collapsed, and now just Caption.
        [Browsable(false)]
        public bool Collapsed { get; protected set; }

        #region *Saved variables*

        /// Size of the control when not Collapsed.
        internal int SavedHeight, SavedWidth;

        /// The dock options menu last shown.
        private PotentialContextMenu DockMenu;

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Starts expanded, 200 by 160, with edges drawn and no close button.
        /// </summary>
        public CollapsablePanel()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // Mono refuses a null caption when the handle is made, and setting Size makes it.
            Text = string.Empty;
            Size = new Size(200, 160);
            TextColor = Color.White;
            DrawEdges = true;
            CloseButton = false;
            Collapsed = false;
        }

        #endregion

        #region Events Handlers

        /// All windows messages come threw here, we catch them before they're sent to the base handler.
        protected override void WndProc(ref Message m)
        {
            // None of the four non-client messages reaches base.WndProc here, so default frame
            // sizing, painting and hit testing are replaced. Only the mouse-down handler forwards
            // clicks it doesn't consume, which keeps caption dragging working.
            switch (m.Msg)
            {
                case WM_NCCALCSIZE:
                    WM_NCCALCSIZE_Handle(ref m);
                    break;
                case WM_NCPAINT:
                    WM_NCPAINT_Handle(ref m);
                    break;
                case WM_NCHITTEST:
                    WM_NCHITTEST_Handle(ref m);
                    break;
                case WM_NCMOUSEDOWN:
                    WM_NCMOUSEDOWN_Handle(ref m);
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }


        /// The Control in focus always appears on top, also, when the mouse enters it.
        protected override void OnMouseEnter(EventArgs e)
        {
            // Any mouse entry takes focus and raises the panel above its siblings, so overlapping
            // panels change order on hover.
            Focus();
            BringToFront();
            base.OnMouseEnter(e);
        }

        /// override to force the control to redraw any non-client drawing func.
        protected override void OnMove(EventArgs e)
        {
            // Repaint the caption after a move, so the non-client area doesn't keep stale pixels
            // after a drag.
            RefreshControl();
            base.OnMove(e);
        }

        /// Forces a redraw of the non client area, when the control's size changes so that the non-client area stays up to date with the controls actual size
        protected override void OnResize(EventArgs eventargs)
        {
            /// Logic to save the width when resized because when collapsed, we can only resize the width.
            if (Collapsed) SavedWidth = Width;
            // Caption buttons are placed relative to Width, so every size change needs a repaint.
            // Mono gives the window its new size only after this, so the repaint waits for it.
            if (IsHandleCreated)
                BeginInvoke(new MethodInvoker(RefreshControl));
            else
                RefreshControl();
            base.OnResize(eventargs);
        }

        #endregion

        #region *Window Message Handler*

        ///Handles the hittest, which determines where on the control the mouse is actually hovering.
        private void WM_NCHITTEST_Handle(ref Message m)
        {
            // LParam packs the screen x and y as 16-bit values, and new Point(int) splits them.
            // The point is mapped into parent coordinates to match the Location-based rectangles
            // below. This requires a parent.
            Point MPos = Parent.PointToClient(new Point(m.LParam.ToInt32()));
            Point ControlPos = Location;
            int X = ControlPos.X, Y = ControlPos.Y;

            // Frame bands are 4 pixels thick. At Location (10,10) and Width 200, the top-right
            // corner covers x 206 to 209 and y 10 to 13.
            Rectangle Caption = new Rectangle(X + 4, Y + 4, Width - 4, 16);
            Rectangle HTop = new Rectangle(X + 4, Y, Width - 8, 4);
            Rectangle CTopLeft = new Rectangle(X, Y, 4, 4);
            Rectangle CTopRight = new Rectangle(X + (Width - 4), Y, 4, 4);
            Rectangle VLeft = new Rectangle(X, Y + 4, 4, Height - 8);
            Rectangle VRight = new Rectangle((X + Width) - 4, Y + 4, 4, Height - 8);
            Rectangle CBottomLeft = new Rectangle(X, (Y + Height) - 4, 4, 4);
            Rectangle CBottomRight = new Rectangle((X + Width) - 4, (Y + Height) - 4, 4, 4);
            Rectangle HBottom = new Rectangle(X + 4, (Y + Height) - 4, Width - 8, 4);
            Rectangle Client = Parent.RectangleToClient(RectangleToScreen(ClientRectangle));

            // Each matching test overwrites m.Result, so later tests win on overlap. The right
            // edge band, for instance, overrides the last 4 pixels of the caption.
            if (!Collapsed)
            {
                // Only an undocked panel can be dragged by its caption or sized by a corner.
                if (Dock == DockStyle.None)
                {
                    if (Caption.Contains(MPos)) m.Result = new IntPtr((int)NativeMethods.NCHITTEST.CAPTION);
                    if (CTopLeft.Contains(MPos)) m.Result = new IntPtr((int)NativeMethods.NCHITTEST.TOPLEFT);
                    if (CTopRight.Contains(MPos)) m.Result = new IntPtr((int)NativeMethods.NCHITTEST.TOPRIGHT);
                    if (CBottomLeft.Contains(MPos)) m.Result = new IntPtr((int)NativeMethods.NCHITTEST.BOTTOMLEFT);
                    if (CBottomRight.Contains(MPos)) m.Result = new IntPtr((int)NativeMethods.NCHITTEST.BOTTOMRIGHT);
                }
                else //control is docked. disable the borders
                {
                    // When docked, the default is a plain border. The edge tests below then
                    // re-enable only the edge away from the dock side, so Dock Top allows sizing
                    // from the bottom.
                    m.Result = new IntPtr((int)NativeMethods.NCHITTEST.BORDER); //a plain border, no moving or sizing.
                }
                // The client area is the control's own, so its mouse messages reach it.
                if (Client.Contains(MPos)) m.Result = new IntPtr((int)NativeMethods.NCHITTEST.CLIENT);
                if (HTop.Contains(MPos))
                {
                    if (Dock == DockStyle.Bottom || Dock == DockStyle.None) m.Result = new IntPtr((int)NativeMethods.NCHITTEST.TOP);
                }
                if (VLeft.Contains(MPos))
                {
                    if (Dock == DockStyle.Right || Dock == DockStyle.None) m.Result = new IntPtr((int)NativeMethods.NCHITTEST.LEFT);
                }
                if (VRight.Contains(MPos))
                {
                    if (Dock == DockStyle.Left || Dock == DockStyle.None) m.Result = new IntPtr((int)NativeMethods.NCHITTEST.RIGHT);
                }
                if (HBottom.Contains(MPos) && (Dock == DockStyle.Top || Dock == DockStyle.None))
                    m.Result = new IntPtr((int)NativeMethods.NCHITTEST.BOTTOM);
            }
            else
            {
                // When collapsed, only the 20-pixel strip is tested: the side bands change the
                // width and the middle drags.
                Rectangle CaptionRegion = new Rectangle(X + 4, Y, Width - 8, 20);
                Rectangle LeftRegion = new Rectangle(X, Y, 4, 20);
                Rectangle RightRegion = new Rectangle((X + Width) - 4, Y, 4, 20);

                if (CaptionRegion.Contains(MPos)) m.Result = new IntPtr((int)NativeMethods.NCHITTEST.CAPTION);
                if (LeftRegion.Contains(MPos)) m.Result = new IntPtr((int)NativeMethods.NCHITTEST.LEFT);
                if (RightRegion.Contains(MPos)) m.Result = new IntPtr((int)NativeMethods.NCHITTEST.RIGHT);
            }
        }

        ///Handles the non-client mouse down event, and does proper action depending on whether or not it was clicked in the correct location.
        private void WM_NCMOUSEDOWN_Handle(ref Message m)
        {
            // The repaint happens before the button tests, so the caption is current even when the
            // click goes on to start a drag.
            Focus(); //focus this control
            //force an NCPAINT msg to redraw the control correctly when clicked and being moved.
            NativeMethods.SendMessage(Handle, WM_NCPAINT, IntPtr.Zero, new IntPtr(1));

            #region Create NonClient hitregions.

            int X = Location.X, Y = Location.Y;
            Point ScreenPoint = new Point(m.LParam.ToInt32()); //this is where the clicking actually happened
            Point MousePoint = Parent.PointToClient(new Point(m.LParam.ToInt32())); //the mouse position relative to the parent control.

            // Button rectangles in parent coordinates, matching the drawn ones at Width-40,
            // Width-28 and Width-16, y 5: close, dock options and collapse.
            Rectangle Close = new Rectangle(X + Width - 40, Y + 5, 10, 10);
            Rectangle Collapse = new Rectangle(X + Width - 16, Y + 5, 10, 10);
            Rectangle Options = new Rectangle(X + Width - 28, Y + 5, 10, 10);

            #endregion

            #region Determine where it was hit, and perform the proper action.

            // Opens the dock menu at the click's screen point. The Dock change is applied when the
            // menu closes, not here.
            if (Options.Contains(MousePoint))
            {
                DockUserControl ctex = new DockUserControl();
                // The menu shown before, with its hosted control, is done with; it is released
                // only now, as Mono's message loop may still refer to it once closed.
                if (DockMenu != null) DockMenu.Dispose();
                PotentialContextMenu ConMenu = DockMenu = new PotentialContextMenu(ctex);
                Point loc = new Point(ScreenPoint.X, ScreenPoint.Y);
                ConMenu.Show(loc);
                /// This is hooked up so that when you close the drop down, the final settings in the selection are observed such as the dock style.
                ConMenu.Closing += CtexMenu_Closing;
                return;
            }
            /// The clider will only work when the control isnt docked, that way the display wont get broken.
            if (Collapse.Contains(MousePoint) && Dock == DockStyle.None)
            {
                //Switch the control from collapsed to expanded.
                if(!Collapsed)
                {
                    ///Save the size before collapsing.
                    SavedWidth = Size.Width;
                    SavedHeight = Size.Height;
                    Collapsed = true;
                    // Collapsed is set before Size, so OnResize records width changes made while
                    // collapsed. Expanding then restores the latest width with the saved height.
                    Size = new Size(Width, 20);
                    NativeMethods.SendMessage(m.HWnd, WM_NCPAINT, new IntPtr(1), new IntPtr(0));
                }
                else
                {
                    // Cleared before restoring, so OnResize stops overwriting SavedWidth.
                    Collapsed = false;
                    Size = new Size(SavedWidth, SavedHeight);
                }
                return; //this command does everything I wanted it to do, so I return now because no further analisis of the message is needed.
            }
            /// Close the control as long as the close button has been enabled.
            if (Close.Contains(MousePoint) && CloseButton == true)
            {
                // Dispose removes the panel from its parent, so the handler returns at once
                // without touching the handle again.
                Dispose(); // take the control off the parent, and make it disposed.
                return;
            }
            base.WndProc(ref m); // if the message falls threw to the bottom, then its passed to the parent to be handled there. Dragging is in default.
            #endregion
        }
        // Once the ContextMenuStrip Opens, we create an event that afterwards tells us when in closes.
        // Since all of our options are observed as it closes, the selection of the "DockStyle" options only matters afterwards.
        // In the case of this custom UI lib, we can directly change the "DockStyle", which if you Dock it to the parent will resize
        // to fit the entire client window, otherwise if its set to none, then it will remain as the original starting spot.
        private void CtexMenu_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            // Both casts assume the sender is the menu built in the mouse-down handler, hosting a
            // DockUserControl. Any other sender throws InvalidCastException.
            PotentialContextMenu CtxMenu = (PotentialContextMenu)sender;
            DockUserControl Dropdown = (DockUserControl)CtxMenu.ContextMenuControl;
            /// Set the style after the fact.
            Dock = Dropdown.StyleDock;
        }

        ///Handles the deflation of the non-client area to provide for the client area.
        private void WM_NCCALCSIZE_Handle(ref Message m)
        {
            #region Getters of rect values

            /// Contains the Location, and Dimensions of the Controls window space.
            int X = 0, Y = 0, W = 0, H = 0;

            // If WParam is TRUE, LParam points at NCCALCSIZE_PARAMS and the proposed rectangle is
            // shrunk. If FALSE, it points at a single RECT. Both shrink by the same rule.
            if (m.WParam == NativeMethods.TRUE)
            {
                NativeMethods.NCCALCSIZE_PARAMS nccsp = (NativeMethods.NCCALCSIZE_PARAMS)m.GetLParam(typeof(NativeMethods.NCCALCSIZE_PARAMS));
                Rectangle pRect = nccsp.rectProposed.Rect;
                X = pRect.X;
                Y = pRect.Y;
                W = pRect.Width;
                H = pRect.Height;

                // The client area sits 20 below the top and, with edges, 2 in from the other
                // sides. A 200 by 160 window gives a 196 by 138 client at (2,20), or 200 by 140
                // without edges.
                if (DrawEdges)
                    pRect = new Rectangle(X + 2, Y + 20, W - 4, H - 22);
                else
                    pRect = new Rectangle(X, Y + 20, W, H - 20);

                nccsp.rectProposed = NativeMethods.RECT.FromRectangle(pRect);
                // The change only takes effect once copied back into the memory LParam points at.
                Marshal.StructureToPtr(nccsp, m.LParam, true);
            }
            else if (m.WParam == NativeMethods.FALSE)
            {
                NativeMethods.RECT nccsr = (NativeMethods.RECT)m.GetLParam(typeof(NativeMethods.RECT));
                Rectangle nRect = nccsr.Rect;
                X = nRect.X;
                Y = nRect.Y;
                W = nRect.Width;
                H = nRect.Height;

                if (DrawEdges)
                    nRect = new Rectangle(X + 2, Y + 20, W - 4, H - 22);
                else
                    nRect = new Rectangle(X, Y + 20, W, H - 20);

                nccsr = NativeMethods.RECT.FromRectangle(nRect);
                Marshal.StructureToPtr(nccsr, m.LParam, true);

                // Zero tells the system the rectangle written back is the new client area.
                m.Result = IntPtr.Zero;
            }
            #endregion
        }

        ///Handles the drawing of the non-client area.
        private void WM_NCPAINT_Handle(ref Message m)
        {
            #region Local Window variables

            // The window DC covers the whole window including the caption. It is released at the
            // end with ReleaseDC.
            IntPtr WindowDC = NativeMethods.GetWindowDC(m.HWnd);
            NativeMethods.RECT WindowRegion = new NativeMethods.RECT();
            /// Populate the RECT with the windows actual dimensions.
            NativeMethods.GetWindowRect(m.HWnd, ref WindowRegion);
            #endregion

            #region - Create the Client, and non-client region coords, for drawing - 

            /// The frame around the client area, which non-client painting fills; the client area is left alone.
            Region FrameRegion;

            if (DrawEdges)
            {
                // The whole window minus the client rectangle, in window coordinates from 0,0.
                FrameRegion = new Region(new Rectangle(0, 0, WindowRegion.Rect.Width, WindowRegion.Rect.Height));
                FrameRegion.Exclude(new Rectangle(2, 20, WindowRegion.Rect.Width - 4, WindowRegion.Rect.Height - 22));
            }
            else
            {
                if (!Collapsed)
                {
                    FrameRegion = new Region(new Rectangle(0, 0, WindowRegion.Rect.Width, WindowRegion.Rect.Height));
                    FrameRegion.Exclude(new Rectangle(0, 20, WindowRegion.Rect.Width, WindowRegion.Rect.Height - 20));
                }
                else
                {
                    /// Collapsed, only the non-client area is valid.
                    FrameRegion = new Region(new Rectangle(0, 0, WindowRegion.Rect.Width, 20));
                }
            }
            #endregion

            /// graphics object created with the windowDC, used for the non-client drawing.
            var g = Graphics.FromHdc(WindowDC);
            try
            {
                #region Graphics Options
                // Winding fill merges the overlapping rectangles and ellipses into one rounded
                // shape instead of cancelling where they overlap.
                var WindowShape = new GraphicsPath();
                WindowShape.FillMode = FillMode.Winding;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                g.SmoothingMode = SmoothingMode.HighQuality;
                #endregion

                #region - The WindowShape graphic path -
                if (!Collapsed)
                {
                    // Two rectangles and two 10-pixel ellipses round only the top corners. The
                    // collapsed shape adds ellipses at y 9 so all four corners are round.
                    WindowShape.AddRectangle(new Rectangle(5, 0, Width - 10, 20));
                    WindowShape.AddRectangle(new Rectangle(0, 5, Width, 15));

                    WindowShape.AddEllipse(new Rectangle(0, 0, 10, 10));
                    WindowShape.AddEllipse(new Rectangle(Width - 11, 0, 10, 10));
                }
                else
                {
                    WindowShape.AddRectangle(new Rectangle(5, 0, Width - 10, 20));
                    WindowShape.AddRectangle(new Rectangle(0, 5, Width, 10));

                    WindowShape.AddEllipse(new Rectangle(0, 0, 10, 10));
                    WindowShape.AddEllipse(new Rectangle(0, 9, 10, 10));
                    WindowShape.AddEllipse(new Rectangle(Width - 11, 0, 10, 10));
                    WindowShape.AddEllipse(new Rectangle(Width - 11, 9, 10, 10));
                }
                #endregion

                #region - The colors of the border and fill -
                Color BorderColor = Color.White;
                Color FillColor = Color.White;

                BorderColor = Color.FromArgb(77, 96, 130);
                FillColor = Color.FromArgb(61, 82, 119);
                #endregion

                LinearGradientBrush CaptionBrush = new LinearGradientBrush(new Rectangle(0, 0, Width, 20),
                                                    BorderColor, FillColor, LinearGradientMode.Vertical);

                // The order matters: first the frame fill, then BackColor over the caption band,
                // then the gradient shape on top. The band reaches one pixel past each side, so
                // the area outside the rounded corners shows BackColor.
                using (SolidBrush Fill = new SolidBrush(FillColor)) g.FillRegion(Fill, FrameRegion);
                using (SolidBrush Back = new SolidBrush(BackColor)) g.FillRectangle(Back, new Rectangle(-1, -1, Width + 2, 22));
                g.FillPath(CaptionBrush, WindowShape);

                #region Draw the caption text
                // Drawn before the buttons, so the buttons paint over long text.
                using (SolidBrush TextBrush = new SolidBrush(TextColor)) g.DrawString(Text, Font, TextBrush, new PointF(0, 4));

                #region - Define the arrow shapes for expanded and collapsed states -

                // PointArray points down and is shown when collapsed. ReCollapse points up and is
                // shown when expanded. Both sit inside the 10-pixel box at Width-16.
                Point[] PointArray = new Point[3];
                PointArray[0] = new Point(Width - 15, 7);
                PointArray[1] = new Point(Width - 11, 12);
                PointArray[2] = new Point(Width - 7, 7);

                Point[] ReCollapse = new Point[3];
                ReCollapse[0] = new Point(Width - 15, 12);
                ReCollapse[1] = new Point(Width - 11, 7);
                ReCollapse[2] = new Point(Width - 7, 12);

                #endregion

                #region Draw the collapse/resize buttons to the top right of the window.

                /// Draw the collapse button white if the control isn't docked, gray (disabled) otherwise.
                if (Dock == DockStyle.None)
                {

                    g.DrawRectangle(Pens.White, new Rectangle(Width - 16, 5, 10, 10));
                    if (Collapsed)
                        g.FillPolygon(Brushes.White, PointArray);
                    else
                        g.FillPolygon(Brushes.White, ReCollapse);
                }
                else
                {
                    g.DrawRectangle(Pens.Gray, new Rectangle(Width - 16, 5, 10, 10));
                    if (Collapsed)
                        g.FillPolygon(Brushes.Gray, PointArray);
                    else
                        g.FillPolygon(Brushes.Gray, ReCollapse);
                }
                // The options button is a box with a filled 3-pixel top bar, at the same Width-28
                // spot the mouse-down handler tests.
                Rectangle Options = new Rectangle(Width - 28, 5, 10, 10);
                g.DrawRectangle(Pens.White, Options);
                g.FillRectangle(Brushes.White, new Rectangle(Width - 28, 5, 10, 3));

                #endregion

                #region X close button, Which closes (Disposes) the control, if its enabled.
                /// The close button, only displayed when CloseButton is true.
                if (CloseButton)
                {
                    g.DrawLine(Pens.White, new Point(Width - 38, 7), new Point(Width - 33, 12));
                    g.DrawLine(Pens.White, new Point(Width - 38, 12), new Point(Width - 33, 7));
                    Rectangle Closebutton = new Rectangle(Width - 40, 5, 10, 10);
                    g.DrawRectangle(Pens.White, Closebutton);
                }
                #endregion

                #endregion

                WindowShape.Dispose();
                CaptionBrush.Dispose();
            }
            catch
            {
                // On any drawing failure, the DC is cleared to BackColor rather than left partly
                // drawn.
                g.Clear(BackColor);
            }
            finally
            {
                if (g != null)
                    g.Dispose();
                FrameRegion.Dispose();
            }

            // Released after the Graphics is disposed, since that Graphics was made from this DC.
            NativeMethods.ReleaseDC(m.HWnd, WindowDC);
        }
        
        #endregion

        #region Other Additional Methods

        /// Method to refresh the non client without having to embed logic in the parent that uses the component.
        public void RefreshControl()
        {
            // The paint handler ignores WParam and redraws the whole frame, and Refresh then
            // redraws the client area.
            NativeMethods.SendMessage(Handle, WM_NCPAINT, new IntPtr(1), IntPtr.Zero); //expose the trigger to manually trigger nc painting, this is really only for when the control moves while the mouse is still being held over it.
            Refresh(); //redraw the non client bounds.
        }
        #endregion
    }
}
