/*
 * Lets the user pick a dock side: each direction button stores its DockStyle in StyleDock. Those
 * buttons carry DialogResult.OK, so the dialog closes with OK right after the click handler runs.
 * Close returns Cancel and leaves StyleDock unchanged.
 */
using System;
using System.Windows.Forms;

namespace Potential_UI.Forms
{
    public partial class DockDialog : Form
    {        
        /// <summary>
        /// Starts as DockStyle.None, the enum default, so this value means something only after
        /// ShowDialog returns OK.
        /// </summary>
        public DockStyle StyleDock { get; protected set; }
        public DockDialog()
        {
            InitializeComponent();         
        }

        private void DockTopBttn_Click(object sender, EventArgs e)
        {
            this.StyleDock = DockStyle.Top;
        }

        private void DockBottomBttn_Click(object sender, EventArgs e)
        {
            this.StyleDock = DockStyle.Bottom;
        }

        private void DockRightBttn_Click(object sender, EventArgs e)
        {
            this.StyleDock = DockStyle.Right;
        }

        private void DockLeftBttn_Click(object sender, EventArgs e)
        {
            this.StyleDock = DockStyle.Left;
        }

        private void DockNoneBttn_Click(object sender, EventArgs e)
        {
            this.StyleDock = DockStyle.None;
        }
    }
}
