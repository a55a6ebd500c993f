using System.Windows.Forms;

namespace ADQ4X_CalibrationTool
{
	/// <summary>
	/// Asks for the factory adjustment password. frmMain compares it; this dialog only collects it.
	/// </summary>
	public partial class frmLogin : Form
	{
		public frmLogin()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The text typed into the password box.
		/// </summary>
		public string Password
		{
			get { return tbPassword.Text; }
		}
	}
}
