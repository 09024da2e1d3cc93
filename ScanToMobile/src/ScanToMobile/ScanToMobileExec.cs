/*
 * Passes a set of scanned files to a separate transfer process and handles the files before and
 * after. setInit records the run mode and caller, and for Manager or FiManager in Exec mode it
 * reads the quick-menu and delete-on-exit settings. getFileName then reads and checks the file
 * paths listed in an INI file, and the running total size it keeps is used later. execConnection
 * makes sure the registry settings exist, then starts the transfer process or finds a running one
 * and waits for its remoting object. Calls must follow that order: setInit, then getFileName and
 * execConnection (which sets remoteObject), then execSend, setForeground or delFileList. Most
 * messages go through messageBoxShow, whose owner is a hidden form or, for Organizer, the caller's
 * window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobile
{
    /// <summary>
    /// スキャン to モバイル 実行処理クラス
    /// </summary>
    class ScanToMobileExec
    {
        #region private 定数

        /// <summary>
        /// ファイル情報セクション名
        /// </summary>
        private const string SECFILE = "FILES";
        /// <summary>
        /// 情報セクション名
        /// </summary>
        private const string SECINFO = "INFO";
        /// <summary>
        /// ファイル数キー名
        /// </summary>
        private const string KEYFILECNT = "FileCount";
        /// <summary>
        /// ファイル名キー名
        /// </summary>
        private const string KEYFILE = "File";
        /// <summary>
        /// 親ウインドウハンドルキー名
        /// </summary>
        private const string KEYHWND = "hWnd";
        /// <summary>
        /// クイックメニューキー名
        /// </summary>
        private const string KEYLAUNCH = "LaunchMode";
        /// <summary>
        /// アプリケーション環境キー名
        /// </summary>
        private const string KEYAPPSET = "AppSetting";
        /// <summary>
        /// 設定セクション名
        /// </summary>
        private const string SECCONF = "Config";
        /// <summary>
        /// アプリケーション終了時ファイル削除キー名
        /// </summary>
        private const string KEYDEL = "DELETEFILE";
        /// <summary>
        /// 起動情報セクション名
        /// </summary>
        private const string SECLAUNCH = "Launch";
        /// <summary>
        /// 16進識別子
        /// </summary>
        private const string SECHEX = "0x";
        /// <summary>
        /// ウインドウクラスキー名
        /// </summary>
        private const string KEYWNDCLS = "AutoConnectWndClass";
        /// <summary>
        /// ウインドウタイトルキー名
        /// </summary>
        private const string KEYWNDTTL = "AutoConnectWndTitle";
        /// <summary>
        /// スキャン to モバイルINIファイル名
        /// </summary>
        private const string INIMOBILE = "ScanToMobile.ini";
        /// <summary>
        /// デフォルトウインドウタイトル
        /// </summary>
        private const string DEFWNDTTL = "楽２モバイル連携";
        /// <summary>
        /// 基本設定登録キー
        /// </summary>
        private const string REGKEY = @"Software\TELDANEX\ScanToOffice\ScanToMobile";
        /// <summary>
        /// 基本設定登録キー名
        /// </summary>
        private const string CHECKED = "CHECKED";
        /// <summary>
        /// 基本設定登録キー名
        /// </summary>
        private const string AUTOSTART = "AUTOSTART";
        /// <summary>
        /// 基本設定登録キー名
        /// </summary>
        private const string WAITCONNECT = "WAITCONNECT";
        /// <summary>
        /// 基本設定登録キー名
        /// </summary>
        private const string PASSWORD = "PASSWORD";
        /// <summary>
        /// 基本設定登録キー名
        /// </summary>
        private const string PORT = "PORT";
        /// <summary>
        /// 基本設定登録キー名
        /// </summary>
        private const string REQUEST = "REQUEST";
        /// <summary>
        /// スキャン to モバイル連携プロセス名
        /// </summary>
        private const string TRANS = "ScanToMobileTrans";
        /// <summary>
        /// スキャン to モバイル連携ファイル名
        /// </summary>
        private const string TRANSEXE = "ScanToMobileTrans.exe";
        /// <summary>
        /// 楽２モバイル連携ファイル名
        /// </summary>
        private const string R2TRANSEXE = TRANSEXE + "_Raku2";    // 排他用
        /// <summary>
        /// ポート名ヘッダ部
        /// </summary>
        private const string PORTHEAD = "ipc://Port_Raku2_";
        /// <summary>
        /// URL名
        /// </summary>
        private const string URLNAME = "/scantomobiletrans.rem";
        /// <summary>
        /// 文字コード：Shift-JIS
        /// </summary>
        private const string S_JIS = "Shift_JIS";
        /// <summary>
        /// メッセージキー名
        /// </summary>
        private const string MSG = "Display message";
        /// <summary>
        /// コロン記号
        /// </summary>
        private const string COLON = ":";
        /// <summary>
        /// INI拡張子
        /// </summary>
        private const string EXT_INI = ".ini";
        /// <summary>
        /// 最大パスサイズ＋１
        /// </summary>
        private const int MAXPATH = 520;
        /// <summary>
        /// ファイル添字０
        /// </summary>
        private const int FILE_0 = 0;
        /// <summary>
        /// ファイル添字１
        /// </summary>
        private const int FILE_1 = 1;
        /// <summary>
        /// プロセス添字０
        /// </summary>
        private const int PROC_0 = 0;
        /// <summary>
        /// ファイル名長最大値
        /// </summary>
        private const int FILE_LEN_MAX = 80;
        /// <summary>
        /// ファイル名バイト数最大値
        /// </summary>
        private const int FILE_LENB_MAX = 240;
        /// <summary>
        /// ファイル数最大値
        /// </summary>
        private const int FILE_NUM_MAX = 100;
        /// <summary>
        /// ファイルサイズ最大値
        /// </summary>
        private const uint FILE_SIZE_MAX = 2048;        // 単位：KByte
        /// <summary>
        /// ファイルサイズ最大値
        /// </summary>
        private const uint FILE_SIZE_B_MAX = 2147483648;    // 2048KByte
        /// <summary>
        /// ファイルサイズ最小値
        /// </summary>
        private const int FILE_SIZE_MIN = 0;            // 単位：Byte
        /// <summary>
        /// 連携起動エラー
        /// </summary>
        private const int TRANS_ERR = -1;
        /// <summary>
        /// 連携起動エラー
        /// </summary>
        private const int ERR_TRANS = 103;
        /// <summary>
        /// ネットワークエラー
        /// </summary>
        private const int ERR_NETWORK = 106;
        /// <summary>
        /// ガイダンス表示ON
        /// </summary>
        private const int REG_ON = 1;
        /// <summary>
        /// ガイダンス表示OFF
        /// </summary>
        private const int REG_OFF = 0;
        /// <summary>
        /// ガイダンス表示未設定
        /// </summary>
        private const int REG_NOTSET = -1;
        /// <summary>
        /// 連携処理待機間隔時間
        /// </summary>
        private const int TRANS_INTVL = 500;
        /// <summary>
        /// 連携処理待機リトライ回数
        /// </summary>
        private const int TRANS_RETRY = 40;
        /// <summary>
        /// 連携処理プロセス起動待ち時間
        /// </summary>
        private const int TRANS_IDLE1 = 1000;
        /// <summary>
        /// ミューテクス開放待ち時間
        /// </summary>
        private const int TRANS_IDLE2 = 200;
        /// <summary>
        /// OSのメジャーバージョン番号：5(Windows XP)
        /// </summary>
        private const int MAJOR_5 = 5;
        /// <summary>
        /// OSのメジャーバージョン番号：6(Windows Vista/Windows 7)
        /// </summary>
        private const int MAJOR_6 = 6;
        /// <summary>
        /// OSのマイナーバージョン番号：0(Windows Vista)
        /// </summary>
        private const int MINOR_0 = 0;
        /// <summary>
        /// OSのマイナーバージョン番号：1(Windows 7)
        /// </summary>
        private const int MINOR_1 = 1;

        #endregion

        #region public 型

        /// <summary>
        /// 終了時ファイル削除
        /// </summary>
        public enum LeaveFile
        {
            /// <summary>
            /// オン
            /// </summary>
            On = 1,
            /// <summary>
            /// オフ
            /// </summary>
            Off = 0,
        }
        /// <summary>
        /// OSタイプ
        /// </summary>
        enum OsType
        {
            /// <summary>
            /// Windows XP
            /// </summary>
            Xp = 1,
            /// <summary>
            /// Windows Vista
            /// </summary>
            Vista = 2,
            /// <summary>
            /// Windows 7
            /// </summary>
            Seven = 3,
            /// <summary>
            /// その他
            /// </summary>
            Other = 0,
        }
        /// <summary>
        /// クイックメニュー状態
        /// </summary>
        public enum QuickMenu
        {
            /// <summary>
            /// オン
            /// </summary>
            On = 1,
            /// <summary>
            /// オフ
            /// </summary>
            Off = 0,
        }
        /// <summary>
        /// 連携処理動作モード
        /// </summary>
        enum TransMode
        {
            /// <summary>
            /// 接続可能
            /// </summary>
            AcceptPre = 0,
            /// <summary>
            /// 接続中
            /// </summary>
            AcceptOut = 1,
            /// <summary>
            /// 接続待機中
            /// </summary>
            AcceptWait = 2,
            /// <summary>
            /// ファイル追加待ち
            /// </summary>
            Wait = 3,
            /// <summary>
            /// 送信終了
            /// </summary>
            SnedEnd = 4,
            /// <summary>
            /// 送信中
            /// </summary>
            Send = 5,
            /// <summary>
            /// 送信エラー終了
            /// </summary>
            SendErr = 6,
        }

        #endregion

        #region private メンバ変数

        /// <summary>
        /// スキャン to モバイル連携制御クラスインスタンス
        /// </summary>
        private ScantoMobileRemote.RemoteObjectClass remoteObject = null;
        /// <summary>
        /// ファイルサイズ
        /// </summary>
        private long lFileSize;
        /// <summary>
        /// 動作モード
        /// </summary>
        private ScanToMobileMain.FuncMode mode;
        /// <summary>
        /// アプリケーション種別
        /// </summary>
        ScanToMobileMain.CallApp callApp;
        /// <summary>
        /// クイックメニュー設定状態
        /// </summary>
        private QuickMenu quickMenu;
        /// <summary>
        /// 終了時ファイル削除状態
        /// </summary>
        private LeaveFile leaveFile;
        /// <summary>
        /// ファイルリスト
        /// </summary>
        private List<string> lstInFile = new List<string>();
        /// <summary>
        /// URIファイルリスト
        /// </summary>
        private List<string> lstUriFile = new List<string>();

        #endregion

        /// <summary>
        /// スキャン to モバイル 実行処理クラスコンストラクタ
        /// </summary>
        public ScanToMobileExec()
        {
        }

        #region public メソッド

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <param name="mode">動作モード(ログファイル採取用)</param>
        /// <param name="callApp">アプリケーション種別</param>
        /// <param name="strAppFile">アプリケーション環境定義ファイルパス</param>
        /// <returns>なし</returns>
        public void setInit(ScanToMobileMain.FuncMode mode,
                            ScanToMobileMain.CallApp callApp,
                            string strAppFile)
        {
            // callApp is read again by execSend, delFileList, messageBoxShow and execConnection to
            // choose each branch, so it must be set before any of them run.
            this.mode = mode;
            this.callApp = callApp;

            Utility.writeTraceLog("ScanToMobileExec(setInit) Start", strAppFile);

            // Settings are read from the application file only for Manager or FiManager in Exec
            // mode; every other combination falls back to quick menu Off and leave-file On.
            if (mode == ScanToMobileMain.FuncMode.Exec)
            {
                if ((callApp == ScanToMobileMain.CallApp.Manager) ||
                    (callApp == ScanToMobileMain.CallApp.FiManager))
                {
                    // アプリケーション起動: 画像保存
                    // アプリケーション起動: イメージマネージャ連携
                    quickMenu = this.getQuickMenu(strAppFile);
                    // getLeaveFile reads in two steps: strAppFile names a second settings file,
                    // and that file holds the delete flag.
                    leaveFile = this.getLeaveFile(strAppFile);
                }
                else
                {
                    // These defaults affect behaviour only for Manager or FiManager; for Organizer
                    // and Raku2, execSend and delFileList set their file actions without looking
                    // at quickMenu or leaveFile.
                    quickMenu = QuickMenu.Off;
                    leaveFile = LeaveFile.On;
                }
            }
            else
            {
                // In any mode other than Exec, Manager and FiManager get leave-file On, so
                // execSend marks their files Save rather than Delete.
                quickMenu = QuickMenu.Off;
                leaveFile = LeaveFile.On;
            }
            Utility.writeTraceLog(string.Empty,
                string.Format("App={0} Quick={1} Leave={2}",
                                                callApp, quickMenu, leaveFile));

            Utility.writeTraceLog("ScanToMobileExec(setInit) End", string.Empty);
        }
        /// <summary>
        /// ファイルパスの情報を取得する
        /// </summary>
        /// <param name="strFilePath">ファイルパス</param>
        /// <returns>結果
        /// true:正常
        /// false:異常</returns>
        public bool getFileName(string strFilePath)
        {
            // 後でチェックに渡すので、ここでは int にしない
            long lsize;

            // Only the byte total restarts at zero here; lstInFile is not cleared, so new paths
            // are appended after any it already holds.
            this.lFileSize = 0;

            Utility.writeTraceLog("ScanToMobileExec(getFileName) Start", strFilePath);

            // A single 520-character buffer is reused for every INI read below; a value longer
            // than the buffer comes back cut short.
            System.Text.StringBuilder strMsg = new System.Text.StringBuilder(MAXPATH);

            // A missing FILES section or FileCount key gives the default 0, which is treated as
            // failure before any file is opened.
            uint uiFileNum = Utility.GetPrivateProfileInt(SECFILE, KEYFILECNT, 0, strFilePath);
            Utility.writeTraceLog(string.Empty, string.Format("iFileNum={0}", uiFileNum));
            if (uiFileNum == 0)
            {
                return false;
            }
            // １ファイル以上あるとき
            for (int lp = 1; lp <= uiFileNum; lp++)
            {
                // Keys are built from 1 upward, so FileCount=3 reads File1, File2 and File3 from
                // the FILES section.
                string param = KEYFILE + lp;

                // Get FilePath from appset.ini
                Utility.GetPrivateProfileString(SECFILE, param, string.Empty, strMsg, (uint)(strMsg.Capacity),
                                                                                                strFilePath);
                string strInFile = strMsg.ToString();
                // An empty or missing FileN entry is skipped without counting against the file
                // limit, so FileCount=3 with File2 absent yields two files.
                if (strInFile.Length > 0)
                {
                    // The first file that fails checkFile stops the whole read; checkFile has
                    // already shown the message, and files accepted earlier stay in lstInFile.
                    if (this.checkFile(strInFile, out lsize) == false)
                    {
                        return false;
                    }
                    lstInFile.Add(strInFile);
                    // checkFile only returns true for a size above zero, so each accepted file
                    // adds at least one byte to the total.
                    this.lFileSize += lsize;
                }
            }

            // ファイル数チェック
            if (this.isFileNumOver(FILE_0) == true)
            {
                // isFileNumOver(0) checks only the files just collected; for example 101 accepted
                // paths exceed the limit of 100 and the read fails after a warning.
                return false;
            }
            // ファイルサイズチェック
            if (this.isFileSizeOver(0) == true)
            {
                // Passing 0 makes isFileSizeOver compare the collected total lFileSize on its own
                // against the byte ceiling.
                return false;
            }

            // For Organizer, the link-information file is the first file's folder path plus
            // ".ini"; for C:\scan\doc\a.pdf, GetDirectoryName gives C:\scan\doc and the file read
            // is C:\scan\doc.ini.
            if (callApp == ScanToMobileMain.CallApp.Organizer)
            {
                // 文書管理II連携：ファイルリンク情報ファイル
                string strUriFile = System.IO.Path.GetDirectoryName(lstInFile[FILE_0]) + EXT_INI;
                Utility.writeTraceLog(string.Empty, string.Format("strUriFile={0}", strUriFile));

                // When that file does not exist, lstUriFile stays empty and execSend gives every
                // file an empty URI.
                if (System.IO.File.Exists(strUriFile))
                {
                    // 文書管理IIが設定されている場合
                    uiFileNum = Utility.GetPrivateProfileInt(SECFILE, KEYFILECNT, 0, strUriFile);
                    Utility.writeTraceLog(string.Empty, string.Format("iFileNum={0}", uiFileNum));
                    // １ファイル以上あるとき
                    for (int lp = 1; lp <= uiFileNum; lp++)
                    {
                        // Unlike the first loop, empty values are added too, so position lp-1 in
                        // lstUriFile holds key File{lp}; execSend pairs lstUriFile and lstInFile
                        // by index.
                        string param = KEYFILE + lp;

                        // Get FilePath from appset.ini
                        Utility.GetPrivateProfileString(SECFILE, param, string.Empty, strMsg, (uint)(strMsg.Capacity), strUriFile);
                        string strInFile = strMsg.ToString();

                        Utility.writeTraceLog(string.Empty, string.Format("URI FILE{0}={1}", lp, strInFile));
                        lstUriFile.Add(strInFile);
                    }
                }
            }

            Utility.writeTraceLog("ScanToMobileExec(getFileName) End", string.Empty);
            // Reaching here means at least one key was read, every listed file passed checkFile,
            // and the count and size totals are within their limits.
            return true;
        }
        /// <summary>
        /// Copy機能へ接続
        /// </summary>
        /// <returns>結果
        /// true:正常
        /// false:異常</returns>
        public bool execConnection()
        {
            // drProc ends up holding the result of the last dialog shown, which is the
            // basic-settings form whenever the first message was not cancelled.
            DialogResult drProc;
            MessageBoxForm messageBoxForm = null;
            BasicConfigForm basicConfigForm = null;
            // Both forms are declared outside the try block so that the finally block can dispose
            // of them on every exit path, including the early returns on Cancel.
            try
            {
                Utility.writeTraceLog("ScanToMobileExec(execConnection) Start", string.Empty);
                // 基本設定確認
                if (this.isBasicConfigSet() == false)
                {
                    // If any of the six registry values is missing, the user sees an information
                    // message first and then the basic-settings form; cancelling either one ends
                    // the connection attempt.
                    messageBoxForm = new MessageBoxForm(SystemIcons.Information,
                                            Properties.Resources.IDS_DLGMSG_01);
                    Utility.writeInformationLog("Display message", "\"" +
                        Properties.Resources.IDS_DLGMSG_01 + "\"");
                    basicConfigForm = new BasicConfigForm();

                    if (callApp == ScanToMobileMain.CallApp.Organizer)
                    {
                	    ModalWindow mw = new ModalWindow();
                	    // The owner handle comes from the hWnd key in ScanToMobileMain.extAppFile;
                	    // zero means no handle could be read.
                	    mw.Handle = this.getOwnerHandle();
                	    if (mw.Handle == IntPtr.Zero)
                	    {
                		    drProc = messageBoxForm.ShowDialog();
                		    if (drProc == DialogResult.Cancel)
                		    {
                			    return false;
                		    }
                		    drProc = basicConfigForm.ShowDialog();
                	    }
                	    else if (Utility.IsWindow(mw.Handle))
                	    {
                		    drProc = messageBoxForm.ShowDialog(mw);
                		    if (drProc == DialogResult.Cancel)
                		    {
                			    return false;
                		    }
                		    drProc = basicConfigForm.ShowDialog(mw);
                	    }
                	    else
                	    {
                		    drProc = messageBoxForm.ShowDialog();
                		    if (drProc == DialogResult.Cancel)
                		    {
                			    return false;
                		    }
                		    drProc = basicConfigForm.ShowDialog();
                	    }
                    }
                    else
                    {
                	    drProc = messageBoxForm.ShowDialog();
                	    if (drProc == DialogResult.Cancel)
                	    {
                		    return false;
                	    }
                	    drProc = basicConfigForm.ShowDialog();
                    }

                    // At this point drProc is the settings form's result; Cancel there means the
                    // settings may still be incomplete, so no transfer process is started.
                    if (drProc == DialogResult.Cancel)
                    {
                        return false;
                    }
                    // 自動起動設定
                    string strMsg = string.Empty;
                    // The auto-start message depends on the OS: XP and Vista get ERRMSG_16, while
                    // Windows 7 and any OS that getOsType reports as Other get ERRMSG_17.
                    OsType ostype = this.getOsType();
                    if ((ostype == OsType.Xp) ||
                        (ostype == OsType.Vista))
                    {
                        strMsg = Properties.Resources.IDS_ERRMSG_16;
                    }
                    else
                    {
                        strMsg = Properties.Resources.IDS_ERRMSG_17;
                    }
                    this.messageBoxShow(strMsg, Properties.Resources.IDS_MSGBOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    Utility.writeInformationLog("Display message", "\"" + strMsg + "\"");
                }
                // 連携起動
                if (this.execTransProcess() == false)
                {
                    // This runs whether or not the settings dialogs were shown; execTransProcess
                    // shows its own messages, so a false result is passed on without another one.
                    return false;
                }
                Utility.writeTraceLog("ScanToMobileExec(execConnection) End", string.Empty);
                return true;
            }
            catch (Exception e)
            {
                // Any exception, including one raised by a dialog, is logged and turned into
                // false; the finally block still disposes of the forms.
                string strMsg = e.GetType().FullName + COLON + e.Message;
                Utility.writeErrorLog(string.Empty, strMsg);
                return false;
            }
            finally
            {
                // 表示したダイアログを破棄する
                if (messageBoxForm != null)
                {
                    // A form that was created but never shown, for example after a Cancel on the
                    // first dialog, is disposed here too.
                    messageBoxForm.Dispose();
                }
                if (basicConfigForm != null)
                {
                    basicConfigForm.Dispose();
                }
            }
        }
        /// <summary>
        /// Copy機能へ送信
        /// </summary>
        /// <returns>結果
        /// true:正常
        /// false:異常</returns>
        public bool execSend()
        {
            try
            {
                // remoteObject is assigned only in execTransProcess; calling this method before a
                // successful execConnection makes the first remote call throw, and the catch block
                // returns false.
                Utility.writeTraceLog("ScanToMobileExec(execSend) Start", string.Empty);

                // ファイル数チェック
                int iFileNum = remoteObject.GetTotalFileNumber();
                Utility.writeTraceLog(string.Empty, string.Format("GetTotalFileNumber={0}", iFileNum));
                // The remote count is added to the local count; with 60 files already held by the
                // transfer process and 45 in lstInFile, the total of 105 is over 100 and nothing
                // is sent.
                if (this.isFileNumOver(iFileNum) == true)
                {
                    return false;
                }

                // ファイルサイズチェック
                long lFileSize = remoteObject.GetTotalFileSize();
                Utility.writeTraceLog(string.Empty, string.Format("GetTotalFileSize={0}", lFileSize));
                // The transfer process reports a size of -1 to signal its own failure; this is
                // shown as a start-up error with code 103 instead of being added to the size
                // total.
                if (lFileSize == TRANS_ERR)
                {
                    // 連携起動エラー
                    string strMsg = string.Format(
                        Properties.Resources.IDS_ERRMSG_07,
                        ERR_TRANS);
                    this.messageBoxShow(strMsg,
                        Properties.Resources.IDS_MSGBOX_TITLE,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    Utility.writeErrorLog(MSG, strMsg);
                    return false;
                }
                // isFileSizeOver adds this remote total to lFileSize from getFileName, so the
                // limit applies to what would be held after the new files are added.
                if (this.isFileSizeOver(lFileSize) == true)
                {
                    return false;
                }

                // The remote AddFileList call takes an ArrayList of SendFile items, built in the
                // same order as lstInFile.
                ArrayList lstData = new ArrayList();

                for (int lp = 0; lp < lstInFile.Count; lp++)
                {
                    ScantoMobileRemote.SendFile spSf = new ScantoMobileRemote.SendFile();

                    spSf.filePath = lstInFile[lp];
                    // For Manager and FiManager, the delete-on-exit setting decides the action: On
                    // keeps the file (Save), Off lets the transfer side remove it after sending
                    // (Delete).
                    if ((callApp == ScanToMobileMain.CallApp.Manager) ||
                        (callApp == ScanToMobileMain.CallApp.FiManager))
                    {
                        // アプリケーション起動
                        if (leaveFile == LeaveFile.On)
                        {
                            // 削除しない
                            spSf.ActionFlag = ScantoMobileRemote.SendFile.ActionFile.Save;
                        }
                        else
                        {
                            // 画像を保持しない -> 移動
                            spSf.ActionFlag = ScantoMobileRemote.SendFile.ActionFile.Delete;
                        }
                        spSf.fileURI = string.Empty;
                    }
                    else if (callApp == ScanToMobileMain.CallApp.Organizer)
                    {
                        // For Organizer, files are never moved or removed; each file takes the URI
                        // at the same index from the link-information file, if that file was read.
                        spSf.ActionFlag = ScantoMobileRemote.SendFile.ActionFile.None;
                        if (lstUriFile.Count > 0)
                        {
                            spSf.fileURI = lstUriFile[lp];
                        }
                        else
                        {
                            spSf.fileURI = string.Empty;
                        }
                    }
                    else if (callApp == ScanToMobileMain.CallApp.Raku2)
                    {
                        // Raku2 files are always marked Delete; delFileList also removes them
                        // locally.
                        spSf.ActionFlag = ScantoMobileRemote.SendFile.ActionFile.Delete;
                        spSf.fileURI = string.Empty;
                    }

                    // For a callApp value not covered above, ActionFlag and fileURI keep whatever
                    // SendFile sets by default.
                    lstData.Add(spSf);
                }

                // 連携オブジェクトへの要求
                bool bRet = remoteObject.AddFileList(lstData);
                // The remote side decides whether the list is accepted; a refusal shows ERRMSG_15
                // and the false result is returned without throwing.
                if (bRet == false)
                {
                    // データ送信に失敗しました
                    this.messageBoxShow(Properties.Resources.IDS_ERRMSG_15,
                                        Properties.Resources.IDS_MSGBOX_TITLE,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);
                    Utility.writeErrorLog(MSG, Properties.Resources.IDS_ERRMSG_15);
                }
                Utility.writeTraceLog("ScanToMobileExec(execSend) End", bRet.ToString());
                return bRet;
            }
            catch (Exception e)
            {
                // Failures in the remote calls, such as a closed channel, arrive as exceptions and
                // are logged here as false.
                string strMsg = e.GetType().FullName + COLON + e.Message;
                Utility.writeErrorLog(string.Empty, strMsg);
                return false;
            }
        }
        /// <summary>
        /// 全ユーザー　共通　一時保存領域からファイルを削除する
        /// </summary>
        /// <returns>Nothing</returns>
        public void delFileList()
        {
            // strFileName is updated before each deletion so that the catch block can name the
            // file that failed.
            string strDel = string.Empty;
            string strFileName = string.Empty;
            try
            {
                Utility.writeTraceLog("ScanToMobileExec(delFileList) Start", string.Empty);

                // For Raku2, every listed file is deleted without asking; the early return skips
                // the closing trace line.
                if (callApp == ScanToMobileMain.CallApp.Raku2)
                {
                    foreach (string strInFile in lstInFile)
                    {
                        strFileName = strInFile;
                        System.IO.FileInfo fi = new System.IO.FileInfo(strInFile);
                        // An exception on one file stops the loop, so the files after it are left
                        // in place, and the catch block logs the failed path.
                        fi.Delete();
                    }
                    return;
                }
                else if ((callApp == ScanToMobileMain.CallApp.Manager) || 
                         (callApp == ScanToMobileMain.CallApp.FiManager))
                {
                    // When the quick menu is on, the files are left alone because the quick menu
                    // removes them itself.
                    if (quickMenu == QuickMenu.On)
                    {
                        // クイックメニューは自身で削除
                        return;
                    }
                    if (lstInFile.Count == 0)
                    {
                        return;
                    }
                    // With one shared folder, the confirmation names that folder, for example
                    // C:\scan for C:\scan\a.jpg and C:\scan\b.jpg; mixed folders, or an exception
                    // in isSingleDir, give the generic message ERRMSG_13.
                    if (isSingleDir() == true)
                    {
                        string strDir = System.IO.Path.GetDirectoryName(lstInFile[FILE_0]);
                        strDel = string.Format(
                            Properties.Resources.IDS_ERRMSG_10,
                            strDir);
                    }
                    else
                    {
                        strDel = Properties.Resources.IDS_ERRMSG_13;
                    }
                    DialogResult dRet = this.messageBoxShow(strDel,
                                        Properties.Resources.IDS_MSGBOX_TITLE,
                                        MessageBoxButtons.OKCancel,
                                        MessageBoxIcon.Question);
                    Utility.writeInformationLog(MSG, "\"" + strDel + "\"");
                    // Only OK deletes; Cancel or closing the box keeps every file.
                    if (dRet == DialogResult.OK)
                    {
                        foreach (string strInFile in lstInFile)
                        {
                            strFileName = strInFile;
                            System.IO.FileInfo fi = new System.IO.FileInfo(strInFile);
                            fi.Delete();
                        }
                    }
                }
                else
                {
                    // Organizer and any other caller keep their files; Organizer files were also
                    // sent with action None.
                    return;
                }
                Utility.writeTraceLog("ScanToMobileExec(delFileList) End", string.Empty);
            }
            catch (Exception e)
            {
                // The failed path is added to the log line so the file that could not be deleted
                // can be identified.
                string strMsg = e.GetType().FullName + COLON + e.Message + COLON + strFileName;
                Utility.writeErrorLog(string.Empty, strMsg);
                return;
            }
        }
        /// <summary>
        /// Asks the transfer process to bring its own window to the front; it needs remoteObject
        /// from execConnection, and any remote exception gives false.
        /// </summary>
        public bool setForeground()
        {
            bool ret;
            try
            {
                Utility.writeTraceLog("ScanToMobileExec(setForeground) Start", string.Empty);
                ret = remoteObject.SetForeground();
                Utility.writeTraceLog("ScanToMobileExec(setForeground) End", string.Format("SetForeground={0}", ret));
                return ret;
            }
            catch (Exception e)
            {
                string strMsg = e.GetType().FullName + COLON + e.Message;
                Utility.writeErrorLog(string.Empty, strMsg);
                return false;
            }
        }
        /// <summary>
        /// Shows a message box owned by an invisible helper form, or by the caller's window for
        /// Organizer, and returns the button the user pressed.
        /// </summary>
        public DialogResult messageBoxShow(
            string strMsg,
            string strTitle,
            MessageBoxButtons msgBtn,
            MessageBoxIcon msgIcon)
        {
            DialogResult ret = DialogResult.OK;
            DummyForm dmf = new DummyForm();
            // The helper form is fully transparent and has no control box, so only the message box
            // it owns is visible.
            dmf.Opacity = 0.0;
            dmf.ControlBox = false;
            dmf.StartPosition = FormStartPosition.CenterScreen;

            dmf.Show();
            // Turning TopMost on and straight off again lifts the hidden owner above other windows
            // without leaving it always on top, so the message box opens in front.
            dmf.TopMost = true;
            dmf.TopMost = false;

            // スキャン to モバイル
            if (callApp == ScanToMobileMain.CallApp.Organizer)
            {
                // For Organizer, the owner is the window whose handle is stored in the application
                // file, provided it still exists; otherwise the hidden form is the owner.
                ModalWindow mw = new ModalWindow();
                mw.Handle = this.getOwnerHandle();
                if (mw.Handle == IntPtr.Zero)
                {
                    ret = MessageBox.Show(dmf, strMsg, strTitle, msgBtn, msgIcon);
                }
                else if (Utility.IsWindow(mw.Handle))
                {
                    ret = MessageBox.Show(mw, strMsg, strTitle, msgBtn, msgIcon);
                }
                else
                {
                    ret = MessageBox.Show(dmf, strMsg, strTitle, msgBtn, msgIcon);
                }
            }
            else
            {
                ret = MessageBox.Show(dmf, strMsg, strTitle, msgBtn, msgIcon);
            }

            // The helper form is disposed only after the box closes, because it owns the box for
            // its whole lifetime.
            dmf.Dispose();
            dmf = null;
            return ret;
        }
        public void setForegroundMobile()
        {
            Utility.writeTraceLog("ScanToMobileExec(setForegroundMobile) Start", string.Empty);
            // Reads the lookup data from ScanToMobile.ini in the executable's folder, then brings
            // the matching auto-connect wait window to the front if one is found.
            System.Text.StringBuilder strMsg = new System.Text.StringBuilder(MAXPATH);

            string strExeDir = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
            string strIniFile = strExeDir + System.IO.Path.DirectorySeparatorChar + INIMOBILE;

            // 自動接続待機ダイアログ ウインドウクラス名取得
            Utility.GetPrivateProfileString(SECLAUNCH, KEYWNDCLS, string.Empty, strMsg, (uint)(strMsg.Capacity), strIniFile);
            string strWindowClass = strMsg.ToString();
            // An empty class name is turned into null before the lookup, so the search relies on
            // the window title alone.
            if (strWindowClass == string.Empty)
            {
                strWindowClass = null;
            }

            // 自動接続待機ダイアログ ウインドウタイトル取得
            Utility.GetPrivateProfileString(
                SECHEX + ScanToMobileMain.locale, KEYWNDTTL, string.Empty, strMsg, (uint)(strMsg.Capacity), strIniFile);
            string strWindowTitle = strMsg.ToString();
            if (strWindowTitle == string.Empty)
            {
                // If the locale section has no title, the Launch section is used, and if that key
                // is missing too, DEFWNDTTL is used.
                Utility.GetPrivateProfileString(SECLAUNCH, KEYWNDTTL, DEFWNDTTL, strMsg, (uint)(strMsg.Capacity), strIniFile);
                strWindowTitle = strMsg.ToString();
            }
            Utility.writeTraceLog(string.Empty, string.Format("WindowClass={0} WindowTitle={1}",
                strWindowClass, strWindowTitle));

            // スキャン to モバイル自動接続待機ダイアログのウィンドウハンドルを取得
            IntPtr hWnd = Utility.FindWindow(strWindowClass, strWindowTitle);
            // 自動接続待機ダイアログをフォアグランドにする
            if (hWnd != IntPtr.Zero)
            {
                // If no matching window is found, nothing happens and no error is reported.
                Utility.SetForegroundWindow(hWnd);
            }
        }

        #endregion

        #region private メソッド

        /// <summary>
        /// ファイルの有無を確認する
        /// </summary>
        /// <param name="strFileName">ファイル</param>
        /// <param name="lsize">ファイルサイズ</param>
        /// <returns>存在確認結果
        /// true:正常
        /// false:異常</returns>
        private bool checkFile(string strFileName, out long lsize)
        {
            // strFile starts as an empty string so that the catch blocks can still format their
            // messages if an exception occurs before the name is extracted.
            string strFile = "";
            lsize = 0;

            try
            {
                Utility.writeTraceLog("ScanToMobileExec(checkFile) Start", strFileName);
                // The open test comes before the name checks, so a missing, locked or unreadable
                // file goes straight to the matching catch and its message; the stream is closed
                // at once.
                strFile = System.IO.Path.GetFileName(strFileName);
                System.IO.FileInfo fi = new System.IO.FileInfo(strFileName);

                // ここで例外発生時は、存在しない
                // StreamでOpenできなければ、存在していても送信できない
                using (System.IO.FileStream fs = System.IO.File.OpenRead(strFileName)) { }

                // ファイル名の長さをチェック
                int length = strFile.Length;
                Utility.writeTraceLog(string.Empty, string.Format("FileNameLength={0}", length));
                // The length is counted in UTF-16 code units of the name alone, without the
                // folder; a name of 81 units is refused.
                if (length > FILE_LEN_MAX)
                {
                    string strMsg = string.Format(Properties.Resources.IDS_ERRMSG_12, strFile);
                    this.messageBoxShow(strMsg, Properties.Resources.IDS_MSGBOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Utility.writeErrorLog(MSG, "\"" + strMsg + "\"");
                    return false;
                }
                // ファイル名のBytesをチェック
                Encoding enc = Encoding.GetEncoding("utf-8");
                // The name is also measured in UTF-8 bytes; for example 70 Japanese characters
                // count 70 for the length check and 210 bytes here, so both checks pass.
                int byteCount = enc.GetByteCount(strFile);
                Utility.writeTraceLog(string.Empty, string.Format("FileNameByte={0}", byteCount));
                if (byteCount > FILE_LENB_MAX)
                {
                    string strMsg = string.Format(Properties.Resources.IDS_ERRMSG_12, strFile);
                    this.messageBoxShow(strMsg, Properties.Resources.IDS_MSGBOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Utility.writeErrorLog(MSG, "\"" + strMsg + "\"");
                    return false;
                }

                // An empty file is reported as broken rather than sent, which also guarantees
                // every accepted file adds at least one byte to lFileSize.
                lsize = fi.Length;
                if (lsize == 0)
                {
                    // ファイルが壊れています
                    this.messageBoxShow(Properties.Resources.IDS_ERRMSG_18,
                                        Properties.Resources.IDS_MSGBOX_TITLE,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);
                    Utility.writeErrorLog(MSG, "\"" + Properties.Resources.IDS_ERRMSG_18 + "\"");
                    return false;
                }
                Utility.writeTraceLog("ScanToMobileExec(checkFile) End", lsize.ToString());
                return true;
            }
            catch (System.IO.FileNotFoundException fnfe)
            {
                // ファイルが見つかりません
                string strMsg = string.Format(Properties.Resources.IDS_ERRMSG_09, strFile);
                // FileNotFoundException is caught before IOException, its base class, so a missing
                // file gets the "not found" message; other I/O errors, such as a missing folder,
                // get the "could not open" message.
                this.messageBoxShow(strMsg,
                                    Properties.Resources.IDS_MSGBOX_TITLE,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                Utility.writeErrorLog(MSG, "\"" + strMsg + "\"");
                string errcol = fnfe.GetType().FullName + COLON + fnfe.Message;
                Utility.writeErrorLog(string.Empty, "\"" + errcol + "\"");
                return false;
            }
            catch (System.UnauthorizedAccessException uae)
            {
                // ファイルを開けませんでした
                string strMsg = string.Format(Properties.Resources.IDS_ERRMSG_11, strFile);
                // Access-denied, security and other I/O failures all show the same "could not
                // open" message; only the exception type in the log line tells them apart.
                this.messageBoxShow(strMsg,
                                    Properties.Resources.IDS_MSGBOX_TITLE,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                Utility.writeErrorLog(MSG, "\"" + strMsg + "\"");
                string errcol = uae.GetType().FullName + COLON + uae.Message;
                Utility.writeErrorLog(string.Empty, "\"" + errcol + "\"");
                return false;
            }
            catch (System.Security.SecurityException se)
            {
                // ファイルを開けませんでした
                string strMsg = string.Format(Properties.Resources.IDS_ERRMSG_11, strFile);
                this.messageBoxShow(strMsg,
                                    Properties.Resources.IDS_MSGBOX_TITLE,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                Utility.writeErrorLog(MSG, "\"" + strMsg + "\"");
                string errcol = se.GetType().FullName + COLON + se.Message;
                Utility.writeErrorLog(string.Empty, "\"" + errcol + "\"");
                return false;
            }
            catch (System.IO.IOException ioe)
            {
                // ファイルを開けませんでした
                string strMsg = string.Format(Properties.Resources.IDS_ERRMSG_11, strFile);
                this.messageBoxShow(strMsg,
                                    Properties.Resources.IDS_MSGBOX_TITLE,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                Utility.writeErrorLog(MSG, "\"" + strMsg + "\"");
                string errcol = ioe.GetType().FullName + COLON + ioe.Message;
                Utility.writeErrorLog(string.Empty, "\"" + errcol + "\"");
                return false;
            }
            catch (Exception e)
            {
                // ファイルを開けませんでした
                string strMsg = string.Format(Properties.Resources.IDS_ERRMSG_11, strFile);
                // Any remaining exception, such as an invalid path, is handled the same way, so
                // this method returns false instead of throwing.
                this.messageBoxShow(strMsg,
                                    Properties.Resources.IDS_MSGBOX_TITLE,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                Utility.writeErrorLog(MSG, "\"" + strMsg + "\"");
                string errcol = e.GetType().FullName + COLON + e.Message;
                Utility.writeErrorLog(string.Empty, "\"" + errcol + "\"");
                return false;
            }
        }
        /// <summary>
        /// スキャン to モバイル連携処理を起動する
        /// </summary>
        /// <returns>結果
        ///  true:起動成功
        ///  false:起動失敗(キャンセルされた)</returns>
        private bool execTransProcess()
        {
            // The mutex is used only as a probe: if it can be taken at once, no transfer process
            // holds it, and one is started; if another process holds it, the start-up is skipped
            // and the code connects to the one already running.
            Mutex mutex = null;
            try
            {
                Utility.writeTraceLog("ScanToMobileExec(execTransProcess) Start", string.Empty);

                // 連携処理の多重起動チェック
                mutex = new Mutex(false, R2TRANSEXE);      // 排他用
                // WaitOne(0) does not block; the mutex is released straight away so that the new
                // process can take it.
                if (mutex.WaitOne(0, false) == true)
                {
                    // 起動中ではない
                    mutex.ReleaseMutex();

                    // 連携条件が整っているかどうか確認
                    if (this.isTransPossible() == false)
                    {
                        // isTransPossible has already shown its message, so the caller only sees
                        // false.
                        return false;
                    }

                    // スキャン to モバイル連携処理起動
                    string strExePath = Application.ExecutablePath;
                    // The transfer executable is expected in the same folder as this executable.
                    string strTransPath = System.IO.Path.GetDirectoryName(strExePath) + System.IO.Path.DirectorySeparatorChar + TRANSEXE;
                    // 動作モード + locale&ヘルプパス 作成
                    string strArg = (int)mode + " " + ScanToMobileMain.locale.ToUpper() + " \"" + ScanToMobileMain.helpPath + "\"";
                    // The arguments are the numeric run mode, the upper-cased locale and the help
                    // path; the help path is quoted so that spaces in it stay in one argument.
                    Utility.writeTraceLog(string.Empty, string.Format("{0} {1}", strTransPath, strArg));

                    // スキャン to モバイルプロセスの開始
                    using (System.Diagnostics.Process prTrans = System.Diagnostics.Process.Start(strTransPath, strArg))
                    {
                        // プロセスが待機状態に入るまで待つ
                        prTrans.WaitForInputIdle(TRANS_IDLE1);
                    }

                    // 排他用ミューテクスをオープン
                    // ミューテクスが開放されるまで待つ
                    System.Threading.Thread.Sleep(TRANS_IDLE2);
                    // The process is given up to 1000 ms to become idle, then a further 200 ms
                    // pause is taken before connecting.
                    Utility.writeTraceLog(string.Empty, TRANS + " Start");
                }

                // スキャン to モバイル連携オブジェクト取得
                String strObjUrl = PORTHEAD + System.Environment.UserDomainName + "_"
                    + System.Environment.UserName + URLNAME;
                Utility.writeTraceLog(string.Empty, string.Format("REMOTEOBJ={0}", strObjUrl));
                // Activator.GetObject only builds a remoting proxy; whether the server is
                // listening is first found out by the GetStatus call below.
                remoteObject = (ScantoMobileRemote.RemoteObjectClass)Activator.GetObject(
                        typeof(ScantoMobileRemote.RemoteObjectClass), strObjUrl);
                Utility.writeTraceLog(string.Empty, "REMOTEOBJ GET");

                // The loop polls the status every 500 ms until it is anything other than AcceptPre
                // or AcceptOut, with a retry counter that allows 40 counted waits.
                TransMode iTransMode = TransMode.AcceptPre;
                int iWaitCnt = 0;

                // データ送信受付状態待ち
                do
                {
                    try
                    {
                        // スキャン to モバイル連携オブジェクトへ送信状態チェック要求
                        iTransMode = (TransMode)remoteObject.GetStatus(); // ビジー時は例外
                        Utility.writeTraceLog(string.Empty, string.Format("GetStatus={0}", iTransMode));
                        // AcceptPre means the transfer process is still starting up; it uses up
                        // one wait.
                        if (iTransMode == TransMode.AcceptPre)
                        {
                            // 起動中
                            iWaitCnt++;
                            // 待ち時間
                            System.Threading.Thread.Sleep(TRANS_INTVL);
                        }
                        else if (iTransMode == TransMode.AcceptOut)
                        {
                            // 接続中
                            if (this.mode != ScanToMobileMain.FuncMode.Exec)
                            {
                                // Outside Exec mode, a busy transfer process ends the attempt
                                // without any message.
                                return false;
                            }
                            // If the remote side gives no reason, a generic failure is shown and
                            // the attempt ends; if it gives one, the user may retry at once, and
                            // that retry neither sleeps nor counts as a wait.
                            string strErrMsg = remoteObject.GetLastErrorMessage();
                            if (strErrMsg == string.Empty)
                            {
                                this.messageBoxShow(
                                    Properties.Resources.IDS_ERRMSG_15,
                                    Properties.Resources.IDS_MSGBOX_TITLE,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                                Utility.writeErrorLog(MSG, Properties.Resources.IDS_ERRMSG_15);
                                return false;
                            }
                            DialogResult dRetErr = this.messageBoxShow(
                                strErrMsg,
                                Properties.Resources.IDS_MSGBOX_TITLE,
                                MessageBoxButtons.RetryCancel,
                                MessageBoxIcon.Warning);
                            Utility.writeErrorLog(MSG, strErrMsg);
                            if (dRetErr == DialogResult.Cancel)
                            {
                                Utility.writeTraceLog(string.Empty, "Cancel");
                                return false;
                            }
                        }
                        else
                        {
                            // Every other status, from AcceptWait to SendErr, ends the wait as a
                            // success.
                            break;
                        }
                    }
                    catch (Exception e)
                    {
                        // A remote call that throws, for example because the server is busy or not
                        // yet listening, counts as a wait like AcceptPre.
                        iWaitCnt++;
                        string strLog = e.GetType().FullName + COLON + e.Message;
                        Utility.writeWarningLog(string.Empty, strLog);
                        // 待ち時間
                        System.Threading.Thread.Sleep(TRANS_INTVL);
                    }
                    // The prompt appears on the 41st counted wait, after about 20.5 seconds of
                    // sleeping; iWaitCnt is not reset, so after Retry each further counted wait
                    // shows the prompt again.
                    if (iWaitCnt > TRANS_RETRY)
                    {
                        if (this.mode == ScanToMobileMain.FuncMode.Exec)
                        {
                            DialogResult dRet = this.messageBoxShow(
                                Properties.Resources.IDS_ERRMSG_15,
                                Properties.Resources.IDS_MSGBOX_TITLE,
                                MessageBoxButtons.RetryCancel,
                                MessageBoxIcon.Warning);
                            Utility.writeErrorLog(MSG, Properties.Resources.IDS_ERRMSG_15);

                            if (dRet == DialogResult.Cancel)
                            {
                                Utility.writeTraceLog(string.Empty, "Cancel");
                                return false;
                            }
                        }
                        else
                        {
                            // Outside Exec mode, running out of retries ends the attempt without a
                            // message.
                            return false;
                        }
                    }
                }
                while (true);

                Utility.writeTraceLog("ScanToMobileExec(execTransProcess) End", string.Empty);
                return true;
            }
            catch (Exception e)
            {
                string strMsg = e.GetType().FullName + COLON + e.Message;
                Utility.writeErrorLog(string.Empty, strMsg);
                return false;
            }
            finally
            {
                // 排他用ミューテクスを閉じる
                if (mutex != null)
                {
                    // Close releases this process's handle to the mutex; ownership was already
                    // given up right after WaitOne.
                    mutex.Close();
                }
            }
        }
        /// <summary>
        /// ファイルリストのファイル数がファイル数最大値以下か判定する
        /// </summary>
        /// <param name="num">ファイル数</param>
        /// <returns>判定結果
        ///  true:超えている
        ///  false:未満</returns>
        private bool isFileNumOver(int num)
        {
            Utility.writeTraceLog("ScanToMobileExec(isFileNumOver) Start", string.Empty);
            // Adds num to the files already listed; with 95 listed and num 6, the total of 101 is
            // over 100 and true is returned, while exactly 100 passes.
            int iAllFileNum = lstInFile.Count + num;
            Utility.writeTraceLog(string.Empty, string.Format("ListNum={0} AddNum={1}", lstInFile.Count, num));
            // ファイル数チェック
            if (iAllFileNum > FILE_NUM_MAX)
            {
                // 表示可能な枚数を超えています
                string strMsg = string.Format(Properties.Resources.IDS_ERRMSG_08, FILE_NUM_MAX);
                this.messageBoxShow(strMsg,
                                    Properties.Resources.IDS_MSGBOX_TITLE,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                Utility.writeErrorLog(MSG, "\"" + strMsg + "\"");
                return true;
            }
            Utility.writeTraceLog("ScanToMobileExec(isFileNumOver) End", string.Empty);
            return false;
        }
        /// <summary>
        /// ファイルサイズが最大値以下か判定する
        /// </summary>
        /// <param name="size">ファイルサイズ</param>
        /// <returns>判定結果
        ///  true:超えている
        ///  false:未満</returns>
        private bool isFileSizeOver(long size)
        {
            Utility.writeTraceLog("ScanToMobileExec(isFileSizeOver) Start", string.Empty);
            // Adds size to the running total from getFileName; 2,000,000,000 plus 200,000,000
            // gives 2,200,000,000, which is above 2,147,483,648 and returns true.
            long lAllFileSize = this.lFileSize + size;
            Utility.writeTraceLog(string.Empty, string.Format("TotalSize={0}Byte AddSize={1}Byte", this.lFileSize, size));
            // ファイルサイズチェック
            if (lAllFileSize > FILE_SIZE_B_MAX)
            {
                // 最大サイズを超えています
                string strMsg = string.Format(Properties.Resources.IDS_ERRMSG_14, FILE_SIZE_MAX);
                this.messageBoxShow(strMsg,
                                    Properties.Resources.IDS_MSGBOX_TITLE,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                Utility.writeErrorLog(MSG, "\"" + strMsg + "\"");
                return true;
            }
            Utility.writeTraceLog("ScanToMobileExec(isFileSizeOver) End", string.Empty);
            return false;
        }
        /// <summary>
        /// オーナーウインドウハンドルを取得する
        /// </summary>
        /// <returns>ウインドウハンドル
        ///  IntPtr.Zero以外:あり
        ///  IntPtr.Zero   :なし</returns>
        private IntPtr getOwnerHandle()
        {
            try
            {
                Utility.writeTraceLog("ScanToMobileExec(getOwnerHandle) Start", string.Empty);

                // 再起動時は存在しないことがある
                if (ScanToMobileMain.extAppFile == null)
                {
                    // Returning zero makes the callers show their dialogs with no owner window.
                    return IntPtr.Zero;
                }

                // 環境ファイル取得
                System.Text.StringBuilder strMsg = new System.Text.StringBuilder(MAXPATH);
                // The handle is stored as hex text under INFO/hWnd in the file named by
                // ScanToMobileMain.extAppFile.
                Utility.GetPrivateProfileString(SECINFO, KEYHWND, string.Empty, strMsg, MAXPATH, ScanToMobileMain.extAppFile);

                // 親ウィンドウハンドルを取得
                string strHwnd = strMsg.ToString();
                // The text is parsed in base 16, so 001A0B2C gives 1706796; an empty or malformed
                // value throws and the catch block returns IntPtr.Zero.
                int iHwnd = Convert.ToInt32(strHwnd, 16);   // 16進数
                Utility.writeTraceLog("ScanToMobileExec(getOwnerHandle) End", string.Empty);
                return (IntPtr)iHwnd;
            }
            catch (Exception e)
            {
                string strMsg = e.GetType().FullName + COLON + e.Message;
                Utility.writeErrorLog(string.Empty, strMsg);
                return IntPtr.Zero;
            }
        }
        /// <summary>
        /// クイックメニュー設定状態を取得する
        /// </summary>
        /// <param name="strAppFile">アプリケーション環境ファイル(アプリケーション種別と対応)</param>
        /// <returns>クイックメニュー設定状態
        /// 0:オフ
        /// 1:オン</returns>
        private QuickMenu getQuickMenu(string strAppFile)
        {
            Utility.writeTraceLog("ScanToMobileExec(getQuickMenu) Start", string.Empty);

            // クイックメニュー状態取得
            uint uiQuickMenu = Utility.GetPrivateProfileInt(SECINFO, KEYLAUNCH, 0, strAppFile);
            Utility.writeTraceLog(string.Empty, "iQuickMenu=" + uiQuickMenu.ToString());
            // Only the value 1 turns the quick menu on; a missing key reads as 0 and, like any
            // other value such as 2, gives Off.
            if (uiQuickMenu == (uint)ScanToMobileExec.QuickMenu.On)
            {
                return QuickMenu.On;
            }
            else
            {
                return QuickMenu.Off;
            }
        }
        /// <summary>
        /// アプリケーション終了時ファイル削除状態を取得する
        /// </summary>
        /// <param name="strAppFile">アプリケーション環境ファイル(アプリケーション種別と対応)</param>
        /// <returns>アプリケーション終了時ファイル削除状態
        /// 0:アプリケーション終了時にファイルを削除しない
        /// 1:アプリケーション終了時にファイルを削除する</returns>
        private LeaveFile getLeaveFile(string strAppFile)
        {
            Utility.writeTraceLog("ScanToMobileExec(getLeaveFile) Start", string.Empty);

            // アプリケーション設定環境ファイルのファイルパス取得
            System.Text.StringBuilder strMsg = new System.Text.StringBuilder(Utility.MAXPATH);
            // The app file's INFO/AppSetting entry gives the path of a second settings file, whose
            // Config/DELETEFILE value is read next; a missing entry leaves strAppSet empty.
            Utility.GetPrivateProfileString(SECINFO, KEYAPPSET, string.Empty, strMsg, (uint)(strMsg.Capacity), strAppFile);
            string strAppSet = strMsg.ToString();
            Utility.writeTraceLog(string.Empty, strAppSet);

            // アプリケーション終了時ファイル削除状態取得
            uint uiLeaveFile = Utility.GetPrivateProfileInt(SECCONF, KEYDEL, 0, strAppSet);
            Utility.writeTraceLog(string.Empty, "iLeaveFile=" + uiLeaveFile.ToString());
            // Only the value 1 gives LeaveFile.On, which execSend turns into ActionFile.Save. A missing
            // key or any other value gives Off, which becomes ActionFile.Delete.
            if (uiLeaveFile == (uint)ScanToMobileExec.LeaveFile.On)
            {
                return LeaveFile.On;
            }
            else
            {
                return LeaveFile.Off;
            }
        }
        /// <summary>
        /// 0SのOsTypeを取得する
        /// </summary>
        /// <returns>結果
        ///  0:その他
        ///  1:Windows XP
        ///  2:Windows Vista
        ///  3:Windows 7</returns>
        private OsType getOsType()
        {
            Utility.writeTraceLog("ScanToMobileExec(getOsType) Start", string.Empty);
            OsType ostype = OsType.Other;

            // Only the Win32NT platform is examined; any other platform gives Other.
            OperatingSystem os = Environment.OSVersion;
            switch (os.Platform)
            {
                // Windows XP,Vista,Windows 7
                case PlatformID.Win32NT:
                    switch (os.Version.Major)
                    {
                        // Windows XP
                        case MAJOR_5:
                            // Major=5, Minor=1("Windows XP Professional" functions as a client.)
                            if (os.Version.Minor == MINOR_1)
                            {
                                // Version 5.1 maps to Xp; version 5 with any other minor number
                                // stays Other.
                                ostype = OsType.Xp;
                            }
                            break;
                        // Windows Vista/Windows7
                        case MAJOR_6:
                            // Version 6.0 maps to Vista and 6.1 to Seven; any other minor number,
                            // and any major version other than 5 or 6, stays Other.
                            switch (os.Version.Minor)
                            {
                                // Windows Vista
                                case MINOR_0:
                                    ostype = OsType.Vista;
                                    break;
                                // Windows 7
                                case MINOR_1:
                                    ostype = OsType.Seven;
                                    break;
                            }
                            break;
                    }
                    break;
                // Windows 98/98SE
                case PlatformID.Win32Windows:
                    break;
            }
            Utility.writeTraceLog(string.Empty, string.Format("OsType={0}", ostype.ToString()));
            return ostype;
        }
        /// <summary>
        /// 基本設定の登録状態を取得する
        /// </summary>
        /// <returns>結果
        ///  true:登録あり
        ///  false:登録なし</returns>
        private bool isBasicConfigSet()
        {
            Utility.writeTraceLog("ScanToMobileExec(isBasicConfigSet) Start", string.Empty);

            // All six values under REGKEY must exist, and the check returns false at the first
            // missing one; integer values use -1 as the "not set" default, so a stored -1 also
            // counts as missing.
            int iRet = Utility.getUserRegKeyValueInt(REGKEY, CHECKED, REG_NOTSET);
            if (iRet == REG_NOTSET)
            {
                return false;
            }
            iRet = Utility.getUserRegKeyValueInt(REGKEY, AUTOSTART, REG_NOTSET);
            if (iRet == REG_NOTSET)
            {
                return false;
            }
            iRet = Utility.getUserRegKeyValueInt(REGKEY, WAITCONNECT, REG_NOTSET);
            if (iRet == REG_NOTSET)
            {
                return false;
            }
            // PASSWORD and PORT are read as strings and count as missing when null; an empty
            // string counts as present.
            string strRet = Utility.getUserRegKeyValueString(REGKEY, PASSWORD);
            if (strRet == null)
            {
                return false;
            }
            strRet = Utility.getUserRegKeyValueString(REGKEY, PORT);
            if (strRet == null)
            {
                return false;
            }
            iRet = Utility.getUserRegKeyValueInt(REGKEY, REQUEST, REG_NOTSET);
            if (iRet == REG_NOTSET)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// スキャン to モバイル連携処理の起動条件が整っているか確認する
        /// </summary>
        /// <returns>結果
        ///  true:起動可能
        ///  false:起動不可</returns>
        private bool isTransPossible()
        {
            Utility.writeTraceLog("ScanToMobileExec(isTransPossible) Start", string.Empty);
            try
            {
                // ネットワークデバイス状態
                System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
                return true;
            }
            catch (Exception e)
            {
                string strMsg = e.GetType().FullName + COLON + e.Message;
                Utility.writeErrorLog(string.Empty, strMsg);
                // A guest account gets its own message naming the product; any other failure is
                // shown as a start-up error with code 106.
                if (Utility.IsGuestAccount() == true)
                {
                    // ゲストユーザーでは起動できません。
                    strMsg = string.Format(Properties.Resources.IDS_ERRMSG_19,
                        Properties.Resources.IDS_PRODUCT);
                    this.messageBoxShow(strMsg, Properties.Resources.IDS_MSGBOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    // 連携起動エラー
                    strMsg = string.Format(Properties.Resources.IDS_ERRMSG_07, ERR_NETWORK);
                    this.messageBoxShow(strMsg, Properties.Resources.IDS_MSGBOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                Utility.writeErrorLog(MSG, strMsg);

                return false;
            }
        }
        /// <summary>
        /// ファイルリストのディレクトリパスがすべて一致か判定する
        /// </summary>
        /// <returns>判定結果
        /// true  :一致
        /// false :不一致(1つ以上)</returns>
        private bool isSingleDir()
        {
            try
            {
                // Compares the folder of every listed path with the first one; an empty list, or a
                // list with a single folder, gives true.
                Utility.writeTraceLog("ScanToMobileExec(isMultiDir) Start", string.Empty);
                bool bRet = true;
                string strDirTmp = string.Empty;

                for (int lp = 0; lp < lstInFile.Count; lp++)
                {
                    string strInFile = lstInFile[lp];
                    // The comparison uses exact string equality, so C:\scan\a.jpg and
                    // C:\scan\b.jpg match, while C:\scan and C:\Scan, or C:\scan and C:\other, do
                    // not; the loop stops at the first difference.
                    if (strDirTmp == string.Empty)
                    {
                        strDirTmp = System.IO.Path.GetDirectoryName(strInFile);
                    }
                    else if (strDirTmp != System.IO.Path.GetDirectoryName(strInFile))
                    {
                        bRet = false;
                        break;
                    }
                }
                return bRet;
            }
            catch (Exception e)
            {
                string strMsg = e.GetType().FullName + COLON + e.Message;
                Utility.writeErrorLog(string.Empty, strMsg);
                // An invalid path makes GetDirectoryName throw; the error is logged and false is
                // returned, so delFileList shows its generic message.
                return false;
            }
        }

        #endregion
    }
}
