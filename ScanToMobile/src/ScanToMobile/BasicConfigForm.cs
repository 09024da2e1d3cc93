/*
 * Shows and edits per-user settings kept under one registry key: auto-start, waiting for a
 * connection at startup, an encrypted password, a connection-request flag and a port number. On
 * load, getRegToForm fills the controls from the registry, and takes the port from the app
 * settings when the registry has none. OK stays disabled until both password boxes hold text.
 * Clicking it checks that the two passwords match and that Utility.isEmptyPortNo accepts the port,
 * then setFormToReg writes everything back, including the Run-key entry for the start program. The
 * port is edited only through DetailConfigForm, which exchanges it with this form through the
 * static portNo field.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Resources;
using System.Text.RegularExpressions;
using System.Configuration;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobile
{
    public class BasicConfigForm : Form
    {
        // ヘルプID
        private const string helpId = "2041";

        // レジストリ項目
        // ﾚｼﾞｽﾄﾘｷｰ
        // ﾚｼﾞｽﾄﾘｷｰ
        private const string REGKEY = "Software\\TELDANEX\\ScanToOffice\\ScanToMobile";
        // 自動起動
        private const string AUTOSTART = "AUTOSTART";
        // 接続待機
        private const string WAITCONNECT = "WAITCONNECT";
        // ﾊﾟｽﾜｰﾄﾞ
        private const string PASSWORD = "PASSWORD";
        // 接続要求選択状態保持
        private const string REQUEST = "REQUEST";
        // ﾎﾟｰﾄ番号
        private const string PORT = "PORT";
        // 有りﾁｪｯｸ
        private const string CHECKED = "CHECKED";


        // 自動起動にするの選択状態
        private const int REG_ELSE = 0x2;	// 未チェック
        /// <summary>
        /// REG_ON and REG_OFF are the only values setFormToReg writes; REG_ELSE is only the read
        /// default for AUTOSTART, so getRegToForm can tell a setting that was never saved from a
        /// saved on or off.
        /// </summary>
        private const int REG_ON = 0x1;	// チェックあり
        private const int REG_OFF = 0x0;	// チェックなし

        // iniキー
        private const string INIKEY_PORT = "Default_Port";

        // パスワードに使用可能な文字 \x21 - \x7E まで
        private const char EXCLA = (char)33;
        /// <summary>
        /// EXCLA and TILDE bound the printable ASCII range that checkKeyChar lets into the password
        /// boxes; BKSPC is let through as well so typed characters can still be deleted.
        /// </summary>
        private const char TILDE = (char)126;
        private const char BKSPC = (char)8;

        // 起動アプリ名
        private const string START_PRG = "ScanToMobileStart.exe";
        /// <summary>
        /// REGRUN is the per-user Run key; PRODUCT is the value name under it that holds the full
        /// path of START_PRG.
        /// </summary>
        private const string REGRUN = "Software\\Microsoft\\Windows\\CurrentVersion\\Run";
        private const string PRODUCT = "ScanToMobile";

        // 定型文
        private const string MSG = "Display message";

        /// <summary>
        /// ﾎﾟｰﾄ番号
        /// </summary>
        public static string portNo;
        /// <summary>
        /// REGEXｲﾝｽﾀﾝｽ
        /// </summary>
        Regex regex_c = new Regex("^[\x21-\x7E]+$");
        /// <summary>
        /// Handle WM_HELP event (F1 or Context-sensitive Help)
        /// </summary>
        private const int WM_HELP = 0x0053;

        /// <summary>
        /// Designer-managed controls; every one is created and laid out in InitializeComponent.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox chkStart;
        private System.Windows.Forms.CheckBox chkConnect;
        private System.Windows.Forms.GroupBox grpBasic;
        private System.Windows.Forms.Label lblPwdCom;
        private System.Windows.Forms.TextBox txtPasswordConf;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label lblPasswordConf;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.GroupBox grpDetail;
        private System.Windows.Forms.TextBox txtPort;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Button btnChange;
        private System.Windows.Forms.CheckBox chkRequest;
        private System.Windows.Forms.Panel panel1;


        /// <summary>
        /// Constructor
        /// </summary>
        public BasicConfigForm()
        {
            Utility.writeTraceLog("BasicConfigForm Start", "");

            // Must run before any member touches a control, because the control fields stay null
            // until this call.
            InitializeComponent();

            // When the caller is the Organizer app, the dialog centers on its owner instead of
            // using the position from the resources.
            if (ScanToMobileMain.callApp == ScanToMobileMain.CallApp.Organizer)
            {
                // 親ﾌｫｰﾑの中央に表示
                StartPosition = FormStartPosition.CenterParent;
            }
        }


        /// <summary>
        /// ﾛｰﾄﾞｲﾍﾞﾝﾄ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BasicConfigForm_Load(object sender, EventArgs e)
        {
            Utility.writeTraceLog("BasicConfigForm_Load Start", "");

            // 各項目に値を設定
            getRegToForm();

            // 整合性ﾁｪｯｸﾗﾍﾞﾙ
            lblPwdCom.Text = Properties.Resources.IDS_LBLMSG_01;

            // Keeps OK disabled when no password was loaded; after this, checkPwdEmpty keeps the
            // button in step on each edit.
            if (txtPassword.Text.Length == 0 && txtPasswordConf.Text.Length == 0)
            {
                btnOK.Enabled = false;
            }
        }


        /// <summary>
        /// 変更ﾎﾞﾀﾝｸﾘｯｸ処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnChange_Click(object sender, EventArgs e)
        {
            Utility.writeTraceLog("BasicConfigForm_Change Start", "");

            // The current port is published through the static portNo before the dialog opens.
            // After OK, txtPort takes whatever portNo then holds, so a new port reaches this form
            // only through that field.
            portNo = txtPort.Text;

            // ﾎﾟｰﾄ変更ﾀﾞｲｱﾛｸﾞの呼び出し
            DetailConfigForm detailConfigDialog = new DetailConfigForm();

            DialogResult result = detailConfigDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                //ポート更新
                txtPort.Text = portNo;
            }

            // ShowDialog does not dispose the dialog when it closes, so it is disposed here once
            // its result has been read.
            detailConfigDialog.Dispose();
        }

        /// <summary>
        /// ＯＫﾎﾞﾀﾝｸﾘｯｸ処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            Utility.writeTraceLog("BasicConfigForm_OK Start", "");

            // 入力制限長は判断せずに処理

            // ﾊﾟｽﾜｰﾄﾞの整合性ﾁｪｯｸ
            if (txtPassword.Text.CompareTo(txtPasswordConf.Text) != 0)
            {
                // On a mismatch the label switches to red error text, focus moves to the confirm
                // box, the message is logged, and the form stays open with nothing saved.
                lblPwdCom.Text = Properties.Resources.IDS_ERRMSG_01;
                lblPwdCom.ForeColor = System.Drawing.Color.FromArgb(0xFF, 0x00, 0x00);
                txtPasswordConf.Focus();
                Utility.writeErrorLog(MSG, lblPwdCom.Text);
                return;
            }
            else
            {
                // A match restores the default text in black, which clears the red error left by
                // an earlier failed attempt.
                lblPwdCom.Text = Properties.Resources.IDS_LBLMSG_01;
                lblPwdCom.ForeColor = System.Drawing.Color.FromArgb(0x00, 0x00, 0x00);
            }

            // Saving goes ahead only when Utility.isEmptyPortNo accepts txtPort.Text. Otherwise a
            // warning box is shown and focus goes to btnChange, because txtPort is read-only and
            // can only be changed through that button.
            if (!Utility.isEmptyPortNo(txtPort.Text))
            {
                // ﾎﾟｰﾄ番号の妥当性ﾁｪｯｸ
                MessageBox.Show(Properties.Resources.IDS_ERRMSG_02, Properties.Resources.IDS_MSGBOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                btnChange.Focus();
                Utility.writeErrorLog(MSG, "\"" + Properties.Resources.IDS_ERRMSG_02 + "\"");
                return;
            }

            // フォームのデータをレジストリに設定
            setFormToReg();

            // Setting DialogResult before Close makes the caller's ShowDialog return OK. The
            // registry has already been written at this point.
            this.DialogResult = DialogResult.OK;

            Utility.writeTraceLog("BasicConfigForm End", "");
            // 画面を閉じる
            Close();

        }

        /// <summary>
        /// ｷｬﾝｾﾙﾎﾞﾀﾝｸﾘｯｸ処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Utility.writeTraceLog("BasicConfigForm_Cancel Start", "");

            // Nothing is written on cancel; btnCancel.DialogResult is Cancel, so the caller's
            // ShowDialog returns Cancel.
            Utility.writeTraceLog("BasicConfigForm End", "");
            Close();
        }

        /// <summary>
        /// ﾍﾙﾌﾟﾎﾞﾀﾝｸﾘｯｸ処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            Utility.writeTraceLog("BasicConfigForm_Help Start", "");

            // ﾍﾙﾌﾟIDが設定されている場合のみ処理
            if (BasicConfigForm.helpId != string.Empty)
            {
                // ﾍﾙﾌﾟを表示
                Help.ShowHelp(new Control(), ScanToMobileMain.helpPath, HelpNavigator.TopicId, BasicConfigForm.helpId);
            }

        }

        /// <summary>
        /// ﾊﾟｽﾜｰﾄﾞ入力欄1が入力された時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtPassword_TextChanged(object sender, EventArgs e)
        {
            // Both password boxes re-run the same check on each change, so OK follows whichever
            // box was edited last.
            checkPwdEmpty();
        }

        /// <summary>
        /// ﾊﾟｽﾜｰﾄﾞ入力欄2が入力された時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtPasswordConf_TextChanged(object sender, EventArgs e)
        {
            checkPwdEmpty();
        }

        /// <summary>
        /// ﾊﾟｽﾜｰﾄﾞ入力欄が入力されているかの処理
        /// </summary>
        private void checkPwdEmpty()
        {
            // OK is enabled only when both boxes are non-empty; whether they match is checked
            // later, in btnOK_Click. For example, "abc" and "" disable OK, while "abc" and "abd"
            // enable it.
            if (txtPassword.Text.Length == 0 || txtPasswordConf.Text.Length == 0)
            {
                btnOK.Enabled = false;
            }
            else
            {
                btnOK.Enabled = true;
            }
        }

        /// <summary>
        /// レジストリの値を画面に設定する
        /// </summary>
        private void getRegToForm()
        {
            // レジストリから[自動起動]の値を取得
            int autoStart = Utility.getUserRegKeyValueInt(REGKEY, AUTOSTART, REG_ELSE);

            // A saved 0 or 1 lets the Run entry decide, and a missing entry counts as off. Any
            // other value, including the REG_ELSE default when nothing was saved, makes a missing
            // entry count as on. In both cases an entry whose file no longer exists counts as off.
            if (autoStart == REG_OFF || autoStart == REG_ON)
            {
                // 設定情報上で" 自動起動にする"=Upあるいは、"しない"=Off
                if (isRegRunApp(false))
                {
                    // 自動起動にする
                    this.chkStart.Checked = true;
                }
                else
                {
                    // 自動起動にしない
                    this.chkStart.Checked = false;

                }
            }
            else
            {
                if (isRegRunApp(true))
                {
                    // 自動起動にする
                    this.chkStart.Checked = true;
                }
                else
                {
                    // 自動起動にしない
                    this.chkStart.Checked = false;
                }
            }

            // レジストリから[接続待機]の値を取得
            int waitConnect = Utility.getUserRegKeyValueInt(REGKEY, WAITCONNECT, REG_OFF);

            // Any value but REG_ON counts as unchecked, including the REG_OFF default when the
            // value is absent.
            if (waitConnect == REG_ON)
            {
                // 起動時接続待機する
                this.chkConnect.Checked = true;
            }
            else
            {
                // 起動時接続待機しない
                this.chkConnect.Checked = false;
            }

            // レジストリから[ﾊﾟｽﾜｰﾄﾞ]の値を取得
            string password = Utility.getUserRegKeyValueString(REGKEY, PASSWORD);

            if (password != null && password.Length > 0)
            {
                // ﾊﾟｽﾜｰﾄﾞ入力欄に表示
                string plainPwd = string.Empty;
                // The stored value is encrypted text. If decryption leaves plainPwd null, both
                // boxes are cleared rather than left holding stale text.
                Utility.PasswordDecryption(password, ref plainPwd);
                if (plainPwd != null)
                {
                    this.txtPassword.Text = plainPwd;
                    this.txtPasswordConf.Text = plainPwd;
                }
                else
                {
                    this.txtPassword.Text = string.Empty;
                    this.txtPasswordConf.Text = string.Empty;
                }
            }
            else
            {
                // ﾊﾟｽﾜｰﾄﾞ入力欄をｸﾘｱ
                this.txtPassword.Text = "";
                this.txtPasswordConf.Text = "";
            }

            // レジストリから接続要求選択状態の値を取得
            int request = Utility.getUserRegKeyValueInt(REGKEY, REQUEST, REG_OFF);

            // As with WAITCONNECT, only a stored REG_ON checks the box.
            if (request == REG_ON)
            {
                this.chkRequest.Checked = true;
            }
            else
            {
                this.chkRequest.Checked = false;
            }

            // レジストリから[ﾎﾟｰﾄ番号]の値を取得
            string strPort = Utility.getUserRegKeyValueString(REGKEY, PORT);

            // The port is looked up in order: the registry value, then the Default_Port app
            // setting, then blank. A blank port then fails the check in btnOK_Click until a port
            // is set through btnChange.
            if (strPort != null && strPort.Length > 0)
            {
                // ﾎﾟｰﾄ番号入力欄に表示
                this.txtPort.Text = strPort;
            }
            else
            {
                // iniファイルから取得する
                string port = ConfigurationSettings.AppSettings[INIKEY_PORT];
                if (port != null)
                {
                    this.txtPort.Text = port;
                }
                else
                {
                    // 未取得の場合、ﾌﾞﾗﾝｸ表示
                    this.txtPort.Text = "";
                }
            }
        }

        /// <summary>
        /// フォームのデータをレジストリに設定
        /// </summary>
        private void setFormToReg()
        {
            // [自動起動]にする/しない
            if (chkStart.Checked == true)
            {
                // 自動起動に設定する場合
                Utility.setUserRegKeyValue(REGKEY, AUTOSTART, REG_ON);
                // The start program is looked for in the parent of the executable's folder. For
                // example, ...\Root\Bin\App.exe gives ...\Root\ScanToMobileStart.exe.
                string assyDir = Path.GetDirectoryName(Application.ExecutablePath);
                assyDir = Path.GetDirectoryName(assyDir);
                string exPath = assyDir + Path.DirectorySeparatorChar + START_PRG;

                // Writing the full path under the Run key is what isRegRunApp later reads back and
                // checks on disk.
                Utility.setUserRegKeyValue(REGRUN, PRODUCT, exPath);
            }
            else
            {
                // 自動起動に設定しない場合
                Utility.setUserRegKeyValue(REGKEY, AUTOSTART, REG_OFF);
                // Removing the Run value makes isRegRunApp see null on the next load, and the
                // saved REG_OFF then makes that count as unchecked.
                Utility.delUserRegKeyValue(REGRUN, PRODUCT);
            }


            // [接続待機]する/しない
            if (chkConnect.Checked == true)
            {
                // 起動時接続待機する
                Utility.setUserRegKeyValue(REGKEY, WAITCONNECT, REG_ON);
            }
            else
            {
                // 起動時接続待機しない
                Utility.setUserRegKeyValue(REGKEY, WAITCONNECT, REG_OFF);
            }

            // [ﾊﾟｽﾜｰﾄﾞ]があるかどうかﾁｪｯｸ
            if (txtPassword.Text.Length > 0)
            {
                // ﾊﾟｽﾜｰﾄﾞを暗号化
                string cipherPwd = string.Empty;
                // The password is written only when the box holds text and encryption leaves a
                // non-null result; otherwise the stored value is left untouched. OK cannot be
                // clicked with an empty box, because checkPwdEmpty disables it.
                Utility.PasswordEncryption(this.txtPassword.Text, ref cipherPwd);
                if (cipherPwd != null)
                {
                    Utility.setUserRegKeyValue(REGKEY, PASSWORD, cipherPwd);
                }
            }

            // [接続要求]する/しない
            if (chkRequest.Checked == true)
            {
                // 接続要求する
                Utility.setUserRegKeyValue(REGKEY, REQUEST, REG_ON);
            }
            else
            {
                // 接続要求しない
                Utility.setUserRegKeyValue(REGKEY, REQUEST, REG_OFF);
            }


            // [ﾎﾟｰﾄ番号]
            Utility.setUserRegKeyValue(REGKEY, PORT, txtPort.Text);

            // ﾚｼﾞｽﾄﾘに既存ﾁｪｯｸ
            int usedcheck = Utility.getUserRegKeyValueInt(REGKEY, CHECKED, REG_OFF);

            // ﾚｼﾞｽﾄﾘに既存ﾁｪｯｸ 　いずれか1つのキーに"checked=1"があればﾚｼﾞｽﾄﾘは有効
            if (usedcheck != REG_ON)
            {
                // CHECKED is set to REG_ON after the first successful save and then left alone on
                // later saves.
                Utility.setUserRegKeyValue(REGKEY, CHECKED, REG_ON);
            }
        }


        /// <summary>
        /// パスワード入力チェック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtPassword_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Both password boxes share one character filter; pasting is already blocked by
            // ShortcutsEnabled being false on both boxes.
            checkKeyChar(e);
        }

        /// <summary>
        /// パスワード確認入力チェック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtPasswordConf_KeyPress(object sender, KeyPressEventArgs e)
        {
            checkKeyChar(e);
        }

        /// <summary>
        /// パスワード入力可能文字チェック
        /// </summary>
        /// <param name="e"></param>
        private void checkKeyChar(KeyPressEventArgs e)
        {
            // パスワードは !(0x21)から~(0x7E)まで入力可能
            if ((e.KeyChar < EXCLA) || (e.KeyChar > TILDE))
            {
                // BackSpaceは押下可能
                if (e.KeyChar != BKSPC)
                {
                    // Marking the key as handled drops the character. Space (32), control
                    // characters other than backspace, and any non-ASCII character such as 'é'
                    // (233) never reach the box.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// ﾚｼﾞｽﾄﾘの値を取得の上、
        /// あった場合は該当するﾌｧｲﾙが存在しているかを調べる
        /// </summary>
        /// <param name="bFlg">TRUE->自動起動にする FALSE->自動起動にしない</param>
        /// <returns></returns>
        private bool isRegRunApp(bool bFlg)
        {
            // When the Run value exists, the result depends only on whether its file exists. When
            // the value is absent, the caller's bFlg decides. For example, a path to a deleted
            // file gives false even if bFlg is true.
            string productPath = Utility.getUserRegKeyValueString(REGRUN, PRODUCT);

            if (productPath != null)
            {
                // ｷｰあり
                if (File.Exists(productPath))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return bFlg;
            }
        }

        /// <summary>
        /// Get F1 Key
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // WM_HELP is handled here and not passed to the base class, so pressing F1 opens the
            // same help topic as btnHelp.
            if (m.Msg == WM_HELP) // if F1 or ? pressed
            {
                // ﾍﾙﾌﾟを表示
                Help.ShowHelp(new Control(), ScanToMobileMain.helpPath, HelpNavigator.TopicId, BasicConfigForm.helpId);
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Only the designer's components container is disposed here; the controls themselves
            // are released by base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Texts, sizes and positions come from the form's resources through ApplyResources. The
        /// password boxes are masked, txtPort is read-only, Enter triggers btnOK, and Escape
        /// triggers btnCancel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BasicConfigForm));
            this.chkStart = new System.Windows.Forms.CheckBox();
            this.chkConnect = new System.Windows.Forms.CheckBox();
            this.grpBasic = new System.Windows.Forms.GroupBox();
            this.chkRequest = new System.Windows.Forms.CheckBox();
            this.txtPasswordConf = new System.Windows.Forms.TextBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblPasswordConf = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.lblPwdCom = new System.Windows.Forms.Label();
            this.grpDetail = new System.Windows.Forms.GroupBox();
            this.btnChange = new System.Windows.Forms.Button();
            this.txtPort = new System.Windows.Forms.TextBox();
            this.lblPort = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.grpBasic.SuspendLayout();
            this.grpDetail.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkStart
            // 
            this.chkStart.AccessibleDescription = null;
            this.chkStart.AccessibleName = null;
            resources.ApplyResources(this.chkStart, "chkStart");
            this.chkStart.BackgroundImage = null;
            this.chkStart.Font = null;
            this.chkStart.Name = "chkStart";
            this.chkStart.UseVisualStyleBackColor = true;
            // 
            // chkConnect
            // 
            this.chkConnect.AccessibleDescription = null;
            this.chkConnect.AccessibleName = null;
            resources.ApplyResources(this.chkConnect, "chkConnect");
            this.chkConnect.BackgroundImage = null;
            this.chkConnect.Font = null;
            this.chkConnect.Name = "chkConnect";
            this.chkConnect.UseVisualStyleBackColor = true;
            // 
            // grpBasic
            // 
            this.grpBasic.AccessibleDescription = null;
            this.grpBasic.AccessibleName = null;
            resources.ApplyResources(this.grpBasic, "grpBasic");
            this.grpBasic.BackgroundImage = null;
            this.grpBasic.Controls.Add(this.chkRequest);
            this.grpBasic.Controls.Add(this.txtPasswordConf);
            this.grpBasic.Controls.Add(this.txtPassword);
            this.grpBasic.Controls.Add(this.lblPasswordConf);
            this.grpBasic.Controls.Add(this.lblPassword);
            this.grpBasic.Controls.Add(this.lblPwdCom);
            this.grpBasic.Font = null;
            this.grpBasic.Name = "grpBasic";
            this.grpBasic.TabStop = false;
            // 
            // chkRequest
            // 
            this.chkRequest.AccessibleDescription = null;
            this.chkRequest.AccessibleName = null;
            resources.ApplyResources(this.chkRequest, "chkRequest");
            this.chkRequest.BackgroundImage = null;
            this.chkRequest.Font = null;
            this.chkRequest.Name = "chkRequest";
            this.chkRequest.TabStop = false;
            this.chkRequest.UseVisualStyleBackColor = true;
            // 
            // txtPasswordConf
            // 
            this.txtPasswordConf.AccessibleDescription = null;
            this.txtPasswordConf.AccessibleName = null;
            resources.ApplyResources(this.txtPasswordConf, "txtPasswordConf");
            this.txtPasswordConf.BackgroundImage = null;
            this.txtPasswordConf.Font = null;
            this.txtPasswordConf.Name = "txtPasswordConf";
            this.txtPasswordConf.ShortcutsEnabled = false;
            this.txtPasswordConf.UseSystemPasswordChar = true;
            this.txtPasswordConf.TextChanged += new System.EventHandler(this.txtPasswordConf_TextChanged);
            this.txtPasswordConf.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPasswordConf_KeyPress);
            // 
            // txtPassword
            // 
            this.txtPassword.AccessibleDescription = null;
            this.txtPassword.AccessibleName = null;
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.BackgroundImage = null;
            this.txtPassword.Font = null;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.ShortcutsEnabled = false;
            this.txtPassword.UseSystemPasswordChar = true;
            this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
            this.txtPassword.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPassword_KeyPress);
            // 
            // lblPasswordConf
            // 
            this.lblPasswordConf.AccessibleDescription = null;
            this.lblPasswordConf.AccessibleName = null;
            resources.ApplyResources(this.lblPasswordConf, "lblPasswordConf");
            this.lblPasswordConf.Font = null;
            this.lblPasswordConf.Name = "lblPasswordConf";
            // 
            // lblPassword
            // 
            this.lblPassword.AccessibleDescription = null;
            this.lblPassword.AccessibleName = null;
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Font = null;
            this.lblPassword.Name = "lblPassword";
            // 
            // lblPwdCom
            // 
            this.lblPwdCom.AccessibleDescription = null;
            this.lblPwdCom.AccessibleName = null;
            resources.ApplyResources(this.lblPwdCom, "lblPwdCom");
            this.lblPwdCom.Font = null;
            this.lblPwdCom.Name = "lblPwdCom";
            // 
            // grpDetail
            // 
            this.grpDetail.AccessibleDescription = null;
            this.grpDetail.AccessibleName = null;
            resources.ApplyResources(this.grpDetail, "grpDetail");
            this.grpDetail.BackgroundImage = null;
            this.grpDetail.Controls.Add(this.btnChange);
            this.grpDetail.Controls.Add(this.txtPort);
            this.grpDetail.Controls.Add(this.lblPort);
            this.grpDetail.Font = null;
            this.grpDetail.Name = "grpDetail";
            this.grpDetail.TabStop = false;
            // 
            // btnChange
            // 
            this.btnChange.AccessibleDescription = null;
            this.btnChange.AccessibleName = null;
            resources.ApplyResources(this.btnChange, "btnChange");
            this.btnChange.BackgroundImage = null;
            this.btnChange.Font = null;
            this.btnChange.Name = "btnChange";
            this.btnChange.UseVisualStyleBackColor = true;
            this.btnChange.Click += new System.EventHandler(this.btnChange_Click);
            // 
            // txtPort
            // 
            this.txtPort.AccessibleDescription = null;
            this.txtPort.AccessibleName = null;
            resources.ApplyResources(this.txtPort, "txtPort");
            this.txtPort.BackgroundImage = null;
            this.txtPort.Font = null;
            this.txtPort.Name = "txtPort";
            this.txtPort.ReadOnly = true;
            this.txtPort.ShortcutsEnabled = false;
            this.txtPort.TabStop = false;
            // 
            // lblPort
            // 
            this.lblPort.AccessibleDescription = null;
            this.lblPort.AccessibleName = null;
            resources.ApplyResources(this.lblPort, "lblPort");
            this.lblPort.Font = null;
            this.lblPort.Name = "lblPort";
            // 
            // btnOK
            // 
            this.btnOK.AccessibleDescription = null;
            this.btnOK.AccessibleName = null;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.BackgroundImage = null;
            this.btnOK.Font = null;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleDescription = null;
            this.btnCancel.AccessibleName = null;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackgroundImage = null;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = null;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnHelp
            // 
            this.btnHelp.AccessibleDescription = null;
            this.btnHelp.AccessibleName = null;
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.BackgroundImage = null;
            this.btnHelp.Font = null;
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // panel1
            // 
            this.panel1.AccessibleDescription = null;
            this.panel1.AccessibleName = null;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackgroundImage = null;
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Controls.Add(this.btnHelp);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Font = null;
            this.panel1.Name = "panel1";
            // 
            // BasicConfigForm
            // 
            this.AcceptButton = this.btnOK;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImage = null;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.grpDetail);
            this.Controls.Add(this.grpBasic);
            this.Controls.Add(this.chkConnect);
            this.Controls.Add(this.chkStart);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BasicConfigForm";
            this.Load += new System.EventHandler(this.BasicConfigForm_Load);
            this.grpBasic.ResumeLayout(false);
            this.grpBasic.PerformLayout();
            this.grpDetail.ResumeLayout(false);
            this.grpDetail.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
