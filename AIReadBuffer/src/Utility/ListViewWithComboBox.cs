using System.ComponentModel;
using System.Windows.Forms;

namespace AIReadBuffer.Utility
{
    /// <summary>
    /// List view that takes the focus when it is scrolled.
    /// </summary>
    public class ListViewWithComboBox : ListView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private Container components = null;

        /// <summary>
        /// Win32 message ids for horizontal scroll, vertical scroll and the mouse wheel.
        /// </summary>
        private const int WM_HSCROLL = 0x114;
        private const int WM_VSCROLL = 0x0115;
        private const int WM_MOUSEWHEEL = 0x020A;

        public ListViewWithComboBox()
        {
            // This call is required by the Windows.Forms Form Designer.
            InitializeComponent();
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();

        }

        protected override void WndProc(ref Message msg)
        {
            // Focus is taken before the base handler runs, so focus has already left any child
            // control before the rows move.
            if (msg.Msg == WM_VSCROLL || msg.Msg == WM_HSCROLL || msg.Msg == WM_MOUSEWHEEL)
            {
                this.Focus();
            }

            // Always passed on, so scrolling itself still happens.
            base.WndProc(ref msg);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
