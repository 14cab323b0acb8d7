using System.Windows.Forms;

namespace Halo_2_Beta_Map.Forms
{
	/// <summary>
	/// The dialog type Header.Renamer names. Nothing sets or shows it yet.
	/// </summary>
	public class MapRenamerDialog : Form
	{
	}
}
