/*
 * Entry point that parses the command line into one of four modes and checks its file argument.
 * Exec and Start then connect, send or bring windows forward through ScanToMobileExec, while Basic
 * and Config open a settings dialog. A named mutex stops two instances from running at once, with
 * Config using a separate name and a retry-or-cancel prompt while the mutex is held. Start and end
 * log lines bracket each run, and the finally block does the clean-up: it sends a control code
 * when the file names a manager application, deletes the command file in Exec mode and releases
 * the mutex. Failures return exit code 1.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobile
{
    /// <summary>
    /// Startup process
    /// </summary>
    internal static class ScanToMobileMain
    {

        //obtain Locale
        public static string locale;
        /// <summary>
        /// Raku2 help file path read at startup; Config mode replaces it with the path from
        /// getMngHelpPath.
        /// </summary>
        public static string helpPath;

        /// <summary>CallApp</summary>
        public enum CallApp
        {
            /// <summary>
            /// Chosen by getCallApp from the Application key of the file's INFO section; Manager
            /// and FiManager callers get a control code in Main's finally block.
            /// </summary>
            Organizer = 1,
            Manager,
            FiManager,
            Raku2,
            Else = 0
        }

        /// <summary>FuncMode</summary>
        [System.Flags]
        public enum FuncMode
        {
            Exec = 1,
            Start = 2,
            Basic = 4,
            Config = 8,
            /// <summary>
            /// Exec | Start, used as a mask: (int)mode &amp; 3 is non-zero exactly for Exec and
            /// Start, the two modes driven through ScanToMobileExec.
            /// </summary>
            ExecStart = 3,
            Else = 0
        }

        /// <summary>AppName</summary>
        public const string APP_NAME = "楽２モバイル連携";

        /// <summary>NoArgs</summary>
        private const int NoArgs = 0;

        /// <summary>StartMode</summary>
        private const string START_MODE = "/e";
        /// <summary>BasicMode</summary>
        private const string BASIC_MODE = "/b";
        /// <summary>ConfigMode</summary>
        private const string CONFIG_MODE = "/s";

        /// <summary>INI-SECTIONNAME</summary>
        private const string SECINFO = "INFO";

        /// <summary>INI-KEYNAME</summary>
        private const string KEYAPP = "Application";
        /// <summary>INI-VALUE</summary>
        private const string APP_MNG = "Manager";
        /// <summary>INI-VALUE</summary>
        private const string APP_ORG = "Organizer";
        /// <summary>INI-VALUE</summary>
        private const string APP_FIM = "ScandAll";
        /// <summary>INI-VALUE</summary>
        private const string APP_RK2 = "Raku2";

        /// <summary>Normal</summary>
        private const int CHK_OK = 0;

        /// <summary>LogMsg(Start)</summary>
        private const string START = "Start";
        /// <summary>LogMsg(End)</summary>
        private const string END = "End";
        /// <summary>LogMsg(Mode)</summary>
        private const string MODE = "Mode";
        /// <summary>LogMsg(Display message)</summary>
        private const string MSG = "Display message";

        /// <summary>Tab</summary>
        private const string TAB = "\t";
        /// <summary>Colon</summary>
        private const string COLON = ":";
        private const string HELP = "HELP:";

        /// <summary>ExecOK</summary>
        private const int EXEC_OK = 0;
        /// <summary>ExecERR</summary>
        private const int EXEC_ERR = 1;

        /// <summary>ERR_PARA</summary>
        private const int ERR_PARA = 101;
        /// <summary>ERR_LOG</summary>
        private const int ERR_LOG = 102;
        /// <summary>ERR_FILE</summary>
        private const int ERR_FILE = 104;
        /// <summary>ERR_OTHR</summary>
        private const int ERR_OTHR = 105;

        /// <summary>Manager Control Code</summary>
        private const int SSMNG_CTL_BKORCAN = 1;
        /// <summary>Manager Control Code</summary>
        private const int SSMNG_CTL_FINISH = 0;

        /// <summary>Log line</summary>
        private const string SEPARATOR = "----------------------------------------------------------------";

        /// <summary>Args arrangement</summary>
        public static string extAppFile = string.Empty;

        /// <summary>CallAppNumber</summary>
        public static CallApp callApp = CallApp.Else;

        /// <summary>EXEC MODE</summary>
        private static FuncMode mode = FuncMode.Else;

        /// <summary>Mutex</summary>
        private static Mutex hMutex;

        /// <summary>HelpDisplayMode</summary>
        public static int helpMode = 0;

        /// <summary>SM_MSG(ForClean)</summary>
        private static int ssMsg = SSMNG_CTL_FINISH;

        /// <summary>
        /// processing start
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {

            // The outer try exists for its finally, so clean-up runs after every return and after
            // the inner catch.
            try
            {

                // Stays null for Basic and Config, which is why the mutex prompt below checks it
                // before use.
                ScanToMobileExec exec = null;

                // ssMsg starts as SSMNG_CTL_BKORCAN (1) and is switched to SSMNG_CTL_FINISH (0)
                // only after a successful send, so every other outcome reports 1 to a manager
                // caller.
                try
                {

                    //SM_MSG
                    ssMsg = SSMNG_CTL_BKORCAN;

                    //Obtain AssemblyInfo
                    string version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;

                    //begin log write
                    Utility.startLog();
                    // Separator line marks where this run's entries begin.
                    Utility.writeInformationLog(SEPARATOR, string.Empty);
                    Utility.writeInformationLog(START, APP_NAME + TAB + version);

                    //config
                    Application.EnableVisualStyles();
                    // Must run before any window is created, so it comes before the first message
                    // box.
                    Application.SetCompatibleTextRenderingDefault(false);

                    //Obtain UICulture
                    locale = Utility.getLocale();
                    Utility.setUICulture(locale);
                    Utility.writeTraceLog(string.Empty, string.Format("Locale={0}", locale));

                    //Obtain Raku2 ChmFilePath
                    helpPath = Utility.getRaku2HelpPath();
                    Utility.writeTraceLog(string.Empty, string.Format("HelpPath={0}", helpPath));

                    //ParameterCheck_1
                    mode = FuncMode.Else;

                    // Accepted forms, compared case-insensitively: /e alone for Start, /b alone
                    // for Basic, /s plus a file for Config, and a single file path for Exec.
                    if (args.Length == 0)
                    {
                        //no Paramater
                        messageBoxShow(Properties.Resources.IDS_ERRMSG_03, Properties.Resources.IDS_MSGBOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        Utility.writeErrorLog(MSG, Properties.Resources.IDS_ERRMSG_03);
                        // No arguments at all gets its own message and returns before the mode
                        // checks.
                        return EXEC_ERR;
                    }
                    else if (string.Compare(args[0], START_MODE, true) == 0)
                    {
                        //Start mode
                        if (1 == args.Length)
                        {
                            mode = FuncMode.Start;
                        }
                    }
                    else if (string.Compare(args[0], BASIC_MODE, true) == 0)
                    {
                        //Basic mode
                        if (1 == args.Length)
                        {
                            mode = FuncMode.Basic;
                        }
                    }
                    else if (string.Compare(args[0], CONFIG_MODE, true) == 0)
                    {
                        //Config mode
                        if (2 == args.Length)
                        {
                            extAppFile = args[1];
                            mode = FuncMode.Config;
                        }
                    }
                    else
                    {
                        //APPL FILE ARG[0]
                        if (1 == args.Length)
                        {
                            // Any single argument that is not a known switch is taken as the
                            // command file path.
                            extAppFile = args[0];
                            mode = FuncMode.Exec;
                        }
                    }

                    //ParameterCheck_2
                    if (FuncMode.Else == mode)
                    {
                        //Parameter Error
                        string msg = string.Format(Properties.Resources.IDS_ERRMSG_07, ERR_PARA);
                        // Reached when a switch has the wrong argument count, e.g. "/s" alone, or
                        // when two arguments do not start with /s; code 101 is formatted into the
                        // message.
                        messageBoxShow(msg, Properties.Resources.IDS_MSGBOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        Utility.writeErrorLog(MSG, msg);
                        return EXEC_ERR;
                    }

                    //ParameterCheck_3
                    if ((FuncMode.Config == mode) || (FuncMode.Exec == mode))
                    {
                        // Config and Exec need the file on disk; in Exec mode the finally block
                        // still runs deleteFile on this path.
                        if (!File.Exists(extAppFile))
                        {
                            string msg = string.Format(Properties.Resources.IDS_ERRMSG_07, ERR_FILE);
                            messageBoxShow(msg, Properties.Resources.IDS_MSGBOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            Utility.writeErrorLog(MSG, msg);
                            return EXEC_ERR;
                        }

                    }
                    //display ParamResult
                    Utility.writeInformationLog(MODE, mode.ToString());

                    //FileAnalysis・CallApp Check
                    if (0 < (((int)mode) & (int)FuncMode.ExecStart))
                    {
                        //create clean List
                        callApp = getCallApp(extAppFile);
                        // callApp was just read from the file; in Start mode extAppFile is empty,
                        // so it is Else and no manager message is sent in finally.
                        exec = new ScanToMobileExec();

                        exec.setInit(mode, callApp, extAppFile);
                        if (FuncMode.Exec == mode)
                        {
                            // Only Exec mode reads the file names here; a failure returns 1 before
                            // any mutex is created.
                            if (!exec.getFileName(extAppFile))
                            {
                                return EXEC_ERR;
                            }
                        }
                    }

                    //Mutex
                    string mutexName;
                    if (FuncMode.Config == mode)
                    {
                        // Config gets its own name, e.g. the product name plus "-Config", so a
                        // settings dialog can run beside an Exec, Start or Basic instance, while
                        // those three exclude one another.
                        mutexName = Application.ProductName + "-" + mode;
                    }
                    else
                    {
                        mutexName = Application.ProductName;
                    }
                    hMutex = new Mutex(false, mutexName);
                    bool bWait = true;

                    // WaitOne(0) only tests the mutex without waiting; the loop repeats while the
                    // user picks Retry and leaves once the mutex is acquired or on Cancel.
                    do
                    {
                        //MutexCheck
                        if (hMutex.WaitOne(0, false) == false)
                        {
                            string errMsg = string.Format(Properties.Resources.IDS_ERRMSG_06, Properties.Resources.IDS_PRODUCT);


                            DialogResult resultDialog;
                            if (exec != null)
                            {
                                // exec's own message box is used once exec exists, otherwise the
                                // dummy-form one in this class.
                                resultDialog = exec.messageBoxShow(errMsg, Properties.Resources.IDS_MSGBOX_TITLE, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);
                            }
                            else
                            {
                                resultDialog = messageBoxShow(errMsg, Properties.Resources.IDS_MSGBOX_TITLE, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);
                            }

                            Utility.writeErrorLog(MSG, "\"" + errMsg + "\"");
                            if (resultDialog == DialogResult.Cancel)
                            {
                                if (exec != null)
                                {
                                    exec.delFileList();
                                }

                                // Nulled so the finally block does not release a mutex this
                                // process never acquired; Cancel counts as a normal exit and
                                // returns 0.
                                hMutex = null;
                                return EXEC_OK;
                            }
                        }
                        else
                        {
                            //No Mutex
                            bWait = false;
                        }
                    }
                    while (bWait == true);


                    //Exec, Start function
                    if (0 < (((int)mode) & (int)FuncMode.ExecStart))
                    {
                        // exec is non-null here because the same mask created it above.
                        if (!exec.execConnection())
                        {
                            // delFileList is called before returning 1 after a failed connection
                            // or send; a failed setForeground in Start mode returns without it.
                            exec.delFileList();
                            return EXEC_ERR;
                        }
                        exec.setForegroundMobile();

                        if (FuncMode.Exec == mode)
                        {
                            if (!exec.execSend())
                            {
                                exec.delFileList();
                                return EXEC_ERR;
                            }
                            // Only a successful send switches the code reported to a manager
                            // caller to SSMNG_CTL_FINISH (0).
                            ssMsg = SSMNG_CTL_FINISH;
                        }
                        else
                        {
                            if (!exec.setForeground())
                            {
                                return EXEC_ERR;
                            }
                        }
                    }
                    else if (FuncMode.Basic == mode)
                    {
                        //Basic function
                        using (BasicConfigForm dlg = new BasicConfigForm())
                        {
                            // ShowDialog blocks until the dialog closes; the using block then
                            // disposes it.
                            dlg.ShowDialog();
                        }
                    }
                    else if (FuncMode.Config == mode)
                    {
                        //HelpFilePath
                        Utility.writeTraceLog(string.Empty, extAppFile);
                        // Config mode swaps the startup help path for the one getMngHelpPath
                        // returns, with helpMode filled through the out parameter.
                        helpPath = Utility.getMngHelpPath(out helpMode);
						Utility.writeTraceLog(string.Empty, string.Format("HelpPath={0} Mode={1}", helpPath, helpMode)); 

                        //Config function
                        using (ConfigForm dlg = new ConfigForm())
                        {
                            dlg.ShowDialog();
                        }
                    }
                    //Normal Termination
                    return EXEC_OK;
                }
                catch (Exception ex)
                {
                    // Any unexpected exception shows code 105, then the exception type and message
                    // go to the log.
                    string msg = string.Format(Properties.Resources.IDS_ERRMSG_07, ERR_OTHR);
                    messageBoxShow(msg, Properties.Resources.IDS_MSGBOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Utility.writeErrorLog(MSG, "\"" + msg + "\"");

                    // error
                    string logmsg = ex.GetType().FullName + ":" + ex.Message;
                    Utility.writeErrorLog(string.Empty, logmsg);
                    return EXEC_ERR;
                }
            }
            finally
            {

                // Runs after every return above, including the parameter errors, where callApp is
                // still Else and nothing is sent.
                if (CallApp.Manager == callApp || CallApp.FiManager == callApp)
                {
                    //Exec, Start
                    Utility.writeTraceLog(string.Empty, string.Format("finally:sendMessageToManager ssMsg={0}", ssMsg));
                    // Sends ssMsg along with extAppFile: 0 after a successful send, 1 for any
                    // other outcome.
                    sendToManager(ssMsg);
                }

                if (FuncMode.Exec == mode)
                {
                    //ExecFuction
                    Utility.writeTraceLog(string.Empty, "finally:deleteFile");
                    // The command file is deleted in Exec mode whatever the result, including
                    // after a failed send.
                    deleteFile(extAppFile);
                }

                // hMutex is null when the mutex was never created or the user cancelled the wait.
                if (null != hMutex)
                {
                    Utility.writeTraceLog(string.Empty, "finally:ReleaseMutex");
                    releaseMutex();
                }

                //output should end
                Utility.writeInformationLog(END, APP_NAME);
            }

        }

        /// <summary>
        /// function call Appl analysis
        /// </summary>

        /// <param name="strAppFile">a file name of call Appl</param>
        /// <returns>call Appl mnemonic classification</returns>
        private static CallApp getCallApp(string strAppFile)
        {

            // An empty path, as in Start mode, maps to Else without reading any file.
            if (string.Empty == strAppFile)
            {
                return CallApp.Else;
            }

            StringBuilder strbuf = new StringBuilder(Utility.MAXPATH);

            // Reads key Application of section INFO from the file, with an empty default, into a
            // buffer of Utility.MAXPATH characters.
            Utility.GetPrivateProfileString(SECINFO, KEYAPP, "",
                       strbuf, (uint)strbuf.Capacity, strAppFile);

            string strApp = strbuf.ToString();

            // Substring checks in a fixed order, so the first match wins: e.g. a value containing
            // both "Manager" and "Raku2" gives Manager.
            if (strApp.Contains(APP_MNG))
            {
                return CallApp.Manager;
            }
            if (strApp.Contains(APP_ORG))
            {
                return CallApp.Organizer;
            }
            if (strApp.Contains(APP_FIM))
            {
                return CallApp.FiManager;
            }
            if (strApp.Contains(APP_RK2))
            {
                return CallApp.Raku2;
            }

            // A value matching no known name, including an empty one, is logged as a warning and
            // gives Else.
            Utility.writeWarningLog(string.Empty, "No ApplicationName");
            return CallApp.Else;

        }

        /// <summary>
        /// download Appl file deletion
        /// </summary>
        /// <param name="strAppFile">a file name of download Appl</param>
        private static void deleteFile(string strAppFile)
        {

            // Nothing to delete when no file argument was given.
            if (string.Empty == strAppFile)
            {
                return;
            }

            try
            {
                //CmdFileDelete
                FileInfo fInfo = new FileInfo(strAppFile);
                // Deletion errors are logged, not thrown, so the rest of the finally block still
                // runs.
                fInfo.Delete();
            }
            catch (Exception ex)
            {
                //error
                string msg = ex.GetType().FullName + ":" + ex.Message + ":" + strAppFile;
                Utility.writeErrorLog(string.Empty, msg);
            }

        }

        /// <summary>
        /// SendMessage
        /// </summary>
        /// <param name="ssMsg">Manager Control Code</param>
        private static void sendToManager(int ssMsg)
        {
            //SEND MESSAGE
            Utility.sendMessageToManager(ssMsg, extAppFile);
        }

        /// <summary>
        /// Mutex release
        /// </summary>
        private static void releaseMutex()
        {

            try
            {
                // Any exception from ReleaseMutex is logged and swallowed so the end-of-run log
                // line is still written.
                hMutex.ReleaseMutex();
            }
            catch (Exception ex)
            {
                // error
                string msg = ex.GetType().FullName + ":" + ex.Message;
                Utility.writeErrorLog(string.Empty, msg);
            }

        }

        /// <summary>
        /// display warning message
        /// </summary>
        /// <param name="strMsg">character string of displayed warning message</param>
        /// <param name="strTitle">character string of a display title</param>
        /// <param name="msgBtn">combination of displayed button</param>
        /// <param name="msgIcon">selection type of displayed icon</param>
        /// <returns>the button which user pushed</returns>
        private static DialogResult messageBoxShow(string strMsg, string strTitle, MessageBoxButtons msgBtn, MessageBoxIcon msgIcon)
        {

            // return value
            DialogResult result = DialogResult.OK;

            //Confige_Dummy form
            DummyForm oForm = new DummyForm();
            // The owner form is fully transparent and has no control box, so it is not seen; it
            // only gives the message box an owner window.
            oForm.Opacity = 0;
            oForm.ControlBox = false;
            oForm.StartPosition = FormStartPosition.CenterScreen;
            oForm.Show();
            // Setting TopMost on and straight off raises the form to the front without leaving it
            // always on top, so the box it owns opens in front of other windows.
            oForm.TopMost = true;
            oForm.TopMost = false;

            result = MessageBox.Show(oForm, strMsg, strTitle, msgBtn, msgIcon);

            // The form is disposed once the box closes; the pressed button is returned, and Main
            // acts on it only for the RetryCancel prompt.
            oForm.Dispose();
            oForm = null;

            return result;

        }


    }
}
