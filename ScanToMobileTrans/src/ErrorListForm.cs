using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.common;
using TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.Properties;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans
{
    public partial class ErrorListForm : Form
    {
        #region Constants
        private const System.String TAB = "\t";
        private const System.String COLON = ":";
        private const System.Int32 INIPOS = -1;
        #endregion

        #region Attributes
        private static System.String initPath = System.String.Empty;
        private static System.String initFile = System.String.Empty;
        #endregion
        #region Processing method names
        /// <summary>Constructor</summary>
        private const String MethodNameErrorListForm = "ErrorListForm";
        /// <summary>setErrorList</summary>
        private const String MethodNamesetErrorList = "setErrorList";
        /// <summary>setErrorFileList</summary>
        private const String MethodNamesetErrorFileList = "setErrorFileList";
        /// <summary>btnSave_Click</summary>
        private const String MethodNamebtnSave_Click = "btnSave_Click";
        #endregion
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="errFileList">Error file list</param>
        /// <param name="helpPath">Help file path</param>
        public ErrorListForm(List<ErrFileInfo> errFileList, String helpPath)
        {
            Util.writeTraceLog(MethodNameErrorListForm + " Start", "");
            InitializeComponent();

            // Set Help
            helpPath_ = helpPath;
            helpKeyword_ = Util.GetHelpKeyword(Def.HLP_FORMCODE_ERRLIST);

            listErrView.FullRowSelect = true;
            listErrView.GridLines = true;
            // Rows are sorted by their Text, the device name, so the saved file follows that order
            // too.
            listErrView.Sorting = SortOrder.Ascending;
            listErrView.View = View.Details;
            setErrorList(errFileList);
            Util.writeTraceLog(MethodNameErrorListForm + " End", "");
        }
        #endregion
        #region Set Error file list processing
        /// <summary>
        /// Set Error file list 
        /// </summary>
        /// <param name="errFileList">Error file list</param>
        /// <returns>True:Success false:failure</returns>
        public Boolean setErrorList(List<ErrFileInfo> errFileList)
        {
            Util.writeTraceLog(MethodNamesetErrorList + " Start", "");
            
            //Clear contents in list
            listErrView.Items.Clear();

            // Set contents in list
            setErrorFileList(errFileList);

            // Constructing the form also shows it. Because closing only hides it, calling this
            // again on the same instance refills the list and brings the form back to the front.
            Show();
            Activate();

            Util.writeTraceLog(MethodNamesetErrorList + " End", "");
            return true;
        }

        /// <summary>
        /// Set Error file list
        /// </summary>
        /// <param name="errFileList">Error file list</param>
        private void setErrorFileList(List<ErrFileInfo> errFileList)
        {
            Util.writeTraceLog(MethodNamesetErrorFileList + " Start", "");
            // Adds one row per failed file, repeating the device name on each row. A device with
            // an empty errFileList adds no rows.
            for (int i = 0; i < errFileList.Count; i++)
            {
                ErrFileInfo info = errFileList[i];
                for (int j = 0; j < info.errFileList.Count; j++)
                {
                    ListViewItem line = new ListViewItem();
                    line.Text = info.deviceName;
                    // Only the file name is shown and saved; the directory part is dropped.
                    line.SubItems.Add(Path.GetFileName(info.errFileList[j]));
                    listErrView.Items.Add(line);
                }
            }
        }
        #endregion
        #region List item save processing
        /// <summary>
        /// Close button clicked
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            // The designer also sets this button as CancelButton, so Esc hides the form the same
            // way.
            this.Hide();
        }
        /// <summary>
        /// Save button clicked
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            Util.writeTraceLog(MethodNamebtnSave_Click + " Start", "");

            try
            {
                SaveFileDialog dlgSave = new SaveFileDialog();
                // initPath and initFile are static, so the last save location is offered again
                // across instances. Until the first save it starts in the user's Documents folder.
                if (initPath == System.String.Empty)
                {
                    dlgSave.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                else
                {
                    dlgSave.InitialDirectory  = initPath;
                }
                dlgSave.FileName = initFile;
                dlgSave.Filter = Resources.FILTER_SAVE;
                dlgSave.OverwritePrompt = true;
                DialogResult result = dlgSave.ShowDialog();
                // A cancelled dialog or an empty name writes nothing and keeps the remembered
                // path.
                if  (result == DialogResult.OK && dlgSave.FileName != System.String.Empty)
                {
                    initPath = Path.GetDirectoryName(dlgSave.FileName);
                    initFile = Path.GetFileName(dlgSave.FileName);
                    // false overwrites an existing file rather than appending; the dialog has
                    // already asked before overwriting.
                    // using closes the file on a failed write too, so it is not left locked.
                    using (StreamWriter sr = new StreamWriter(dlgSave.FileName, false))
                    {
                        for (int i = 0; i < listErrView.Items.Count; i++)
                        {
                            ListViewItem item = listErrView.Items[i];
                            System.String strOutput = System.String.Empty;
                            // SubItems always holds at least the item text itself, so each line gets
                            // at least one tab and the trim below never runs on an empty string.
                            for (int j = 0; j < item.SubItems.Count; j++)
                            {
                                ListViewItem.ListViewSubItem subitem = item.SubItems[j];
                                strOutput = strOutput + subitem.Text + TAB;
                            }
                            // Drops the trailing tab, e.g. "dev1\tscan01.pdf\t" becomes
                            // "dev1\tscan01.pdf".
                            strOutput = strOutput.Substring(0, strOutput.Length - 1);
                            sr.WriteLine(strOutput);
                        }
                        sr.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure from the dialog or the write is logged with its exception type and
                // shown as a warning. The list itself is left unchanged.
                Util.writeErrorLog("Display message", Resources.MsgFileAccessError);
                System.String strLogErr = ex.GetType().FullName + COLON + ex.Message;
                Util.writeTraceLog(strLogErr, "");
                MessageBox.Show(Resources.MsgFileAccessError, Resources.AppName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Help button clicked
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(new Control(), this.helpPath_,
                HelpNavigator.TopicId, this.helpKeyword_);
        }
        #endregion
        #region Form closed processing
        /// <summary>
        /// closes the screen
        /// </summary>
        /// <param name="sender">Form</param>
        /// <param name="e">closed contents</param>
        private void ErrorListForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A close by the application or by Windows (shutdown, logoff) goes through.
            if (e.CloseReason != CloseReason.UserClosing)
            {
                return;
            }
            // Cancelling the user's close keeps this instance alive for reuse through setErrorList.
            this.Hide();
            e.Cancel = true;
        }
        /// <summary>
        /// Key event:notes the help press
        /// </summary>
        /// <param name="sender">Form</param>
        /// <param name="e">Key event</param>
        private void ErrorListForm_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set in the designer, so F1 reaches the form even while a child control
            // has focus.
            if (e.KeyCode == (Keys.F1))
            {
                //Display the help
                Help.ShowHelp(new Control(), this.helpPath_,
                    HelpNavigator.TopicId, this.helpKeyword_);
            }
        }
        #endregion
        #region Additional declarations
        private string helpPath_ = "";
        private string helpKeyword_ = "";
        #endregion
    }
}
