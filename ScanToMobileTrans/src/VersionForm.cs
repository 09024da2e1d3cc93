using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans
{
    /// <summary>
    /// バージョン情報ダイアログ
    /// </summary>
    public class VersionForm : Form
    {
        public VersionForm()
        {
            Text = Properties.Resources.VersionTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            // Controls below use fixed pixel positions in this client area; the OK button ends at
            // 224 + 80 = 304, leaving the same 16 pixels on the right as the icon's left margin.
            ClientSize = new Size(320, 110);

            PictureBox picIcon = new PictureBox();
            picIcon.Image = Properties.Resources.ico_connect.ToBitmap();
            picIcon.Location = new Point(16, 16);
            picIcon.Size = new Size(32, 32);

            Label lblVersion = new Label();
            lblVersion.Name = "lblVersion";
            // Shows the file version of the running assembly's file, not its assembly version;
            // VersionLabel needs a {0} slot for it.
            lblVersion.Text = Properties.Resources.AppName + Environment.NewLine + string.Format(Properties.Resources.VersionLabel,
                FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion);
            lblVersion.Location = new Point(60, 16);
            lblVersion.Size = new Size(244, 40);

            Button btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(224, 72);
            btnOK.Size = new Size(80, 26);

            Controls.AddRange(new Control[] { picIcon, lblVersion, btnOK });
            AcceptButton = btnOK;
            // OK serves as both accept and cancel button, so Enter and Esc both close the dialog
            // with DialogResult.OK.
            CancelButton = btnOK;
        }
    }
}
