using System.Drawing;
using System.Windows.Forms;

namespace MetaEditor.Controls
{
    /// <summary>
    /// Lays out a field control: its name label, its type label and its value widget side by side.
    /// </summary>
    internal static class FieldLayout
    {
        public static void Lay(UserControl Field, Label NameLbl, Label Type, Control Widget)
        {
            NameLbl.Location = new Point(3, 5);
            NameLbl.Size = new Size(170, 16);
            Type.Location = new Point(176, 5);
            Type.Size = new Size(110, 16);
            Type.ForeColor = SystemColors.GrayText;
            Widget.Location = new Point(290, 2);
            Field.Size = new Size(Widget.Right + 3, System.Math.Max(24, Widget.Bottom + 2));
            Field.Controls.AddRange(new Control[] { NameLbl, Type, Widget });
        }
    }
}
