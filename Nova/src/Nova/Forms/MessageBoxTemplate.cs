using System.Drawing;
using System.Windows.Forms;

namespace Nova.Forms
{
    /// <summary>
    /// The dialog behind Nova.Classes.MessageBox: an icon, the text, and up to three buttons that
    /// stay hidden until the message box sets them up.
    /// </summary>
    public class MessageBoxTemplate : Form
    {
        public Label LabelOption1 = new Label();
        /// <summary>The message's icon. It hides the window's own Icon.</summary>
        public new PictureBox Icon = new PictureBox();
        public Button ButtonOpt1 = new Button();
        public Button ButtonOpt2 = new Button();
        public Button ButtonOpt3 = new Button();

        public MessageBoxTemplate()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(400, 130);

            Icon.SetBounds(14, 14, 32, 32);
            Icon.SizeMode = PictureBoxSizeMode.Zoom;
            LabelOption1.SetBounds(58, 14, 330, 70);

            // Laid out right to left, so the buttons shown line up at the right edge with
            // ButtonOpt1 first.
            FlowLayoutPanel Buttons = new FlowLayoutPanel();
            Buttons.FlowDirection = FlowDirection.RightToLeft;
            Buttons.Dock = DockStyle.Bottom;
            Buttons.Height = 36;
            foreach (Button b in new[] { ButtonOpt3, ButtonOpt2, ButtonOpt1 })
            {
                b.Visible = false;
                Buttons.Controls.Add(b);
            }
            Controls.AddRange(new Control[] { Icon, LabelOption1, Buttons });
        }
    }
}
