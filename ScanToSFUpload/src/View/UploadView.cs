/*
 * Uploads a list of local files one at a time with CreateProvider, building each as a FeedPost or
 * an Attachment sObject according to the entry's Method, and shows estimated progress in a dialog.
 * Init must run before the form loads: it stores the list, the per-file sizes and the start index.
 * UploadView_Load then sends the first file, and each OnCreateCompleted advances the index and
 * sends the next, so only one request is ever pending. The upload reports no progress of its own,
 * so a timer moves both bars toward a size-and-count estimate and holds the per-file bar at 90%
 * until the request completes. Success, cancel and errors are recorded in resultCode, errorFile
 * and errorMsg, which the caller reads through GetResult once the form has closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using ScanToSFUpload.Data;
using ScanToSFUpload.DataAccess;
using ScanToSFUpload.Properties;
using ScanToSFUpload.sforce;
using ScanToSFUpload.Utilities;
using STOCSCmn.Utilities;

namespace ScanToSFUpload.View
{
    /// <summary>
    /// 画面-ファイル送信画面.
    /// </summary>
    internal class UploadView : Form
    {
        /// <summary>
        /// ウィンドウクローズ用マスク値.
        /// </summary>
        private const int SC_CLOSE = 0xF060;
        /// <summary>
        /// システムメニュ有効用パラメータ.
        /// </summary>
        private const uint MF_ENABLED = 0;
        /// <summary>
        /// システムメニュ無効用パラメータ.
        /// </summary>
        private const uint MF_GRAYED = 1;
        /// <summary>
        /// ContentType:ContentPost.
        /// </summary>
        private const string CONTENT_TYPE = "ContentPost";
        /// <summary>
        /// ProgressBarStepValue.
        /// </summary>
        private const int PROGRESS_STEP = 10;
        /// <summary>
        /// TimerInterval.
        /// </summary>
        private const int TIMER_INTERVAL = 100;
        /// <summary>
        /// アップロード時のクラウド反映時間算出方法の係数.
        /// </summary>
        private const double UPLOAD_FACTOR_K = 0.004;
        /// <summary>
        /// アップロード時のクラウド反映時間算出方法の係数.
        /// </summary>
        private const double UPLOAD_FACTOR_B = 1000.0;
        /// <summary>
        /// プログレスバー停止点.
        /// </summary>
        private const double STOP_PERCENT = 0.9;
        /// <summary>
        /// 取消ボタン表示待ち時間.
        /// </summary>
        private const int WAIT_TIME = 200;
        /// <summary>
        /// メッセージ - WM_HELP.
        /// </summary>
        private const int WM_HELP = 0x0053;
        /// <summary>
        /// SuffixSeparator.
        /// </summary>
        private const char SUFFIX_SEPARATOR = '.';

        /// <summary>
        /// Owns the timer created in InitializeComponent, so Dispose releases it through this
        /// container.
        /// </summary>
        private IContainer components;
        private Label lblTitle;
        private Label lblSavingFile;
        private Label lblProgress;
        private TextBox txtSavingFile;
        private ProgressBar progressAll;
        private ProgressBar progressSingle;
        private Label lblFooterLine;
        private Label label1;
        private CheckBox chkAutoClose;
        private Button btnCancelClose;
        private Label lblFileSize;
        /// <summary>
        /// Ticks while a request is pending and drives the estimated progress in tmrProgress_Tick;
        /// OnCreateCompleted stops it before handling each result.
        /// </summary>
        private System.Windows.Forms.Timer tmrProgress;
        private Label lblFileSizeTitle;
        private Label lblSavingFileCount;

        /// <summary>
        /// 投稿先情報リスト.
        /// </summary>
        private List<ChatterInfo> chatterInfoList;
        /// <summary>
        /// 現在の投稿先インデックス.
        /// </summary>
        private int currentChatterIdx = -1;
        /// <summary>
        /// 取消フラグ.
        /// </summary>
        private bool isCancelClicked = false;
        /// <summary>
        /// 合計容量.
        /// </summary>
        private long totalSize = 0;
        /// <summary>
        /// 送信容量.
        /// </summary>
        private long currentSize = 0;
        /// <summary>
        /// ファイルサイズリスト.
        /// </summary>
        private List<long> fileSizeList;
        /// <summary>
        /// エラー値.
        /// </summary>
        private int resultCode;
        /// <summary>
        /// エラー詳細.
        /// </summary>
        private string errorMsg = string.Empty;
        /// <summary>
        /// エラーファイル.
        /// </summary>
        private string errorFile = string.Empty;
        /// <summary>
        /// 処理完了フラグ.
        /// </summary>
        private bool isUploadingDone = false;

        /// <summary>
        /// GetSystemMenu.
        /// </summary>
        /// <param name="hWnd">hWnd.</param>
        /// <param name="bRevert">bRevert.</param>
        /// <returns>IntPtr.</returns>
        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, IntPtr bRevert);

        /// <summary>
        /// EnableMenuItem.
        /// </summary>
        /// <param name="hMenu">hMenu.</param>
        /// <param name="uIDEnableItem">uIDEnableItem.</param>
        /// <param name="uEnable">uEnable.</param>
        /// <returns>int.</returns>
        [DllImport("user32.dll")]
        private static extern int EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);

        /// <summary>
        /// 画面-ファイル送信画面.
        /// </summary>
        public UploadView()
        {
            this.InitializeComponent();
            // Both bars advance PROGRESS_STEP per tick; the Maximum values set later are scaled by
            // this same step.
            this.progressSingle.Step = PROGRESS_STEP;
            this.progressSingle.Value = 0;
            this.progressAll.Step = PROGRESS_STEP;
            // The Maximum formulas divide by TIMER_INTERVAL, so the interval set here must stay
            // equal to that constant or the bars fill at the wrong speed.
            this.tmrProgress.Interval = TIMER_INTERVAL;
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        /// <param name="disposing">disposing.</param>
        protected override void Dispose(bool disposing)
        {
            // The container holds tmrProgress, so disposing it also disposes the timer.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// InitializeComponent.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UploadView));
            this.lblTitle = new Label();
            this.lblSavingFile = new Label();
            this.lblProgress = new Label();
            this.txtSavingFile = new TextBox();
            this.progressAll = new ProgressBar();
            this.progressSingle = new ProgressBar();
            this.lblFooterLine = new Label();
            this.label1 = new Label();
            this.chkAutoClose = new CheckBox();
            this.btnCancelClose = new Button();
            this.lblFileSize = new Label();
            this.tmrProgress = new System.Windows.Forms.Timer(this.components);
            this.lblFileSizeTitle = new Label();
            this.lblSavingFileCount = new Label();
            this.SuspendLayout();

            // lblTitle
            this.lblTitle.AccessibleDescription = null;
            this.lblTitle.AccessibleName = null;
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.Font = null;
            this.lblTitle.Name = "lblTitle";

            // lblSavingFile
            this.lblSavingFile.AccessibleDescription = null;
            this.lblSavingFile.AccessibleName = null;
            resources.ApplyResources(this.lblSavingFile, "lblSavingFile");
            this.lblSavingFile.Font = null;
            this.lblSavingFile.Name = "lblSavingFile";

            // lblProgress
            this.lblProgress.AccessibleDescription = null;
            this.lblProgress.AccessibleName = null;
            resources.ApplyResources(this.lblProgress, "lblProgress");
            this.lblProgress.Font = null;
            this.lblProgress.Name = "lblProgress";

            // txtSavingFile
            this.txtSavingFile.AccessibleDescription = null;
            this.txtSavingFile.AccessibleName = null;
            resources.ApplyResources(this.txtSavingFile, "txtSavingFile");
            this.txtSavingFile.BackColor = SystemColors.Control;
            this.txtSavingFile.BackgroundImage = null;
            this.txtSavingFile.Font = null;
            this.txtSavingFile.Name = "txtSavingFile";
            this.txtSavingFile.ReadOnly = true;
            this.txtSavingFile.TabStop = false;

            // progressAll
            this.progressAll.AccessibleDescription = null;
            this.progressAll.AccessibleName = null;
            resources.ApplyResources(this.progressAll, "progressAll");
            this.progressAll.BackgroundImage = null;
            this.progressAll.Font = null;
            this.progressAll.Name = "progressAll";

            // progressSingle
            this.progressSingle.AccessibleDescription = null;
            this.progressSingle.AccessibleName = null;
            resources.ApplyResources(this.progressSingle, "progressSingle");
            this.progressSingle.BackgroundImage = null;
            this.progressSingle.Font = null;
            this.progressSingle.Name = "progressSingle";

            // lblFooterLine
            this.lblFooterLine.AccessibleDescription = null;
            this.lblFooterLine.AccessibleName = null;
            resources.ApplyResources(this.lblFooterLine, "lblFooterLine");
            this.lblFooterLine.BorderStyle = BorderStyle.Fixed3D;
            this.lblFooterLine.Font = null;
            this.lblFooterLine.Name = "lblFooterLine";

            // label1
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.BorderStyle = BorderStyle.Fixed3D;
            this.label1.Font = null;
            this.label1.Name = "label1";

            // chkAutoClose
            this.chkAutoClose.AccessibleDescription = null;
            this.chkAutoClose.AccessibleName = null;
            resources.ApplyResources(this.chkAutoClose, "chkAutoClose");
            this.chkAutoClose.BackgroundImage = null;
            this.chkAutoClose.Font = null;
            this.chkAutoClose.Name = "chkAutoClose";
            this.chkAutoClose.UseVisualStyleBackColor = true;

            // btnCancelClose
            this.btnCancelClose.AccessibleDescription = null;
            this.btnCancelClose.AccessibleName = null;
            resources.ApplyResources(this.btnCancelClose, "btnCancelClose");
            this.btnCancelClose.BackgroundImage = null;
            this.btnCancelClose.DialogResult = DialogResult.Cancel;
            this.btnCancelClose.Font = null;
            this.btnCancelClose.Name = "btnCancelClose";
            this.btnCancelClose.UseVisualStyleBackColor = true;
            this.btnCancelClose.Click += new EventHandler(this.OnCancel);

            // lblFileSize
            this.lblFileSize.AccessibleDescription = null;
            this.lblFileSize.AccessibleName = null;
            resources.ApplyResources(this.lblFileSize, "lblFileSize");
            this.lblFileSize.Font = null;
            this.lblFileSize.Name = "lblFileSize";

            // tmrProgress
            this.tmrProgress.Tick += new EventHandler(this.tmrProgress_Tick);

            // lblFileSizeTitle
            this.lblFileSizeTitle.AccessibleDescription = null;
            this.lblFileSizeTitle.AccessibleName = null;
            resources.ApplyResources(this.lblFileSizeTitle, "lblFileSizeTitle");
            this.lblFileSizeTitle.Font = null;
            this.lblFileSizeTitle.Name = "lblFileSizeTitle";

            // lblSavingFileCount
            this.lblSavingFileCount.AccessibleDescription = null;
            this.lblSavingFileCount.AccessibleName = null;
            resources.ApplyResources(this.lblSavingFileCount, "lblSavingFileCount");
            this.lblSavingFileCount.Font = null;
            this.lblSavingFileCount.Name = "lblSavingFileCount";

            // UploadView
            this.AcceptButton = this.btnCancelClose;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.CancelButton = this.btnCancelClose;
            this.Controls.Add(this.lblFileSizeTitle);
            this.Controls.Add(this.lblFileSize);
            this.Controls.Add(this.lblSavingFileCount);
            this.Controls.Add(this.btnCancelClose);
            this.Controls.Add(this.chkAutoClose);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblFooterLine);
            this.Controls.Add(this.progressSingle);
            this.Controls.Add(this.progressAll);
            this.Controls.Add(this.txtSavingFile);
            this.Controls.Add(this.lblProgress);
            this.Controls.Add(this.lblSavingFile);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UploadView";
            this.Load += new EventHandler(this.UploadView_Load);
            this.FormClosing += new FormClosingEventHandler(this.UploadView_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        /// <param name="infoList">投稿先情報リスト.</param>
        /// <param name="startIdx">開始インデックス.</param>
        public void Init(List<ChatterInfo> infoList, int startIdx)
        {
            // Must be called before the form loads, because UploadView_Load reads chatterInfoList,
            // fileSizeList and currentChatterIdx without checks.
            this.chatterInfoList = infoList;
            this.fileSizeList = new List<long>();
            for (int i = 0; i < infoList.Count; i++)
            {
                // FileInfo.Length throws FileNotFoundException for a missing file, so a file
                // absent at this point makes Init itself throw instead of being reported through
                // GetResult.
                FileInfo fi = new FileInfo(infoList[i].FilePath);
                this.fileSizeList.Add(fi.Length);
                this.totalSize += fi.Length;
                // Files before startIdx count as already sent: with sizes 1, 2 and 3 MB and
                // startIdx 2, totalSize is 6 MB and currentSize 3 MB.
                if (i < startIdx)
                {
                    this.currentSize += fi.Length;
                }
            }

            // startIdx is used directly as an index into both lists, so it must lie within 0 to
            // Count - 1.
            this.currentChatterIdx = startIdx;
        }

        /// <summary>
        /// エラー値を取得する.
        /// </summary>
        /// <param name="resultCode">エラー値.</param>
        /// <param name="errorFile">エラーファイル.</param>
        /// <param name="errorMsg">エラー詳細.</param>
        public void GetResult(out int resultCode, out string errorFile, out string errorMsg)
        {
            // On success errorFile and errorMsg stay empty; on cancel errorFile names the first
            // file not sent and errorMsg stays empty.
            resultCode = this.resultCode;
            errorFile = this.errorFile;
            errorMsg = this.errorMsg;
        }

        /// <summary>
        /// OnLoad.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">e.</param>
        private void UploadView_Load(object sender, EventArgs e)
        {
            try
            {
                this.lblTitle.Text = Resource.MSG00005;
                // The file counter is hidden when there is only one file.
                if (this.chatterInfoList.Count <= 1)
                {
                    this.lblSavingFileCount.Visible = false;
                }

                // The checkbox starts from the saved preference.
                this.chkAutoClose.Checked = GlobalInfo.AutoCloseAfterUpload;

                // Maximum is the CalculateTime estimate divided by TIMER_INTERVAL and multiplied
                // by PROGRESS_STEP: three 1 MB files give 15582, so Maximum is 155820 / 100 =
                // 1558, which the bar would reach in about 156 ticks.
                this.progressAll.Maximum =
                    this.CalculateTime(this.totalSize, this.chatterInfoList.Count) * PROGRESS_STEP / TIMER_INTERVAL;
                // The resumed value stays within Maximum because its byte count and file count
                // never exceed the totals.
                if (this.currentChatterIdx > 0)
                {
                    // When resuming at startIdx, the overall bar starts from the bytes and the
                    // number of files already sent, as it is set after each completed file.
                    this.progressAll.Value = this.CalculateTime(this.currentSize, this.currentChatterIdx) * PROGRESS_STEP / TIMER_INTERVAL;
                }

                // ShowNext sets the single-file bar's Maximum before the timer starts; if startIdx
                // is already the last index, it also disables Cancel at once.
                this.ShowNext();

                // Call CreatedProvider
                sObject chatterObj = this.ChatterToSObject(this.chatterInfoList[this.currentChatterIdx], out this.resultCode);
                // Reading a file fails inside the converters, which already set errorFile and
                // errorMsg, so this branch only needs to end the run and close.
                if (this.resultCode != CommonConst.RC_NORMAL)
                {
                    // isUploadingDone must be set before Close, or UploadView_FormClosing would
                    // refuse the close and treat it as a cancel request.
                    this.isUploadingDone = true;
                    this.Close();
                    return;
                }

                // Each request carries one sObject, and the completion handler starts the next
                // request, so uploads run strictly one after another.
                CreateProvider createProvider = new CreateProvider(new sObject[] { chatterObj });
                createProvider.createCompletedEvent += this.OnCreateCompleted;
                createProvider.ExecuteAsync();
                // The timer runs only while a request is pending; OnCreateCompleted turns it off
                // first.
                this.tmrProgress.Enabled = true;
            }
            catch (Exception ex)
            {
                // Any unexpected failure is mapped by ErrorHandler and charged to the current
                // file, and the run ends so the close goes through.
                this.resultCode = ErrorHandler.HandleException(ex);
                this.errorMsg = ex.Message;
                this.errorFile = this.chatterInfoList[this.currentChatterIdx].FilePath;
                this.isUploadingDone = true;
                LogManager.GetInstance().Write(LogLevel.ERROR, "Error:UploadView::UploadView_Load: " + this.errorMsg, this.resultCode);
                this.Close();
            }
        }

        /// <summary>
        /// Show Next.
        /// </summary>
        private void ShowNext()
        {
            // Runs once per file before its request, from Load and from OnCreateCompleted after
            // currentChatterIdx has been advanced.
            this.SuspendLayout();

            // Display Status
            this.progressSingle.Maximum = this.CalculateTime(this.fileSizeList[this.currentChatterIdx], 1) * PROGRESS_STEP / TIMER_INTERVAL;
            // The Maximum above uses a file count of 1, so even an empty file gets 1000 * 10 / 100
            // = 100 and the ratio in tmrProgress_Tick never divides by zero.
            this.progressSingle.Value = 0;
            this.txtSavingFile.Text = Path.GetFileName(this.chatterInfoList[this.currentChatterIdx].FilePath);
            // Shown 1-based: index 0 of 3 files passes 1 and 3 to the MSG00001 format.
            this.lblSavingFileCount.Text = string.Format(Resource.MSG00001, this.currentChatterIdx + 1, this.chatterInfoList.Count);
            // Cancel is disabled for the last file because OnCreateCompleted honors a cancel only
            // while files remain after the one just sent, so a click here would have no effect.
            if (this.currentChatterIdx == this.chatterInfoList.Count - 1)
            {
                // if last file then disable [Cancel] button
                this.Cursor = Cursors.WaitCursor;
                this.btnCancelClose.Enabled = false;

                // invalidate close button
                this.SetCloseButtonStatus(false);
            }

            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Show Finish.
        /// </summary>
        private void ShowFinish()
        {
            // Set Title
            this.lblTitle.Text = Resource.MSG00006;

            // Set before any Close, so UploadView_FormClosing lets the form close and saves the
            // checkbox state.
            this.isUploadingDone = true;

            // Confirm close
            if (this.chkAutoClose.Checked)
            {
                // With auto-close checked the form closes at once; resultCode is already
                // RC_NORMAL, so the preference is saved.
                this.Close();
            }
            else
            {
                // Otherwise the same button becomes the close button: OnCancel now does nothing
                // because isUploadingDone is true, so the button's Cancel DialogResult ends a form
                // shown with ShowDialog.
                this.btnCancelClose.Text = Resource.MSG00004;
                this.btnCancelClose.Enabled = true;
                this.btnCancelClose.Focus();

                // validate close button
                this.SetCloseButtonStatus(true);
                // Restores the cursor that ShowNext or OnCancel set to WaitCursor.
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// ChatterToSObject.
        /// </summary>
        /// <param name="info">ChatterInfo.</param>
        /// <param name="changeCode">changeCode.</param>
        /// <returns>sObject.</returns>
        private sObject ChatterToSObject(ChatterInfo info, out int changeCode)
        {
            // changeCode stays RC_NORMAL unless a converter reports a failure; a null info, or a
            // Method that matches neither constant, returns null with RC_NORMAL.
            changeCode = CommonConst.RC_NORMAL;
            if (info == null)
            {
                return null;
            }

            // Method picks the object type: METHOD_CHATTER builds a FeedPost and METHOD_ATTACHMENT
            // builds an Attachment.
            if (info.Method == CommonConst.METHOD_CHATTER)
            {
                FeedPost feedPost = this.ChatterToFeedPost(info, out changeCode);
                return feedPost;
            }
            else if (info.Method == CommonConst.METHOD_ATTACHMENT)
            {
                Attachment attachment = this.ChatterToAttachment(info, out changeCode);
                return attachment;
            }

            return null;
        }

        /// <summary>
        /// ChatterToFeedPost.
        /// </summary>
        /// <param name="info">ChatterInfo.</param>
        /// <param name="changeCode">changeCode.</param>
        /// <returns>FeedPost.</returns>
        private FeedPost ChatterToFeedPost(ChatterInfo info, out int changeCode)
        {
            try
            {
                // Set first so the out parameter has a value before any statement that can throw;
                // each catch below overwrites it.
                changeCode = CommonConst.RC_NORMAL;
                FeedPost feedPost = new FeedPost();
                feedPost.Body = info.Message;
                // Without an AddressID, the post goes to GlobalInfo.UserId.
                if (string.IsNullOrEmpty(info.AddressID))
                {
                    feedPost.ParentId = GlobalInfo.UserId;
                }
                else
                {
                    feedPost.ParentId = info.AddressID;
                }

                // The whole file is loaded into ContentData with one ReadBytes call sized from
                // FileInfo.Length.
                FileInfo fileInfo = new FileInfo(info.FilePath);
                using (FileStream fs = new FileStream(info.FilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    using (BinaryReader br = new BinaryReader(fs))
                    {
                        byte[] fileByte = br.ReadBytes((int)fileInfo.Length);
                        feedPost.ContentData = fileByte;
                    }
                }

                // The uploaded name is SaveName, not the name of the file on disk.
                feedPost.ContentFileName = info.SaveName;

                // ファイル名から拡張子を取り除いた部分をタイトルに設定する。
                int indexOfSeparator = info.SaveName.LastIndexOf(SUFFIX_SEPARATOR);
                // Only the last separator is cut: report.v2.pdf gives report.v2, README stays
                // README, and .pdf gives an empty title.
                if (indexOfSeparator != -1)
                {
                    feedPost.Title = info.SaveName.Substring(0, indexOfSeparator);
                }
                else
                {
                    feedPost.Title = info.SaveName;
                }

                feedPost.ContentDescription = info.Description;

                // FeedPostを添付ファイルのアップロードに使用する場合、このフィールドの値はContentPostにする。
                feedPost.Type = CONTENT_TYPE;

                return feedPost;
            }
            catch (FileNotFoundException fnfe)
            {
                // Each catch records the message and path for GetResult, logs them, and maps the
                // exception to a code: a missing file or folder gives RC_UPLOAD_NOFILE, access or
                // security errors give RC_UPLOAD_NOAUTH, memory exhaustion gives RC_ERROR_MEMORY,
                // and anything else gives RC_UPLOAD_OTHER_ERROR.
                this.errorMsg = fnfe.Message;
                this.errorFile = info.FilePath;
                LogManager.GetInstance().Write(LogLevel.ERROR, "Error:UploadView::ChatterToFeedPost: " + fnfe.Message, CommonConst.RC_UPLOAD_NOFILE);
                changeCode = CommonConst.RC_UPLOAD_NOFILE;
                return null;
            }
            catch (DirectoryNotFoundException dnfe)
            {
                this.errorMsg = dnfe.Message;
                this.errorFile = info.FilePath;
                LogManager.GetInstance().Write(LogLevel.ERROR, "Error:UploadView::ChatterToFeedPost: " + dnfe.Message, CommonConst.RC_UPLOAD_NOFILE);
                changeCode = CommonConst.RC_UPLOAD_NOFILE;
                return null;
            }
            catch (UnauthorizedAccessException uae)
            {
                this.errorMsg = uae.Message;
                this.errorFile = info.FilePath;
                LogManager.GetInstance().Write(LogLevel.ERROR, "Error:UploadView::ChatterToFeedPost: " + uae.Message, CommonConst.RC_UPLOAD_NOAUTH);
                changeCode = CommonConst.RC_UPLOAD_NOAUTH;
                return null;
            }
            catch (SecurityException se)
            {
                this.errorMsg = se.Message;
                this.errorFile = info.FilePath;
                LogManager.GetInstance().Write(LogLevel.ERROR, "Error:UploadView::ChatterToFeedPost: " + se.Message, CommonConst.RC_UPLOAD_NOAUTH);
                changeCode = CommonConst.RC_UPLOAD_NOAUTH;
                return null;
            }
            catch (OutOfMemoryException ome)
            {
                this.errorMsg = ome.Message;
                this.errorFile = info.FilePath;
                LogManager.GetInstance().Write(LogLevel.ERROR, "Error:UploadView::ChatterToFeedPost: " + ome.Message, CommonConst.RC_ERROR_MEMORY);
                changeCode = CommonConst.RC_ERROR_MEMORY;
                return null;
            }
            catch (Exception ex)
            {
                // Catches everything not matched above, so every path leaves this method with
                // changeCode set.
                this.errorMsg = ex.Message;
                this.errorFile = info.FilePath;
                LogManager.GetInstance().Write(LogLevel.ERROR, "Error:UploadView::ChatterToFeedPost: " + ex.Message, CommonConst.RC_UPLOAD_OTHER_ERROR);
                changeCode = CommonConst.RC_UPLOAD_OTHER_ERROR;
                return null;
            }
        }

        /// <summary>
        /// ChatterToAttachment.
        /// </summary>
        /// <param name="info">ChatterInfo.</param>
        /// <param name="changeCode">changeCode.</param>
        /// <returns>Attachment.</returns>
        private Attachment ChatterToAttachment(ChatterInfo info, out int changeCode)
        {
            try
            {
                // Unlike ChatterToFeedPost, ParentId comes from AddressID with no fallback to the
                // user, and only the bytes and SaveName are set.
                changeCode = CommonConst.RC_NORMAL;
                Attachment attachment = new Attachment();
                attachment.ParentId = info.AddressID;
                FileInfo fileInfo = new FileInfo(info.FilePath);
                byte[] fileByte = null;
                using (FileStream fs = new FileStream(info.FilePath, FileMode.Open, FileAccess.Read))
                {
                    using (BinaryReader br = new BinaryReader(fs))
                    {
                        fileByte = br.ReadBytes((int)fileInfo.Length);
                    }
                }

                attachment.Body = fileByte;
                attachment.Name = info.SaveName;

                return attachment;
            }
            catch (FileNotFoundException fnfe)
            {
                // These catches use the same exception-to-code mapping as ChatterToFeedPost; only
                // the log prefix differs.
                this.errorMsg = fnfe.Message;
                this.errorFile = info.FilePath;
                LogManager.GetInstance().Write(LogLevel.ERROR, "Error:UploadView::ChatterToAttachment: " + fnfe.Message, CommonConst.RC_UPLOAD_NOFILE);
                changeCode = CommonConst.RC_UPLOAD_NOFILE;
                return null;
            }
            catch (DirectoryNotFoundException dnfe)
            {
                this.errorMsg = dnfe.Message;
                this.errorFile = info.FilePath;
                LogManager.GetInstance().Write(LogLevel.ERROR, "Error:UploadView::ChatterToAttachment: " + dnfe.Message, CommonConst.RC_UPLOAD_NOFILE);
                changeCode = CommonConst.RC_UPLOAD_NOFILE;
                return null;
            }
            catch (UnauthorizedAccessException uae)
            {
                this.errorMsg = uae.Message;
                this.errorFile = info.FilePath;
                LogManager.GetInstance().Write(LogLevel.ERROR, "Error:UploadView::ChatterToAttachment: " + uae.Message, CommonConst.RC_UPLOAD_NOAUTH);
                changeCode = CommonConst.RC_UPLOAD_NOAUTH;
                return null;
            }
            catch (SecurityException se)
            {
                this.errorMsg = se.Message;
                this.errorFile = info.FilePath;
                LogManager.GetInstance().Write(LogLevel.ERROR, "Error:UploadView::ChatterToAttachment: " + se.Message, CommonConst.RC_UPLOAD_NOAUTH);
                changeCode = CommonConst.RC_UPLOAD_NOAUTH;
                return null;
            }
            catch (OutOfMemoryException ome)
            {
                this.errorMsg = ome.Message;
                this.errorFile = info.FilePath;
                LogManager.GetInstance().Write(LogLevel.ERROR, "Error:UploadView::ChatterToAttachment: " + ome.Message, CommonConst.RC_ERROR_MEMORY);
                changeCode = CommonConst.RC_ERROR_MEMORY;
                return null;
            }
            catch (Exception ex)
            {
                this.errorMsg = ex.Message;
                this.errorFile = info.FilePath;
                LogManager.GetInstance().Write(LogLevel.ERROR, "Error:UploadView::ChatterToAttachment: " + ex.Message, CommonConst.RC_UPLOAD_OTHER_ERROR);
                changeCode = CommonConst.RC_UPLOAD_OTHER_ERROR;
                return null;
            }
        }

        /// <summary>
        /// OnCreateCompleted.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">CreateCompletedEventArgs.</param>
        private void OnCreateCompleted(object sender, createCompletedEventArgs e)
        {
            try
            {
                // Stopped first so the estimated bars freeze while the result is handled, until
                // the next request starts the timer again.
                this.tmrProgress.Enabled = false;

                // エラーチェック
                if (e.Error != null)
                {
                    // A failure of the call itself arrives in e.Error and is mapped by
                    // ErrorHandler.HandleException.
                    this.resultCode = ErrorHandler.HandleException(e.Error);
                    this.errorMsg = e.Error.Message;
                    this.errorFile = this.chatterInfoList[this.currentChatterIdx].FilePath;
                    LogManager.GetInstance().Write(LogLevel.ERROR, "Error:UploadView::OnCreateCompleted: " + this.errorMsg, this.resultCode);
                }
                else if (!(e.Result[0].success))
                {
                    // The call ran but the record was rejected; only the first result and its
                    // first error are read, since each request carries one sObject.
                    this.resultCode = ErrorHandler.HandleStatusErrorCode(e.Result[0].errors[0].statusCode);
                    this.errorMsg = e.Result[0].errors[0].message;
                    this.errorFile = this.chatterInfoList[this.currentChatterIdx].FilePath;
                    LogManager.GetInstance().Write(LogLevel.ERROR, "Error:UploadView::OnCreateCompleted: " + this.errorMsg, this.resultCode);
                }

                // If neither branch above ran, resultCode still holds RC_NORMAL from the
                // ChatterToSObject call that built this request, because any other value closed
                // the form before sending.
                if (this.resultCode != CommonConst.RC_NORMAL)
                {
                    this.isUploadingDone = true;
                    this.Close();
                    return;
                }

                // currentSize counts only completed files; the index now points at the next file
                // to send, or equals Count when all are done.
                this.currentSize += this.fileSizeList[this.currentChatterIdx];
                this.currentChatterIdx++;

                // 取消ボタンかつ、投稿先数分投稿終了していないとき
                if (this.isCancelClicked && this.currentChatterIdx < this.chatterInfoList.Count)
                {
                    // A cancel takes effect only here, after the pending file has finished:
                    // cancelling during file 2 of 4 still completes file 2 and reports file 3 as
                    // errorFile.
                    this.isUploadingDone = true;
                    this.resultCode = CommonConst.RC_CANCEL;
                    this.errorFile = this.chatterInfoList[this.currentChatterIdx].FilePath;
                    this.Close();
                    return;
                }

                // プログレスバーの更新
                this.SuspendLayout();

                // The single bar jumps to full. The overall bar below is set to the estimate for
                // all completed files, the bound tmrProgress_Tick capped it at during this file,
                // so it snaps to that point.
                this.progressSingle.Value = this.progressSingle.Maximum;

                // 全体進捗率の更新
                this.progressAll.Value = this.CalculateTime(this.currentSize, this.currentChatterIdx) * PROGRESS_STEP / TIMER_INTERVAL;
                // The label now shows the exact completed bytes, not the timer's estimate.
                this.lblFileSize.Text = string.Format(Resource.MSG00002, this.GetMBFileSize(this.currentSize), this.GetMBFileSize(this.totalSize));

                this.ResumeLayout(false);
                this.PerformLayout();

                // 取消ボタン表示を待つ
                Thread.Sleep(WAIT_TIME);

                // An index equal to Count means the last file has just completed; the Sleep above
                // first pauses this handler for WAIT_TIME ms.
                if (this.currentChatterIdx >= this.chatterInfoList.Count)
                {
                    // All file Upload Done
                    this.resultCode = CommonConst.RC_NORMAL;
                    // ShowFinish may close the form at once when auto-close is checked.
                    this.ShowFinish();
                }
                else
                {
                    // Move Next
                    this.ShowNext();

                    // Call CreatedProvider
                    sObject chatterObj = this.ChatterToSObject(this.chatterInfoList[this.currentChatterIdx], out this.resultCode);
                    // Repeats the Load sequence for the next file: convert it, close on failure,
                    // or send it and restart the timer. Each new provider is wired back to this
                    // handler, so the chain runs until the list ends.
                    if (this.resultCode != CommonConst.RC_NORMAL)
                    {
                        this.isUploadingDone = true;
                        this.Close();
                        return;
                    }

                    CreateProvider createProvider = new CreateProvider(new sObject[] { chatterObj });
                    createProvider.createCompletedEvent += this.OnCreateCompleted;
                    createProvider.ExecuteAsync();
                    this.tmrProgress.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                // Any exception in this handler ends the run and closes the form with the code
                // from ErrorHandler.
                this.resultCode = ErrorHandler.HandleException(ex);
                this.errorMsg = ex.Message;
                this.errorFile = this.chatterInfoList[this.currentChatterIdx].FilePath;
                this.isUploadingDone = true;
                LogManager.GetInstance().Write(LogLevel.ERROR, "Error:UploadView::OnCreateCompleted: " + this.errorMsg, this.resultCode);
                this.Close();
            }
        }

        /// <summary>
        /// OnCancel.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">e.</param>
        private void OnCancel(object sender, EventArgs e)
        {
            // Once the run has ended the button acts as Close: nothing changes here, and its
            // DialogResult closes the dialog.
            if (!this.isUploadingDone)
            {
                // The flag is read only in OnCreateCompleted, so the current file keeps uploading;
                // the wait cursor and the disabled controls show that a stop is pending.
                this.isCancelClicked = true;
                this.Cursor = Cursors.WaitCursor;
                this.btnCancelClose.Enabled = false;

                // invalidate close button
                this.SetCloseButtonStatus(false);
                // Before Click handlers run, a button click copies the button's Cancel
                // DialogResult to the form; resetting it to None keeps a modal form open until the
                // current file finishes.
                this.DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Tickの時にProgressBarを進める
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void tmrProgress_Tick(object sender, EventArgs e)
        {
            // Only estimates progress; nothing here measures the bytes actually sent.
            this.SuspendLayout();

            // The per-file bar steps until it reaches STOP_PERCENT and then waits for
            // OnCreateCompleted: with Maximum 519 it goes from 460 (0.886) to 470 (0.906) and
            // stops there.
            double currentShowSingle = (double)this.progressSingle.Value / this.progressSingle.Maximum;
            if (currentShowSingle < STOP_PERCENT)
            {
                // プログレスバーの更新
                this.progressSingle.PerformStep();
            }

            // The overall bar steps only while its fraction trails the per-file fraction and while
            // its value, converted back to time, is below the estimate through the end of the
            // current file, so it never runs ahead into files not yet started.
            double currentShowAll = (double)this.progressAll.Value / this.progressAll.Maximum;
            if (currentShowAll < currentShowSingle
             && this.progressAll.Value * TIMER_INTERVAL / PROGRESS_STEP
              < this.CalculateTime(this.currentSize + this.fileSizeList[this.currentChatterIdx], this.currentChatterIdx + 1))
            {
                // 全体のプログレスバーの更新
                this.progressAll.PerformStep();
            }

            // ステータス文字列の更新
            double currentShowSinglePos = (double)this.progressSingle.Value / this.progressSingle.Maximum;
            // The bytes shown are the completed files plus the current file scaled by the per-file
            // bar, so the count stops near 90% of the current file until it completes.
            long currentFileSize = this.currentSize + (long)(this.fileSizeList[this.currentChatterIdx] * currentShowSinglePos);
            this.lblFileSize.Text = string.Format(Resource.MSG00002, this.GetMBFileSize(currentFileSize), this.GetMBFileSize(this.totalSize));

            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Override OnClose. 
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">e.</param>
        private void UploadView_FormClosing(object sender, FormClosingEventArgs e)
        {
            // While the run is active, any close, such as from the title bar, is refused and
            // turned into a cancel request.
            if (this.isUploadingDone)
            {
                if (this.resultCode == CommonConst.RC_NORMAL)
                {
                    // The auto-close choice is persisted only when the run ends with RC_NORMAL.
                    // After a cancel or an error, the change is discarded.
                    GlobalInfo.AutoCloseAfterUpload = this.chkAutoClose.Checked;
                    // Saves or creates the settings depending on whether they already exist.
                    if (UserSettingManager.Exist())
                    {
                        UserSettingManager.Save();
                    }
                    else
                    {
                        UserSettingManager.Create();
                    }
                }
            }
            else
            {
                // e.Cancel keeps the form open; OnCancel gets nulls because it does not use its
                // arguments.
                e.Cancel = true;
                this.OnCancel(null, null);
            }
        }

        /// <summary>
        /// バイトをMB形式で取得する
        /// </summary>
        /// <param name="fileSize">ファイルサイズ(バイト)</param>
        /// <returns>MB形式のサイズ文字列</returns>
        private string GetMBFileSize(long fileSize)
        {
            // Rounds up to two decimals in MB: 1,572,864 bytes is 1.5 MB, giving mInt 1 and m2 50;
            // 1.004 MB gives x 100.4, so m2 goes from 0 to 1; 1.999 MB pushes m2 to 100, which
            // carries into mInt 2 and m2 0.
            double m = fileSize / (1024 * 1024.0);
            int mInt = (int)m;
            double x = m * 100;
            int xInt = (int)x;
            int m2 = xInt - mInt * 100;
            // Any fraction beyond two decimals rounds the hundredths up, never down.
            if ((x - xInt) > 0)
            {
                m2++;
                if (m2 > 99)
                {
                    mInt++;
                    m2 = 0;
                }
            }

            // m2 is passed as an integer together with the culture's decimal separator; whether
            // values below 10 get a leading zero depends on the MSG00003 format.
            string str = string.Format(Resource.MSG00003, mInt, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, m2);
            return str;
        }

        /// <summary>
        /// CalculateTime.
        /// </summary>
        /// <param name="fileSize">fileSize.</param>
        /// <param name="fileCount">fileCount.</param>
        /// <returns>upload time.</returns>
        private int CalculateTime(long fileSize, int fileCount)
        {
            // アップロード時間を算出する
            double time = (fileSize * UPLOAD_FACTOR_K) + (UPLOAD_FACTOR_B * fileCount);
            // A linear estimate of 0.004 per byte plus 1000 per file, truncated to int: one 1 MB
            // file gives 4194.304 + 1000, so 5194. The Maximum formulas read the result in the
            // same unit as TIMER_INTERVAL.
            return (int)time;
        }

        /// <summary>
        /// Xボタンの活性状態を設定する。
        /// </summary>
        /// <param name="status">フォームWindowsを閉じるボタンの活性状態</param>
        private void SetCloseButtonStatus(bool status)
        {
            // A bRevert of zero returns the window's editable menu copy; graying SC_CLOSE there
            // also disables the title-bar close button.
            IntPtr hMenu = GetSystemMenu(this.Handle, System.IntPtr.Zero);
            // If no menu is returned the state is left as is; UploadView_FormClosing still
            // intercepts closes during the run.
            if (hMenu != System.IntPtr.Zero)
            {
                if (status)
                {
                    EnableMenuItem(hMenu, SC_CLOSE, MF_ENABLED);
                }
                else
                {
                    EnableMenuItem(hMenu, SC_CLOSE, MF_GRAYED);
                }
            }
        }

        /// <summary>
        /// ウィンドプロシージャ.
        /// </summary>
        /// <param name="m">メッセージパラメータ.</param>
        protected override void WndProc(ref Message m)
        {
            // WM_HELP, sent when F1 is pressed, is dropped before the base handler, so the form
            // raises no HelpRequested and the request goes no further.
            if (m.Msg == WM_HELP)
            {
                return;
            }

            base.WndProc(ref m);
        }
    }
}
