using System;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.common {
    /// <summary>
    /// 定数定義
    /// </summary>
    public class Def {

        /// <summary>
        /// 実行モード
        /// </summary>
        public const int ExecModeSpeedPriority = 1;

        /// <summary>
        /// 実行モード
        /// </summary>
        public const int ExecModeStabilityPriority = 2;

        /// <summary>
        /// ヘルプモード=======================================================
        /// </summary>
        // ScanSnap Organizer
        public const int HelpModeScanSnapOrganizer = 0x01;
        // ScanSnap Manager
        public const int HelpModeScanSnapManager = 0x02;
        // FI Manager
        public const int HelpModeFiManager = 0x05;

        /// <summary>
        /// ヘルプ表示画面コード：メイン画面
        /// </summary>
        public const int HLP_FORMCODE_MAIN = 0x01;
        /// <summary>
        /// ヘルプ表示画面コード：エラーメッセージリスト画面
        /// </summary>
        public const int HLP_FORMCODE_ERRLIST = 0x02;
        /// <summary>
        /// ヘルプ表示画面コード：コンテキストメニュー
        /// </summary>
        public const int HLP_CONTEXTMENU = 0x03;

        #region ログ用定数
        /// <summary>
        /// ログのセパレータ文字列
        /// </summary>
        public const string LogSeparateC = ", ";

        /// <summary>
        /// ウインドウ隠し検索タイトル：実行コードの最初のWindow
        /// </summary>
        public const string LogWindowTitle = "楽２モバイル連携";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogReturn = "Return {0}";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogUnknownDevice = "Unknown Device";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogStart = "Start";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogPrepareConnectOK = "Preparing connection OK";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogIsWaitingConnect = "Button[Start Sending] Visible ";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogFirstConnect = "First Connected";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogConnect = "Connected";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogDisConnect = "Disconnected";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogDisConnectTimeoutMyself = "Disconnected by Timeout for myself";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogDisConnectSocketExMyself = "Disconnected by SocketEx for myself";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogDisConnectDeviceExMyself = "Disconnected by From NG Data for myself";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogDisConnectIOExMyself = "Disconnected by IOEx for myself";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogDisConnectExMyself = "Disconnected by OtherEx for myself";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogDisConnectAppExitOrNoUDPMyself = "Disconnected by ApplicationExit or No UDP for myself";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogLastDisConnect = "Last disconnected";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogAllStartSend = "Overall transmission start";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogDeviceCountIs = "Sending Device Count = ";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogStartSendOneFile = "File transmission start";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogEndSendOneFile = "File transmission end";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogFileIndexIs = "File Index = ";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogAddFile = "Added file";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogAllEndSend = "Overall transmission end";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogSendCancel = "Sent the cancellation";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogWillTerminateOK = "Undisplay DeviceInfo by compulsion OK";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogWillTerminateNG = "Undisplay DeviceInfo by compulsion NG";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogOnBtnStartSending = "On Button[Start Sending]";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogOnBtnStopSending = "On Button[Stop Sending]";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogOnBtnHelp = "On Button[Help]";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogOnBtnClose = "On Button[Close]";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogEnd = "End";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogCanceled = "Canceled";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogEx = "Exception";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogSocketEx = "Socket Exception";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogAbortEx = "Abort Exception";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogFileNotFoundEx = "FileNotFound Exception";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogUnauthorAccessEx = "UnauthorAccess Exception";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogDeviceEx = "Device Exception";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogIOEx = "IO Exception";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogTcpConnectNG = "Tcp Connect NG";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogPortOpenError = "Port Open Error";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogSocketAlreadyUse = "Socket Already Use";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogMessage = "Message";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogUdp = "UDP";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogTcpSendForBroadcast = "TcpSendForBroadcast";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogNotifyScannerStatus = "Notify Scanner Status";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogTimeout = "Timeout";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogSaveConfigError = "Save Config Error";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogAddFileNG = "Add File NG";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogFailWTSRegNotice = "WTSRegisterSessionNotification Error";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogFailWTSUnRegNotice = "WTSUnRegisterSessionNotification Error";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogAtLoading = "At Loading";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogAtFirstShowForm = "At First ShowForm";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogAtEnding = "At Ending";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogDelDeviceInfoOfNotUDP = "Delete DeviceInfo Of No UDP";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogHideDeviceInfoOfNotUDP = "Hide DeviceInfo Of No UDP";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogUDPDataIsNull = "UDP Data is Null";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogUDPDataIsError = "UDP Data is NG";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogSCDDataIsZero = "SCD Data is Zero";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogAFNDataIsNull = "AFN Data is Null";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogAFNDataIsError = "AFN Data is NG";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogAFDDataIsNull = "AFD Data is Null";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogAFDDataIsError = "AFD Data is NG";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogInnerTypeIs = "InnerType = ";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogErrorCodeIs = "ErrorCode = ";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogSocketErrorCodeIs = "SocketErrorCode = ";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogSCDFromUnknown = "SCD from Unknown Device(No UDP)";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogRetryCountIs = "Retry Count = ";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogUnsupportTelegram = "Protocol error was happened.";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogDisplayMessage = "Display message";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogWriteBuffsizeIs = "Writing Buffer Size = ";

        /// <summary>
        /// ログ用文字列フォーマット
        /// </summary>
        public const string LogByte = "byte";
        #endregion

        #region ネットワーク共用定数
        /// <summary>
        /// 数値変換：10進数
        /// </summary>
        public const int CoefDecimal = 10;

        /// <summary>
        /// 数値変換：16進数
        /// </summary>
        public const int CoefHexaDecimal = 16;
        #region 受信要求電文用制御コード
        /// <summary>
        /// 受信要求電文用制御コード：SCD
        /// </summary>
        public const string NetworkCmdSCD = "SCD";

        /// <summary>
        /// 受信要求電文用制御コード：ACD
        /// </summary>
        public const string NetworkCmdACD = "ACD";

        /// <summary>
        /// 受信要求電文用制御コード：SFN
        /// </summary>
        public const string NetworkCmdSFN = "SFN";

        /// <summary>
        /// 受信要求電文用制御コード：AFN
        /// </summary>
        public const string NetworkCmdAFN = "AFN";

        /// <summary>
        /// 受信要求電文用制御コード：SFD
        /// </summary>
        public const string NetworkCmdSFD = "SFD";

        /// <summary>
        /// 受信要求電文用制御コード：AFD
        /// </summary>
        public const string NetworkCmdAFD = "AFD";
        #endregion

        #region ソケットエラーコード
        /// <summary>
        /// ソケットエラーコード：割り込みによりブロッキング呼び出しが取り消された(WSAEINTR:10004)
        /// </summary>
        public const int ErrCodeSocketInterruptSysCall = 10004;

        /// <summary>
        /// ソケットエラーコード：アクセス権なしでソケットにアクセスしようとした(WSAEACCES:10013)
        /// </summary>
        public const int ErrCodeSocketAccessDenied = 10013;

        /// <summary>
        /// ソケットエラーコード：ローカル アドレスが既定値に設定されているスコープで使用中(WSAEADDRINUSE:10048)
        /// </summary>
        public const int ErrCodeSocketAlreadyUse = 10048;

        /// <summary>
        /// ソケットエラーコード：接続済み or 接続試行がタイムアウト(WSAETIMEDOUT:10060)
        /// </summary>
        public const int ErrCodeSocketConnectTimeOut = 10060;

        /// <summary>
        /// ソケットエラーコード：ターゲット コンピュータによって積極的に拒否された(WSAECONNREFUSED:10061)
        /// </summary>
        public const int ErrCodeSocketConnectRefusal = 10061;
        #endregion

        /// <summary>
        /// TCPのデータサイズを区切る文字数
        /// </summary>
        public const int DelimitateSizeOfData = 4;

        /// <summary>
        /// MACアドレスバイト
        /// </summary>
        public const int MacAddressLength = 6;

        /// <summary>
        /// バージョン
        /// </summary>
        public const int NetworkVersion = 0x01;

        /// <summary>
        /// 送信ファイルバッファデフォルトバイト数
        /// </summary>
        public const int BuffsizeDefaultSendFile = 32768;

        /// <summary>
        /// 送信ファイルバッファ上限バイト数
        /// </summary>
        public const int BuffsizeUpperLimitSendFile = 4194304;

        /// <summary>
        /// 送信ファイルバッファ下限バイト数
        /// </summary>
        public const int BuffsizeLowerLimitSendFile = 10240;


        /// <summary>
        /// TCPのバッファ（1024バイト）
        /// </summary>
        public const int BuffsizeTelegram = 1024;

        /// <summary>
        /// 接続状態コードのバイトサイズ
        /// </summary>
        public const int ByteSizeConnectCode = 2;

        /// <summary>
        /// ステータスコード（受信制御ABC用）のバイトサイズ
        /// </summary>
        public const int ByteSizeStatusCodeABC = 2;

        /// <summary>
        /// 制御コードのバイトサイズ
        /// </summary>
        public const int ByteSizeCommand = 4;

        /// <summary>
        /// コマンドコードのバイトサイズ
        /// </summary>
        public const int ByteSizeCommandCode = 4;

        /// <summary>
        /// デバイスタイプのバイトサイズ
        /// </summary>
        public const int ByteSizeDeviceType = 4;

        /// <summary>
        /// デバイス表示タイプのバイトサイズ
        /// </summary>
        public const int ByteSizeDeviceDispTypeSCD = 2;

        /// <summary>
        /// デバイスタイプのバイトサイズ
        /// </summary>
        public const int ByteSizeDeviceTypeSCD = 2;

        /// <summary>
        /// ファイル名サイズのバイトサイズ
        /// </summary>
        public const int ByteSizeFileNameSize = 4;

        /// <summary>
        /// ファイルサイズのバイトサイズ
        /// </summary>
        public const int ByteSizeFileSize = 4;

        /// <summary>
        /// IPアドレスのバイトサイズ
        /// </summary>
        public const int ByteSizeIPAddress = 4;

        /// <summary>
        /// Password要求のバイトサイズ
        /// </summary>
        public const int ByteSizeIsPassWord = 4;

        /// <summary>
        /// キーコードのバイトサイズ
        /// </summary>
        public const int ByteSizeKeyCode = 4;

        /// <summary>
        /// スキャナー状態のバイトサイズ
        /// </summary>
        public const int ByteSizeScannerStatus = 4;

        /// <summary>
        /// ポートのバイトサイズ
        /// </summary>
        public const int ByteSizePort = 4;

        /// <summary>
        /// リザーブのバイトサイズ
        /// </summary>
        public const int ByteSizeReserve = 4;

        /// <summary>
        /// ステータスコード（パケットAbout AFN or About AFD）のバイトサイズ
        /// </summary>
        public const int ByteSizeStatusCode = 4;

        /// <summary>
        /// バージョンのバイトサイズ
        /// </summary>
        public const int ByteSizeVersion = 4;

        /// <summary>
        /// 送信ステータスのバイトサイズ
        /// </summary>
        public const int ByteSizeSendStatus = 4;

        /// <summary>
        /// 最終データステータスのバイトサイズ
        /// </summary>
        public const int ByteSizeLastDataStatus = 4;

        /// <summary>
        /// パケットサイズのバイトサイズ
        /// </summary>
        public const int ByteSizePacketSize = 4;

        /// <summary>
        /// MACアドレスのバイトサイズ
        /// </summary>
        public const int ByteSizeMacAddress = 8;

        /// <summary>
        /// プロトコルパスワードのバイトサイズ
        /// </summary>
        public const int ByteSizePassWord = 16;
        /// <summary>
        /// ホスト名のバイトサイズ
        /// </summary>
        public const int ByteSizeHostName = 64;
        /// <summary>
        /// デバイス名サイズ(SCD)のバイト数
        /// </summary>
        public const int DEVICE_NAME_WORD_LENGTH = 4;

        /// <summary>
        /// リザーブのバイトサイズ
        /// </summary>
        public const int ByteSizeReserve20b = 20;

        /// <summary>
        /// ステータスコード（パケットAbout AFN or About AFD）：正常
        /// </summary>
        public const uint StsCodeOK = 0x00;

        /// <summary>
        /// ステータスコード（パケットAbout AFN or About AFD）：異常
        /// </summary>
        public const uint StsCodeNG = 0xFFFFFFFF;
        
        /// <summary>
        /// ステータスコード（受信制御ABC）：正常
        /// </summary>
        public const ushort StsCodeOK_ABC = 0x00;

        /// <summary>
        /// ステータスコード（受信制御ABC）：異常
        /// </summary>
        public const ushort StsCodeNG_ABC = 0xffff;

        /// <summary>
        /// 接続状態コード：接続不可(切断) 又は 切断通知
        /// </summary>
        public const ushort StsCodeDisConnect_ABC = 0x00;

        /// <summary>
        /// 接続状態コード：接続
        /// </summary>
        public const ushort StsCodeConnect_ABC = 0x01;

        /// <summary>
        /// エラー状態コード：プロトコルパスワードが一致しない
        /// </summary>
        public const uint StsCodeErrPassword = 0x00020001;

        /// <summary>
        /// エラー状態コード：デバイスの最大数を超えている
        /// </summary>
        public const uint StsCodeErrDeviceCountOver = 0x00020002;

        /// <summary>
        /// エラー状態コード：デバイスが送信実行中
        /// </summary>
        public const uint StsCodeErrBusyOfSending = 0x00020003;

        /// <summary>
        /// エラー状態コード：異常終了状態であるためデバイスから送信できない
        /// </summary>
        public const uint StsCodeErrBusyOfFailSend = 0x00020004;

        /// <summary>
        /// エラー状態コード：ファイル送信済みもしくは送信中のファイル名
        /// </summary>
        public const uint StsCodeErrDupeFile = 0x00030001;

        /// <summary>
        /// エラー状態コード：ファイルサイズで受信不可（デバイスのファイルサイズが規定値を超えている）
        /// </summary>
        public const uint StsCodeErrFileSizeOver = 0x00030002;

        /// <summary>
        /// エラー状態コード：ファイル受信数で受信不可（デバイスのファイル数が規定数を超えている）
        /// </summary>
        public const uint StsCodeErrFileCountOver = 0x00030003;

        /// <summary>
        /// エラー状態コード：スキャン済み画像ファイルが保存できない
        /// </summary>
        public const uint StsCodeErrFileSave = 0x00040001;

        /// <summary>
        /// 送信ステータス[送信要求（ＡＦＤ）電文]：正常
        /// </summary>
        public const uint StsCodeSendNormal = 0;

        /// <summary>
        /// 送信ステータス[送信要求（ＡＦＤ）電文]：中止
        /// </summary>
        public const uint StsCodeSendCancel = 1;

        /// <summary>
        /// 最終データステータス[送信要求（ＡＦＤ）電文]：最終以外
        /// </summary>
        public const uint StsCodeNotLastData = 0;

        /// <summary>
        /// 最終データステータス[送信要求（ＡＦＤ）電文]：最終
        /// </summary>
        public const uint StsCodeLastData = 1;

        /// <summary>
        /// Password要求[受信通知（ＳＣＤ）、受信応答（ＡＣＤ）電文]：Passwordを必要としない 
        /// </summary>
        public const uint StsCodeNotNeedPassword = 0;

        /// <summary>
        /// Password要求[受信通知（ＳＣＤ）電文]：Passwordを必要とする（要入力）
        /// </summary>
        public const uint StsCodeNeedPasswordWithRequest = 1;

        /// <summary>
        /// Password要求[受信応答（ＡＣＤ）電文]：Passwordを必要とする
        /// </summary>
        public const uint StsCodeNeedPassword = 0xffffffff;

        /// <summary>
        /// デバイス種別[受信通知（ＳＣＤ）電文]：Windows
        /// </summary>
        public const uint StsCodeDeviceTypeWin = 1;

        /// <summary>
        /// デバイスタイプ[受信通知（ＳＣＤ）電文]：小サイズ
        /// </summary>
        public const ushort StsCodeDeviceTypeSizeS = 0x2001;

        /// <summary>
        /// デバイスタイプ[受信通知（ＳＣＤ）電文]：中サイズ
        /// </summary>
        public const ushort StsCodeDeviceTypeSizeM = 0x2002;

        /// <summary>
        /// デバイスタイプ[受信通知（ＳＣＤ）電文]：大サイズ
        /// </summary>
        public const ushort StsCodeDeviceTypeSizeL = 0x2003;

        /// <summary>
        /// スキャナー状態[受信通知（ＳＣＤ）電文]：正常
        /// </summary>
        public const uint StsCodeScannerOK = 0;

        /// <summary>
        /// スキャナー状態[受信通知（ＳＣＤ）電文]：操作画面「読込指示」を表示中
        /// </summary>
        public const uint StsCodeScannerShowReadDlg = 1;

        /// <summary>
        /// スキャナー状態[受信通知（ＳＣＤ）電文]：操作画面その他を表示中
        /// </summary>
        public const uint StsCodeScannerShowOtherDlg = 2;

        /// <summary>
        /// キーコード：固定値
        /// </summary>
        public const uint StsCodeKeyCode = 0x53574642;
        
        /// <summary>
        /// コマンドコード：固定値
        /// </summary>
        public const uint StsCodeCommandCode = 0;

        /// <summary>
        /// ネットワーク通信へのリトライ
        /// </summary>
        public const int NetworkRetryCount = 3;

        /// <summary>
        /// ネットワーク通信のリトライ間隔
        /// </summary>
        public const int NetworkRetryIntervalTime = 1000;
        /// <summary>
        /// 送信ファイル最大個数：受信元から送られてくるファイル個数が本数値以上場合、ネットワーク処理が失敗するので制限する。
        /// </summary>
        public const int SendFileMaxCount = 1000;

        /// <summary>
        /// 送信ファイルサイズ最大値(byte)：受信元から送られてくるファイルサイズが本数値以上場合、ネットワーク処理が失敗するので制限する。
        /// </summary>
        public const long SendFileMaxSize = 1024 * 1024 * 1024; // 1GB = 1024 x 1024 x 1024 byte

        /// <summary>
        /// Lower bound paired with SendFileMaxSize (1024 × 1024 × 1024 = 1073741824 bytes). Files
        /// found outside this range are refused with ErrCodeFileCheckTooSmallFileSize (13) or
        /// ErrCodeFileCheckTooMuchFileSize (12). Whether a zero-byte file passes depends on whether
        /// the callers compare with &lt; or &lt;=.
        /// </summary>
        public const long SendFileMinSize = 0;

        /// <summary>
        /// ファイル名の文字数の最大値
        /// </summary>
        public const int MaxFileNameSize = 239;

        /// <summary>
        /// エラーコード：ファイルが見つからないためスキャンファイルの送信拒否
        /// </summary>
        public const uint ErrCodeFileCheckNotFound = 10;

        /// <summary>
        /// エラーコード：ファイル数が多過ぎるためスキャンファイルの送信拒否
        /// </summary>
        public const uint ErrCodeFileCheckTooManyFiles = 11;

        /// <summary>
        /// エラーコード：規定値よりファイルサイズが大きい場合スキャンファイルの送信拒否
        /// </summary>
        public const uint ErrCodeFileCheckTooMuchFileSize = 12;

        /// <summary>
        /// エラーコード：規定値より未満のためスキャンファイルの送信拒否
        /// </summary>
        public const uint ErrCodeFileCheckTooSmallFileSize = 13;
        #endregion

        #region スキャンボタンActivator定数

        /// <summary>
        /// 接続状態コード：切断又は切断待ち
        /// </summary>
        public const int ConnectCodeDisConnecting = 0;

        /// <summary>
        /// 接続状態コード：接続
        /// </summary>
        public const int ConnectCodeConnecting = 1;

        /// <summary>
        /// 接続状態コード：問い合わせ
        /// </summary>
        public const int ConnectCodeInquiryNecessary = 2;

        /// <summary>
        /// Password要求：必要としない
        /// </summary>
        public const int NotNeedPassword = 0;

        /// <summary>
        /// Password要求：必要とする（要入力）
        /// </summary>
        public const int NeedPasswordWithRequest = 1;

        /// <summary>
        /// Password要求：必要とする（入力不要）
        /// </summary>
        public const int NeedPassword = 2;

        /// <summary>
        /// スキャナー状態：正常
        /// </summary>
        public const int ScannerStatusOK = 0;

        /// <summary>
        /// スキャナー状態：操作画面の「読込指示」を表示中
        /// </summary>
        public const int ScannerStatusShowReadDlg = 1;

        /// <summary>
        /// スキャナー状態：操作画面の「読込指示」以外を表示中
        /// </summary>
        public const int ScannerStatusShowOtherDlg = 2;

        /// <summary>
        /// スキャナ使用状態(電文の値)
        /// </summary>
        public enum SCANNERSTATUS : int {
            SCANNER_STATUS_NOTUSE = ScannerStatusOK,
            SCANNER_STATUS_USE = ScannerStatusShowReadDlg,
            SCANNER_STATUS_OTHERUSE = ScannerStatusShowOtherDlg,
        }

        #endregion

        #region ネットワーク定数

        /// <summary>
        /// 受信ステータス：データなし
        /// </summary>
        public const int NetworkStatusNoData = -1;

        /// <summary>
        /// 受信ステータス：正常
        /// </summary>
        public const uint NetworkStatusOk = 0;

        /// <summary>
        /// 受信ステータス：BUSY(転送終了受信後に切断通知を受信完了するまで)
        /// </summary>
        public const uint NetworkStatusBusy = 1;

        /// <summary>
        /// 受信ステータス：異常(BUSY＋接続状態コードで接続不可と言う意味）
        /// </summary>
        public const uint NetworkStatusNg = 2;

        /// <summary>
        /// 受信ステータス：相違するバージョン
        /// </summary>
        public const uint NetworkStatusDiffVer = 3;

        /// <summary>
        /// 受信ステータス：相違するパスワード
        /// </summary>
        public const uint NetworkStatusDiffPassword = 4;

        /// <summary>
        /// 受信ステータス：デバイスの最大数を超えている
        /// </summary>
        public const uint NetworkStatusDeviceCountOver = 5;

        /// <summary>
        /// 受信ステータス：デバイスが送信実行中
        /// </summary>
        public const uint NetworkStatusBusyOfSending = 6;

        /// <summary>
        /// 受信ステータス：異常終了状態であるためデバイスから送信できない
        /// </summary>
        public const uint NetworkStatusBusyOfFailSend = 7;

        /// <summary>
        /// 受信ステータス：キーコードが異なる
        /// </summary>
        public const uint NetworkStatusDiffKeyCode = 8;

        /// <summary>
        /// 受信ステータス：コマンドコードが異なる
        /// </summary>
        public const uint NetworkStatusDiffCommandCode = 9;

        /// <summary>
        /// 受信ステータス：不正なIPアドレス
        /// </summary>
        public const uint NetworkStatusIllegalIP = 10;

        #endregion

        #region 文字列定数

        /// <summary>
        /// 文字列常数（コロン）
        /// </summary>
        public const string StrColon = ":";

        /// <summary>
        /// 文字列常数（ハイフン）
        /// </summary>
        public const string StrHyphen = "-";

        /// <summary>
        /// 文字列常数（空白 なし）
        /// </summary>
        public const string StrBlank = "";

        /// <summary>
        /// 文字列常数（1文字分の空白）
        /// </summary>
        public const string StrSpace = " ";

        /// <summary>
        /// 文字列常数（2文字分の空白）
        /// </summary>
        public const string Str2Space = "  ";

        /// <summary>
        /// 文字列常数（タブ）
        /// </summary>
        public const string StrTab = "\t";

        /// <summary>
        /// 文字列常数（実行モジュール名）
        /// </summary>
        public const string StrExeFileName = "ScanToMobileTrans.exe";

        /// <summary>
        /// インデックス 1
        /// </summary>
        public const int OneForIndex = 1;
        #endregion

        #region 返り値定数
        /// <summary>
        /// エラー時の返り値
        /// </summary>
        public const int ReturnValueError = -1;
        #endregion

        #region PORT定数
        /// <summary>
        /// PORTの初期値
        /// </summary>
        public const int PortError = 0;

        #endregion

        /// <summary>
        /// エラーの種類を表わす。
        /// </summary>
        public enum DispErrorCode : int {
            /// <summary>
            /// 正常=============================================================
            /// </summary>
            ErrOK = 0,                              // 正常

            /// <summary>
            /// 全体汎用ダイアログ・ファイルログ=================================
            /// </summary>
            ErrStartLog = 1,                        // 開始ログ

            /// <summary>
            /// コマンド引数不正=================================================
            /// </summary>
            ErrArgsCount = 2,                       // 指定回数不正

            /// <summary>
            /// AddInへのExecMode不正============================================
            /// </summary>
            ErrExecMode = 3,                        // AddInへのExecMode不正

            /// <summary>
            /// Language不正=====================================================
            /// </summary>
            ErrLang = 4,                            // Language不正

            /// <summary>
            /// FilePath不正=====================================================
            /// </summary>
            ErrHelpPath = 5,                        // FilePath

            /// <summary>
            /// カルチャ不正=====================================================
            /// </summary>
            ErrCulture = 6,                         // カルチャ不正

            /// <summary>
            ///　同時実行エラー ※Warning
            /// </summary>
            ErrDoubleStart = 7,

            /// <summary>
            /// 構成ファイルアクセス拒否
            /// </summary>
            ErrAccessConfig = 8,
            
            /// <summary>
            /// リモートオブジェクトの生成失敗
            /// </summary>
            ErrRemoteObjectCreate = 9,

            /// <summary>
            /// PCのMacアドレス取得エラー
            /// </summary>
            ErrPCMacAddress = 10,

            /// <summary>
            /// スキャンToモバイル連携アプリリソース情報名取得エラー
            /// </summary>
            ErrFileAppConfig = 11,

            /// <summary>
            /// スキャンtoモバイルファイルエラー
            /// </summary>
            ErrFileScanToMobile = 12,

            /// <summary>
            /// レジストリ取得エラー
            /// </summary>
            ErrAccessRegistry = 13,

            /// <summary>
            /// ポートOPENエラー
            /// </summary>
            ErrPortOpen = 14,

            /// <summary>
            /// 想定外のエラーが発生。ログ参照
            /// </summary>
            ErrUnknown = 99                          // 未知なエラー
        }

        /// <summary>
        /// ネットワークエラーを表わす。
        /// </summary>
        public enum DispNetworkErrorCode : int {
            /// <summary>
            /// ネットワーク接続なし=====================================================
            /// </summary>
            ErrNetworkIsNotAvailable = 11,

            /// <summary>
            /// 未定義のネットワークエラー==========================================================
            /// </summary>
            ErrNetworkUnknown = 12,
        }
    }
}
