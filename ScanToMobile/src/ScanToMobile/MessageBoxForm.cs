using System.Drawing;
using System.Windows.Forms;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobile
{
    /// <summary>
    /// A modal box with an icon, a message, OK and Cancel; Cancel ends the start.
    /// </summary>
    public class MessageBoxForm : Form
    {
        public MessageBoxForm(Icon icon, string message)
        {
            Text = Properties.Resources.IDS_MSGBOX_TITLE;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(420, 130);

            PictureBox picIcon = new PictureBox();
            picIcon.Image = icon.ToBitmap();
            picIcon.Location = new Point(16, 16);
            picIcon.Size = new Size(32, 32);

            Label lblMessage = new Label();
            lblMessage.Name = "lblMessage";
            lblMessage.Text = message;
            lblMessage.Location = new Point(60, 16);
            lblMessage.Size = new Size(344, 64);

            Button btnOK = new Button();
            btnOK.Text = Properties.Resources.IDS_BTN_OK;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(232, 92);
            btnOK.Size = new Size(80, 26);

            Button btnCancel = new Button();
            btnCancel.Text = Properties.Resources.IDS_BTN_CANCEL;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(324, 92);
            btnCancel.Size = new Size(80, 26);

            Controls.AddRange(new Control[] { picIcon, lblMessage, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }
    }
}
