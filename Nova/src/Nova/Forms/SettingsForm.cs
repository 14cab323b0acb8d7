/*
 * Edits the four user settings in a fixed-size dialog. The constructor lays out three rows, each a
 * text box with a browse button, and fills them from Settings.Default. Browsing only changes the
 * text in a box. Nothing is stored until OK copies every value back and saves. Cancel closes
 * without saving, through its DialogResult and the form's CancelButton.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Nova.Properties;

namespace Nova.Forms
{
    /// <summary>
    /// Chooses the two external maps whose raw data other maps point into, and the plugin folder.
    /// OK saves the settings.
    /// </summary>
    public class SettingsForm : Form
    {
        internal TextBox MainmenuBox = new TextBox();
        internal TextBox SharedBox = new TextBox();
        internal TextBox PluginBox = new TextBox();
        internal CheckBox UsePluginsBox = new CheckBox();
        internal Button OkButton = new Button();

        public SettingsForm()
        {
            Text = "Settings";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(520, 190);

            AddRow(0, "Main menu map:", MainmenuBox, BrowseMap);
            AddRow(1, "Shared map:", SharedBox, BrowseMap);
            AddRow(2, "Plugin folder:", PluginBox, BrowseFolder);
            UsePluginsBox.Text = "Use this plugin folder";
            // Placed just below row 2, whose box starts at y 76.
            UsePluginsBox.SetBounds(110, 106, 300, 22);

            OkButton.Text = "OK";
            OkButton.SetBounds(340, 150, 80, 26);
            OkButton.Click += OkButton_Click;
            Button Cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            Cancel.SetBounds(428, 150, 80, 26);
            Controls.AddRange(new Control[] { UsePluginsBox, OkButton, Cancel });
            AcceptButton = OkButton;
            CancelButton = Cancel;

            MainmenuBox.Text = Settings.Default.MainmenuPath;
            SharedBox.Text = Settings.Default.SharedPath;
            PluginBox.Text = Settings.Default.PluginPath;
            UsePluginsBox.Checked = Settings.Default.UsePlugins;
        }

        private void AddRow(int Row, string Caption, TextBox Box, Action<TextBox> Browse)
        {
            // For rows 0, 1 and 2, Y is 12, 44 and 76. The label sits 3 pixels lower and the
            // button 1 pixel higher, so their text lines up with the box.
            int Y = 12 + Row * 32;
            Label Name = new Label { Text = Caption };
            Name.SetBounds(10, Y + 3, 100, 20);
            Box.SetBounds(110, Y, 360, 22);
            Button Button = new Button { Text = "..." };
            Button.SetBounds(476, Y - 1, 32, 24);
            // The delegate captures this row's Box, so each button fills only its own row.
            Button.Click += delegate { Browse(Box); };
            Controls.AddRange(new Control[] { Name, Box, Button });
        }

        private void BrowseMap(TextBox Box)
        {
            // The dialog opens on the path already typed, and the box changes only when the user
            // confirms with OK.
            using (OpenFileDialog Dialog = new OpenFileDialog { Filter = "Map files (*.map)|*.map|All files (*.*)|*.*", FileName = Box.Text })
                if (Dialog.ShowDialog(this) == DialogResult.OK)
                    Box.Text = Dialog.FileName;
        }

        private void BrowseFolder(TextBox Box)
        {
            using (FolderBrowserDialog Dialog = new FolderBrowserDialog { SelectedPath = Box.Text })
                if (Dialog.ShowDialog(this) == DialogResult.OK)
                    Box.Text = Dialog.SelectedPath;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // All four values are written before the single Save, which keeps them for the next
            // run. Setting DialogResult afterwards closes the modal dialog, reporting OK to its
            // caller.
            Settings.Default.MainmenuPath = MainmenuBox.Text;
            Settings.Default.SharedPath = SharedBox.Text;
            Settings.Default.PluginPath = PluginBox.Text;
            Settings.Default.UsePlugins = UsePluginsBox.Checked;
            Settings.Default.Save();
            DialogResult = DialogResult.OK;
        }
    }
}
