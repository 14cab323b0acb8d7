/*
 * Builds one window holding a button, a panel, a picture box, a crumb bar and a dock-dialog
 * launcher, then runs it as the application's message loop. Two labels show state read from the
 * controls: the crumb bar's SelectedIndex when the pointer enters it, and the dock dialog's result
 * and StyleDock after it closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Potential_UI.Controls;
using Potential_UI.Forms;

namespace Potential_UI.Example
{
    /// <summary>
    /// One window with each control of the library, so that each can be tried by hand.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            CustomForm Window = new CustomForm { Text = "Potential UI", Size = new Size(760, 520) };

            SweetButton Button = new SweetButton { Text = "Sweet button", Location = new Point(20, 30), Size = new Size(140, 32) };
            CollapsablePanel Panel = new CollapsablePanel { Text = "Panel", CloseButton = true, Location = new Point(20, 90), BackColor = Color.LightSteelBlue };

            // A 64x64 image with its top-left and bottom-right quarters filled and the other two
            // quarters left unpainted.
            Bitmap Picture = new Bitmap(64, 64);
            using (Graphics g = Graphics.FromImage(Picture))
            {
                g.FillRectangle(Brushes.OrangeRed, 0, 0, 32, 32);
                g.FillRectangle(Brushes.SeaGreen, 32, 32, 32, 32);
            }
            PotentialPictureBox PictureBox = new PotentialPictureBox { Image = Picture, Location = new Point(260, 90), Size = new Size(460, 360) };

            PotentialCrumbBar CrumbBar = new PotentialCrumbBar { Location = new Point(260, 30), Width = 260 };
            CrumbBar.Items.Add("maps");
            CrumbBar.Items.Add("tags");
            CrumbBar.Items.Add("bitm");
            Label Selected = new Label { Location = new Point(530, 34), AutoSize = true };
            // The label updates only when the pointer enters the bar, so it can lag behind a
            // selection until then.
            CrumbBar.MouseEnter += delegate { Selected.Text = "SelectedIndex " + CrumbBar.SelectedIndex; };

            Button DockButton = new Button { Text = "Dock dialog...", Location = new Point(20, 300), Width = 140 };
            Label DockResult = new Label { Location = new Point(20, 335), AutoSize = true };
            DockButton.Click += delegate
            {
                DockDialog Dialog = new DockDialog();
                // Passing Window as owner makes the dialog modal over it; StyleDock is read after
                // it closes, whatever the result.
                DialogResult Result = Dialog.ShowDialog(Window);
                DockResult.Text = Result + ": " + Dialog.StyleDock;
            };

            // Every control is placed by its absolute Location, since none is docked or anchored.
            Window.Controls.AddRange(new Control[] { Button, Panel, PictureBox, CrumbBar, Selected, DockButton, DockResult });
            Application.Run(Window);
        }
    }
}
