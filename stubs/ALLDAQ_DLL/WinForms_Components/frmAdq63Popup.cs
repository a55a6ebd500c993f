// Stand-in for the vendor library's ADQ-63/153 settings dialog: a plain form naming the card.
using System.Drawing;
using System.Windows.Forms;
using ALLDAQ_DLL.Cards;

namespace ALLDAQ_DLL.WinForms_Components
{
    /// <summary>
    /// Shows which ADQ-63/153 card was found; OK closes it.
    /// </summary>
    public class frmAdq63Popup : Form
    {
        public frmAdq63Popup(string title, ADQ_63_153 adq63)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(360, 110);
            MaximizeBox = false;
            MinimizeBox = false;

            Label label = new Label
            {
                Text = $"{adq63.FactorySignature.StringProductFamily} # {adq63.FactorySignature.StringSerialNumber}",
                Location = new Point(12, 20),
                AutoSize = true,
            };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(270, 70) };
            Controls.Add(label);
            Controls.Add(ok);
            AcceptButton = ok;
        }
    }
}
