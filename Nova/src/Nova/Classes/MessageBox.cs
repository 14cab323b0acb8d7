/*
 * Builds and shows modal message dialogs on a MessageBoxTemplate form, using its own icon and
 * button enums in place of the standard Windows Forms ones. Each Show overload creates a fresh
 * template, centres it on screen and sets the title and message. It then picks the icon and the
 * visible buttons, each with its DialogResult, shows the form modally and disposes it. The clicked
 * button's result is what the caller gets back. The two shorter overloads always hide the icon and
 * offer OK alone.
 */
using System.Drawing;
using System.Windows.Forms;
using Nova.Forms;

namespace Nova.Classes
{
    public class MessageBox
    {
        public static DialogResult Show(string Text)
        {
            MessageBoxTemplate m = new MessageBoxTemplate();
            m.StartPosition = FormStartPosition.CenterScreen;
            // An empty title leaves the caption bar blank.
            m.Text = string.Empty;
            m.LabelOption1.Text = Text;
            // With no icon, the message label moves to the icon's position so the text starts
            // where the icon would have been.
            m.LabelOption1.Location = m.Icon.Location;
            m.Icon.Visible = false;

            m.ButtonOpt1.DialogResult = DialogResult.OK;
            m.ButtonOpt1.Visible = true;
            m.ButtonOpt1.Text = "OK";

            // The using block disposes the form once ShowDialog returns, after its result has been
            // taken.
            using (m) return m.ShowDialog();
        }
        public static DialogResult Show(string Text, string Caption)
        {
            MessageBoxTemplate m = new MessageBoxTemplate();
            m.StartPosition = FormStartPosition.CenterScreen;
            m.Text = Caption;
            m.LabelOption1.Text = Text;
            m.LabelOption1.Location = m.Icon.Location;
            m.Icon.Visible = false;

            m.ButtonOpt1.DialogResult = DialogResult.OK;
            m.ButtonOpt1.Visible = true;
            m.ButtonOpt1.Text = "OK";

            using (m) return m.ShowDialog();
        }
        public static DialogResult Show(string Text, string Caption, MessageBoxButtons Buttons, MessageBoxIcon Icon)
        {
            MessageBoxTemplate m = new MessageBoxTemplate();
            m.StartPosition = FormStartPosition.CenterScreen;
            m.Text = Caption;
            m.LabelOption1.Text = Text;

            // Info, Warning and Error keep the icon visible at its designer position and only swap
            // its image; None hides it and moves the label, as the shorter overloads do.
            switch (Icon)
            {
                case MessageBoxIcon.Info: { m.Icon.Image = Nova.Properties.Resources._30; } break;
                case MessageBoxIcon.Warning: { m.Icon.Image = Nova.Properties.Resources._45; } break;
                case MessageBoxIcon.Error: { m.Icon.Image = Nova.Properties.Resources._49; } break;
                case MessageBoxIcon.None:
                    {
                        m.LabelOption1.Location = m.Icon.Location;
                        m.Icon.Visible = false;
                    }
                    break;
            }

            // Buttons fill from ButtonOpt1 upward, so the affirmative choice is always first; for
            // example, YesNo sets Opt1 to Yes and Opt2 to No and leaves Opt3 untouched.
            switch (Buttons)
            {
                case MessageBoxButtons.OK:
                    {
                        m.ButtonOpt1.DialogResult = DialogResult.OK;
                        m.ButtonOpt1.Visible = true;
                        m.ButtonOpt1.Text = "OK";
                    }
                    break;
                case MessageBoxButtons.OKCancel:
                    {
                        m.ButtonOpt1.DialogResult = DialogResult.OK;
                        m.ButtonOpt1.Visible = true;
                        m.ButtonOpt1.Text = "OK";

                        m.ButtonOpt2.DialogResult = DialogResult.Cancel;
                        m.ButtonOpt2.Visible = true;
                        m.ButtonOpt2.Text = "Cancel";
                    }
                    break;
                case MessageBoxButtons.YesNo:
                    {
                        m.ButtonOpt1.DialogResult = DialogResult.Yes;
                        m.ButtonOpt1.Visible = true;
                        m.ButtonOpt1.Text = "Yes";

                        m.ButtonOpt2.DialogResult = DialogResult.No;
                        m.ButtonOpt2.Visible = true;
                        m.ButtonOpt2.Text = "No";
                    }
                    break;
                case MessageBoxButtons.YesNoCancel:
                    {
                        m.ButtonOpt1.DialogResult = DialogResult.Yes;
                        m.ButtonOpt1.Visible = true;
                        m.ButtonOpt1.Text = "Yes";

                        m.ButtonOpt2.DialogResult = DialogResult.No;
                        m.ButtonOpt2.Visible = true;
                        m.ButtonOpt2.Text = "No";

                        m.ButtonOpt3.DialogResult = DialogResult.Cancel;
                        m.ButtonOpt3.Visible = true;
                        m.ButtonOpt3.Text = "Cancel";
                    }
                    break;
            }

            using (m) return m.ShowDialog();
        }
    }
    /// <summary>
    /// Inside this namespace these enums take precedence over the System.Windows.Forms types of the
    /// same names, so Show's parameters use them.
    /// </summary>
    public enum MessageBoxIcon
    {
        Info,
        Warning,
        Error,
        None,
    }
    public enum MessageBoxButtons
    {
        OK,
        OKCancel,
        YesNo,
        YesNoCancel,
    }
}
