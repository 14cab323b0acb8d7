using System;
using System.Windows.Forms;

namespace Potential_UI.Controls
{
	/// <summary>
	/// UserControl derived class with docking buttons in order
	/// to allow the parent control to be docked around the
	/// specific DockStyle.
	/// </summary>
	public partial class DockUserControl : UserControl
	{
		/// <summary>
		/// The dock style chosen for the parent control; this control itself is never re-docked.
		/// </summary>
		private DockStyle styleDock;

		/// <summary>
		/// The StyleDock Property.
		/// </summary>
		public DockStyle StyleDock
		{
			get{ return this.styleDock; }
			// The choice is stored before the hosting menu closes.
			protected set
			{
				this.styleDock = value;

				// The type must match exactly, so a menu derived from PotentialContextMenu is left
				// open.
				if(this.Parent.GetType() == typeof(PotentialContextMenu))
				{
					PotentialContextMenu pctxMenu = this.Parent as PotentialContextMenu;
					pctxMenu.Close();
				}
			}
		}

		/// <summary>
		/// The base constructor.
		/// </summary>
		public DockUserControl()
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
