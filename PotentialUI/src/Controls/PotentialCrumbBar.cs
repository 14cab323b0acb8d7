/*
 * Draws a horizontal row of text items, each over a top-to-bottom gradient with centred,
 * non-wrapping text, inside a control whose height stays at 24. The items come from a List
 * subclass that both OnPaint and OnMouseEnter walk in order, adding up widths, so drawing and hit
 * testing share the same left-to-right layout. When the mouse enters, the index of the item under
 * the pointer is stored in SelectedIndex. OnPaint does not read that index.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Potential_UI.Controls
{
    public class PotentialCrumbBar : Control
    {
        public CrumbBarItemCollection Items { get; set; }

        public int SelectedIndex { get; set; }

        /// <summary>
        /// Each call returns a new brush that the caller owns and must dispose, as OnPaint does
        /// with using. The gradient spans the control's current Height.
        /// </summary>
        private LinearGradientBrush NormalBrush()
        {
            return new LinearGradientBrush(Point.Empty, new Point(0, Height), Color.FromArgb(181, 205, 214), Color.FromArgb(148, 192, 208));
        
        }

        private LinearGradientBrush EnterBrush()
        {
            return new LinearGradientBrush(Point.Empty, new Point(0, Height), Color.FromArgb(127, 235, 255), Color.FromArgb(32, 157, 230));
        
        }

        private LinearGradientBrush DownBrush()
        {
            return new LinearGradientBrush(Point.Empty, new Point(0, Height), Color.FromArgb(69, 185, 46), Color.FromArgb(127, 255, 163));
        
        }

        private SolidBrush GlossBrush()
        {
            return new SolidBrush(Color.FromArgb(75, 194, 244, 255));
        
        }

        public PotentialCrumbBar()
        {
            // Starting with an empty collection lets the paint and mouse handlers iterate Items at
            // once.
            if (Items == null)
            {
                Items = new CrumbBarItemCollection();
            }
            Size = new Size(128, 24);
            
        }

        protected override void OnResize(System.EventArgs e)
        {
            // Only the height is forced, to 24, the same height used for every item rectangle,
            // while the requested width is kept.
            Size = new Size(Width, 24);


            base.OnResize(e);
        }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            if (Items == null)
            {
                return;
            }
            // Converted to client coordinates so the point can be compared with item rectangles
            // that start at x 0.
            Point MP = this.PointToClient(Control.MousePosition);
            // Running x offset. Items sit left to right with no gaps: widths 64 and 64 give spans
            // 0–63 and 64–127.
            int X = 0;

            Rectangle[] ItemBounds = new Rectangle[this.Items.Count];
            int i = 0;

            foreach (CrumbBarItem NavItem in this.Items)
            {
                ItemBounds[i] = new Rectangle(X, 0, NavItem.Width, 24);

                X += NavItem.Width;
                i += 1;
            }

            // The first containing rectangle wins. If the pointer is past the last item, say at x
            // 150 when two items total 128, nothing matches and SelectedIndex keeps its previous
            // value.
            for (i = 0; i < ItemBounds.Length; i++)
            {
                if (ItemBounds[i].Contains(MP))
                {
                    this.SelectedIndex = i;
                    break;
                }
            }

            base.OnMouseEnter(e);
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {

            int X = 0;

            if (Items == null)
            {
                return;
            }

            // Same layout as in OnMouseEnter: each item starts where the previous one ended.
            foreach (CrumbBarItem NavItem in this.Items)
            {
                Rectangle TxtB = new Rectangle(X, 0, NavItem.Width, 24);
                StringFormat SF = new StringFormat();
                SF.Trimming = StringTrimming.Character;
                SF.FormatFlags = StringFormatFlags.NoWrap;
                SF.Alignment = StringAlignment.Center;
                SF.LineAlignment = StringAlignment.Center;


                e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
                e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

                // When disabled, no item is drawn, but X still advances.
                if (Enabled == true)
                {

                    using (LinearGradientBrush Normal = NormalBrush())
                        e.Graphics.FillRectangle(Normal, TxtB);

                    using (SolidBrush TextBrush = new SolidBrush(ForeColor))
                        e.Graphics.DrawString(NavItem.Text, Font, TextBrush, TxtB, SF);
                }
                // A new StringFormat is made and released for each item.
                SF.Dispose();
                
                X += NavItem.Width;
            }

            base.OnPaint(e);
        }
    }

    /// <summary>
    /// Add(string) wraps the text in a new item that gets the default width of 64.
    /// </summary>
    public class CrumbBarItemCollection : List<CrumbBarItem>
    {
        new public void Add(CrumbBarItem crumbBarItem)
        {
            base.Add(crumbBarItem);
        }

        public void Add(string crumbBarItemText)
        {
            base.Add(new CrumbBarItem(crumbBarItemText));
        }

        public void AddCollectionToCrumbBar(ref PotentialCrumbBar CrumbBar)
        {
            // The bar's Items then refers to this same list instance, so later additions here are
            // seen by the bar's layout.
            CrumbBar.Items = this;
        }
    }

    public class CrumbBarItem
    {
        /// <summary>
        /// Read by the bar as this item's horizontal span in pixels.
        /// </summary>
        public int Width { get; set; }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set { _selectedIndex = value; }
        }
        private int _selectedIndex;
        public string Text { get; set; }

        public CrumbBarItemCollection Items { get; set; }

        /// <summary>
        /// Chains to the text constructor, so a default item has the text "crumbBarItem" and width
        /// 64.
        /// </summary>
        public CrumbBarItem()
            : this("crumbBarItem")
        {}

        public CrumbBarItem(string Text)
        {
            this.Text = Text;
            this.Width= 64;
        }

    }
}
