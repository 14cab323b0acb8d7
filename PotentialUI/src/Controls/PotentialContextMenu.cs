using System.Windows.Forms;

namespace Potential_UI.Controls
{
    /// <summary>
    /// A drop-down that hosts one control, such as the DockUserControl of a CollapsablePanel.
    /// Once shown, the hosted control's Parent is this drop-down.
    /// </summary>
    public class PotentialContextMenu : ToolStripDropDown
    {
        public Control ContextMenuControl { get; protected set; }

        public PotentialContextMenu(Control ContextMenuControl)
        {
            this.ContextMenuControl = ContextMenuControl;
            Padding = Padding.Empty;
            ToolStripControlHost Host = new ToolStripControlHost(ContextMenuControl);
            Host.Margin = Padding.Empty;
            Host.Padding = Padding.Empty;
            Host.AutoSize = false;
            Host.ControlAlign = System.Drawing.ContentAlignment.TopLeft;
            Items.Add(Host);
        }

        protected override void OnOpening(System.ComponentModel.CancelEventArgs e)
        {
            // The host takes the control's size as it stands once scaled in the drop-down.
            Items[0].Size = ContextMenuControl.Size;
            base.OnOpening(e);
        }
    }
}
