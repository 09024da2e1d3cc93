using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Configuration;
using System.Drawing;
using System.Threading;

using TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.Properties;
using TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.common;
using TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.network;
using TELDANEX.DORBETRA.Image.ScanToOffice.ScantoMobileRemote;
using AppStatus = TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.common.Util.AppStatus;
using DeviceStatus = TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.common.Util.DeviceStatus;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans
{
    /// <summary>
    /// スキャンデータ送信アプリケーションメインフォームクラス
    /// </summary>
    public class MainForm : Form
    {
        #region 定数宣言

        #region メソッド名
        /// <summary>
        /// 本クラスメソッド メソッド名定義
        /// </summary>
        private const string MethodNameMainForm                         = "MainForm";
        /// <summary>
        /// Method names used as the first argument of the trace, information and warning log calls
        /// so each entry names its origin; for example the tray menu handlers log their own
        /// constant on entry and CheckTcpConnectStatus tags its return value with one.
        /// </summary>
        private const string MethodNameFormMain_Load                    = "FormMain_Load";
        private const string MethodNameCheckTcpConnectStatus            = "CheckTcpConnectStatus";
        private const string MethodNameCheckNetworkAvailableAndRetry    = "CheckNetworkAvailableAndRetry";
        private const string MethodNamePrepareStartingProcess           = "PrepareStartingProcess";
        private const string MethodNameCheckDeviceStatus                = "CheckDeviceStatus";
        private const string MethodNameSendScannerStatus                = "SendScannerStatus";
        private const string MethodNameExecSendScannerStatus            = "ExecSendScannerStatus";
        private const string MethodNameExecTcpSendForBroadcast          = "ExecTcpSendForBroadcast";
        private const string MethodNameReceiveUdp                       = "ReceiveUdp";
        private const string MethodNameReceiveTcpAccept                 = "ReceiveTcpAccept";
        private const string MethodNameAnalyzeSCDData                   = "AnalyzeSCDData";
        private const string MethodNameTcpSendACDDataWithNG             = "TcpSendACDDataWithNG";
        private const string MethodNameCheckKnownDevice                 = "CheckKnownDevice";
        private const string MethodNameRedraw                           = "Redraw";
        private const string MethodNameDeleteFile                       = "DeleteFile";
        private const string MethodNameFuncWhenStatusChanged            = "FuncWhenStatusChanged";
        private const string MethodNameAddAndSendFiles                  = "AddAndSendFiles";
        private const string MethodNameShowForm                         = "ShowForm";
        private const string MethodNameHideForm                         = "HideForm";
        private const string MethodNamebtnSendStart_Click               = "btnSendStart_Click";
        private const string MethodNamebtnCancel_Click                  = "btnCancel_Click";
        private const string MethodNamebtnHelp_Click                    = "btnHelp_Click";
        private const string MethodNameToolStripMenuItem_Open_Click     = "ToolStripMenuItem_Open_Click";
        private const string MethodNameToolStripMenuItem_Setting_Click  = "ToolStripMenuItem_Setting_Click";
        private const string MethodNameToolStripMenuItem_Refresh_Click  = "ToolStripMenuItem_Refresh_Click";
        private const string MethodNameToolStripMenuItem_Help_Click     = "ToolStripMenuItem_Help_Click";
        private const string MethodNameToolStripMenuItem_Version_Click  = "ToolStripMenuItem_Version_Click";
        private const string MethodNameToolStripMenuItem_End_Click      = "ToolStripMenuItem_End_Click";
        private const string MethodNameDeactivateBtnClose               = "DeactivateBtnClose";
        private const string MethodNameSetFocusNextControl              = "SetFocusNextControl";
        private const string MethodNameSetContextMenuStyle              = "SetContextMenuStyle";
        private const string MethodNameSetFormLocation                  = "SetFormLocation";
        private const string MethodNameSaveFormLocation                 = "SaveFormLocation";
        private const string MethodNameSetNotifyIconImage               = "SetNotifyIconImage";
        private const string MethodNameUpdateBtnState                   = "UpdateBtnState";
        private const string MethodNameUpdatePanelText                  = "UpdatePanelText";
        private const string MethodNameStopReceive                      = "StopReceive";
        private const string MethodNameOn_NotifyStatus                  = "On_NotifyStatus";
        private const string MethodNameOn_NotifyTotalFileNumber         = "On_NotifyTotalFileNumber";
        private const string MethodNameOn_NotifyTotalFileSize           = "On_NotifyTotalFileSize";
        private const string MethodNameOn_NotifyForeground              = "On_NotifyForeground";
        private const string MethodNameOn_NotifyFileList                = "On_NotifyFileList";
        private const string MethodNameOn_NotifyLastErrorMessage        = "On_NotifyLastErrorMessage";
        #endregion

        #region 通信に関する定数
        /// <summary>通信用 リモートオブジェクト クラスURL</summary>
        private const String URLName   = "scantomobiletrans.rem";
        /// <summary>ipcポート 接頭子</summary>
        private const string PortHead  = @"Port_Raku2_";
        /// <summary>ipcポート パス区切り</summary>
        private const string PathSep   = @"_";

        /// <summary>同報送信種別：スキャナ状態通知</summary>
        private const int SendKindScannerStatus = 1;
        /// <summary>同報送信種別：UDP受信応答</summary>
        private const int SendKindReplyToBroadcast = 2;

        /// <summary>UDPデータ無し エラーコード</summary>
        private const int UdpDataNullErrorCode = -1;

        /// <summary>受信データ解析結果：正常</summary>
        private const uint ResultOK = 0;
        /// <summary>受信データ解析結果：プロトコルエラー</summary>
        private const uint ResultProtocolError = 2;
        /// <summary>受信データ解析結果：パスワード不一致</summary>
        private const uint ResultPasswordNotMatch = 4;
        /// <summary>受信データ解析結果：最大接続台数超過</summary>
        private const uint ResultOverOfConnect = 5;
        /// <summary>受信データ解析結果：送信中</summary>
        private const uint ResultSending = 6;
        /// <summary>受信データ解析結果：送信失敗</summary>
        private const uint ResultFailed = 7;

        /// <summary>ACD パケット種別</summary>
        private const int AcdPacketType = 1;
        /// <summary>ACD パケット名</summary>
        private const string AcdPacketName = "ACD";
        /// <summary>SCD パケット名</summary>
        private const string ScdPacketName = "SCD";
        /// <summary>ACD 返却結果：パスワード不一致</summary>
        private const uint AcdResultPasswordNotMatch = 0x00020001;
        /// <summary>ACD 返却結果：最大接続台数超過</summary>
        private const uint AcdResultOverOfConnect = 0x00020002;
        /// <summary>ACD 返却結果：受信中</summary>
        private const uint AcdResultInReceiving = 0x00020003;
        /// <summary>ACD 返却結果：受信がエラー終了</summary>
        private const uint AcdResultEndWithAnError = 0x00020004;

        /// <summary>ソケットエラー：呼び出し中断</summary>
        private const int WSAEINTR = 10004;
        /// <summary>ソケットエラー：アクセス拒否</summary>
        private const int WSAEACCES = 10013;
        /// <summary>ソケットエラー：アドレス使用中</summary>
        private const int WSAEADDRINUSE = 10048;
        #endregion

        #region 設定ファイルキー
        /// <summary>設定ファイルキー設定ファイル名</summary>
        private const string SettingExeName = "ScanToMobile.exe";
        /// <summary>設定ファイル起動時引数</summary>
        private const string SettingArgs    = "/b";
        /// <summary>設定ファイルキー送信バッファサイズ</summary>
        private const string BUFFSIZE_SENDING         = "Buffsize_Sending";
        /// <summary>設定ファイルキースリープサイクル</summary>
        private const string SLEEP_SENDING            = "Sleep_Sending";
        #endregion

        #region フォームの領域
        #region 閉じるボタン
        /// <summary>閉じるボタンを無効にするためのフラグ(無効)</summary>
        private const uint SC_CLOSE = 0xF060;
        /// <summary>閉じるボタンを無効にするためのフラグ</summary>
        private const uint MF_BYCOMMAND = 0x0;
        /// <summary>閉じるボタン取得Win32メソッドフラグ：システムメニュ初期化なし</summary>
        private const uint NotInitSystemMenu = 0;
        /// <summary>閉じるボタン取得Win32メソッドフラグ：システムメニュ初期化</summary>
        private const uint InitSystemMenu = 1;
        #endregion
        #endregion

        #region ネットワーク確認
        /// <summary>ネットワーク確認回数</summary>
        private const int CheckNetworkCnt = 20;
        /// <summary>ネットワーク確認間隔</summary>
        private const int CheckNetworkInterval = 500;
        #endregion

        /// <summary>最大接続台数下限値</summary>
        private const int MaxConnectCountLowerLimit = 1;
        /// <summary>Tcpコネクトタイムアウト</summary>
        private const int ConnectTimeout = 5000;
        /// <summary>Tcpコネクトリトライ回数</summary>
        private const int ConnectRetryCount = 0;
        /// <summary>Tcp応答タイムアウト</summary>
        private const int ReplyTimeout = 5000;
        /// <summary>Tcpネットワークファイル送信タイムアウト</summary>
        private const int NetworkFileSendTimeout = 10000;

        /// <summary>自発的キープアライブ確認間隔</summary>
        private const int KeepAliveCheckInterval = 5000;

        /// <summary>デバイス消滅判定タイミング</summary>
        private const double DecideDisappearTime = 45.0;

        /// <summary>同報送信リトライインターバル</summary>
        private const int BroadcastRetryInterval = 1000;

        /// <summary>バルーンチップ表示時間</summary>
        private const int BalloonDispTime = 10000;

        /// <summary>TCPコネクト Backlog</summary>
        private const int TcpConnectBacklog = 50;
        /// <summary>TCPコネクトポート指定範囲開始番号</summary>
        private const int StartPort = 49152;
        /// <summary>TCPコネクトポート指定範囲終了番号</summary>
        private const int EndPort = 65535;

        /// <summary>フォームの横幅</summary>
        private const int FormSizeWidth = 460;
        /// <summary>デバイス表示領域の高さの最小値</summary>
        private const int DispViewMaxHeightLowerLimit = 2;
        /// <summary>デバイス情報の表示領域１台の高さ</summary>
        private const int HeightOneDevice = 130;
        /// <summary>デバイス情報を表示していない時のフォームの高さ</summary>
        private const int HeightFormWithoutDevice = 161;
        #endregion

        #region プロパティ
        /// <summary>
        /// アプリケーションの送信バッファサイズ
        /// </summary>
        public int BuffsizeAtSendFile
        {
            // Set once in FormMain_Load from the Buffsize_Sending application setting after
            // Util.GetBuffsizeAtSendFile normalises it; a missing or non-numeric setting falls
            // back to Def.BuffsizeDefaultSendFile before this getter is ever read.
            get { return buffsizeAtSendFile; }
        }

        /// <summary>
        /// Sleep サイクル
        /// </summary>
        public int SleepSendingInterval
        {
            // Parsed in FormMain_Load from the Sleep_Sending application setting; a missing key
            // makes Int32.Parse throw, which leaves the value at 0, as does any non-numeric text.
            get { return sleepSendingInterval; }
        }

        /// <summary>
        /// アプリケーションの接続デバイスの台数
        /// </summary>
        public int DispViewCnt
        {
            // Counts devices shown or already accepted for showing; OnRedraw resets it to
            // dispViewList.Count and AnalyzeSCDData compares it with MaxConnectCount before
            // accepting a new device.
            get { return dispViewCnt; }
        }

        /// <summary>
        /// 管理デバイス数の増加
        /// </summary>
        public void IncDispViewCnt()
        {
            // Bumped by AnalyzeSCDData as soon as a device that is not yet displaying is accepted,
            // so a second SCD arriving before the next OnRedraw already sees the slot as taken.
            dispViewCnt++;
        }

        /// <summary>
        /// 管理デバイス数の削減
        /// </summary>
        public void DecDispViewCnt()
        {
            // Counterpart of IncDispViewCnt for callers outside this form; the next OnRedraw
            // overwrites the count with dispViewList.Count, so any drift lasts only until then.
            dispViewCnt--;
        }

        #endregion

        #region 変数定義

        #region フォームで定義
        /// <summary>アプリケーションで接続することができる台数</summary>
        private int MaxConnectCount = MaxConnectCountLowerLimit;
        /// <summary>アプリケーションの送信バッファサイズ</summary>
        private int buffsizeAtSendFile = Def.BuffsizeDefaultSendFile; // バッファサイズの初期値は32K
        #endregion

        #region フォーム以外で定義
        /// <summary>リモートオブジェクト</summary>
        private RemoteObjectClass remoteObj = new RemoteObjectClass();
        /// <summary>ヘルプ ファイルのパス</summary>
        private string helpPath = "";
        /// <summary>今から転送するファイル一覧情報</summary>
        private ArrayList sendFileInfoArray = new ArrayList();
        /// <summary>まだ転送していないファイルの一覧情報</summary>
        private ArrayList sendFileListArray = new ArrayList();
        /// <summary>接続予定デバイス一覧情報</summary>
        private List<DeviceInfoClass> deviceInfoList = new List<DeviceInfoClass>();
        /// <summary>UDP受信機器ネットワーク情報一覧</summary>
        private List<NetworkAddrInfo> IPAddressTable = new List<NetworkAddrInfo>();
        /// <summary>表示リスト</summary>
        private List<DeviceViewForm> dispViewList = new List<DeviceViewForm>();
        /// <summary>TCP待受 ポート使用順位</summary>
        private int searchingIndexPort = StartPort;
        /// <summary>アプリ起動中？フラグ</summary>
        private bool isStartingApplication = true;
        /// <summary>アプリパスワード</summary>
        private byte[] password = new byte[Def.ByteSizePassWord];
        /// <summary>最終エラー表示メッセージ</summary>
        private string lastErrorMessage = "";
        /// <summary>コンピュータ名</summary>
        private string myComputerName = "";
        /// <summary>自MacAddress</summary>
        private string myMacAddress = "";
        /// <summary>デバイス一覧 排他用オブジェクト</summary>
        private readonly object syncObj_DeviceInfoList = new object();
        /// <summary>キャンセル終了通知 排他用オブジェクト</summary>
        private readonly object syncObj_NotifyEndCanceling = new object();
        /// <summary>フォーカス設定メソッド一覧</summary>
        private List<Delegate> setFocusMethodList = new List<Delegate>();
        /// <summary>接続機器数</summary>
        private int dispViewCnt = 0;
        /// <summary>アプリケーション実行モード</summary>
        private int execMode = 0;
        /// <summary>キャンセルで止まったデバイス数</summary>
        private int waitingCancelCnt = 0;
        /// <summary>スキャナ状態</summary>
        private int scannerStatus = 0;
        /// <summary>エラーリストフォーム</summary>
        private ErrorListForm errListForm;
        /// <summary>アプリ状態</summary>
        private AppStatus appStatus = AppStatus.STS_PREPARE_ACCEPT;

        /// <summary>転送ファイル合計サイズ</summary>
        private Int64 sendFileTotalSize = 0;
        /// <summary>送信開始ボタンで接続を待つか？</summary>
        private bool flgWaitingConnect;
        /// <summary>パスワード要求フラグ</summary>
        private int flgPassRequest;
        /// <summary>送信開始ボタンが押されたか？</summary>
        private bool flgClickedBtnStart;
        /// <summary>送信スリープサイクル</summary>
        private int sleepSendingInterval;
        /// <summary>フォーカス遷移処理中か？</summary>
        private bool isRunningSetFocusNextControl;
        #endregion

        #region スレッドで定義
        /// <summary>UDP送受信クラス</summary>
        private UdpClient udpClient = null;
        /// <summary>TCP受信クラス</summary>
        private Socket server = null;
        /// <summary>同報受信ポート</summary>
        private int broadcastPort;
        /// <summary>TCP受信ポート</summary>
        private int tcpReceivePort;
        /// <summary>一度でも表示されたか？</summary>
        private bool wasShowFormEvenOnce = false;

        /// <summary>FormMain_Load の処理を済ませたか</summary>
        private bool isLoaded = false;
        /// <summary>TCP受信スレッド</summary>
        private Thread TcpListenerThread = null;
        /// <summary>同報受信スレッド</summary>
        private Thread UdpReceiveThread = null;

        #endregion
        #endregion

        #region コントロール
        /// <summary>
        /// Owns the tray icons, the context menu and the device timer; Dispose releases them
        /// through this container, which also removes the tray icons from the notification area.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Scrollable host for the DeviceViewForm children; AddAndSendFiles keeps its child order
        /// equal to dispViewList order and stacks them HeightOneDevice pixels apart.
        /// </summary>
        private System.Windows.Forms.Panel panelDispDevices;
        private System.Windows.Forms.Label lblConnectDeviceCount;
        private System.Windows.Forms.Label lblConnectDevice;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Shows the text for appStatus from Util.GetStringAppStatus; FuncWhenStatusChanged swaps
        /// it with lblAppStatusFailSending when the status becomes or leaves STS_FAILED_SENDING.
        /// </summary>
        private System.Windows.Forms.Label lblAppStatus;
        /// <summary>
        /// Tray icon used in normal operation: it carries the context menu and the double-click
        /// handler, while notifyIcon2 stands in for it whenever a modal dialog is up.
        /// </summary>
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_End;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Open;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Setting;
        /// <summary>
        /// Visible only when the registry asked to wait for a connection (flgWaitingConnect);
        /// UpdateBtnState enables it only with pending files and appStatus exactly STS_CONNECTED.
        /// </summary>
        private System.Windows.Forms.Button btnSendStart;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Label panelText2;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Version;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        /// <summary>
        /// Link shown instead of lblAppStatus in STS_FAILED_SENDING; clicking it gathers the failed
        /// files from each displayed device view into the error list form.
        /// </summary>
        private System.Windows.Forms.LinkLabel lblAppStatusFailSending;
        /// <summary>
        /// Second tray icon without context menu or double-click handler;
        /// SetVisibleContextMenu(false) shows it in place of notifyIcon1 so the menu cannot be
        /// opened while a dialog is showing.
        /// </summary>
        private System.Windows.Forms.NotifyIcon notifyIcon2;
        private System.Windows.Forms.Label panelText1;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Refresh;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.PictureBox imageConnect;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Help;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.Button btnClose;
        /// <summary>
        /// Placeholder shown by UpdatePanelText when there is no device to display, holding the
        /// connect image and the two hint labels.
        /// </summary>
        private System.Windows.Forms.Panel panelNoDevices;
        /// <summary>
        /// WinForms timer, so its Tick runs on the UI thread; FormMain_Load sets it to
        /// KeepAliveCheckInterval, and SetVisibleContextMenu pauses it while dialogs are open.
        /// </summary>
        private System.Windows.Forms.Timer timerCheckDevice;
        /// <summary>
        /// Filled from NetUtil.GetMyComputerName the first time PrepareStartingProcess or
        /// RefreshNetwork runs, then kept, since myComputerName is only fetched while empty.
        /// </summary>
        private System.Windows.Forms.Label lblComputerName;
        #endregion

        #region イベント
        /// <summary>
        /// 再描画 を通知するイベント
        /// </summary>
        public event RedrawEventHandler ehRedraw;
        #endregion

        #region デリゲート宣言
        /// <summary>
        /// 再描画 を通知するイベント用デリゲート
        /// </summary>
        /// <param name="sender">呼び出し元インスタンス</param>
        /// <param name="e">イベント引数</param>
        public delegate void RedrawEventHandler(object sender, RedrawEventArgs e);
        #endregion

        #region フォーム領域
        #region 閉じるボタンの無効
        /// <summary>
        /// システムメニュを取得する Win32メソッド
        /// </summary>
        /// <param name="hWnd">フォームのhWnd</param>
        /// <param name="bRevert">メニュ初期化有無</param>
        /// <returns>
        /// システムメニュのハンドル
        /// </returns>
        [DllImport("user32")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, uint bRevert);

        /// <summary>
        /// 閉じるボタンを無効化する Win32メソッド
        /// </summary>
        /// <param name="hMenu">システムメニュのハンドル</param>
        /// <param name="nPosition">閉じるボタンを無にするためのユニークID</param>
        /// <param name="wFlags">閉じるボタンを無にするためのフラグ</param>
        /// <returns>
        /// 0 以外 : 成功
        /// </returns>
        [DllImport("user32")]
        private static extern uint RemoveMenu(IntPtr hMenu, uint nPosition, uint wFlags);

        /// <summary>
        /// 閉じるボタン有効化/無効化の結果を再描画する Win32メソッド
        /// </summary>
        /// <param name="hWnd">フォームのhWnd</param>
        /// <returns>
        /// 成功：True
        /// 失敗：False
        /// </returns>
        [DllImport("user32")]
        private static extern bool DrawMenuBar(IntPtr hWnd);
        #endregion

        #region 最前面表示
        /// <summary>
        /// スレッドIDを取得する Win32メソッド
        /// </summary>
        /// <param name="hWnd">フォームのhWnd</param>
        /// <param name="ProcessId">プロセスID</param>
        /// <returns>
        /// スレッドID
        /// </returns>
        [DllImport("user32")]
        private static extern int GetWindowThreadProcessId(IntPtr hWnd, IntPtr ProcessId);

        /// <summary>
        /// Foregroundウィンドウを取得する Win32メソッド
        /// </summary>
        /// <returns>
        /// foregroundウィンドウのhWnd
        /// </returns>
        [DllImport("user32")]
        private static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// スレッドの入力処理を接続する Win32メソッド
        /// </summary>
        /// <param name="idAttach">自分のスレッドID</param>
        /// <param name="idAttachTo">接続先のスレッドID</param>
        /// <param name="fAttach">接続するか解除するか</param>
        /// <returns>
        /// 成功：True
        /// </returns>
        [DllImport("user32.dll")]
        private static extern bool AttachThreadInput(int idAttach, int idAttachTo, bool fAttach);

        /// <summary>
        /// 最前面にする Win32メソッド
        /// </summary>
        /// <param name="hWnd">フォームのhWnd</param>
        /// <returns>
        /// セット成功：True
        /// </returns>
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);
        #endregion

        #region ログオフ通知受信
        /// <summary>
        /// セッション状態通知設定 メソッド
        /// </summary>
        /// <param name="hWnd">フォームのhWnd</param>
        /// <param name="flg">このセッションのみ</param>
        /// <returns>
        /// 成功：True
        /// 失敗：False
        /// </returns>
        [DllImport("wtsapi32.dll")]
        private static extern bool WTSRegisterSessionNotification(IntPtr hWnd, int flg);

        /// <summary>
        /// セッション状態通知設定 解除メソッド
        /// </summary>
        /// <param name="hWnd">フォームのhWnd</param>
        /// <returns>
        /// 成功：True
        /// 失敗：False
        /// </returns>
        [DllImport("wtsapi32.dll")]
        private static extern bool WTSUnRegisterSessionNotification(IntPtr hWnd);
        #endregion

        #region 定数
        /// <summary>
        /// End通知 定数
        /// </summary>
        private const int WM_QUERYENDSESSION     = 0x0011;
        /// <summary>
        /// セッション状態通知 定数
        /// </summary>
        private const int WM_WTSSESSION_CHANGE   = 0x02B1;
        /// <summary>
        /// セッション状態通知 このセッションのみ
        /// </summary>
        private const int NOTIFY_FOR_THIS_SESSION  = 0;
        /// <summary>
        /// セッション状態通知 定数（コンソール接続）
        /// </summary>
        private const int WTS_CONSOLE_CONNECT      = 1;
        /// <summary>
        /// セッション状態通知 定数（コンソール切断）
        /// </summary>
        private const int WTS_CONSOLE_DISCONNECT   = 2;
        #endregion

        #endregion

        /// <summary>
        /// Positions inside the ArrayList that ReceiveUdp builds and ExecTcpSendForBroadcast
        /// unpacks: index 0 holds the reply IPEndPoint and index 1 the device MAC bytes.
        /// </summary>
        private const int ConnectEndPoint       = 0;
        private const int ConnectMacAddress     = 1;
        /// <summary>
        /// Custom window message handled in WndProc; its WParam carries the scanner state, of which
        /// only 0, 1 and 2 are acted upon.
        /// </summary>
        private const int WM_SCANNERSTATUS      = 32769;
        /// <summary>
        /// Return values for the deviceInfoList sort comparison in OnRedraw, used where one or both
        /// names are null.
        /// </summary>
        private const int CmpResultEven = 0;
        private const int CmpResultMore = 1;
        private const int CmpResultLess = -1;

        /// <summary>
        /// Indices into setFocusMethodList, which FormMain_Load fills in exactly this order;
        /// TabOrderNextControl (-1) asks SetFocusNextControl to advance from whichever control
        /// currently has focus.
        /// </summary>
        private const int TabOrderNextControl = -1;
        private const int TabOrderBtnSendStart = 0;
        private const int TabOrderBtnCancel = 1;
        private const int TabOrderBtnClose = 2;
        private const int TabOrderBtnHelp = 3;
        private const int TabOrderLblFailSend = 4;
        /// <summary>
        /// Highest valid index, so SetFocusNextControl does nothing until setFocusMethodList holds
        /// LastFocusIndex + 1 = 5 delegates.
        /// </summary>
        private const int LastFocusIndex = TabOrderLblFailSend;

        #region コンストラクタ
        /// <summary>
        /// メインフォームクラス コンストラクタ
        /// </summary>
        /// <param name="execMode">アプリケーション実行モード
        ///                        1 : SC:Edit-Viewer
        ///                        2 : スキャンボタン
        ///                        </param>
        /// <param name="helpPath">ヘルプ ファイルのパス</param>
        public MainForm(int execMode, string helpPath)
        {
            // Construction only builds the window and its initial look; sockets, IPC and threads
            // are set up later in FormMain_Load.
            Util.writeTraceLog("MainForm Start", "");

            // Set before anything reads it so DispAppStatusAndIcon below shows the
            // not-yet-accepting text and icon.
            appStatus = AppStatus.STS_PREPARE_ACCEPT;

            // Must run before any control is touched; the label and context menu adjustments below
            // depend on the controls it creates.
            InitializeComponent();
            // The link text comes from the resource file here rather than from the designer
            // resources applied inside InitializeComponent.
            lblAppStatusFailSending.Text = Properties.Resources.AppStatusLabelFailSending;

            // Needs contextMenu, so it has to follow InitializeComponent.
            SetContextMenuStyle(); // XPの場合のContextMenuアイコン表示を無効にする

            // Caps the height so at most two device panels show before panelDispDevices scrolls:
            // 161 + 130 × 2 = 421 pixels high and 460 wide.
            this.MaximumSize     = new Size(FormSizeWidth, 
                                            HeightFormWithoutDevice
                                            + HeightOneDevice * DispViewMaxHeightLowerLimit);
            // Moves focus to whichever device panel is visible so that wheel scrolling reaches the
            // panel rather than a button.
            this.MouseWheel     += new MouseEventHandler(MainForm_MouseWheel);

            // Restores the saved bounds or centres the form; it must run before the form is first
            // shown for StartPosition to take effect.
            SetFormLocation();
            // Starts at 0 because dispViewList is still empty at this point.
            lblConnectDeviceCount.Text = dispViewList.Count.ToString();

            // Mode 2 makes FormMain_Load wait for the network on a separate thread; mode 1
            // suppresses the port-in-use dialog in ReceiveUdp while startup is still in progress.
            this.execMode = execMode;
            // Used by every help call (F1, the Help button, the Help menu item and the error list
            // form).
            this.helpPath = helpPath;

            // With appStatus at STS_PREPARE_ACCEPT this shows the cannot-accept icon and matching
            // status text.
            DispAppStatusAndIcon();
            // Starts with notifyIcon2 and the timer off; the menu-carrying icon appears only once
            // ReceiveUdp reaches STS_NORMAL or a failure path turns it on.
            SetVisibleContextMenu(false);
            // Picks the no-device panel because appStatus is below STS_CONNECTED and dispViewList
            // is empty.
            UpdatePanelText();
                      
            Util.writeTraceLog("MainForm End", "");
        }
        #endregion

        #region リソース解放
        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true</param>
        protected override void Dispose(bool disposing)
        {
            // components holds the notify icons, context menu and timer, so disposing it also
            // removes the tray icons.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region コンポーネント初期化
        /// <summary>
        /// デザイナ サポートに必要なメソッド
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.panelDispDevices = new System.Windows.Forms.Panel();
            this.imageConnect = new System.Windows.Forms.PictureBox();
            this.panelText2 = new System.Windows.Forms.Label();
            this.lblConnectDeviceCount = new System.Windows.Forms.Label();
            this.lblConnectDevice = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblAppStatus = new System.Windows.Forms.Label();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuItem_Open = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripMenuItem_Setting = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripMenuItem_Refresh = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripMenuItem_Help = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripMenuItem_Version = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripMenuItem_End = new System.Windows.Forms.ToolStripMenuItem();
            this.btnSendStart = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.lblAppStatusFailSending = new System.Windows.Forms.LinkLabel();
            this.panelText1 = new System.Windows.Forms.Label();
            this.notifyIcon2 = new System.Windows.Forms.NotifyIcon(this.components);
            this.btnClose = new System.Windows.Forms.Button();
            this.panelNoDevices = new System.Windows.Forms.Panel();
            this.timerCheckDevice = new System.Windows.Forms.Timer(this.components);
            this.lblComputerName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.imageConnect)).BeginInit();
            this.contextMenu.SuspendLayout();
            this.panelNoDevices.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelDispDevices
            // 
            this.panelDispDevices.AccessibleDescription = null;
            this.panelDispDevices.AccessibleName = null;
            resources.ApplyResources(this.panelDispDevices, "panelDispDevices");
            this.panelDispDevices.BackgroundImage = null;
            this.panelDispDevices.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelDispDevices.Font = null;
            this.panelDispDevices.Name = "panelDispDevices";
            // 
            // imageConnect
            // 
            this.imageConnect.AccessibleDescription = null;
            this.imageConnect.AccessibleName = null;
            resources.ApplyResources(this.imageConnect, "imageConnect");
            this.imageConnect.BackgroundImage = null;
            this.imageConnect.Font = null;
            this.imageConnect.Image = global::TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.Properties.Resources.connectImage;
            this.imageConnect.ImageLocation = null;
            this.imageConnect.Name = "imageConnect";
            this.imageConnect.TabStop = false;
            // 
            // panelText2
            // 
            this.panelText2.AccessibleDescription = null;
            this.panelText2.AccessibleName = null;
            resources.ApplyResources(this.panelText2, "panelText2");
            this.panelText2.Font = null;
            this.panelText2.Name = "panelText2";
            // 
            // lblConnectDeviceCount
            // 
            this.lblConnectDeviceCount.AccessibleDescription = null;
            this.lblConnectDeviceCount.AccessibleName = null;
            resources.ApplyResources(this.lblConnectDeviceCount, "lblConnectDeviceCount");
            this.lblConnectDeviceCount.Name = "lblConnectDeviceCount";
            // 
            // lblConnectDevice
            // 
            this.lblConnectDevice.AccessibleDescription = null;
            this.lblConnectDevice.AccessibleName = null;
            resources.ApplyResources(this.lblConnectDevice, "lblConnectDevice");
            this.lblConnectDevice.Name = "lblConnectDevice";
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lblAppStatus
            // 
            this.lblAppStatus.AccessibleDescription = null;
            this.lblAppStatus.AccessibleName = null;
            resources.ApplyResources(this.lblAppStatus, "lblAppStatus");
            this.lblAppStatus.Name = "lblAppStatus";
            // 
            // notifyIcon1
            // 
            resources.ApplyResources(this.notifyIcon1, "notifyIcon1");
            this.notifyIcon1.ContextMenuStrip = this.contextMenu;
            this.notifyIcon1.BalloonTipClicked += new System.EventHandler(this.notifyIcon_BalloonTipClicked);
            this.notifyIcon1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseClick);
            this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseDoubleClick);
            // 
            // contextMenu
            // 
            this.contextMenu.AccessibleDescription = null;
            this.contextMenu.AccessibleName = null;
            resources.ApplyResources(this.contextMenu, "contextMenu");
            this.contextMenu.BackgroundImage = null;
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_Open,
            this.toolStripSeparator1,
            this.ToolStripMenuItem_Setting,
            this.toolStripSeparator2,
            this.ToolStripMenuItem_Refresh,
            this.toolStripSeparator4,
            this.ToolStripMenuItem_Help,
            this.toolStripSeparator5,
            this.ToolStripMenuItem_Version,
            this.toolStripSeparator3,
            this.ToolStripMenuItem_End});
            this.contextMenu.Name = "contextMenu";
            // 
            // ToolStripMenuItem_Open
            // 
            this.ToolStripMenuItem_Open.AccessibleDescription = null;
            this.ToolStripMenuItem_Open.AccessibleName = null;
            resources.ApplyResources(this.ToolStripMenuItem_Open, "ToolStripMenuItem_Open");
            this.ToolStripMenuItem_Open.BackgroundImage = null;
            this.ToolStripMenuItem_Open.Name = "ToolStripMenuItem_Open";
            this.ToolStripMenuItem_Open.ShortcutKeyDisplayString = null;
            this.ToolStripMenuItem_Open.Click += new System.EventHandler(this.ToolStripMenuItem_Open_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.AccessibleDescription = null;
            this.toolStripSeparator1.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // ToolStripMenuItem_Setting
            // 
            this.ToolStripMenuItem_Setting.AccessibleDescription = null;
            this.ToolStripMenuItem_Setting.AccessibleName = null;
            resources.ApplyResources(this.ToolStripMenuItem_Setting, "ToolStripMenuItem_Setting");
            this.ToolStripMenuItem_Setting.BackgroundImage = null;
            this.ToolStripMenuItem_Setting.Name = "ToolStripMenuItem_Setting";
            this.ToolStripMenuItem_Setting.ShortcutKeyDisplayString = null;
            this.ToolStripMenuItem_Setting.Click += new System.EventHandler(this.ToolStripMenuItem_Setting_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.AccessibleDescription = null;
            this.toolStripSeparator2.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // ToolStripMenuItem_Refresh
            // 
            this.ToolStripMenuItem_Refresh.AccessibleDescription = null;
            this.ToolStripMenuItem_Refresh.AccessibleName = null;
            resources.ApplyResources(this.ToolStripMenuItem_Refresh, "ToolStripMenuItem_Refresh");
            this.ToolStripMenuItem_Refresh.BackgroundImage = null;
            this.ToolStripMenuItem_Refresh.Name = "ToolStripMenuItem_Refresh";
            this.ToolStripMenuItem_Refresh.ShortcutKeyDisplayString = null;
            this.ToolStripMenuItem_Refresh.Click += new System.EventHandler(this.ToolStripMenuItem_Refresh_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.AccessibleDescription = null;
            this.toolStripSeparator4.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            // 
            // ToolStripMenuItem_Help
            // 
            this.ToolStripMenuItem_Help.AccessibleDescription = null;
            this.ToolStripMenuItem_Help.AccessibleName = null;
            resources.ApplyResources(this.ToolStripMenuItem_Help, "ToolStripMenuItem_Help");
            this.ToolStripMenuItem_Help.BackgroundImage = null;
            this.ToolStripMenuItem_Help.Name = "ToolStripMenuItem_Help";
            this.ToolStripMenuItem_Help.ShortcutKeyDisplayString = null;
            this.ToolStripMenuItem_Help.Click += new System.EventHandler(this.ToolStripMenuItem_Help_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.AccessibleDescription = null;
            this.toolStripSeparator5.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            // 
            // ToolStripMenuItem_Version
            // 
            this.ToolStripMenuItem_Version.AccessibleDescription = null;
            this.ToolStripMenuItem_Version.AccessibleName = null;
            resources.ApplyResources(this.ToolStripMenuItem_Version, "ToolStripMenuItem_Version");
            this.ToolStripMenuItem_Version.BackgroundImage = null;
            this.ToolStripMenuItem_Version.Name = "ToolStripMenuItem_Version";
            this.ToolStripMenuItem_Version.ShortcutKeyDisplayString = null;
            this.ToolStripMenuItem_Version.Click += new System.EventHandler(this.ToolStripMenuItem_Version_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.AccessibleDescription = null;
            this.toolStripSeparator3.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // ToolStripMenuItem_End
            // 
            this.ToolStripMenuItem_End.AccessibleDescription = null;
            this.ToolStripMenuItem_End.AccessibleName = null;
            resources.ApplyResources(this.ToolStripMenuItem_End, "ToolStripMenuItem_End");
            this.ToolStripMenuItem_End.BackgroundImage = null;
            this.ToolStripMenuItem_End.Name = "ToolStripMenuItem_End";
            this.ToolStripMenuItem_End.ShortcutKeyDisplayString = null;
            this.ToolStripMenuItem_End.Click += new System.EventHandler(this.ToolStripMenuItem_End_Click);
            // 
            // btnSendStart
            // 
            this.btnSendStart.AccessibleDescription = null;
            this.btnSendStart.AccessibleName = null;
            resources.ApplyResources(this.btnSendStart, "btnSendStart");
            this.btnSendStart.BackgroundImage = null;
            this.btnSendStart.Font = null;
            this.btnSendStart.Name = "btnSendStart";
            this.btnSendStart.UseVisualStyleBackColor = true;
            this.btnSendStart.Click += new System.EventHandler(this.btnSendStart_Click);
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
            // lblAppStatusFailSending
            // 
            this.lblAppStatusFailSending.AccessibleDescription = null;
            this.lblAppStatusFailSending.AccessibleName = null;
            resources.ApplyResources(this.lblAppStatusFailSending, "lblAppStatusFailSending");
            this.lblAppStatusFailSending.Name = "lblAppStatusFailSending";
            this.lblAppStatusFailSending.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblAppStatusFailSending_LinkClicked);
            // 
            // panelText1
            // 
            this.panelText1.AccessibleDescription = null;
            this.panelText1.AccessibleName = null;
            resources.ApplyResources(this.panelText1, "panelText1");
            this.panelText1.Name = "panelText1";
            // 
            // notifyIcon2
            // 
            resources.ApplyResources(this.notifyIcon2, "notifyIcon2");
            this.notifyIcon2.BalloonTipClicked += new System.EventHandler(this.notifyIcon_BalloonTipClicked);
            this.notifyIcon2.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseClick);
            // 
            // btnClose
            // 
            this.btnClose.AccessibleDescription = null;
            this.btnClose.AccessibleName = null;
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.BackgroundImage = null;
            this.btnClose.Font = null;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // panelNoDevices
            // 
            this.panelNoDevices.AccessibleDescription = null;
            this.panelNoDevices.AccessibleName = null;
            resources.ApplyResources(this.panelNoDevices, "panelNoDevices");
            this.panelNoDevices.BackgroundImage = null;
            this.panelNoDevices.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelNoDevices.Controls.Add(this.imageConnect);
            this.panelNoDevices.Controls.Add(this.panelText1);
            this.panelNoDevices.Controls.Add(this.panelText2);
            this.panelNoDevices.Font = null;
            this.panelNoDevices.Name = "panelNoDevices";
            // 
            // timerCheckDevice
            // 
            this.timerCheckDevice.Tick += new System.EventHandler(this.timerCheckDevice_Tick);
            // 
            // lblComputerName
            // 
            this.lblComputerName.AccessibleDescription = null;
            this.lblComputerName.AccessibleName = null;
            resources.ApplyResources(this.lblComputerName, "lblComputerName");
            this.lblComputerName.AutoEllipsis = true;
            this.lblComputerName.Font = null;
            this.lblComputerName.Name = "lblComputerName";
            // 
            // MainForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.lblComputerName);
            this.Controls.Add(this.panelNoDevices);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblAppStatusFailSending);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSendStart);
            this.Controls.Add(this.lblConnectDevice);
            this.Controls.Add(this.lblAppStatus);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblConnectDeviceCount);
            this.Controls.Add(this.panelDispDevices);
            this.DoubleBuffered = true;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.ShowInTaskbar = false;
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.Activated += new System.EventHandler(this.MainForm_Activated);
            this.VisibleChanged += new System.EventHandler(this.MainForm_VisibleChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.imageConnect)).EndInit();
            this.contextMenu.ResumeLayout(false);
            this.panelNoDevices.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region アプリケーション状態 プロパティ
        /// <summary>
        /// アプリケーション状態プロパティ
        /// </summary>
        /// <value>アプリケーション状態</value>
        /// <returns>アプリケーション状態</returns>
        public AppStatus AppStatus
        {
            // Read from worker threads and remote callers; comparisons elsewhere rely on the enum
            // order, for example appStatus >= STS_SENDING covering both sending and failed
            // sending.
            get { return appStatus; }
        }
        #endregion

        #region キャンセル終了通知メソッド
        /// <summary>
        /// 各端末のキャンセル終了を受け取り、全端末が止まったら後処理をする
        /// </summary>
        public void NotifyEndCanceling()
        {
            // Each cancelled device reports here; btnCancel_Click preset waitingCancelCnt to the
            // number of devices, and the lock keeps concurrent reports from losing a decrement.
            lock (syncObj_NotifyEndCanceling)
            {
                // Floors the count at zero so extra reports cannot push it negative.
                if (waitingCancelCnt > 0) 
                {
                    waitingCancelCnt--;
                }
            }

            // Runs the shared clean-up when the last device has reported; with three devices the
            // third call brings the count from 1 to 0 and enters this block.
            if (waitingCancelCnt == 0)
            {
                int i;
                for (i = 0; i < deviceInfoList.Count; i++) 
                {
                    // Called with false for every device, unlike the true that btnCancel_Click
                    // passed when starting the cancel.
                    deviceInfoList[i].DeviceViewAddress.StopSending(false);
                }

                // Drops files not yet handed to any device so UpdatePanelText shows the no-file
                // message and UpdateBtnState keeps Start disabled.
                sendFileListArray.Clear();
                sendFileTotalSize = 0;

                UpdatePanelText();
                // With false it deletes only Delete-flagged files and never asks; it must run
                // before the clear below because it walks sendFileInfoArray.
                DeleteFile(false);

                // Emptying the job list disables Cancel and re-enables Close in UpdateBtnState.
                sendFileInfoArray.Clear();
                UpdateBtnState();

                // Focus lands on Start or, if that cannot take focus, on the next control in tab
                // order.
                SetFocusNextControl(TabOrderBtnSendStart);

                // A redraw without adding files lets SelectAvailableView recompute appStatus from
                // the stopped devices.
                OnRedraw(new RedrawEventArgs(false)); // false = ファイルを追加しない

            }
        }
        #endregion

        #region TCPコネクト状態確認メソッド
        /// <summary>
        /// TCP状態確認メソッド
        /// </summary>
        /// <param name="inMacAddress">確認対象のMACアドレス</param>
        /// <returns>
        /// パラメータが指定したMACアドレスの機器が、アプリケーションで管理しているリストの中にあるか？
        ///      TRUE    ：アプリケーションで接続中
        ///      FALSE   ：未接続
        /// </returns>
        public bool CheckTcpConnectStatus(byte[] inMacAddress)
        {
            // Public check used from outside this form; any exception, such as a MAC array shorter
            // than six bytes, is logged and reported as not connected.
            try
            {
                // Holds the device-list lock so ReceiveUdp, AnalyzeSCDData and CheckDeviceStatus
                // cannot change the list mid-scan.
                lock (syncObj_DeviceInfoList)
                {
                    for (int x = 0; x < deviceInfoList.Count; x++)
                    {
                        int cnt = 0; // MacAddressのバイトの比較一致回数
                        // Compares the first six bytes only, counting equal positions; a device
                        // matches when all six agree.
                        for (int i = 0; i < 6; i++)
                        {
                            if (inMacAddress[i] == deviceInfoList[x].MacAddress[i])
                            {
                                cnt++;
                            }
                        }

                        if (cnt == 6)
                        {
                            // Found but without a live client socket, for example after the device
                            // dropped its TCP connection, counts as not connected.
                            if (deviceInfoList[x].DeviceViewAddress.Client == null
                                || deviceInfoList[x].DeviceViewAddress.Client.Connected == false)
                            {
                                Util.writeTraceLog(MethodNameCheckTcpConnectStatus, string.Format("Return {0}", false));
                                return false;
                            }
                            else
                            {
                                Util.writeTraceLog(MethodNameCheckTcpConnectStatus, string.Format("Return {0}", true));
                                return true;
                            }
                        }
                    }
                }//lock
            }
            catch (Exception e)
            {
                Util.writeWarningLog("Exception", e.Message);
                return false;
            }

            // No entry with the same six MAC bytes exists.
            Util.writeTraceLog(MethodNameCheckTcpConnectStatus, string.Format("Return {0}", false));
            return false;
        }
        #endregion

        #region WndProc
        /// <summary>
        /// このフォームのメッセージを処理する
        /// </summary>
        /// <param name="m">Windowsメッセージ</param>
        protected override void WndProc(ref Message m)
        {
            // Runs on the UI thread, so the handlers below may touch controls directly.
            int scannerStatusParam;

            switch (m.Msg)
            {
                // シャットダウン、ログオフを検知する
                case (WM_QUERYENDSESSION):
                    // Lets FormMain_FormClosing allow the close instead of cancelling it and
                    // hiding the form.
                    isShutdown = true;
                    break;

                // スキャナ状態変更通知
                case (WM_SCANNERSTATUS):
                    // The new scanner state arrives in WParam; LParam is not read.
                    IntPtr pWParam = m.WParam;
                    scannerStatusParam = pWParam.ToInt32();

                    // Only values 0, 1 and 2 are stored and broadcast; any other value is ignored
                    // and scannerStatus keeps its previous value.
                    switch (scannerStatusParam) 
                    {
                    // Open
                    case 0 : // fall through
                    // Close
                    case 1 : // fall through
                    // Scanning
                    case 2 :
                        scannerStatus = scannerStatusParam;
                        // Starts one thread per connected device, so the message loop is not held
                        // up by TCP connects.
                        SendScannerStatus();
                        break;
                    }
                    break;

                // セッション状態変更通知
                case (WM_WTSSESSION_CHANGE):
                    IntPtr pSessionParam = m.WParam;
                    switch (pSessionParam.ToInt32())
                    {
                        // コンソール接続
                        case (WTS_CONSOLE_CONNECT):
                            // Reattaching the console restarts reception only if it had been
                            // stopped; true lets PrepareStartingProcess show a dialog on failure.
                            if (AppStatus == AppStatus.STS_CANNOT_ACCEPT)
                            {
                                PrepareStartingProcess(true);
                            }
                            break;

                        // コンソール切断
                        case (WTS_CONSOLE_DISCONNECT):
                            // Only the idle listening state is torn down on console disconnect;
                            // while a device is connected or files are sending, reception keeps
                            // running.
                            if (AppStatus == AppStatus.STS_NORMAL)
                            {
                                // Closes both sockets and aborts the listener threads before the
                                // status is lowered.
                                StopReceive();

                                // アプリケーションで接続できない状態にする
                                appStatus = AppStatus.STS_CANNOT_ACCEPT;
                                DispAppStatusAndIcon();
                                UpdatePanelText();
                            }
                            break;

                        default:
                            break;
                    }
                    break;
            }

            // Always passed on, so Windows still sees its default handling of the shutdown query
            // and session messages.
            base.WndProc(ref m);
        }
        #endregion

        #region Tabキーオーバーライド
        /// <summary>
        /// ダイアログボックスのキー処理をする
        /// </summary>
        /// <param name="keyData">キーのデータ</param>
        /// <returns>処理した：true、それ以外：基底クラスの結果</returns>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Tabキーのみ独自にフォーカス遷移させる
            if ((keyData & Keys.KeyCode) == Keys.Tab) 
            {
                // The flag blocks re-entry while a focus move is in progress; the key is swallowed
                // either way.
                if (isRunningSetFocusNextControl == false)
                {
                    SetFocusNextControl(TabOrderNextControl);
                }
                // Returning true stops the default Tab navigation; because only the key code is
                // tested, Shift+Tab moves forward too.
                return true;
            }

            // 基底クラスのメソッドを呼び出す
            return base.ProcessDialogKey(keyData);
        }
        #endregion

        #region 再描画
        /// <summary>
        /// 再描画 イベント呼び出しメソッド
        /// </summary>
        /// <param name="e">ファイル追加有無等のイベント引数</param>
        protected virtual void OnRedraw(RedrawEventArgs e)
        {
            // ehRedraw gets OnRedraw(object, RedrawEventArgs) attached in FormMain_Load; before
            // that nothing is subscribed and this call does nothing.
            if (ehRedraw != null)
            {
                ehRedraw(this, e);
            }
        }
        #endregion

        #region マウスホイール 検知イベント
        /// <summary>
        /// マウスホイール 検知イベントハンドラ
        /// </summary>
        /// <param name="sender">イベントの発生元からの通知</param>
        /// <param name="e">マウスボタンと位置の情報</param>
        private void MainForm_MouseWheel(object sender, MouseEventArgs e)
        {
            // Whichever panel is visible takes focus, so the wheel scrolls the device list when it
            // is shown.
            if (panelDispDevices.Visible == true)
            {
                panelDispDevices.Focus();
            }
            else
            {
                panelNoDevices.Focus();
            }
        }
        #endregion

        #region MainForm 有効化 検知イベント
        /// <summary>
        /// MainForm 有効化 検知イベントハンドラ
        /// </summary>
        /// <param name="sender">イベントの発生元からの通知</param>
        /// <param name="e">イベントに関連するデータ</param>
        private void MainForm_Activated(object sender, EventArgs e)
        {
            // Every activation resets focus to Start, falling through to the next focusable
            // control when Start is hidden or disabled.
            SetFocusNextControl(TabOrderBtnSendStart);
        }
        #endregion

        #region Key 押下時イベント
        /// <summary>
        /// Key 押下時イベントハンドラ
        /// </summary>
        /// <param name="sender">イベントの発生元からの通知</param>
        /// <param name="e">イベント発生時キー状態</param>
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            // ヘルプ呼び出し（F1）
            if (e.KeyCode == Keys.F1)
            {
                // The form sees F1 even when a button has focus because KeyPreview is set in
                // InitializeComponent.
                string key = Util.GetHelpKeyword(Def.HLP_FORMCODE_MAIN);
                // A throwaway Control serves as the help parent; the topic comes from the
                // main-form help code.
                Help.ShowHelp(new Control(), helpPath, HelpNavigator.TopicId, key);
            }
        }

        #endregion

        #region MainForm 表示状態Changed 検知イベント
        /// <summary>
        /// MainForm 表示状態Changed 検知イベントハンドラ
        /// </summary>
        /// <param name="sender">イベントの発生元からの通知</param>
        /// <param name="e">イベントに関連するデータ</param>
        private void MainForm_VisibleChanged(object sender, EventArgs e)
        {
            // 送信完了後にフォームが閉じられたら、各デバイスの状態を初期化する
            if (this.Visible == false && appStatus == AppStatus.STS_SENT)
            {
                // After a finished job the form's hiding resets each device view so the next
                // redraw no longer treats them as sent.
                for (int i = 0; i < deviceInfoList.Count; i++)
                {
                    if (deviceInfoList[i].DeviceViewAddress != null)
                    {
                        deviceInfoList[i].DeviceViewAddress.ResetParameter();
                    }
                }
                // SelectAvailableView re-derives appStatus from the reset views, which may take it
                // out of STS_SENT.
                OnRedraw(new RedrawEventArgs(false));
            }
        }
        #endregion

        #region FormMain 読込時イベント
        /// <summary>
        /// FormMain 読込時イベントハンドラ
        /// </summary>
        /// <param name="sender">イベントの発生元からの通知</param>
        /// <param name="e">イベントに関連するデータ</param>
        private void FormMain_Load(object sender, EventArgs e)
        {
            // Mono raises Load again when the hidden form is first shown; the work below runs once.
            if (isLoaded)
            {
                // Leaves without a trace entry; the first pass already did the full setup.
                return;
            }
            isLoaded = true;
            // The remainder runs exactly once per process, guarded by isLoaded.
            Util.writeTraceLog("FormMain_Load Start", "");
            // 再描画イベント
            ehRedraw += new RedrawEventHandler(OnRedraw);

            // Delegates are added in TabOrder index order (Start, Cancel, Close, Help, fail link);
            // each wraps Control.Focus, whose bool result tells SetFocusNextControl whether focus
            // was taken.
            setFocusMethodList.Add(new SetFocusBtnSendStartDelegate(btnSendStart.Focus));
            setFocusMethodList.Add(new SetFocusBtnCancelDelegate(btnCancel.Focus));
            setFocusMethodList.Add(new SetFocusBtnCloseDelegate(btnClose.Focus));
            setFocusMethodList.Add(new SetFocusBtnHelpDelegate(btnHelp.Focus));
            setFocusMethodList.Add(new SetFocusLblFailSendDelegate(lblAppStatusFailSending.Focus));

            // The form starts hidden, and only the tray icon shows. Mono makes the form visible only
            // after Load returns, so the hide is also posted to run after it.
            Visible = false;
            BeginInvoke(new MethodInvoker(delegate { Visible = false; }));


            // 自アプリケーションをセッション状態通知に登録する
            if (WTSRegisterSessionNotification(Handle, NOTIFY_FOR_THIS_SESSION) == false)
            {
                // On failure only a warning is logged; console connect and disconnect messages
                // will then not reach WndProc.
                Util.writeWarningLog("WTSRegisterSessionNotification Error At Loading", "");
            }

            // アプリケーション設定 取得
            string sbuffsizeAtSendFile = "";
            // Both settings start empty; a missing key yields null from AppSettings, which the
            // Int32.Parse calls below turn into their defaults.
            string ssleepSendingInterval = "";

            try
            {
                // Read through the older ConfigurationSettings API; a failure to read the
                // configuration at all is fatal and ends the process.
                sbuffsizeAtSendFile = System.Configuration.ConfigurationSettings.AppSettings[BUFFSIZE_SENDING];
                ssleepSendingInterval = System.Configuration.ConfigurationSettings.AppSettings[SLEEP_SENDING];
            }
            catch
            {
                string displaymsg = String.Format(Properties.Resources.MsgInternalError, (int)Def.DispErrorCode.ErrAccessConfig);
                Util.writeErrorLog("Display message", displaymsg);

                SetVisibleContextMenu(false);
                MessageBox.Show(displaymsg, Properties.Resources.AppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                Util.writeTraceLog("FormMain_Load End", "");
                // Environment.Exit inside ApplicationExit ends the process, so nothing after this
                // line runs on this path.
                ApplicationExit();

            }

            try
            {
                // Int32.Parse throws on null or non-numeric text, which the catch turns into the
                // default buffer size.
                buffsizeAtSendFile = Util.GetBuffsizeAtSendFile(Int32.Parse(sbuffsizeAtSendFile));
            }
            catch
            {
                buffsizeAtSendFile = Def.BuffsizeDefaultSendFile;
            }
            // Logs the effective size so the setting actually used can be checked after the fact.
            Util.writeTraceLog("Writing Buffer Size = " + buffsizeAtSendFile + "byte", "");

            try
            {
                // Missing or invalid text leaves 0, which callers of SleepSendingInterval receive
                // as-is.
                sleepSendingInterval = Int32.Parse(ssleepSendingInterval);
            }
            catch
            {
                sleepSendingInterval = 0;
            }



            // IPCを利用して他プロセスからの通知を受け付ける
            try
            {
                // ポート名：アプリケーションを実行したドメイン＋ログイン名の組み合わせ
                string userPort = PortHead + Environment.UserDomainName + PathSep + Environment.UserName;

                // The channel name joins PortHead, the domain and the user name with PathSep,
                // giving one endpoint per logged-on user; if creating or registering it throws,
                // the catch below exits.
                IpcServerChannel channel = new IpcServerChannel(userPort);
                ChannelServices.RegisterChannel(channel, false);
                // A fresh object replaces the one from the field initializer; all handlers are
                // attached before Marshal publishes it, so no remote call finds an event without a
                // handler.
                remoteObj = new RemoteObjectClass();

                // These handlers run on remoting threads, not the UI thread, which is why
                // On_NotifyFileList marshals itself onto the UI thread.
                remoteObj.NotifyStatus += new RemoteObjectClass.NotifyStatusHandler(On_NotifyStatus);
                remoteObj.NotifyTotalFileNumber += new RemoteObjectClass.NotifyTotalFileNumberHandler(On_NotifyTotalFileNumber);
                remoteObj.NotifyTotalFileSize += new RemoteObjectClass.NotifyTotalFileSizeHandler(On_NotifyTotalFileSize);
                remoteObj.NotifyForeground += new RemoteObjectClass.NotifyForegroundHandler(On_NotifyForeground);
                remoteObj.NotifyFileList += new RemoteObjectClass.NotifyFileListHandler(On_NotifyFileList);
                remoteObj.NotifyLastErrorMessage += new RemoteObjectClass.NotifyLastErrorMessageHandler(On_NotifyLastErrorMessage);

                // Publishes this one instance under URLName so every client of the channel talks
                // to the same object and therefore to this form.
                RemotingServices.Marshal(remoteObj, URLName, typeof(RemoteObjectClass));
            }
            catch
            {
                // Lowered before the dialog so the state is consistent for anything reading it
                // before the process exits.
                appStatus = AppStatus.STS_CANNOT_ACCEPT;

                string displaymsg = String.Format(Properties.Resources.MsgInternalError, (int)Def.DispErrorCode.ErrRemoteObjectCreate);
                Util.writeErrorLog("Display message", displaymsg);

                SetVisibleContextMenu(false);
                MessageBox.Show(displaymsg, Properties.Resources.AppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                Util.writeTraceLog("FormMain_Load End", "");
                ApplicationExit();
            }

            // 接続きれた機器の削除チェック用のタイマスタート
            timerCheckDevice.Interval = KeepAliveCheckInterval;
            // Every 5000 ms the timer runs CheckDeviceStatus, which drops devices silent for more
            // than 45 seconds.
            timerCheckDevice.Enabled = true;

            // スキャンボタンからの起動時にネットワークが使えない場合は、別スレッドでリトライする
            if (execMode == 2 && !NetUtil.CheckNetworkAvailable())
            {
                // Started from the scan button without a network: a background thread polls up to
                // 20 times at 500 ms (about 10 seconds) before preparing anyway, keeping Load from
                // blocking.
                Thread retryThread = new Thread(new ThreadStart(CheckNetworkAvailableAndRetry));
                retryThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                retryThread.IsBackground = true;
                retryThread.Start();
            }
            else
            {
                // Runs on the UI thread directly; false means a missing network is only shown in
                // the tray, not in a dialog.
                PrepareStartingProcess(false); // 起動時はダイアログボックスを出さない
            }

            Util.writeTraceLog("FormMain_Load End", "");


        }
        #endregion

        #region 起動リトライ処理
        /// <summary>
        /// 起動リトライ
        /// </summary>
        private void CheckNetworkAvailableAndRetry()
        {
            // Stops polling at the first success; after 20 failures it still falls through to the
            // prepare step.
            for (int i = 0; i < CheckNetworkCnt; i++)
            {
                if (NetUtil.CheckNetworkAvailable())
                {
                    break;
                }
                System.Threading.Thread.Sleep(CheckNetworkInterval);
            }
            // Called on this background thread, so PrepareStartingProcess re-invokes itself on the
            // UI thread; if the network is still absent it enters the cannot-accept state without
            // a dialog.
            PrepareStartingProcess(false);
        }
        #endregion

        #region アプリ 起動前準備 実行メソッド
        /// <summary>
        /// アプリ 起動前準備 実行メソッド
        /// </summary>
        /// <param name="isDispMessage">エラー時にダイアログを表示するか</param>
        private void PrepareStartingProcess(bool isDispMessage)
        {
            // Called from the retry thread as well as from UI handlers; Invoke blocks the caller
            // until the UI thread has finished the work.
            if (this.InvokeRequired)
            {
                this.Invoke(new PrepareStartingProcessDelegate(PrepareStartingProcess), new object[] { isDispMessage });
                return;
            }

            Util.writeTraceLog("PrepareStartingProcess Start", "");

            // Fills flgWaitingConnect, password, flgPassRequest and broadcastPort through ref; all
            // later TCP and UDP work depends on them, so a failed read ends the process.
            if (Util.GetRegValue(ref flgWaitingConnect, ref password, ref flgPassRequest, ref broadcastPort) == false)
            {
                appStatus = AppStatus.STS_CANNOT_ACCEPT;

                string displaymsg = String.Format(Properties.Resources.MsgInternalError, (int)Def.DispErrorCode.ErrAccessRegistry);
                Util.writeErrorLog("Display message", displaymsg);

                SetVisibleContextMenu(false);
                MessageBox.Show(displaymsg, Properties.Resources.AppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                Util.writeTraceLog("PrepareStartingProcess End", "");
                ApplicationExit();
            }

            // Without a network the application stays installed in the tray in a cannot-accept
            // state from which Refresh or a console reconnect can retry.
            if (NetUtil.CheckNetworkAvailable() == false)
            {
                // Marks startup as finished so later errors in ReceiveUdp show their dialog.
                isStartingApplication = false; // 起動を失敗
                // Kept in lastErrorMessage so remote callers can read it through
                // On_NotifyLastErrorMessage.
                lastErrorMessage = String.Format(Properties.Resources.MsgNetworkIsNotAvailable, (int)Def.DispNetworkErrorCode.ErrNetworkIsNotAvailable);               
                appStatus = AppStatus.STS_CANNOT_ACCEPT;                                        // アプリケーションで接続できない状態にする

                // コンテキストメニュの状態を更新
                SetEnableOpen(false);   // アプリの選択を無効
                // Settings are offered only while the form is hidden, matching
                // ToolStripMenuItem_Setting_Click, which refuses while visible.
                if (this.Visible == false)
                {
                    SetEnableSetting(true);
                }
                SetEnableRefresh(true); // アプリの再起動を可能に
                SetEnableEnd(true);     // アプリ終了を可能に

                // ステータスバー、コンテキストメニュの状態を更新
                DispAppStatusAndIcon();
                // Shows the menu icon so Refresh and End can be reached.
                SetVisibleContextMenu(true);       // アイコンを表示

                // フォームの状態を更新
                UpdatePanelText();

                // True when coming from the settings menu or a console reconnect; the startup
                // paths pass false and stay silent.
                if (isDispMessage == true)
                {
                    // Swaps to the menu-less icon for the length of the modal dialog, then back.
                    SetVisibleContextMenu(false);
                    Util.writeWarningLog("Display message", lastErrorMessage);
                    MessageBox.Show(this,
                                    lastErrorMessage,
                                    Properties.Resources.AppName,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);
                    SetVisibleContextMenu(true);
                }

                Util.writeTraceLog("PrepareStartingProcess End", "");

                return;

            }

            // Fetched once and cached; an empty string means it has not been read yet.
            if (myComputerName == "")
            {
                myComputerName = NetUtil.GetMyComputerName();
                lblComputerName.Text = string.Format(
                    Properties.Resources.lblComputerName,
                    myComputerName);
            }

            if (myMacAddress == "")
            {
                // The own MAC address goes into every broadcast reply and scanner status message,
                // so failing to read it ends the process.
                if (NetUtil.GetNetworkAddress(ref myMacAddress) == false)
                {
                    appStatus = AppStatus.STS_CANNOT_ACCEPT;

                    string displaymsg = String.Format(Properties.Resources.MsgInternalError, (int)Def.DispErrorCode.ErrPCMacAddress);
                    Util.writeErrorLog("Display message", displaymsg);

                    SetVisibleContextMenu(false);
                    MessageBox.Show(displaymsg, Properties.Resources.AppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                    Util.writeTraceLog("PrepareStartingProcess End", "");
                    ApplicationExit();
                }
            }

            // Stays at STS_PREPARE_ACCEPT until ReceiveUdp has bound its socket and moves to
            // STS_NORMAL.
            appStatus = AppStatus.STS_PREPARE_ACCEPT;
            UpdatePanelText();
            UpdateBtnState();
            SetFocusNextControl(TabOrderBtnSendStart);

            // The listener thread binds the TCP port first and then starts ReceiveUdp, so
            // tcpReceivePort is set before any UDP reply advertises it.
            TcpListenerThread = new Thread(new ThreadStart(ReceiveTcpAccept));
            TcpListenerThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            TcpListenerThread.IsBackground = true;
            TcpListenerThread.Start();
            Util.writeTraceLog("PrepareStartingProcess End", "");
        }

        #endregion

        #region デバイス状態確認メソッド
        /// <summary>
        /// デバイス状態確認メソッド
        /// 一定時間UDPを受信していないデバイスを削除する
        /// </summary>
        private void CheckDeviceStatus()
        {
            // Runs from the timer on the UI thread and shares deviceInfoList with the network
            // threads through the lock.
            Util.writeTraceLog("CheckDeviceStatus Start", "");

            bool ischanged = false;
            // While sending or failed, no device is dropped, so a device that stops broadcasting
            // mid-transfer keeps its panel.
            if (appStatus < AppStatus.STS_SENDING)  // 送信中は検知しない
            {
                lock (syncObj_DeviceInfoList)
                {
                    DateTime nowTime = DateTime.Now;
                    // Walks backwards so RemoveAt does not shift entries that have not been
                    // checked yet.
                    for (int i = deviceInfoList.Count - 1; i >= 0; i--)
                    {
                        TimeSpan ts = nowTime - deviceInfoList[i].UdpReceiveTime; // UDP受信タイミングの差分
                        // Math.Abs also catches a clock set backwards; for example, last UDP 46 s
                        // before the tick gives 46 > 45 and removes the device if its view status
                        // is not above STS_SENT.
                        if (Math.Abs(ts.TotalSeconds) > DecideDisappearTime       // 45秒以上UDPを受信していない かつ
                            && deviceInfoList[i].DeviceViewAddress.Status <= DeviceStatus.STS_SENT) // 送信中、送信エラーでない
                        {
                            Util.writeWarningLog("Delete DeviceInfo Of No UDP", deviceInfoList[i].Name);

                            // The view is told to terminate and the reference cleared before the
                            // entry leaves the list.
                            deviceInfoList[i].DeviceViewAddress.WillTerminate();
                            deviceInfoList[i].DeviceViewAddress = null;
                            deviceInfoList.RemoveAt(i);
                            ischanged = true;
                        }
                    }
                }
            }

            if (ischanged)
            {
                // Redraws only when something was removed, which also re-derives appStatus and may
                // trigger the disconnect balloon.
                OnRedraw(new RedrawEventArgs(false));
            }
            Util.writeTraceLog("CheckDeviceStatus End", "");
        }
        #endregion

        #region TimerTickイベント
        /// <summary>
        /// タイマEvent
        /// </summary>
        /// <param name="sender">タイマ</param>
        /// <param name="e">イベントの情報</param>
        private void timerCheckDevice_Tick(object sender, EventArgs e)
        {
            // WinForms timer ticks arrive on the UI thread, so the sweep runs there.
            CheckDeviceStatus();
        }

        #endregion

        #region メッセージダイアログ表示メソッド
        /// <summary>
        /// ダイアログボックスを表示する
        /// </summary>
        /// <param name="msg">表示メッセージ</param>
        private void DispMessageBox(String msg)
        {
            // UI表示のため、別スレッドの呼び出しを制御する
            if (this.InvokeRequired)
            {
                // Invoke makes the calling network thread wait until the user has closed the
                // dialog, keeping the tray-icon swap around it in order.
                this.Invoke(new DispMessageBoxDelegate(DispMessageBox), new object[] { msg });
                return;
            }

            MessageBox.Show(this, msg, Properties.Resources.AppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        #endregion

        #region スキャナ状態送信メソッド 外部呼び出し
        /// <summary>
        /// スキャナ状態を各デバイスに送信するために、スレッド起動する
        /// </summary>
        private void SendScannerStatus()
        {
            // Called from WndProc on the UI thread; the device list is read without the lock here.
            Util.writeTraceLog("SendScannerStatus Start", "");

            for (int i = 0; i < deviceInfoList.Count; i++)
            {
                // IpAddress and PortForBroadcast are filled by ReceiveUdp; a device with no UDP
                // information yet cannot be reached.
                if (deviceInfoList[i].IpAddress == "" || deviceInfoList[i].PortForBroadcast == 0)
                {
                    continue;
                }

                DeviceViewForm dspDeviceView = deviceInfoList[i].DeviceViewAddress;

                // Devices below STS_CONNECTED are skipped.
                if (dspDeviceView.Status < DeviceStatus.STS_CONNECTED)
                {
                    continue;
                }

                // Requires a live TCP client for the device, the same test CheckTcpConnectStatus
                // uses.
                if (dspDeviceView.Client == null || dspDeviceView.Client.Connected == false)
                {
                    continue;
                }

                // One background thread per device so that a slow or failing connect to one device
                // neither blocks the UI nor delays the others.
                Thread exec_thread =
                    new Thread(new ParameterizedThreadStart(ExecSendScannerStatus));
                exec_thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                exec_thread.IsBackground = true;
                exec_thread.Start(deviceInfoList[i]);

            }

            Util.writeTraceLog("SendScannerStatus End", "");

        }
        #endregion

        #region スキャナ状態送信メソッド
        /// <summary>
        /// スキャナ状態を送信する
        /// </summary>
        /// <param name="o">接続対象機器情報</param>
        private void ExecSendScannerStatus(Object o)
        {
            // Runs on its own background thread, one per device.
            Util.writeTraceLog("ExecSendScannerStatus Start", "");

            try
            {
                DeviceInfoClass deviceInfo = (DeviceInfoClass)o;
                // Connects to the device's IP and broadcast port as last recorded by ReceiveUdp.
                IPEndPoint endpoint = new IPEndPoint(IPAddress.Parse(deviceInfo.IpAddress), deviceInfo.PortForBroadcast);

                // 5000 ms connect timeout, no connect retries (ConnectRetryCount is 0) and 5000 ms
                // reply timeout.
                TcpUtil tcp = new TcpUtil(endpoint,
                                            ConnectTimeout,
                                            ConnectRetryCount,
                                            ReplyTimeout);
                // TcpUtil receives this form, which exposes public members such as
                // CheckTcpConnectStatus.
                tcp.MainFormAddress = this;

                // Kind 1 carries the current scannerStatus together with this PC's TCP port,
                // password-request flag, MAC and computer name, addressed to the device MAC.
                tcp.TcpSendForBroadcast(SendKindScannerStatus,
                                        tcpReceivePort,
                                        flgPassRequest,
                                        scannerStatus,
                                        myMacAddress,
                                        myComputerName,
                                        deviceInfo.MacAddress);
            }
            catch (SocketException e)
            {
                // Socket failures are only logged; the scanner state is not resent.
                Util.writeWarningLog("Socket Exception", "Notify Scanner Status\t" + "ErrorCode = " + e.ErrorCode);
            }

            Util.writeTraceLog("ExecSendScannerStatus End", "");

        }
        #endregion

        #region UDP応答メソッド
        /// <summary>
        /// UDP情報を元に、機器のTCPポートへ機器情報を送信する
        /// </summary>
        /// <param name="o">送信先エンドポイントとMACアドレス</param>
        private void ExecTcpSendForBroadcast(Object o)
        {
            // Runs on its own thread for every accepted UDP packet.
            Util.writeTraceLog("ExecTcpSendForBroadcast Start", "");

            try
            {
                // Unpacks the pair built by ReceiveUdp: the endpoint already carrying the device's
                // advertised port, and its MAC.
                ArrayList all = (ArrayList)o;
                IPEndPoint endpoint = (IPEndPoint)all[ConnectEndPoint];
                byte[] inMacAddress = (byte[])all[ConnectMacAddress];

                // Same timeouts as the scanner status message: 5000 ms connect, no retries, 5000
                // ms reply.
                TcpUtil tcp = new TcpUtil(endpoint,
                                            ConnectTimeout,
                                            ConnectRetryCount,
                                            ReplyTimeout);
                tcp.MainFormAddress = this;
                // Kind 2 answers the broadcast, telling the device which TCP port to connect to
                // and whether a password is required.
                tcp.TcpSendForBroadcast(SendKindReplyToBroadcast,
                                        tcpReceivePort,
                                        flgPassRequest,
                                        scannerStatus,
                                        myMacAddress,
                                        myComputerName,
                                        inMacAddress);

            }
            catch (SocketException e)
            {
                // Failures are logged and the thread ends; the next broadcast from the device
                // starts a new attempt.
                Util.writeWarningLog("Socket Exception", "TcpSendForBroadcast\t" + "ErrorCode = " + e.ErrorCode);
            }
            catch (Exception e)
            {
                Util.writeWarningLog("Exception", "TcpSendForBroadcast\t" + e.Message);
            }

            Util.writeTraceLog("ExecTcpSendForBroadcast End", "");
        }

        #endregion

        #region UDP受信メソッド

        /// <summary>
        /// UDP受信
        /// </summary>
        private void ReceiveUdp()
        {
            // Started by ReceiveTcpAccept once the TCP port is listening; the loop ends only on a
            // break from one of the catch blocks or a thread abort.
            Util.writeTraceLog("ReceiveUdp Start", "");

            while (true)
            {
                try
                {
                    IPEndPoint udpEndpoint = null;
                    // The UDP socket is created lazily on broadcastPort from the registry; a
                    // failure here, such as the port being in use, lands in the catch blocks
                    // below.
                    if (udpClient == null)
                    {
                        udpClient = new UdpClient(broadcastPort);

                        // Reaching this line means the UDP socket bound, so startup is over.
                        isStartingApplication = false;  // 起動中の判定終了

                        // Only moves up from STS_PREPARE_ACCEPT or STS_CANNOT_ACCEPT; a recreated
                        // socket while devices are connected leaves appStatus alone.
                        if (appStatus <= AppStatus.STS_CANNOT_ACCEPT)  // 送信中でなければ受付可能状態に進める
                        {
                            Util.writeInformationLog("Preparing connection OK", tcpReceivePort
                                                                              + "\tButton[Start Sending] Visible "
                                                                              + flgWaitingConnect);
                            // Listening but with no device connected yet.
                            appStatus = AppStatus.STS_NORMAL;   // 受付準備完了。接続未確認の状態

                            // コンテキストメニュの状態を更新
                            SetEnableOpen(true);   // アプリの選択を有効に
                            // The settings item is enabled only while the form is hidden.
                            if (this.Visible == false)
                            {
                                SetEnableSetting(true);
                            }
                            // Refresh is only meaningful from the cannot-accept state, so it is
                            // turned off once reception works.
                            SetEnableRefresh(false); // 再起動を無効に
                            SetVisibleContextMenu(true);      // アイコンを表示

                            // ステータスバー、フォームの状態を更新
                            DispAppStatusAndIcon();
                            UpdatePanelText();
                        }
                    }

                    // Blocks until a datagram arrives; StopReceive closing udpClient makes this
                    // throw a SocketException with WSAEINTR, ending the thread.
                    Byte[] udpBytes = udpClient.Receive(ref udpEndpoint);

                    // Treated like a malformed packet: logged by the DeviceCommunicationException
                    // catch, and the loop carries on.
                    if (udpBytes == null)
                    {
                        throw new DeviceCommunicationException(UdpDataNullErrorCode, "UDP Data is Null\t" + "ErrorCode = " );
                    }

                    // A nonzero CheckStatus result rejects the packet without a reply; the loop
                    // keeps listening.
                    BroadcastReceiveDeviceData deviceData = new BroadcastReceiveDeviceData(udpBytes);
                    uint errcode = deviceData.CheckStatus();
                    if (errcode != 0)
                    {
                        throw new DeviceCommunicationException((int)errcode, "UDP Data is NG\t" + "ErrorCode = ");
                    }

                    // 受信した機器のIPアドレスを保存
                    int i;
                    // IPAddressTable maps MAC to the IP address carried inside the packet and the
                    // time last heard; AnalyzeSCDData later reads it to accept TCP connections.
                    for (i = 0; i < IPAddressTable.Count; i++)
                    {
                        int cnt = 0; // MacAddressのバイトの比較一致回数
                        // Six-byte MAC comparison counting equal bytes, as in the other lookups in
                        // this form.
                        for (int j = 0; j < 6; j++)
                        {
                            if (deviceData.MacAddress[j] == IPAddressTable[i].MacAddress[j])
                            {
                                cnt++;
                            }
                        }
                        if (cnt == 6)
                        {
                            // Refreshing the time keeps the 45-second check in AnalyzeSCDData from
                            // rejecting this device's next connection.
                            IPAddressTable[i].ipAddress = deviceData.Ipa.ToString();
                            IPAddressTable[i].udpReceiveTime = DateTime.Now;
                            break;
                        }
                    }

                    // 同じMacAddressが見つからない場合はテーブルに追加
                    if (i >= IPAddressTable.Count)
                    {
                        // i equals the count only when the loop ran out without a match, so this
                        // MAC is new to the table.
                        NetworkAddrInfo work = new NetworkAddrInfo(deviceData.MacAddress, deviceData.Ipa.ToString());
                        IPAddressTable.Add(work);
                    }

                    // 受信したデバイス情報を保存
                    lock (syncObj_DeviceInfoList)
                    {
                        // 情報の更新
                        int j;
                        // Only devices that already have an entry are updated here; entries are
                        // created by AnalyzeSCDData when a device connects.
                        for (j = 0; j < deviceInfoList.Count; j++)
                        {
                            int cnt = 0; // MacAddressのバイトの比較一致回数
                            for (int k = 0; k < 6; k++)
                            {
                                if (deviceData.MacAddress[k] == deviceInfoList[j].MacAddress[k])
                                {
                                    cnt++;
                                }
                            }

                            if (cnt == 6)
                            {
                                // The stored IP comes from the datagram's source address, unlike
                                // IPAddressTable, which uses the address inside the packet.
                                deviceInfoList[j].IpAddress = udpEndpoint.Address.ToString();
                                deviceInfoList[j].PortForBroadcast = deviceData.Port;
                                // This timestamp is what CheckDeviceStatus compares against
                                // DecideDisappearTime.
                                deviceInfoList[j].UdpReceiveTime = DateTime.Now;
                                break;
                            }
                        }
                    }

                    // The reply goes to the sender's address but on the port the device
                    // advertised; a packet from address A, port 50000, advertising port 60000 is
                    // answered at A:60000.
                    udpEndpoint.Port = deviceData.Port;
                    ArrayList escapeArray = new ArrayList();
                    escapeArray.Add(udpEndpoint);
                    escapeArray.Add(deviceData.MacAddress);

                    // A separate thread so that a slow TCP connect does not hold up the next
                    // Receive.
                    Thread exec_thread =
                        new Thread(new ParameterizedThreadStart(ExecTcpSendForBroadcast));
                    exec_thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                    exec_thread.IsBackground = true;
                    exec_thread.Start(escapeArray);
                }
                catch (SocketException e)
                {
                    Util.writeWarningLog("Socket Exception", "UDP\t" + "ErrorCode = " + e.ErrorCode);

                    // WSAEINTR means the socket was closed under a blocking Receive, normally by
                    // StopReceive, so the thread just releases the client and exits.
                    if (e.ErrorCode == WSAEINTR)
                    {
                        // ソケットが閉じられた
                        if (udpClient != null)
                        {
                            udpClient.Close();
                            udpClient = null;
                        }
                        break; // スレッド終了
                    }
                    else if (e.ErrorCode == WSAEADDRINUSE)
                    {
                        // Another program holds broadcastPort: everything network-related is torn
                        // down and the tray is left offering Refresh and End.
                        if (udpClient != null)
                        {
                            udpClient.Close();
                            udpClient = null;
                        }

                        // 送信中のデバイスを止める
                        for (int dv = 0; dv < deviceInfoList.Count; dv++)
                        {
                            // Every device is stopped with false, including ones that are
                            // mid-transfer.
                            deviceInfoList[dv].DeviceViewAddress.StopSending(false);
                        }

                        if (server != null)
                        {
                            if (server.Connected == true)
                            {
                                // Closing the listening socket makes the blocked Accept in
                                // ReceiveTcpAccept throw and end that thread.
                                server.Shutdown(SocketShutdown.Both);
                            }
                            server.Close();
                            server = null;
                        }

                        if (TcpListenerThread != null)
                        {
                            // Waits for the listener thread to finish before changing status, so
                            // it cannot restart anything afterwards.
                            TcpListenerThread.Abort();
                            TcpListenerThread.Join();
                            TcpListenerThread = null;
                        }

                        Util.writeWarningLog("Socket Already Use", broadcastPort.ToString());
                        // Kept for remote callers through On_NotifyLastErrorMessage.
                        lastErrorMessage = Properties.Resources.MsgSocketAlreadyUse;
                        appStatus = AppStatus.STS_CANNOT_ACCEPT;    // アプリケーションで接続できない状態にする

                        // コンテキストメニュの状態を更新
                        SetEnableOpen(false);   // アプリの選択を無効
                        if (this.Visible == false)
                        {
                            SetEnableSetting(true);
                        }
                        SetEnableRefresh(true); // アプリの再起動を可能に
                        SetEnableEnd(true);     // アプリ終了を可能に

                        SetVisibleContextMenu(true);       // アイコンを表示

                        // ステータスバー、フォームの状態を更新
                        DispAppStatusAndIcon();
                        UpdatePanelText();

                        // ダイアログ表示
                        if (isStartingApplication == false || execMode != 1)
                        {
                            SetVisibleContextMenu(false);
                            Util.writeWarningLog("Display message", lastErrorMessage);
                            DispMessageBox(lastErrorMessage);
                            SetVisibleContextMenu(true);
                        }

                        // The thread ends; RefreshNetwork can restart reception once the port is
                        // free, because TcpListenerThread was cleared above.
                        break; // スレッド終了

                    }

                }
                catch (DeviceCommunicationException e)
                {
                    // A bad or empty datagram is only logged; reception continues.
                    // SocketExceptions with other error codes also fall through to the next
                    // Receive.
                    Util.writeWarningLog("Device Exception", e.Message + e.ErrorCode);
                }
                catch (ThreadAbortException)
                {
                    // The abort is raised again after this block ends, so the thread still stops
                    // once the client is closed.
                    if (udpClient != null)
                    {
                        udpClient.Close();
                        udpClient = null;
                    }
                }
                catch (Exception e)
                {
                    // Any other failure is logged along with its whole InnerException chain.
                    Util.writeWarningLog("Exception", "ReceiveUdp\t" + e.Message);

                    Exception work = e.InnerException;
                    while (work != null)
                    {
                        Util.writeWarningLog("Exception", "ReceiveUdp\t" + work.Message);
                        work = work.InnerException;
                    }

                    if (udpClient != null)
                    {
                        udpClient.Close();
                        udpClient = null;
                    }

                    // 送信中のデバイスを止める
                    for (int dv = 0; dv < deviceInfoList.Count; dv++)
                    {
                        deviceInfoList[dv].DeviceViewAddress.StopSending(false);
                    }

                    if (server != null)
                    {
                        if (server.Connected == true)
                        {
                            server.Shutdown(SocketShutdown.Both);
                        }
                        server.Close();
                        server = null;
                    }

                    if (TcpListenerThread != null)
                    {
                        TcpListenerThread.Abort();
                        TcpListenerThread.Join();
                        TcpListenerThread = null;
                    }

                    // コンテキストメニュの状態を更新
                    lastErrorMessage = String.Format(Properties.Resources.MsgNetworkIsNotAvailable, (int)Def.DispNetworkErrorCode.ErrNetworkUnknown);
                    appStatus = AppStatus.STS_CANNOT_ACCEPT;    // アプリケーションで接続できない状態にする

                    SetEnableOpen(false);   // アプリの選択を無効
                    if (this.Visible == false)
                    {
                        SetEnableSetting(true);
                    }
                    SetEnableRefresh(true); // アプリの再起動を可能に
                    SetEnableEnd(true);     // アプリ終了を可能に

                    SetVisibleContextMenu(true);       // アイコンを表示

                    // ステータスバー、フォームの状態を更新
                    DispAppStatusAndIcon();
                    UpdatePanelText();

                    // ダイアログ表示
                    SetVisibleContextMenu(false);
                    Util.writeWarningLog("Display message", lastErrorMessage);
                    DispMessageBox(lastErrorMessage);
                    SetVisibleContextMenu(true);

                    break; // スレッド終了

                }
                finally
                {
                    // After the first pass through the loop, success or not, later failures count
                    // as post-startup and show dialogs.
                    isStartingApplication = false;
                }
            }
        }

        #endregion

        #region TCPコネクト受信待受メソッド
        /// <summary>
        /// TCPコネクト受信待受
        /// </summary>
        private void ReceiveTcpAccept()
        {
            // Runs on the thread started by PrepareStartingProcess or RefreshNetwork; it owns the
            // server socket and starts ReceiveUdp.
            Util.writeTraceLog("ReceiveTcpAccept Start", "");

            while (true)
            {
                try
                {
                    // Searches from searchingIndexPort up to 65535 for a free port;
                    // searchingIndexPort starts at 49152 and moves up after WSAEACCES.
                    tcpReceivePort = NetUtil.TcpFreePort(searchingIndexPort, EndPort);

                    // 0 means no usable port in the remaining range, which leaves the application
                    // in the cannot-accept state.
                    if (tcpReceivePort == 0)
                    {
                        // Startup is over, so later failures show their dialogs.
                        isStartingApplication = false;
                        appStatus = AppStatus.STS_CANNOT_ACCEPT;    // アプリケーションで接続できない状態にする

                        // コンテキストメニュの状態を更新
                        SetEnableOpen(false);   // アプリの選択を無効
                        if (this.Visible == false)
                        {
                            SetEnableSetting(true);
                        }
                        SetEnableRefresh(true); // アプリの再起動を可能に
                        SetEnableEnd(true);     // アプリ終了を可能に

                        // ステータスバー、フォームの状態を更新
                        DispAppStatusAndIcon();
                        SetVisibleContextMenu(true);       // アイコンを表示
                        UpdatePanelText();
                        string displaymsg = String.Format(Properties.Resources.MsgInternalError, (int)Def.DispErrorCode.ErrPortOpen);
                        Util.writeWarningLog("Display message", displaymsg);
                        SetVisibleContextMenu(false);
                        DispMessageBox(displaymsg);
                        SetVisibleContextMenu(true);
                        // The thread ends by itself: the reference is cleared so that Refresh can
                        // start a new one.
                        TcpListenerThread = null;
                        break; // スレッド終了
                    }

                    // Listens on every IPv4 interface at the chosen port.
                    IPEndPoint ipEndPoint = new IPEndPoint(IPAddress.Any, tcpReceivePort);
                    server = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                    // Lets the port be bound again after a previous socket on it was closed.
                    server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);

                    server.Bind(ipEndPoint);
                    // Up to TcpConnectBacklog (50) pending connections may queue while a
                    // connection thread is being started.
                    server.Listen(TcpConnectBacklog);

                    // Starting UDP only now guarantees that broadcast replies advertise a port
                    // that is already listening.
                    UdpReceiveThread = new Thread(new ThreadStart(ReceiveUdp));
                    UdpReceiveThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                    UdpReceiveThread.IsBackground = true;
                    UdpReceiveThread.Start();

                    while (true)
                    {
                        // Blocks for the next device; StopReceive or a teardown closing server
                        // makes it throw WSAEINTR.
                        Socket socket = server.Accept();
                        // Settings and End are disabled while the connection is checked;
                        // AnalyzeSCDData re-enables them if it fails and no device is shown.
                        SetEnableSetting(false);
                        SetEnableEnd(false); // 接続中は終了を選択不可に

                        // One background thread per connection so that a slow telegram does not
                        // hold up the next Accept.
                        Thread exec_thread = new Thread(new ParameterizedThreadStart(AnalyzeSCDData));
                        exec_thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                        exec_thread.IsBackground = true;
                        exec_thread.Start(socket);
                    }
                }
                catch (SocketException e)
                {
                    Util.writeWarningLog("Socket Exception", "Port Open Error" + "\t"
                            + "ErrorCode = " + e.ErrorCode);

                    // WSAEINTR: the socket was closed by StopReceive or a UDP-side teardown, so
                    // the thread ends quietly.
                    if (e.ErrorCode == WSAEINTR) // ソケットが閉じられた
                    {
                        if (server != null)
                        {
                            if (server.Connected == true)
                            {
                                server.Shutdown(SocketShutdown.Both);
                            }
                            server.Close();
                            server = null;
                        }
                        break;
                    }
                    else if (e.ErrorCode == WSAEACCES) // 使用できないポート。次のポートを探す
                    {
                        if (server != null)
                        {
                            if (server.Connected == true)
                            {
                                server.Shutdown(SocketShutdown.Both);
                            }
                            server.Close();
                            server = null;
                        }
                        // searchingIndexPort is kept between runs, so a later RefreshNetwork
                        // search starts from the last refused port + 1.
                        searchingIndexPort = tcpReceivePort;
                        searchingIndexPort++;
                        continue;
                    }
                    else                                               // 通信不能
                    {
                        // Any other socket error leaves the application unable to accept
                        // connections.
                        isStartingApplication = false;

                        // コンテキストメニュの状態を更新
                        appStatus = AppStatus.STS_CANNOT_ACCEPT;    // アプリケーションで接続できない状態にする
                        SetEnableOpen(false);   // アプリの選択を無効
                        if (this.Visible == false)
                        {
                            SetEnableSetting(true);
                        }

                        SetEnableRefresh(true); // アプリの再起動を可能に
                        SetEnableEnd(true);     // アプリ終了を可能に
                        DispAppStatusAndIcon();
                        SetVisibleContextMenu(true);       // アイコンを表示

                        // ステータスバー、フォームの状態を更新
                        UpdatePanelText();
                        string displaymsg = String.Format(Properties.Resources.MsgInternalError, (int)Def.DispErrorCode.ErrPortOpen);
                        Util.writeWarningLog("Display message", displaymsg);
                        SetVisibleContextMenu(false);
                        DispMessageBox(displaymsg);
                        SetVisibleContextMenu(true);
                        // Cleared so that RefreshNetwork, which refuses while a listener thread is
                        // set, can start a new one.
                        TcpListenerThread = null;
                        break;  // スレッド終了
                    }


                }
                catch (ThreadAbortException)
                {
                    // Abort comes from StopReceive or a UDP-side teardown; the thread simply ends.
                    break;  // スレッド終了
                }
                catch (Exception)
                {
                    // Unexpected failures end the thread without a dialog or status change.
                    break;  // スレッド終了
                }
            }
        }
        #endregion

        #region SCDデバイスデータ解析 処理実行メソッド
        /// <summary>
        /// 機器から受信したSCDデータを解析し、接続可否を判定する
        /// </summary>
        /// <param name="o">受信したSocketオブジェクト</param>
        private void AnalyzeSCDData(Object o)
        {
            // Decides whether a freshly accepted connection becomes a device; all the early
            // returns below leave the socket to be closed in finally.
            Util.writeTraceLog("AnalyzeSCDData Start", "");
            // Set once the socket belongs to a device view; a refused connection is closed below.
            bool isHandedOver = false;

            try
            {
                Socket socket = (Socket)o;
                // Receive and send each time out after 10 s, so a connected but silent peer cannot
                // hold this thread forever.
                socket.ReceiveTimeout = NetworkFileSendTimeout;
                socket.SendTimeout = NetworkFileSendTimeout;
                // Created without socket ownership, so closing the socket is left to the finally
                // block or to the device view.
                NetworkStream ns = new NetworkStream(socket);

                using (MemoryStream recvStream = new MemoryStream())
                {
                    Byte[] stream;
                    // Reads in BuffsizeTelegram chunks while more data is immediately available;
                    // the SCD parse sees exactly the bytes collected by then.
                    do
                    {
                        stream = new Byte[Def.BuffsizeTelegram];
                        int readsize = ns.Read(stream, 0, Def.BuffsizeTelegram);

                        // A zero read means the peer closed before sending anything useful.
                        if (0 == readsize)  // 切断された
                        {
                            Util.writeWarningLog(socket.RemoteEndPoint.ToString(), "SCD Data is Zero");

                            // Re-enables the menus disabled when the connection was accepted, but
                            // only if no device is on screen.
                            if (dispViewList.Count == 0)
                            {
                                if (this.Visible == false)
                                {
                                   SetEnableSetting(true);
                                }
                                SetEnableEnd(true);
                            }
                            return;
                        }

                        recvStream.Write(stream, 0, readsize);
                    } while (ns.DataAvailable);

                    // Parsed from all bytes gathered above.
                    TcpReceiveSCDDeviceData receivedData = new TcpReceiveSCDDeviceData(recvStream.ToArray());

                    // Looked up before the checks below so that an already-known device can bypass
                    // the connection limit.
                    DeviceInfoClass checkDeviceInfo = CheckKnownDevice(receivedData.MacAddress);

                    // UDPを受信済みの機器からIPアドレスを取得する
                    string connectIPAddress = "";
                    // Only devices heard by UDP within the last 45 seconds may connect, and the IP
                    // used later comes from this table rather than from the socket.
                    for (int i = 0; i < IPAddressTable.Count; i++)
                    {
                        int cnt = 0; // MacAddressのバイトの比較一致回数
                        for (int j = 0; j < 6; j++)
                        {
                            if (receivedData.MacAddress[j] == IPAddressTable[i].MacAddress[j])
                            {
                                cnt++;
                            }
                        }

                        if (cnt == 6)
                        {
                            TimeSpan ts = DateTime.Now - IPAddressTable[i].udpReceiveTime;
                            // Example: a device last broadcast 50 s ago gives 50 > 45, leaving
                            // connectIPAddress empty, so the connection is refused without a
                            // reply.
                            if (Math.Abs(ts.TotalSeconds) > DecideDisappearTime)
                            {
                                break; // connectIpAddress=""
                            }
                            connectIPAddress = IPAddressTable[i].ipAddress;
                            break;
                        }
                    }
                    // Unknown or stale devices get no ACD answer; the socket is closed in finally.
                    if (connectIPAddress == "")
                    {
                        Util.writeWarningLog(socket.RemoteEndPoint.ToString(), "SCD from Unknown Device(No UDP)");
                        return;
                    }


                    // The check is given the SCD packet name, and its result is compared against
                    // the Result codes below.
                    UInt32 errcode = receivedData.CheckStatus(ScdPacketName);
                    if (errcode == ResultOK)
                    {
                        // 既に接続中の機器
                        if (checkDeviceInfo != null && checkDeviceInfo.DeviceViewAddress.Client != null)
                        {
                            if (dispViewList.Count == 0)
                            {
                                if (this.Visible == false)
                                {
                                    SetEnableSetting(true);
                                }
                                SetEnableEnd(true);
                            }
                            return;
                        }
                        else if (checkDeviceInfo == null || checkDeviceInfo.DeviceViewAddress.IsDisplaying == false)
                        {
                            // 表示されていない機器のみ、接続台数と状態をチェックする
                            if (MaxConnectCount <= dispViewCnt)
                            {
                                // With MaxConnectCount 1 and one device shown, dispViewCnt 1 gives
                                // 1 <= 1, so a second device is refused.
                                errcode = ResultOverOfConnect;
                            }
                            else if (AppStatus == AppStatus.STS_SENDING)
                            {
                                // New devices are not accepted while a transfer is running or has
                                // failed.
                                errcode = ResultSending;
                            }
                            else if (AppStatus == AppStatus.STS_FAILED_SENDING)
                            {
                                errcode = ResultFailed;
                            }
                        }
                        
                        if (errcode == ResultOK)
                        {
                            // password チェック
                            if (receivedData.Password.Length != password.Length)
                            {
                                errcode = ResultPasswordNotMatch;
                            }
                            else
                            {
                                for (int i = 0; i < receivedData.Password.Length; i++)
                                {
                                    if (receivedData.Password[i] != password[i])
                                    {
                                        errcode = ResultPasswordNotMatch;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // Protocol errors get no reply; the other refusals are answered with an ACD
                    // telegram first. Both then leave through the DeviceCommunicationException
                    // catch.
                    if (errcode != ResultOK)
                    {
                        string errmsg = "";

                        if (errcode == ResultProtocolError)
                        {
                            errmsg = "Protocol error was happened.";
                        }
                        else
                        {
                            Util.writeTraceLog("TcpSendACDDataWithNG Start", socket.RemoteEndPoint.ToString());
                            TcpSendACDDataWithNG(ns, errcode);
                            Util.writeTraceLog("TcpSendACDDataWithNG End", socket.RemoteEndPoint.ToString());
                        }

                        // Lands in the DeviceCommunicationException catch, which logs the code and
                        // restores the menus when no device is shown.
                        throw new DeviceCommunicationException((int)errcode, errmsg);
                    }


                    // Counted now, before the view exists, so a concurrent SCD check already sees
                    // the slot as used.
                    if (checkDeviceInfo == null || checkDeviceInfo.DeviceViewAddress.IsDisplaying == false)
                    {
                        IncDispViewCnt();
                    }

                    // 情報の更新
                    if (checkDeviceInfo == null)
                    {
                        // First connection from this MAC: a new entry with its own DeviceViewForm.
                        checkDeviceInfo = new DeviceInfoClass();
                        checkDeviceInfo.MacAddress = receivedData.MacAddress;
                        checkDeviceInfo.UdpReceiveTime = DateTime.Now;
                        DeviceViewForm dispDeviceView = new DeviceViewForm();
                        // The tag is the MAC as lowercase hex without separators, so bytes
                        // 00-1A-2B-3C-4D-5E become "001a2b3c4d5e".
                        dispDeviceView.Tag = BitConverter.ToString(receivedData.MacAddress).ToLower().Replace("-", "");
                        // Not top-level so it can be hosted as a child of panelDispDevices.
                        dispDeviceView.TopLevel = false;
                        dispDeviceView.FormMainAddress = this;
                        // The view's own redraw event also goes to OnRedraw, which marshals to the
                        // UI thread.
                        dispDeviceView.ehRedraw += new DeviceViewForm.RedrawEventHandler(OnRedraw);
                        checkDeviceInfo.DeviceViewAddress = dispDeviceView;
                        lock (syncObj_DeviceInfoList)
                        {
                            // Added under the lock because the UDP thread and the timer sweep also
                            // walk this list.
                            deviceInfoList.Add(checkDeviceInfo);
                        }
                    }

                    // The name is refreshed on every accepted connection, which OnRedraw uses for
                    // sorting.
                    checkDeviceInfo.Name = receivedData.DeviceName;
                    // Set before the hand-over, so from here on the device view, not this method,
                    // owns the socket even if the call below throws.
                    isHandedOver = true;
                    // Passes the socket, its stream, the IP address from the UDP table and the
                    // announced name and display type.
                    checkDeviceInfo.DeviceViewAddress.SetNetworkObject(socket,
                                                                        ns,
                                                                        1,
                                                                        connectIPAddress,
                                                                        receivedData.DeviceName,
                                                                        receivedData.DeviceDispType);
                }
            }
            catch (SocketException e)
            {
                // Covers read timeouts and resets; the menus are restored when no device is shown.
                Util.writeWarningLog("Socket Exception", "SCD" + "\t" + "AnalyzeSCDData" + "\t" + "ErrorCode = " + e.ErrorCode);
                if (dispViewList.Count == 0)
                {
                    if (this.Visible == false)
                    {
                        SetEnableSetting(true);
                    }
                    SetEnableEnd(true);
                }
            }
            catch (DeviceCommunicationException e)
            {
                // o is cast again because the socket variable only lives inside the try block.
                Util.writeWarningLog("Tcp Connect NG", ((Socket)o).RemoteEndPoint.ToString()
                                                        + "\t" + "ErrorCode = " + e.ErrorCode
                                                        + "\t" + e.Message);
                if (dispViewList.Count == 0)
                {
                    if (this.Visible == false)
                    {
                        SetEnableSetting(true);
                    }
                    SetEnableEnd(true);
                }
            }
            catch (ThreadAbortException)
            {
                // Aborted, for example by a teardown; the menus are restored in the same way.
                Util.writeWarningLog("Abort Exception", MethodNameAnalyzeSCDData);
                if (dispViewList.Count == 0)
                {
                    if (this.Visible == false)
                    {
                        SetEnableSetting(true);
                    }
                    SetEnableEnd(true);
                }
            }
            catch (Exception e)
            {
                Util.writeWarningLog("Exception", "AnalyzeSCDData\t" + e.Message);
                if (dispViewList.Count == 0)
                {
                    if (this.Visible == false)
                    {
                        SetEnableSetting(true);
                    }
                    SetEnableEnd(true);
                }
            }
            finally
            {
                // Any connection that did not become a device is closed here, covering every early
                // return and exception.
                if (isHandedOver == false)
                {
                    ((Socket)o).Close();
                }
            }

            Util.writeTraceLog("AnalyzeSCDData End", "");
        }
        #endregion

        #region TCP切断 要求データ送信メソッド
        /// <summary>
        /// TCPエラー時投げ返し処理
        /// </summary>
        /// <param name="inns">TCP ストリーム</param>
        /// <param name="inStatus">エラーコード</param>
        private void TcpSendACDDataWithNG(NetworkStream inns, UInt32 inStatus)
        {
            // Starts at UInt32.MaxValue, which the switch keeps for any code it does not map.
            UInt32 result = UInt32.MaxValue;
                  
            // Maps each refusal reason to its ACD result; ResultOverOfConnect (5), for example, is
            // sent as 0x00020002.
            switch (inStatus)
            {
                case ResultPasswordNotMatch:
                    result = AcdResultPasswordNotMatch;
                    break;
                case ResultOverOfConnect:
                    result = AcdResultOverOfConnect;
                    break;
                case ResultSending:
                    result = AcdResultInReceiving;
                    break;
                case ResultFailed:
                    result = AcdResultEndWithAnError;
                    break;
                default:
                    result = UInt32.MaxValue;// 発生しない
                    break;
            }

            // Built with ACD packet type 1 and the ACD packet name.
            TcpSendACDDeviceData data = new TcpSendACDDeviceData(
                                            AcdPacketType,
                                            AcdPacketName,
                                            result
                                            );

            // Written and flushed at once so the device receives the refusal before the socket is
            // closed in AnalyzeSCDData.
            Byte[] bytes = data.GetSendData();
            inns.Write(bytes, 0, bytes.Length);
            inns.Flush();
        }
        #endregion

        #region 既存機器発見メソッド
        /// <summary>
        /// 既存機器発見メソッド
        /// </summary>
        /// <param name="inMacAddress">確認対象のMACアドレス</param>
        /// <returns>
        /// パラメータが指定したMACアドレスの機器が、アプリケーションで管理しているリストの中にあるか？
        ///      NULL    ：なし
        ///      非NULL ：発見機器情報
        /// </returns>
        private DeviceInfoClass CheckKnownDevice(byte[] inMacAddress)
        {
            // Linear scan with the six-byte MAC match used throughout this form; the first
            // matching entry is returned.
            for (int x = 0; x < deviceInfoList.Count; x++)
            {
                int cnt = 0; // MacAddressのバイトの比較一致回数
                for (int i = 0; i < 6; i++)
                {
                    if (inMacAddress[i] == deviceInfoList[x].MacAddress[i])
                    {
                        cnt++;
                    }
                }

                if (cnt == 6)
                {
                    Util.writeTraceLog(MethodNameCheckKnownDevice, string.Format("Return {0}", deviceInfoList[x].Name));
                    // Returns the shared entry itself, so callers change the listed device
                    // directly.
                    return deviceInfoList[x];
                }
            }

            Util.writeTraceLog(MethodNameCheckKnownDevice, string.Format("Return {0}", "Unknown Device"));
            return null;
        }
        #endregion

        #region フォーム終了イベント
        /// <summary>
        /// フォーム終了イベント
        /// </summary>
        /// <param name="sender">イベントの発生元からの通知</param>
        /// <param name="e">イベントに関連するデータ</param>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // ログオフ・シャットダウン時はそのまま閉じる
            if (isShutdown == true)
            {
                // During logoff or shutdown the close goes ahead, letting Windows end the process.
                return;
            }

            // それ以外は閉じずに非表示にする
            e.Cancel = true;

            // The form hides only when Close is enabled, which UpdateBtnState allows only with no
            // job files; otherwise the close box does nothing.
            if (btnClose.Enabled == true)
            {
                HideForm();
            }
        }
        #endregion

        #region 再描画メソッド
        /// <summary>
        /// 再描画メソッド
        /// 表示対象のデバイスを特定し、対象端末へのファイル送信を始めます。
        /// </summary>
        private void OnRedraw(object sender, RedrawEventArgs e)
        {
            // UI表示のため、別スレッドの呼び出しを制御する
            if (this.InvokeRequired)
            {
                // Re-raises the event on the UI thread with the same arguments; every subscriber,
                // including this method, runs there, and Invoke makes the caller wait.
                this.Invoke(new RedrawDelegate(ehRedraw), new object[] { sender, e });
                return;
            }

            Util.writeTraceLog("Redraw Start", "");

            // Held for the whole redraw, so network threads that need the list wait until layout
            // and file queuing are done.
            lock (syncObj_DeviceInfoList)
            {
                // 名前順に並べる（名前なしは後ろ）
                deviceInfoList.Sort(
                    delegate(DeviceInfoClass x, DeviceInfoClass y)
                    {
                        // Named devices sort ordinally before unnamed ones; "B", "a" and null stay
                        // in that order because 'B' sorts before 'a' ordinally.
                        if (x.Name == null && y.Name == null) return CmpResultEven;
                        else if (x.Name == null) return CmpResultMore;
                        else if (y.Name == null) return CmpResultLess;
                        else return String.CompareOrdinal(x.Name, y.Name);
                    }
                );

                // Saved so FuncWhenStatusChanged can act on transitions such as entering STS_SENT.
                AppStatus oldAppStatus = appStatus;

                // Side effect: SetAppStatus inside it recomputes appStatus from the current device
                // states.
                List<DeviceViewForm> uiDispViewList = SelectAvailableView();
                // While sending or failed, the displayed list stays as it is, so a device that
                // connects mid-transfer is not shown until the job ends.
                if (appStatus >= AppStatus.STS_SENDING) // 送信中は表示リストを変えない
                {
                    // Keeps the count in line with the frozen list so AnalyzeSCDData's limit check
                    // stays correct.
                    dispViewCnt = dispViewList.Count;
                    AddAndSendFiles(e.flgAddFile);
                    FuncWhenStatusChanged(oldAppStatus, appStatus);

                }
                else
                {
                    // Remembered to detect the first device appearing or the last one leaving.
                    int oldViewCnt = dispViewList.Count;
                    dispViewList.Clear();
                    dispViewList.AddRange(uiDispViewList);
                    dispViewCnt = dispViewList.Count;
                    AddAndSendFiles(e.flgAddFile);

                    lblConnectDeviceCount.Text = dispViewList.Count.ToString();

                    // From 0 to at least one device: balloon and bring the form up.
                    if (oldViewCnt == 0 && dispViewList.Count > 0)
                    {
                        notifyIcon1.BalloonTipTitle = Properties.Resources.BalloonTitleConnect;
                        notifyIcon1.BalloonTipText = Properties.Resources.BalloonTextConnect;
                        notifyIcon1.BalloonTipIcon = ToolTipIcon.Info;
                        notifyIcon1.ShowBalloonTip(BalloonDispTime);

                        ShowForm();
                    }
                    else if (oldViewCnt > 0 && dispViewList.Count == 0)
                    {
                        notifyIcon1.BalloonTipTitle = Properties.Resources.BalloonTitleDisConnect;
                        notifyIcon1.BalloonTipText = Properties.Resources.BalloonTextDisConnect;
                        notifyIcon1.BalloonTipIcon = ToolTipIcon.Info;
                        notifyIcon1.ShowBalloonTip(BalloonDispTime);
                        
                        if (this.Visible == false)
                        {
                            SetEnableSetting(true);
                        }
                        SetEnableEnd(true);
                    }

                    // Called after the list swap so any form hiding and label swaps see the new
                    // list.
                    FuncWhenStatusChanged(oldAppStatus, appStatus);
                    UpdatePanelText();
                    UpdateBtnState();
                    // Focus goes back to Start, or the next control in tab order.
                    SetFocusNextControl(TabOrderBtnSendStart);
                }
            }
            Util.writeTraceLog("Redraw End", string.Format("Return {0}", appStatus));

        }
        #endregion

        #region ファイル削除メソッド
        /// <summary>
        /// ファイル削除メソッド
        /// </summary>
        /// <param name="isNecessaryToConfirm">削除確認ダイアログ表示要否</param>
        private void DeleteFile(bool isNecessaryToConfirm)
        {
            // Removes job files according to their action flags; the confirm pass decides the
            // question text and whether the user allowed deletion.
            Util.writeTraceLog("DeleteFile Start", "");

            String folder = "";
            bool isMultiFolder = false;
            bool isFileToBeDeleted = false;
            bool isDeleteOk = false;

            // The first pass runs only when the user is to be asked: it finds whether any flagged
            // file exists and whether flagged files span more than one folder.
            if (isNecessaryToConfirm)
            {
                for (int i = 0; i < sendFileInfoArray.Count; i++)
                {
                    if (((SendFileInfo)sendFileInfoArray[i]).filePath == "")
                    {
                        // Entries without a path are neither counted nor deleted.
                        continue;
                    }
                    if (isFileToBeDeleted == false)
                    {
                        if (((SendFileInfo)sendFileInfoArray[i]).ActionFlag != SendFile.ActionFile.None)
                        {
                            isFileToBeDeleted = true;
                        }
                    }
                    if (((SendFileInfo)sendFileInfoArray[i]).ActionFlag != SendFile.ActionFile.None)
                    {
                        try
                        {
                            if (folder == "")
                            {
                                // The folder of the first flagged file becomes the reference, and
                                // any later flagged file in another folder sets isMultiFolder.
                                folder = Path.GetDirectoryName(((SendFileInfo)sendFileInfoArray[i]).filePath);
                            }
                            else
                            {
                                if (folder != Path.GetDirectoryName(((SendFileInfo)sendFileInfoArray[i]).filePath))
                                {
                                    isMultiFolder = true;
                                }
                            }
                        }
                        catch { }
                    }
                    // Once both facts are known, the rest of the list cannot change the question.
                    if (isFileToBeDeleted)
                    {
                        if (isMultiFolder)
                        {
                            break;
                        }
                    }
                }
            }

            if (isNecessaryToConfirm)
            {
                // 削除対象ファイルが存在する場合のみ
                if (isFileToBeDeleted)
                {
                    String msg = "";
                    // Several folders get a generic question; a single folder is named in the
                    // message.
                    if (isMultiFolder)
                    {
                        msg = Properties.Resources.MsgConfirmDeleteFileMultiDir;
                    }
                    else
                    {
                        msg = string.Format(Properties.Resources.MsgConfirmDeleteFileOneDir, folder);
                    }

                    // The menu-less tray icon stands in while the question is open.
                    SetVisibleContextMenu(false);
                    if (System.Windows.Forms.DialogResult.Yes == MessageBox.Show(
                                                this,
                                                msg,
                                                Properties.Resources.AppName,
                                                MessageBoxButtons.YesNo, 
                                                MessageBoxIcon.Question)
                    )
                    {
                        isDeleteOk = true;
                    }
                    SetVisibleContextMenu(true);
                }
            }

            for (int i = 0; i < sendFileInfoArray.Count; i++)
            {
                // Each file is tried separately; a missing file or a failing delete is swallowed
                // and the next one is still tried.
                try
                {
                    // Delete files are removed when not confirming, or when the user answered Yes.
                    // Save files are removed only when confirming and the user answered
                    // Yes. So DeleteFile(false) never touches Save files.
                    if (((SendFileInfo)sendFileInfoArray[i]).ActionFlag != SendFile.ActionFile.None)
                    {
                        if (((SendFileInfo)sendFileInfoArray[i]).ActionFlag == SendFile.ActionFile.Delete)
                        {
                            if (!isNecessaryToConfirm)
                            {
                                File.Delete(((SendFileInfo)sendFileInfoArray[i]).filePath);
                            }
                            else if (isDeleteOk == true)
                            {
                                File.Delete(((SendFileInfo)sendFileInfoArray[i]).filePath);
                            }
                        }
                        else if (((SendFileInfo)sendFileInfoArray[i]).ActionFlag == SendFile.ActionFile.Save)
                        {
                            if (isNecessaryToConfirm)
                            {
                                if (isDeleteOk == true)
                                {
                                    File.Delete(((SendFileInfo)sendFileInfoArray[i]).filePath);
                                }
                            }
                        }
                    }
                }
                catch { }
            }

            Util.writeTraceLog("DeleteFile End", "");
        }
        #endregion

        #region アプリケーション状態設定メソッド
        /// <summary>
        /// アプリケーション状態設定メソッド
        /// </summary>
        /// <param name="localDispViewList">表示対象デバイス一覧</param>
        /// <param name="connectDevCnt">接続中デバイス数</param>
        /// <param name="sendingDevCnt">送信中デバイス数</param>
        /// <param name="sentDevCnt">送信済みデバイス数</param>
        /// <param name="failSendDevCnt">送信失敗デバイス数</param>
        private void SetAppStatus(List<DeviceViewForm> localDispViewList, int connectDevCnt, int sendingDevCnt, int sentDevCnt, int failSendDevCnt)
        {
            // 受付準備前、受付不可の場合は変更しない
            if (appStatus <= AppStatus.STS_CANNOT_ACCEPT)
            {
                // States at or below STS_CANNOT_ACCEPT belong to the startup and teardown paths
                // and are never changed by a redraw.
                return;
            }

            // No device on screen means listening and idle.
            if (localDispViewList.Count == 0)
            {
                appStatus = AppStatus.STS_NORMAL;
            }
            else if (localDispViewList.Count == connectDevCnt)
            {
                appStatus = AppStatus.STS_CONNECTED;
            }
            else if (failSendDevCnt > 0)
            {
                appStatus = AppStatus.STS_FAILED_SENDING;
            }
            else if (sendingDevCnt > 0)
            {
                appStatus = AppStatus.STS_SENDING;
            }
            else if (sentDevCnt > 0)
            {
                appStatus = AppStatus.STS_SENT;
            }
            else
            {
                appStatus = AppStatus.STS_FAILED_SENDING;
            }

        }
        #endregion

        #region アプリケーション状態Changed処理 実行メソッド
        /// <summary>
        /// アプリケーション状態Changed処理 実行メソッド
        /// </summary>
        private void FuncWhenStatusChanged(AppStatus oldStatus, AppStatus newStatus)
        {
            // Acts only on a real change; a redraw that leaves appStatus as it was does nothing
            // here.
            Util.writeTraceLog("FuncWhenStatusChanged Start", "");

            if (oldStatus != newStatus)
            {
                // The status text and tray icon follow the new state.
                DispAppStatusAndIcon();

                // 送信完了後に接続がなくなったらフォームを隠す
                if (oldStatus == AppStatus.STS_SENT && newStatus == AppStatus.STS_NORMAL)
                {
                    // After a finished job, once no device remains on screen the form goes back to
                    // the tray.
                    HideForm();
                }

                // 送信完了時は転送対象ファイルの消去
                if (oldStatus != AppStatus.STS_SENT && newStatus == AppStatus.STS_SENT)
                {
                    Util.writeInformationLog("Overall transmission end", "");
                    // Entering STS_SENT ends the job: Delete-flagged files are removed without
                    // asking and the job list is emptied, which enables Close on the next
                    // UpdateBtnState.
                    DeleteFile(false);
                    sendFileInfoArray.Clear();
                }

                if (newStatus == AppStatus.STS_FAILED_SENDING)
                {
                    // The failure state shows the clickable link in place of the plain status
                    // text.
                    lblAppStatusFailSending.Visible = true;
                    lblAppStatus.Visible = false;
                }
                else
                {
                    lblAppStatus.Visible = true;
                    lblAppStatusFailSending.Visible = false;
                }

                if (newStatus == AppStatus.STS_SENDING)
                {
                    // Logged with the number of displayed devices at the moment sending starts.
                    Util.writeInformationLog("Overall transmission start", "Sending Device Count = " + dispViewList.Count.ToString());
                }

                // 接続状態から未接続状態になった
                if (oldStatus >= AppStatus.STS_CONNECTED && newStatus <= AppStatus.STS_NORMAL)
                {
                    // Going from connected or beyond down to idle or lower is logged as the last
                    // device leaving.
                    Util.writeInformationLog("Last disconnected", "");
                }
            }
            Util.writeTraceLog("FuncWhenStatusChanged End", "");

        }
        #endregion

        #region アプリケーション状態アイコン表示メソッド
        /// <summary>
        /// アプリケーション状態アイコン表示メソッド
        /// </summary>
        private void DispAppStatusAndIcon()
        {
            // Called from network threads as well; Invoke runs it on the UI thread and waits.
            if (this.InvokeRequired)
            {
                this.Invoke(new DispAppStatusAndIconDelegate(DispAppStatusAndIcon));
                return;
            }
            // The label text follows appStatus.
            lblAppStatus.Text = Util.GetStringAppStatus(appStatus);
            // アイコン
            SetNotifyIconImage();
        }
        #endregion

        #region ファイル追加＆転送メソッド
        /// <summary>
        /// ファイル追加＆転送メソッド
        /// </summary>
        /// <param name="flgAddFile">ファイルを追加するか</param>
        private void AddAndSendFiles(bool flgAddFile)
        {
            // Runs inside OnRedraw under the device-list lock on the UI thread; it lays out the
            // views and hands pending files to them.
            Util.writeTraceLog("AddAndSendFiles Start", "");

            bool flgSent = false;

            int i;
            // i is both the list position and the target child index in panelDispDevices.
            for (i = 0; i < dispViewList.Count; i++)
            {
                DeviceViewForm dspDeviceView = (DeviceViewForm)dispViewList[i];

                // Each view refreshes its own contents before being placed.
                dspDeviceView.DeviceRedraw();

                // すでに表示パネルにある場合は、その前にあるコントロールを取り除く
                bool check = false;
                for (int j = 0; j < panelDispDevices.Controls.Count; j++)
                {
                    // Tag matching finds this view already in the panel; the controls between
                    // index i and its current index are removed so it moves up to index i.
                    if (dspDeviceView.Tag == panelDispDevices.Controls[j].Tag)
                    {
                        // With i = 0 and the view at j = 2, k = 2 removes index 1, k = 1 removes
                        // index 0, and the view ends up at index 0.
                        for (int k = j; i < k; k--)
                        {
                            panelDispDevices.Controls.RemoveAt(k - 1);
                        }
                        check = true;
                        break;
                    }
                }
                if (check == false)
                {
                    // A view not yet in the panel is appended and then moved to index i so panel
                    // order matches list order.
                    panelDispDevices.Controls.Add(dspDeviceView);
                    panelDispDevices.Controls.SetChildIndex(panelDispDevices.Controls[panelDispDevices.Controls.Count - 1], i);
                }

                // Stacks views 130 pixels apart, adjusted by the negative scroll offset; index 2
                // scrolled by 50 lands at y = 260 − 50 = 210.
                dspDeviceView.Location = new Point(
                        0, i * HeightOneDevice + panelDispDevices.AutoScrollPosition.Y
                );
                dspDeviceView.Show();

                // Only views connected or beyond, or currently displaying, are given pending
                // files.
                if (sendFileListArray.Count > 0)
                {
                    if (dspDeviceView.Status >= DeviceStatus.STS_CONNECTED || dspDeviceView.IsDisplaying)
                    {
                        // Redraw-only calls never add files but still mark flgSent below.
                        if (flgAddFile == true) // 再描画のみの場合はファイルを追加しない
                        {
                            // Passes true only when waiting for the Start button while neither the
                            // view nor the application is sending yet; otherwise false.
                            if (false == flgWaitingConnect
                                || dspDeviceView.Status >= DeviceStatus.STS_SENDING
                                || appStatus >= AppStatus.STS_SENDING
                            )
                            {
                                dspDeviceView.AddSendFiles(sendFileListArray, sendFileTotalSize, false);
                            }
                            // 送信開始ボタンあり、かつ、端末が送信中、送信済み、送信エラーでない
                            else
                            {
                                dspDeviceView.AddSendFiles(sendFileListArray, sendFileTotalSize, true);
                            }
                        }
                        // Marks that at least one view qualified, which allows the pending list to
                        // be cleared below.
                        flgSent = true;
                    }
                }

            }

            // After the loop the first dispViewList.Count children are the current views in order,
            // so anything beyond them is stale and dropped from the end.
            while (panelDispDevices.Controls.Count > dispViewList.Count)
            {
                // 余ったコントロールを末尾から削除
                panelDispDevices.Controls.RemoveAt(panelDispDevices.Controls.Count - 1);
            }

            // 送信するタイミングに達した場合は、デバイスごとに送信開始する
            if (appStatus >= AppStatus.STS_SENDING || flgWaitingConnect == false || (appStatus >= AppStatus.STS_CONNECTED && appStatus < AppStatus.STS_SENDING && flgWaitingConnect && flgClickedBtnStart))
            {
                // The pending list is cleared only if some view took it, so files wait for a
                // device when none qualified.
                if (flgSent)
                {
                    sendFileListArray.Clear();
                    sendFileTotalSize = 0;
                }

                for (i = 0; i < dispViewList.Count; i++)
                {
                    DeviceViewForm dspDeviceView = (DeviceViewForm)dispViewList[i];
                    // Every displayed view is told to start.
                    dspDeviceView.SendStart();
                }
            }
            // A click counts for one redraw only.
            flgClickedBtnStart = false;

        }
        #endregion

        #region 表示対象デバイス選択メソッド
        /// <summary>
        /// 状態から表示対象のデバイスを選び、アプリケーション状態を設定する
        /// </summary>
        /// <returns>表示対象デバイス一覧</returns>
        private List<DeviceViewForm> SelectAvailableView()
        {
            // Counts each displayed view's state for SetAppStatus and returns the views to show.
            int connectDevCnt = 0;
            int sendingDevCnt = 0;
            int sentDevCnt = 0;
            int failSendDevCnt = 0;
            List<DeviceViewForm> uiDispViewList = new List<DeviceViewForm>();
            
            // Reads DeviceViewAddress of every entry; callers hold the device-list lock.
            for (int i = 0; i < deviceInfoList.Count; i++)
            {
                DeviceViewForm dspDeviceView = deviceInfoList[i].DeviceViewAddress;

                switch (dspDeviceView.Status)
                {
                    // Views in STS_NORMAL are not shown and not counted.
                    case DeviceStatus.STS_NORMAL:
                        // No Action
                        continue;
                    case DeviceStatus.STS_CONNECTED:
                        uiDispViewList.Add(dspDeviceView);
                        connectDevCnt++;
                        continue;
                    case DeviceStatus.STS_SENT:
                        uiDispViewList.Add(dspDeviceView);
                        sentDevCnt++;
                        continue;
                    case DeviceStatus.STS_SENDING:
                        uiDispViewList.Add(dspDeviceView);
                        sendingDevCnt++;
                        continue;
                    case DeviceStatus.STS_FAILED_SENDING:
                        uiDispViewList.Add(dspDeviceView);
                        failSendDevCnt++;
                        continue;
                    
                }               
            }

            // Side effect: appStatus is recomputed here before the list is returned.
            SetAppStatus(uiDispViewList, connectDevCnt, sendingDevCnt, sentDevCnt, failSendDevCnt);

            return uiDispViewList;
        }
        #endregion

        #region ネットワーク再接続メソッド
        /// <summary>
        /// ネットワーク再接続メソッド
        /// 受付不可状態から TCP待受スレッドを張り直す
        /// </summary>
        private void RefreshNetwork()
        {
            // Only a cannot-accept application is restarted; every guard below simply returns
            // without a message.
            if (appStatus != AppStatus.STS_CANNOT_ACCEPT)
            {
                return;
            }

            if (NetUtil.CheckNetworkAvailable() == false)
            {
                return;
            }

            // notifyIcon2 is visible while this form has a dialog open, so no restart happens
            // then.
            if (notifyIcon2.Visible == true)
            {
                return;
            }

            // UDPポートが使用できない
            if (NetUtil.isPossibleToUseForUdp(broadcastPort) == false)
            {
                return;
            }

            // A listener thread still set means reception is already running or being set up.
            if (TcpListenerThread != null)
            {
                return;
            }

            // Same preparation as PrepareStartingProcess, minus the registry read and network-loss
            // dialog.
            appStatus = AppStatus.STS_PREPARE_ACCEPT;
            if (myComputerName == "")
            {
                myComputerName = NetUtil.GetMyComputerName();
                lblComputerName.Text = string.Format(
                    Properties.Resources.lblComputerName,
                    myComputerName);
            }

            if (myMacAddress == "")
            {
                if (NetUtil.GetNetworkAddress(ref myMacAddress) == false)
                {
                    appStatus = AppStatus.STS_CANNOT_ACCEPT;

                    string displaymsg = String.Format(Properties.Resources.MsgInternalError, (int)Def.DispErrorCode.ErrPCMacAddress);
                    Util.writeErrorLog("Display message", displaymsg);

                    SetVisibleContextMenu(false);
                    MessageBox.Show(displaymsg, Properties.Resources.AppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                    Util.writeTraceLog("PrepareStartingProcess End", "");
                    // The process ends here if the MAC address still cannot be read.
                    ApplicationExit();
                }
            }

            UpdatePanelText();
            UpdateBtnState();
            SetFocusNextControl(TabOrderBtnSendStart);

            // Restarts the TCP listener, which picks a port from searchingIndexPort and then
            // starts ReceiveUdp.
            TcpListenerThread = new Thread(new ThreadStart(ReceiveTcpAccept));
            TcpListenerThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            TcpListenerThread.IsBackground = true;
            TcpListenerThread.Start();
        }
        #endregion

        #region 最前面表示処理 実行メソッド
        /// <summary>
        /// 最前面表示処理 実行メソッド
        /// </summary>
        /// <returns>成功：true</returns>
        private bool FuncSetForeground()
        {
            // Brings this form's window to the front even when another application owns the
            // foreground.
            bool rt = false;

            if (this.InvokeRequired)
            {
                // Invoke runs it on the UI thread and returns its bool.
                rt = (bool)this.Invoke(new FuncSetForegroundDelegate(FuncSetForeground));
                return rt;
            }

            try
            {
                // Despite its name, this holds the thread id owning the current foreground window.
                int hWnd_Act = GetWindowThreadProcessId(GetForegroundWindow(), IntPtr.Zero);
                // The OS thread id, which GetWindowThreadProcessId and AttachThreadInput use.
                int thisHandle = AppDomain.GetCurrentThreadId();

                // This thread already owns the foreground, so nothing needs to change.
                if (hWnd_Act == thisHandle)
                {
                    return true;
                }

                // Attaching input to the foreground thread lets SetForegroundWindow succeed under
                // Windows' foreground rules; it is detached again below.
                AttachThreadInput(thisHandle, hWnd_Act, true);
                // Setting and clearing TopMost raises the window in the z-order without leaving it
                // always-on-top.
                TopMost = true;
                TopMost = false;
                IntPtr f;
                try
                {
                    using (Process procCurrent = Process.GetCurrentProcess())
                    {
                        // The process's main window handle, disposed with the Process object right
                        // after.
                        f = procCurrent.MainWindowHandle;
                    }
                    rt = SetForegroundWindow(f);
                }
                catch { }
                // Detached whether or not SetForegroundWindow succeeded.
                AttachThreadInput(thisHandle, hWnd_Act, false);

                // Reports success once the attach and detach sequence has run, whatever
                // SetForegroundWindow returned.
                rt = true;
            }
            catch
            {
                rt = false;
            }
            return rt;
        }
        #endregion

        #region フォーム表示処理 実行メソッド
        /// <summary>
        /// フォーム表示処理
        /// </summary>
        private void ShowForm()
        {
            // UI表示のため、別スレッドの呼び出しを制御する
            if (this.InvokeRequired)
            {
                // Called from network threads and remote callers; Invoke runs it on the UI thread.
                this.Invoke(new ShowFormDelegate(ShowForm));
                return;
            }

            Util.writeTraceLog("ShowForm Start", "");

            // Below STS_NORMAL there is nothing to offer, so the form stays hidden.
            if (appStatus <= AppStatus.STS_CANNOT_ACCEPT)
            {
                // 受付できない状態では表示しない
                return;
            }

            // 初回表示時はセッション状態通知を一旦解除する
            if (wasShowFormEvenOnce == false && WTSUnRegisterSessionNotification(this.Handle) == false)
            {
                // Setting ShowInTaskbar makes WinForms recreate the window handle, so the session
                // registration on the old handle is dropped first.
                Util.writeWarningLog("WTSUnRegisterSessionNotification Error At First ShowForm", "");
            }
            // The window appears in the taskbar only once it is shown.
            ShowInTaskbar = true;

            Visible = true;
            Show();

            if (wasShowFormEvenOnce == false)
            {
                wasShowFormEvenOnce = true;
                // The designer starts the form minimized; the first showing switches it to normal.
                WindowState = FormWindowState.Normal;

                // 表示後にセッション状態通知を登録し直す
                if (WTSRegisterSessionNotification(Handle, NOTIFY_FOR_THIS_SESSION) == false)
                {
                    // Registers session notifications again on the recreated handle.
                    Util.writeWarningLog("WTSRegisterSessionNotification Error At First ShowForm", "");
                }
            }


            // 表示中は設定メニュを無効にする
            SetEnableSetting(false);

            // Also called for later showings, so the form comes to the front each time.
            FuncSetForeground();


            Util.writeTraceLog("ShowForm End", "");
        }
        #endregion

        #region フォーム非表示処理 実行メソッド
        /// <summary>
        /// フォーム非表示処理
        /// </summary>
        private void HideForm()
        {
            // UI表示のため、別スレッドの呼び出しを制御する
            if (this.InvokeRequired)
            {
                this.Invoke(new HideFormDelegate(HideForm));
                return;
            }

            Util.writeTraceLog("HideForm Start", "");
            // Hiding triggers MainForm_VisibleChanged, which resets devices after a finished job.
            this.Visible = false;

            // Settings come back only when no device is on screen.
            if (dispViewList.Count == 0)
            {
                SetEnableSetting(true);
            }
            Util.writeTraceLog("HideForm End", "");
        }
        #endregion

        #region [Start]Button押下時処理イベント
        /// <summary>
        /// [Start]Button押下時処理イベント
        /// </summary>
        /// <param name="sender">イベントの発生元からの通知</param>
        /// <param name="e">イベントに関連するデータ</param>
        private void btnSendStart_Click(object sender, EventArgs e)
        {
            Util.writeInformationLog("On Button[Start Sending]", "");

            // Disabled at once so a second click cannot queue another start.
            btnSendStart.Enabled = false;
            // Read and reset by AddAndSendFiles in the redraw that follows.
            flgClickedBtnStart = true;
            // Passing false means no new files are added; the redraw only decides whether sending
            // starts.
            OnRedraw(new RedrawEventArgs(false));
        }
        #endregion

        #region [Cancel]Button押下時処理イベント
        /// <summary>
        /// [Cancel]Button押下時イベントハンドラ
        /// </summary>
        /// <param name="sender">イベントの発生元からの通知</param>
        /// <param name="e">イベントに関連するデータ</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Util.writeInformationLog("On Button[Stop Sending]", "");
            Util.writeWarningLog("Canceled", "楽２モバイル連携");

            // Disabled at once so the cancel cannot be issued twice.
            btnCancel.Enabled = false;

            // Files not yet handed to devices are dropped straight away.
            sendFileListArray.Clear();
            sendFileTotalSize = 0;

            // Counts every known device, not only displayed ones; NotifyEndCanceling brings this
            // back to zero.
            waitingCancelCnt = deviceInfoList.Count;
            if (waitingCancelCnt <= 0)
            {
                // No device to wait for, so the clean-up runs at once.
                NotifyEndCanceling();
                return;
            }
            
            for (int i = 0; i < deviceInfoList.Count; i++)
            {
                // Each device is stopped with true, unlike the false used by the clean-up in
                // NotifyEndCanceling.
                deviceInfoList[i].DeviceViewAddress.StopSending(true);
            }
        }
        #endregion

        #region [Close]Button押下時処理イベント
        /// <summary>
        /// [Close]Button押下時処理イベント
        /// </summary>
        /// <param name="sender">イベントの発生元からの通知</param>
        /// <param name="e">イベントに関連するデータ</param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            Util.writeInformationLog("On Button[Close]", "");
            // Same as hiding through the close box when Close is enabled.
            HideForm();
        }
        #endregion

        #region [Help]Button押下時処理イベント
        /// <summary>
        /// [Help]Button押下時処理イベント
        /// </summary>
        /// <param name="sender">イベントの発生元からの通知</param>
        /// <param name="e">イベントに関連するデータ</param>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            Util.writeInformationLog("On Button[Help]", "");
            // Same topic as F1 on the main form.
            string key = Util.GetHelpKeyword(Def.HLP_FORMCODE_MAIN);
            Help.ShowHelp(new Control(), helpPath, HelpNavigator.TopicId, key);
        }
        #endregion

        #region タスクトレイクリック処理イベント
        /// <summary>
        /// タスクトレイクリック処理イベント
        /// </summary>
        /// <param name="sender">イベントの発生元からの通知</param>
        /// <param name="e">マウスボタンと位置の情報</param>
        private void notifyIcon_MouseClick(object sender, MouseEventArgs e)
        {
            // Left click brings the form forward without showing a hidden form.
            if (e.Button == MouseButtons.Left)
            {
                FuncSetForeground();
            }
            else if (e.Button == MouseButtons.Right && dispViewList.Count == 0)
            {
                // 設定、終了を可能にする
                if (this.Visible == false)
                {
                    SetEnableSetting(true);
                }
                SetEnableEnd(true);
            }
        }
        #endregion

        #region タスクトレイダブルクリック処理イベント
        /// <summary>
        /// タスクトレイダブルクリック処理イベント
        /// </summary>
        /// <param name="sender">イベントの発生元からの通知</param>
        /// <param name="e">マウスボタンと位置の情報</param>
        private void notifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Only notifyIcon1 has this handler: it retries reception from the cannot-accept state
            // and otherwise shows the form from STS_NORMAL upward.
            if (appStatus == AppStatus.STS_CANNOT_ACCEPT)
            {
                RefreshNetwork();
            }
            else if (appStatus >= AppStatus.STS_NORMAL)
            {
                ShowForm();
            }
        }
        #endregion

        #region タスクトレイバルーンクリックイベント
        /// <summary>
        /// タスクトレイバルーンクリックイベント
        /// </summary>
        /// <param name="sender">イベントの発生元からの通知</param>
        /// <param name="e">イベントに関連するデータ</param>
        private void notifyIcon_BalloonTipClicked(object sender, EventArgs e)
        {
            // Clicking a balloon brings the form to the front.
            FuncSetForeground();
        }
        #endregion

        #region タスクトレイコンテキストメニュ有効/無効設定
        /// <summary>
        /// タスクトレイコンテキストメニュ 有効/無効設定処理
        /// </summary>
        /// <param name="flg">有効にするか否か</param>
        private void SetVisibleContextMenu(bool flg)
        {
            // Called from network threads; Invoke keeps the icon swap on the UI thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new SetVisibleContextMenuDelegate(SetVisibleContextMenu), new object[] { flg });
                return;
            }

            // Normal mode: menu icon shown and the device sweep timer running.
            if (flg == true)
            {
                timerCheckDevice.Enabled = true;
                notifyIcon1.Visible = true;
                notifyIcon2.Visible = false;
            }
            else
            {
                // Dialog mode: the menu-less icon shows and the sweep is paused, so no device is
                // removed while the user is answering.
                timerCheckDevice.Enabled = false;
                notifyIcon1.Visible = false;
                notifyIcon2.Visible = true;
            }
        }
        #endregion

        #region アプリメニュ[アプリ選択]有効/無効設定処理
        /// <summary>
        /// アプリメニュ[アプリ選択]有効/無効設定処理
        /// </summary>
        /// <param name="flg">有効にするか否か</param>
        private void SetEnableOpen(bool flg)
        {
            // Each of these menu setters re-invokes itself on the UI thread when called from a
            // network thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new SetEnableOpenDelegate(SetEnableOpen), new object[] { flg });
                return;
            }

            // The Open item shows the form.
            ToolStripMenuItem_Open.Enabled = flg;
        }
        #endregion

        #region アプリメニュ[設定メニュ]有効/無効設定処理
        /// <summary>
        /// アプリメニュ[設定メニュ]有効/無効設定処理
        /// </summary>
        /// <param name="flg">有効にするか否か</param>
        private void SetEnableSetting(bool flg)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetEnableSettingDelegate(SetEnableSetting), new object[] { flg });
                return;
            }

            // The Settings item is offered only while the form is hidden.
            ToolStripMenuItem_Setting.Enabled = flg;
        }
        #endregion

        #region アプリメニュ[再起動]有効/無効設定処理
        /// <summary>
        /// アプリメニュ[再起動]有効/無効設定処理
        /// </summary>
        /// <param name="flg">有効にするか否か</param>
        private void SetEnableRefresh(bool flg)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetEnableRefreshDelegate(SetEnableRefresh), new object[] { flg });
                return;
            }

            // The Refresh item restarts reception from the cannot-accept state.
            ToolStripMenuItem_Refresh.Enabled = flg;
        }
        #endregion

        #region アプリメニュ[終了]有効/無効設定処理
        /// <summary>
        /// アプリメニュ[終了]有効/無効設定処理
        /// </summary>
        /// <param name="flg">有効にするか否か</param>
        private void SetEnableEnd(bool flg)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetEnableEndDelegate(SetEnableEnd), new object[] { flg });
                return;
            }

            // The End item is disabled while a connection is being checked.
            ToolStripMenuItem_End.Enabled = flg;
        }
        #endregion

        #region アプリメニュ[アプリ選択]選択処理イベント
        /// <summary>
        /// アプリメニュ[アプリを開く]選択処理イベント
        /// </summary>
        /// <param name="sender">イベントの発生元からの通知</param>
        /// <param name="e">イベントに関連するデータ</param>
        private void ToolStripMenuItem_Open_Click(object sender, EventArgs e)
        {
            // Shows the form, or nothing when appStatus is at or below STS_CANNOT_ACCEPT.
            Util.writeInformationLog(MethodNameToolStripMenuItem_Open_Click, "");
            ShowForm();
        }
        #endregion

        #region アプリメニュ[設定]選択処理イベント
        /// <summary>
        /// アプリメニュ[設定]選択処理イベント
        /// </summary>
        /// <param name="sender">イベントの発生元からの通知</param>
        /// <param name="e">イベントに関連するデータ</param>
        private void ToolStripMenuItem_Setting_Click(object sender, EventArgs e)
        {
            // Opens the separate settings program and afterwards restarts reception with the
            // possibly changed settings.
            Util.writeInformationLog(MethodNameToolStripMenuItem_Setting_Click, "");

            // フォーム表示中は設定させない
            if (Visible == true)
            {
                return;
            }

            // Tray switched to dialog mode for the length of the settings session.
            SetVisibleContextMenu(false);
            // Reception stops because the broadcast port and password may change.
            StopReceive();

            // アプリケーションで接続できない状態にする
            appStatus = AppStatus.STS_CANNOT_ACCEPT;

            DispAppStatusAndIcon();
            UpdatePanelText();

            Process p = new Process();
            string setting = Path.GetDirectoryName(Application.ExecutablePath);
            setting = Path.Combine(setting, SettingExeName);

            // The settings program is expected next to this executable; without it the process
            // saves its position, deletes Delete-flagged files and exits.
            if (File.Exists(setting) == false)
            {
                string displaymsg = String.Format(Properties.Resources.MsgInternalError, (int)Def.DispErrorCode.ErrFileScanToMobile);
                Util.writeErrorLog("Display message", displaymsg);

                SaveFormLocation();

                MessageBox.Show(displaymsg, Properties.Resources.AppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                DeleteFile(false);
                ApplicationExit();
            }

            p.StartInfo.FileName = setting;
            p.StartInfo.Arguments = SettingArgs;
            // Started with the /b argument; WaitForExit blocks the UI thread until the settings
            // program closes.
            p.Start();
            p.WaitForExit();

            // After the tray is restored, the next line re-reads the registry and restarts
            // reception, showing dialogs on failure.
            SetVisibleContextMenu(true);

            // 設定終了後、受付準備をやり直す
            PrepareStartingProcess(true);
        }
        #endregion

        #region アプリメニュ[再起動]選択処理イベント
        /// <summary>
        /// アプリメニュ[再起動]選択処理イベント
        /// </summary>
        /// <param name="sender">イベントの発生元からの通知</param>
        /// <param name="e">イベントに関連するデータ</param>
        private void ToolStripMenuItem_Refresh_Click(object sender, EventArgs e)
        {
            Util.writeInformationLog(MethodNameToolStripMenuItem_Refresh_Click, "");

            // Does nothing unless appStatus is STS_CANNOT_ACCEPT and the guards in RefreshNetwork
            // pass.
            RefreshNetwork();
        }
        #endregion

        #region アプリメニュ[ヘルプ]選択処理イベント
        /// <summary>
        /// アプリメニュ[ヘルプ]選択処理イベント
        /// </summary>
        /// <param name="sender">イベントの発生元からの通知</param>
        /// <param name="e">イベントに関連するデータ</param>
        private void ToolStripMenuItem_Help_Click(object sender, EventArgs e)
        {
            Util.writeInformationLog(MethodNameToolStripMenuItem_Help_Click, "");
            // The context-menu help topic, different from the main form's.
            string key = Util.GetHelpKeyword(Def.HLP_CONTEXTMENU);
            Help.ShowHelp(new Control(), helpPath, HelpNavigator.TopicId, key);
        }
        #endregion

        #region アプリメニュ[バージョン情報]選択処理イベント
        /// <summary>
        /// アプリメニュ[バージョン情報]選択処理イベント
        /// </summary>
        /// <param name="sender">イベントの発生元からの通知</param>
        /// <param name="e">イベントに関連するデータ</param>
        private void ToolStripMenuItem_Version_Click(object sender, EventArgs e)
        {
            Util.writeInformationLog(MethodNameToolStripMenuItem_Version_Click, "");

            // Modal dialog; the tray is in dialog mode until it closes.
            SetVisibleContextMenu(false);
            VersionForm fm = new VersionForm();
            fm.ShowDialog(this);
            SetVisibleContextMenu(true);

        }
        #endregion

        #region アプリメニュ[終了]選択処理イベント
        /// <summary>
        /// アプリメニュ[終了]選択処理イベント
        /// </summary>
        /// <param name="sender">イベントの発生元からの通知</param>
        /// <param name="e">イベントに関連するデータ</param>
        private void ToolStripMenuItem_End_Click(object sender, EventArgs e)
        {
            Util.writeInformationLog(MethodNameToolStripMenuItem_End_Click, "");

            // The position is saved only if the form is in normal window state.
            SaveFormLocation();

            for (int i = 0; i < deviceInfoList.Count; i++)
            {
                // Each device view is told to terminate and then released.
                deviceInfoList[i].DeviceViewAddress.WillTerminate();
                deviceInfoList[i].DeviceViewAddress = null;
            }
            // Sockets closed and listener threads aborted and joined before exit.
            StopReceive();

            // Delete-flagged files are removed without asking; Save-flagged files stay.
            DeleteFile(false);
            ApplicationExit();
        }
        #endregion

        #region [Close]Button 有効/無効化処理
        /// <summary>
        /// [Close]Button 有効/無効化処理
        /// </summary>
        /// <param name="isActive">アクティブステータス</param>
        private void SetEnableBtnClose(bool isActive)
        {
            // Before the first showing the window is left untouched.
            if (wasShowFormEvenOnce == false)
            {
                return;
            }
            if (isActive == true)
            {
                // Reverting the system menu restores the standard items, including Close.
                GetSystemMenu(this.Handle, InitSystemMenu);
            }
            else
            {

                IntPtr hMenu = GetSystemMenu(this.Handle, NotInitSystemMenu);
                // Removing SC_CLOSE by command disables the close box and the system-menu Close.
                RemoveMenu(hMenu, SC_CLOSE, MF_BYCOMMAND);
            }
            // The caption is redrawn so the close-box change shows at once.
            DrawMenuBar(this.Handle);

        }
        #endregion

        #region 次フォーカス遷移処理
        /// <summary>
        /// フォーカス遷移処理
        /// </summary>
        /// <param name="targetControl">フォーカス対象（TabOrderNextControl：次のコントロール）</param>
        private void SetFocusNextControl(int targetControl)
        {
            // Called from worker threads too; Invoke keeps focus changes on the UI thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new SetFocusNextControlDelegate(SetFocusNextControl), new object[] { targetControl });
                return;
            }

            // フォーカス設定メソッドが揃っていない場合は処理を行わない
            if ((setFocusMethodList.Count <= LastFocusIndex))
            {
                // Until FormMain_Load has added all five focus delegates there is nothing to call.
                return;
            }

            try
            {
                // ProcessDialogKey reads this to ignore Tab presses during the move.
                isRunningSetFocusNextControl = true;

                // Stays 0 (Start) when asked to advance but none of the five controls has focus.
                int focusIndex = 0;

                // 移動元のコントロールからフォーカス遷移位置を決めます
                if (targetControl == TabOrderNextControl)
                {
                    // Each control passes focus to the next in tab order; the fail link wraps to
                    // Start.
                    if (btnSendStart.Focused == true)
                    {
                        focusIndex = TabOrderBtnCancel;
                    }
                    else if (btnCancel.Focused == true)
                    {
                        focusIndex = TabOrderBtnClose;
                    }
                    else if (btnClose.Focused == true)
                    {
                        focusIndex = TabOrderBtnHelp;
                    }
                    else if (btnHelp.Focused == true)
                    {
                        focusIndex = TabOrderLblFailSend;
                    }
                    else if (lblAppStatusFailSending.Focused == true)
                    {
                        focusIndex = TabOrderBtnSendStart;
                    }
                }
                else
                {
                    focusIndex = targetControl;
                }

                // Tries at most LastFocusIndex (4) controls, wrapping after the fail link; from
                // Help, a hidden link goes to Start, then Cancel if Start is disabled.
                for (int i = 0; i < LastFocusIndex; i++)
                {
                    // フォーカスを受け取れたら終了
                    if ((bool)setFocusMethodList[focusIndex].DynamicInvoke())
                    {
                        break;
                    }

                    if (focusIndex == TabOrderLblFailSend)
                    {
                        focusIndex = TabOrderBtnSendStart;
                    }
                    else
                    {
                        focusIndex++;
                    }
                }
            }
            catch (Exception e)
            {
                Util.writeWarningLog(MethodNameSetFocusNextControl, e.Message);
            }
            finally
            {
                // Cleared on every path, including exceptions.
                isRunningSetFocusNextControl = false;
            }
        }
        #endregion

        #region コンテキストメニュ スタイル設定
        /// <summary>
        /// コンテキストメニュ スタイル設定
        /// </summary>
        private void SetContextMenuStyle()
        {
            // Only the image margin of the context menu changes.
            Util.writeTraceLog("SetContextMenuStyle Start", "");

            // XPの場合、コンテキストメニュのイメージ余白を表示しない
            if (Util.getOsType() == Util.OsType.Xp)
            {
                // On XP the image margin is hidden.
                contextMenu.ShowImageMargin = false;
            }

            Util.writeTraceLog("SetContextMenuStyle End", "");
        }
        #endregion

        #region フォームの表示位置を設定
        /// <summary>
        /// フォームの表示位置の設定
        /// </summary>
        private void SetFormLocation()
        {
            // Restores the last saved bounds when they are fully on screen, otherwise centres the
            // form.
            Util.writeTraceLog("SetFormLocation Start", "");

            // 値がなかったらデフォルト値で出して終わりです
            if (Settings.Default.FormSize.Height == 0 || Settings.Default.FormSize.Width == 0)
            {
                this.StartPosition = FormStartPosition.CenterScreen;
                Util.writeTraceLog("SetFormLocation End", "");
                return;
            }

            // The saved rectangle as a region from which each screen is subtracted.
            Region work = new Region(
                            new Rectangle(Settings.Default.FormLocation, Settings.Default.FormSize)
                            );
            
            // IsEmpty needs a Graphics to evaluate the region.
            Graphics g = this.CreateGraphics();
            foreach (Screen s in Screen.AllScreens)
            {
                // Once the remaining region is empty, the union of screens covers the rectangle,
                // so a form straddling two monitors is still restored.
                work.Exclude(s.Bounds);
                if (work.IsEmpty(g) == true)
                {
                    // フォームが完全にモニタに表示される場合は、前回終了時の位置で表示
                    this.StartPosition = FormStartPosition.Manual;
                    this.Size = Settings.Default.FormSize;
                    this.Location = Settings.Default.FormLocation;

                    // Both the Graphics and the Region are released before returning.
                    g.Dispose();
                    work.Dispose();
                    return;
                }
            }
            g.Dispose();
            work.Dispose();

            // フォームが完全にモニタに表示されていない場合は、デフォルトの画面位置で表示
            this.StartPosition = FormStartPosition.CenterScreen;

            Util.writeTraceLog("SetFormLocation End", "");
        }
        #endregion

        #region フォームの表示位置を保存
        /// <summary>
        /// フォームの表示位置の保存
        /// </summary>
        private void SaveFormLocation()
        {
            // Failures, such as an unwritable user settings file, are only logged.
            try
            {
                // Minimized or maximized bounds are not saved.
                if (this.WindowState == FormWindowState.Normal)
                {
                    Settings.Default.FormSize = Size;
                    Settings.Default.FormLocation = Location;
                    Settings.Default.Save();
                }
            }
            catch
            {
                Util.writeWarningLog("Save Config Error", "");
            }
        }
        #endregion

        #region フォームのアイコンを設定
        /// <summary>
        /// フォームのアイコンの設定
        /// </summary>
        private void SetNotifyIconImage()
        {

            // Both tray icons always show the same image, so swapping them in
            // SetVisibleContextMenu is not visible as a change of state.
            switch (appStatus)
            {
                case AppStatus.STS_PREPARE_ACCEPT:
                    // Preparing and cannot-accept share the cannot-accept image, as do unknown
                    // values in the default branch.
                    notifyIcon1.Icon = TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.Properties.Resources.ico_cannot_accept;
                    notifyIcon2.Icon = TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.Properties.Resources.ico_cannot_accept;
                    break;
                case AppStatus.STS_CANNOT_ACCEPT:
                    notifyIcon1.Icon = TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.Properties.Resources.ico_cannot_accept;
                    notifyIcon2.Icon = TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.Properties.Resources.ico_cannot_accept;
                    break;
                case AppStatus.STS_NORMAL:
                    notifyIcon1.Icon = TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.Properties.Resources.ico_wait_connect;
                    notifyIcon2.Icon = TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.Properties.Resources.ico_wait_connect;
                    break;
                case AppStatus.STS_CONNECTED:
                    // Connected, sending and sent all show the connect image.
                    notifyIcon1.Icon = TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.Properties.Resources.ico_connect;
                    notifyIcon2.Icon = TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.Properties.Resources.ico_connect;
                    break;
                case AppStatus.STS_SENDING:
                    notifyIcon1.Icon = TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.Properties.Resources.ico_connect;
                    notifyIcon2.Icon = TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.Properties.Resources.ico_connect;
                    break;
                case AppStatus.STS_SENT:
                    notifyIcon1.Icon = TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.Properties.Resources.ico_connect;
                    notifyIcon2.Icon = TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.Properties.Resources.ico_connect;
                    break;
                case AppStatus.STS_FAILED_SENDING:
                    // Failed sending shows the error image.
                    notifyIcon1.Icon = TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.Properties.Resources.ico_error;
                    notifyIcon2.Icon = TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.Properties.Resources.ico_error;
                    break;
                default:
                    notifyIcon1.Icon = TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.Properties.Resources.ico_cannot_accept;
                    notifyIcon2.Icon = TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.Properties.Resources.ico_cannot_accept;
                    break;
            }

        }
        #endregion

        #region ボタン状態更新メソッド
        /// <summary>
        /// ボタン状態更新メソッド
        /// </summary>
        private void UpdateBtnState()
        {
            // UI表示のため、別スレッドの呼び出しを制御する
            if (this.InvokeRequired)
            {
                // Called from network threads as well; Invoke keeps button changes on the UI
                // thread.
                this.Invoke(new UpdateBtnStateDelegate(UpdateBtnState));
                return;
            }

            // Without waiting for a connection, files go out as soon as devices are ready and
            // Start is never shown.
            if (flgWaitingConnect == false)
            {
                btnSendStart.Visible = false;
            }
            else
            {
                btnSendStart.Visible = true;

                // Start is enabled only with pending files and every displayed device connected
                // (STS_CONNECTED exactly).
                if (sendFileListArray.Count > 0
                    && appStatus == AppStatus.STS_CONNECTED)
                {
                    btnSendStart.Enabled = true;
                }
                else
                {
                    btnSendStart.Enabled = false;
                }
            }

            // Cancel and Close track the job list: a job in progress allows Cancel and forbids
            // Close.
            if (sendFileInfoArray.Count > 0)
            {
                btnCancel.Enabled = true;
            }
            else
            {
                btnCancel.Enabled = false;
            }

            if (sendFileInfoArray.Count > 0)
            {
                // The close box is disabled together with the Close button.
                btnClose.Enabled = false;
                SetEnableBtnClose(false);
            }
            else
            {
                btnClose.Enabled = true;
                SetEnableBtnClose(true);
            }

        }
        #endregion

        #region フォームパネルテキスト更新メソッド
        /// <summary>
        /// フォームパネルテキスト更新メソッド
        /// </summary>
        private void UpdatePanelText()
        {
            // UI表示のため、別スレッドの呼び出しを制御する
            if (this.InvokeRequired)
            {
                // Called from network threads as well; Invoke keeps label changes on the UI
                // thread.
                this.Invoke(new UpdatePanelTextDelegate(UpdatePanelText));
                return;
            }

            // 接続台数
            if (MaxConnectCount == MaxConnectCountLowerLimit)
            {
                lblConnectDevice.Visible = false;
                lblConnectDeviceCount.Visible = false;
            }
            else
            {
                lblConnectDevice.Visible = true;
                lblConnectDeviceCount.Visible = true;

            }

            // The device panel shows once anything is connected or a view is still on screen.
            if (appStatus >= AppStatus.STS_CONNECTED || dispViewList.Count > 0)
            {   // 表示データあり時
                panelDispDevices.Visible = true;
                panelNoDevices.Visible = false;
                panelText1.Visible = false;
                panelText2.Visible = false;
                panelText1.Text = "";
                panelText2.Text = "";
                imageConnect.Visible = false;
            }
            else
            {   // 表示データなし時
                panelDispDevices.Visible = false;
                panelNoDevices.Visible = true;

                // No device and no pending file: only the first hint line is shown.
                if (sendFileListArray.Count == 0)
                {
                    // ファイルの選択なし
                    panelText1.Text = Properties.Resources.PanelMsgNoDeviceNoFile;
                    panelText2.Text = "";
                    panelText1.Visible = true;
                    panelText2.Visible = false;
                    panelText1.BringToFront();

                }
                else
                {
                    // ファイルの選択があり
                    if (flgWaitingConnect == true)
                    {
                        panelText1.Text = Properties.Resources.PanelMsgNoDeviceFileExistWaitConnect;
                    }
                    else
                    {
                        panelText1.Text = Properties.Resources.PanelMsgNoDeviceFileExistNotWait;
                    }

                    panelText2.Text = String.Format(Properties.Resources.lblDeviceFileMain, sendFileListArray.Count);
                    panelText1.Visible = true;
                    panelText2.Visible = true;
                    panelText1.BringToFront();
                    panelText2.BringToFront();
                }
                imageConnect.Visible = true;
            }
        }
        #endregion

        #region スレッド停止
        /// <summary>
        /// スレッド停止
        /// </summary>
        private void StopReceive()
        {
            // Stops both listener threads; closing each socket first unblocks the pending Accept
            // or Receive.
            Util.writeTraceLog("StopReceive Start", "");

            try
            {
                // Closing server makes Accept throw WSAEINTR, letting ReceiveTcpAccept end.
                if (server != null)
                {
                    if (server.Connected == true)
                    {
                        server.Shutdown(SocketShutdown.Both);
                    }
                    server.Close();
                    server = null;
                }

                if (TcpListenerThread != null)
                {
                    // Abort and Join wait until the listener thread has finished.
                    TcpListenerThread.Abort();
                    TcpListenerThread.Join();
                    TcpListenerThread = null;
                }

                if (udpClient != null)
                {
                    // Closing udpClient makes Receive throw WSAEINTR, letting ReceiveUdp end.
                    udpClient.Close();
                    udpClient = null;
                }

                if (UdpReceiveThread != null)
                {
                    // The UDP thread is aborted and joined after its socket is closed.
                    UdpReceiveThread.Abort();
                    UdpReceiveThread.Join();
                    UdpReceiveThread = null;
                }
            }
            catch
            {
                // Any failure here is only logged; the remaining steps of the try block are
                // skipped.
                Util.writeWarningLog("StopReceive End", string.Format("Return {0}", false));
            }

            Util.writeTraceLog("StopReceive End", string.Format("Return {0}", true));
        }
        #endregion

        #region アプリケーション終了
        /// <summary>
        /// アプリケーション終了
        /// </summary>
        private void ApplicationExit()
        {
            // The timer and both tray icons are switched off first so no icon is left behind in
            // the tray.
            timerCheckDevice.Enabled = false;
            notifyIcon1.Visible = false;
            notifyIcon2.Visible = false;

            // セッション状態通知の受け付け終了
            if (WTSUnRegisterSessionNotification(this.Handle) == false)
            {
                // A failed unregistration is only logged; the process ends regardless.
                Util.writeWarningLog("WTSUnRegisterSessionNotification Error At Ending", "");
            }

            Util.writeInformationLog("End", "楽２モバイル連携");
            // Environment.Exit ends the process at once, so callers never get control back.
            System.Environment.Exit(0);     //強制終了
        }
        #endregion

        #region リモート On_アプリケーション状態通知
        /// <summary>
        /// アプリケーション状態通知
        /// </summary>
        private int On_NotifyStatus()
        {
            // Runs on a remoting thread; returns the current appStatus as its integer value.
            Util.writeTraceLog("On_NotifyStatus Start", "");
            int rt = (int)appStatus;
            Util.writeTraceLog("On_NotifyStatus End", string.Format("Return {0}", rt));
            return rt;
        }
        #endregion

        #region リモート On_転送対象ファイル数通知
        /// <summary>
        /// 転送対象ファイル数通知
        /// </summary>
        private int On_NotifyTotalFileNumber()
        {
            Util.writeTraceLog("On_NotifyTotalFileNumber Start", "");
            // Counts all files of the current job, including ones already handed to devices.
            int rt = sendFileInfoArray.Count;
            Util.writeTraceLog("On_NotifyTotalFileNumber End", string.Format("Return {0}", rt));
            return rt;
        }
        #endregion

        #region リモート On_転送対象ファイルサイズ通知
        /// <summary>
        /// 転送対象ファイルサイズ通知
        /// </summary>
        private Int64 On_NotifyTotalFileSize()
        {
            Util.writeTraceLog("On_NotifyTotalFileSize Start", "");
            // Sum of files not yet handed to any device; it is reset when devices take them or on
            // cancel.
            Int64 rt = sendFileTotalSize;
            Util.writeTraceLog("On_NotifyTotalFileSize End", string.Format("Return {0}", rt));
            return rt;
        }
        #endregion

        #region リモート　On_フォアグラウンド通知
        /// <summary>
        /// フォアグラウンド通知
        /// </summary>
        private bool On_NotifyForeground()
        {
            Util.writeTraceLog("On_NotifyForeground Start", "");
            // Lets another process bring this form to the front; FuncSetForeground marshals to the
            // UI thread.
            bool rt = FuncSetForeground();
            Util.writeTraceLog("On_NotifyForeground End", string.Format("Return {0}", rt));
            return rt;
        }
        #endregion

        #region リモート　On_転送対象ファイルリスト通知
        /// <summary>
        /// リスト通知
        /// </summary>
        /// <param name="filelist">通知ファイルリスト</param>
        private bool On_NotifyFileList(ArrayList filelist)
        {
            // The lists are also walked by the UI thread, so they are changed only there.
            if (this.InvokeRequired)
            {
                // Invoke passes the list to the UI-thread call and returns its bool result.
                return (bool)this.Invoke(new RemoteObjectClass.NotifyFileListHandler(On_NotifyFileList), filelist);
            }
            Util.writeTraceLog("On_NotifyFileList Start", "");
            try
            {
                // Log numbering continues from the pending count; with 2 files pending it starts
                // at 3.
                int total_num = sendFileListArray.Count + 1;

                for (int i = 0; i < filelist.Count; i++)
                {
                    SendFileInfo sendParameter = new SendFileInfo();

                    // Each SendFile is copied into a SendFileInfo carrying the action flag, path
                    // and URI.
                    sendParameter.ActionFlag = ((SendFile)filelist[i]).ActionFlag;
                    sendParameter.filePath = ((SendFile)filelist[i]).filePath;
                    sendParameter.fileURI = ((SendFile)filelist[i]).fileURI;

                    try
                    {
                        // FileInfo.Length throws for a missing file, which skips that file without
                        // counting it.
                        FileInfo fi = new FileInfo(sendParameter.filePath);
                        sendParameter.fileSize = fi.Length;
                    }
                    catch (Exception e)
                    {
                        // Example: 2 pending and 3 new files with the middle one missing logs the
                        // first as 3, the missing one as 4, and the third also as 4.
                        Util.writeWarningLog("Add File NG", sendParameter.filePath + "\t"
                                                            + total_num + "\t"
                                                            + sendParameter.ActionFlag + "\t"
                                                            + e.Message);
                        continue;
                    }

                    // The size joins the pending total, and the file goes into both the job list
                    // and the pending list.
                    sendFileTotalSize += sendParameter.fileSize;
                    sendFileInfoArray.Add(sendParameter);
                    sendFileListArray.Add(sendParameter);
                    Util.writeInformationLog("Added file", sendParameter.filePath + "\t"
                                                            + total_num + "\t"
                                                            + sendParameter.ActionFlag);
                    total_num++;
                }

                // Labels, buttons and focus follow the new files.
                UpdatePanelText();
                UpdateBtnState();
                SetFocusNextControl(TabOrderBtnSendStart);

                // Nothing was added when every file failed, so the form stays as it is.
                if (sendFileListArray.Count > 0)
                {
                    // Shows the form, unless appStatus is at or below STS_CANNOT_ACCEPT.
                    ShowForm();

                    // 送信中でなければ各デバイスの状態を初期化する
                    if (appStatus < AppStatus.STS_SENDING)
                    {
                        // Outside sending, each device view is reset so it takes the new job from
                        // scratch.
                        for (int i = 0; i < deviceInfoList.Count; i++)
                        {
                            if (deviceInfoList[i].DeviceViewAddress != null)
                            {
                                deviceInfoList[i].DeviceViewAddress.ResetParameter();
                            }
                        }
                    }
                    // Passing true lets AddAndSendFiles hand the new files to qualifying devices.
                    OnRedraw(new RedrawEventArgs(true));
                }

                Util.writeTraceLog("On_NotifyFileList End", string.Format("Return {0}", true));
                return true;
            }
            catch (Exception e)
            {
                // Any failure is logged and reported to the remote caller as false.
                Util.writeErrorLog("Add File NG", e.Message);
            }
            Util.writeTraceLog("On_NotifyFileList End", string.Format("Return {0}", false));
            return false;
        }
        #endregion

        #region リモート 最後に発生したエラーメッセージ取得 通知
        /// <summary>
        /// 最後に通知されたエラーメッセージの取得
        /// </summary>
        private string On_NotifyLastErrorMessage()
        {
            Util.writeTraceLog("On_NotifyLastErrorMessage Start", "");
            // Last network error text set by the startup or reception paths; empty until one
            // occurs.
            string rt = lastErrorMessage;
            Util.writeTraceLog("On_NotifyLastErrorMessage End", string.Format("Return {0}", rt));
            return rt;
        }
        #endregion

        #region 送信失敗ラベルクリック処理実行メソッド
        /// <summary>
        /// 送信失敗ラベルクリック処理
        /// </summary>
        /// <param name="sender">イベントの発生元からの通知</param>
        /// <param name="e">イベントに関連するデータ</param>
        private void lblAppStatusFailSending_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Collects failed-file information from every displayed device view.
            List<ErrFileInfo> list = new List<ErrFileInfo>();
            for (int i = 0; i < dispViewList.Count; i++)
            {
                ErrFileInfo item = new ErrFileInfo();
                // Views returning null have nothing to report and are skipped.
                item = dispViewList[i].GetErrFileInfo();
                if (item != null)
                {
                    list.Add(item);
                }
            }
            // The error list form is created once and afterwards only updated with the new list.
            if (errListForm == null)
            {
                errListForm = new ErrorListForm(list, helpPath);
                errListForm.Show();
            }
            else
            {
                errListForm.setErrorList(list);
            }
        }
        #endregion

        #region デバイスの状態をチェックする
        /// <summary>
        /// デバイスの状態をチェックする
        /// </summary>
        private delegate void CheckDeviceStatusDelegate();
        #endregion

        #region UI 表示メソッド宣言
        /// <summary>
        /// アプリ選択メニュ 有効/無効設定Delegate
        /// </summary>
        /// <param name="flg">有効にするか否か</param>
        private delegate void SetEnableOpenDelegate(bool flg);
        /// <summary>
        /// 設定メニュ 有効/無効設定Delegate
        /// </summary>
        /// <param name="flg">有効にするか否か</param>
        private delegate void SetEnableSettingDelegate(bool flg);
        /// <summary>
        /// 再起動メニュ 有効/無効設定Delegate
        /// </summary>
        /// <param name="flg">有効にするか否か</param>
        private delegate void SetEnableRefreshDelegate(bool flg);
        /// <summary>
        /// 終了メニュ 有効/無効設定Delegate
        /// </summary>
        /// <param name="flg">有効にするか否か</param>
        private delegate void SetEnableEndDelegate(bool flg);
        /// <summary>
        /// タスクトレイの 有効/無効設定Delegate
        /// </summary>
        /// <param name="flg">有効にするか否か</param>
        private delegate void SetVisibleContextMenuDelegate(bool flg);


        /// <summary>
        /// アプリ状態とアイコン更新実行Delegate
        /// </summary>
        private delegate void DispAppStatusAndIconDelegate();

        /// <summary>
        /// ダイアログ表示Delegate
        /// </summary>
        /// <param name="msg">出力するメッセージ</param>
        private delegate void DispMessageBoxDelegate(String msg);

        /// <summary>
        /// フォーム表示実行Delegate
        /// </summary>
        private delegate void ShowFormDelegate();

        /// <summary>
        /// フォーム非表示実行Delegate
        /// </summary>
        private delegate void HideFormDelegate();

        /// <summary>
        /// 前面表示実行Delegate
        /// </summary>
        private delegate bool FuncSetForegroundDelegate();

        /// <summary>
        /// フォームボタン更新実行Delegate
        /// </summary>
        private delegate void UpdateBtnStateDelegate();

        /// <summary>
        /// フォームパネルテキスト更新実行Delegate
        /// </summary>
        private delegate void UpdatePanelTextDelegate();

        /// <summary>
        /// アプリ起動前準備 実行メソッドDelegate
        /// </summary>
        private delegate void PrepareStartingProcessDelegate(bool isDispMessage);

        /// <summary>
        /// 再描画 処理実行Delegate
        /// </summary>
        private delegate void RedrawDelegate(object sender, RedrawEventArgs e);

        /// <summary>
        /// Used by SetFocusNextControl to re-invoke itself on the UI thread.
        /// </summary>
        private delegate void SetFocusNextControlDelegate(int targetControl);
        #endregion

        #region フォーカス遷移デリゲート宣言
        /// <summary>
        /// Each matches Control.Focus (no arguments, bool result) so setFocusMethodList can call
        /// them through DynamicInvoke.
        /// </summary>
        private delegate bool SetFocusBtnSendStartDelegate();
        private delegate bool SetFocusBtnCancelDelegate();
        private delegate bool SetFocusBtnCloseDelegate();
        private delegate bool SetFocusBtnHelpDelegate();
        private delegate bool SetFocusLblFailSendDelegate();
        #endregion

        #region シャットダウン関連処理
        /// <summary>
        /// シャットダウン・ログオフ検知用フラグ
        /// </summary>
        private bool isShutdown = false;
        #endregion
    }
}
