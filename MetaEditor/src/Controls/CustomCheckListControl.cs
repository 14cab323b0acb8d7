using System;
using System.Drawing;
using System.Windows.Forms;

namespace MetaEditor.Controls
{
    /// <summary>
    /// A scrolling list of check boxes, one a bit. Each box's Tag is the value of its bit as text,
    /// so "8" for bit 3, and Items holds the boxes in the order they were added.
    /// </summary>
    public class CustomCheckListControl : UserControl
    {
        public FlowLayoutPanel Items = new FlowLayoutPanel();

        public CustomCheckListControl()
        {
            Size = new Size(300, 90);
            BorderStyle = BorderStyle.FixedSingle;
            Items.Dock = DockStyle.Fill;
            Items.AutoScroll = true;
            Controls.Add(Items);
        }

        /// <summary>
        /// Adds a check box for one bit.
        /// </summary>
        /// <param name="Text">The text the box shows.</param>
        /// <param name="BitIndex">The bit's number, from 0.</param>
        /// <param name="BitmaskWidth">The width of the whole mask in bits; every box is laid out alike.</param>
        public void Add(string Text, string BitIndex, string BitmaskWidth)
        {
            CheckBox Box = new CheckBox();
            Box.Text = Text;
            Box.Width = 135;
            Box.Tag = ((ulong)Math.Pow(2, int.Parse(BitIndex))).ToString();
            Items.Controls.Add(Box);
        }
    }
}
