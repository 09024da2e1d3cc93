using System;
using System.Drawing;
using System.Windows.Forms;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobile
{
    /// <summary>
    /// The port dialog: shows BasicConfigForm.portNo and, on OK, writes a port from 1 to 65535 back there.
    /// </summary>
    public class DetailConfigForm : Form
    {
        private const int PORT_MIN = 1;
        private const int PORT_MAX = 65535;

        private TextBox txtPort;
        private Label lblError;

        public DetailConfigForm()
        {
            Text = Properties.Resources.IDS_DETAIL_TITLE;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 120);

            Label lblPort = new Label();
            lblPort.Text = Properties.Resources.IDS_LBL_PORT;
            lblPort.Location = new Point(16, 20);
            lblPort.Size = new Size(120, 20);

            txtPort = new TextBox();
            txtPort.Name = "txtPort";
            txtPort.Text = BasicConfigForm.portNo;
            txtPort.MaxLength = 5;
            txtPort.Location = new Point(140, 18);
            txtPort.Size = new Size(100, 20);

            lblError = new Label();
            lblError.Name = "lblError";
            lblError.ForeColor = Color.Red;
            lblError.Location = new Point(16, 50);
            lblError.Size = new Size(290, 20);

            Button btnOK = new Button();
            btnOK.Name = "btnOK";
            btnOK.Text = Properties.Resources.IDS_BTN_OK;
            btnOK.Location = new Point(132, 82);
            btnOK.Size = new Size(80, 26);
            btnOK.Click += new EventHandler(btnOK_Click);

            Button btnCancel = new Button();
            btnCancel.Text = Properties.Resources.IDS_BTN_CANCEL;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(224, 82);
            btnCancel.Size = new Size(80, 26);

            Controls.AddRange(new Control[] { lblPort, txtPort, lblError, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            int port;
            if (!int.TryParse(txtPort.Text, out port) || port < PORT_MIN || port > PORT_MAX)
            {
                lblError.Text = Properties.Resources.IDS_ERRMSG_20;
                Utility.writeErrorLog("Display message", lblError.Text);
                txtPort.Focus();
                return;
            }
            BasicConfigForm.portNo = port.ToString();
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
