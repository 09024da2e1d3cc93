/*
 * Shows one connected mobile device as a borderless form and uploads a queue of files to it over
 * that device's TCP socket. SetNetworkObject takes a socket and stream opened elsewhere, writes an
 * ACD telegram and sets the device status. AddSendFiles and SendStart queue files, and
 * TcpSendFiles hands the upload to a BackgroundWorker. For each file, its UploadFile sends an SFN
 * telegram, waits for the AFN reply, streams SFD chunks and waits for the AFD reply, posting
 * progress back to the labels and bars. A monitor thread started in the constructor polls the
 * socket every second; on a disconnect, or after SetNetworkObject fails, it lowers the status,
 * calls ResetTcp and raises ehRedraw. The status, counters and file list are shared by the UI
 * thread, the monitor thread and the worker, only the closing of the socket and stream is locked,
 * and WillTerminate cancels sending, closes the connection, aborts the monitor thread and closes
 * the form.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Text;

using TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.network;
using TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.Properties;
using TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.common;
using static TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.common.Util;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans
{
    /// <summary>
    /// Each instance belongs to one device. The status field moves through DeviceStatus values
    /// whose numeric order the code relies on: it compares them with &lt; and &gt; to decide when
    /// to hide the view or keep a failed state across a disconnect.
    /// </summary>
    public class DeviceViewForm : System.Windows.Forms.Form
    {
        #region 定数定義
        // メソッド名
        private const string MethodNameSetNetworkObject     = "SetNetworkObject";       // ネットワークオブジェクト設定
        private const string MethodNameUploadFile           = "UploadFile";             // ファイル送信
        private const string MethodNameTcpSendACDDataWithOK = "TcpSendACDDataWithOK";   // TCP送信処理（ACD送信）
        private const string MethodNameTcpSendFileName      = "TcpSendFileName";        // TCP送信処理（SFN送信）
        private const string MethodNameTcpSendFileData      = "TcpSendFileData";        // TCP送信処理（SFD送信）
        private const string MethodNameTcpReceive           = "TcpReceive";             // TCP受信処理
        private const string MethodNameWillTerminate        = "WillTerminate";          // WillTerminate
        private const string MethodNameGetErrFileInfo       = "GetErrFileInfo";         // エラーファイル情報取得

        // プログレスバー初期値
        private const int ProgressMaxValue = 100;
        private const int ProgressMinValue = 0;
        /// <summary>
        /// AddSendFiles writes this into prgOneRatio when a new batch arrives for a disconnected
        /// device whose total bar is full. Any non-zero value there makes the file counter show
        /// sentCount + 1 instead of sentCount.
        /// </summary>
        private const int ProgressJustalittle = 1;
        /// <summary>
        /// Compared with prgOneRatio.Value: zero means no file is in progress, so the file counter
        /// shows the completed count rather than the next file number.
        /// </summary>
        private const int InitZero = 0;

        // TCP接続監視間隔
        private const int TcpConnectCheckInterval = 1000;

        // 小数点を%値へ変換する係数
        private const int CoefConvertToPercent = 100;

        // ファイル開くリトライ関連
        private const int FileOpenRetryCount = 10;              // ファイルオープン失敗時のリトライ回数

        /// <summary>
        /// CheckAccessFile and TcpSendFileData each sleep this long after every IOException other
        /// than a missing file, up to FileOpenRetryCount times. Each method can therefore spend up
        /// to 10 × 500 ms = 5 s waiting before it gives up on a file.
        /// </summary>
        private const int FileOpenRetryInterval = 500;          // リトライの間隔[Msec]

        /// <summary>
        /// Compared with MainForm.DispViewCnt after the ACD write. A count of exactly 1 logs "First
        /// Connected".
        /// </summary>
        private const int FirstConnect = 1;                     // 1台でも端末を接続している
        #endregion

        #region Controls
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblDeviceName;
        private System.Windows.Forms.PictureBox imageDevice;
        private System.Windows.Forms.Label lblIPAddress;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblUnitOfSize;
        private System.Windows.Forms.Label lblDefFile;
        private System.Windows.Forms.Label lblSendPerFileCnt;
        private System.Windows.Forms.Label lblSendPerOneRatio;
        private System.Windows.Forms.ProgressBar prgOneRatio;
        private System.Windows.Forms.ProgressBar prgTotalRatio;
        /// <summary>
        /// Both worker flags are needed: UploadFile reports progress per chunk and StopSending
        /// calls CancelAsync. DoWork is attached in InitializeComponent, while the progress and
        /// completion handlers are attached in DeviceView_Load, so those two are handled only once
        /// the form has loaded.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        #endregion

        #region デリゲート定義
        /// <summary>
        /// Raised with true only after SetNetworkObject succeeds, and with false after disconnects,
        /// status changes and worker completion. TcpCheck raises it from the monitor thread, so
        /// handlers can run off the UI thread.
        /// </summary>
        public event RedrawEventHandler ehRedraw;                   // DeviceView描画イベント通知
        public delegate void RedrawEventHandler(object sender, RedrawEventArgs e);
        #endregion

        #region メンバ定義

        private string ipAddress = "";                              // このデバイスビューに対応するデバイスのIPアドレス
        private string name = "";                                   // このデバイスビューに対応するデバイス名
        /// <summary>
        /// Taken from SetNetworkObject's inVer and only read back through TelegramVersion; nothing
        /// in this form changes its behaviour with it.
        /// </summary>
        private int telegramVersion;                                // 電文バージョン     

        // 送信ファイルパス格納格納
        private ArrayList sendFileInfoArray = new ArrayList();

        /// <summary>
        /// Index of the next file in sendFileInfoArray to handle; every file before it was either
        /// acknowledged by the device or marked Skip. It only grows in UploadFile and goes back to
        /// zero in ResetParameter.
        /// </summary>
        private int sentCount;                                      // 送信済みファイル数
        /// <summary>
        /// Running byte count across all files of this device, including the partly sent current
        /// file. It is the numerator of the total progress bar.
        /// </summary>
        private long sendTotalFileSize;                             // 端末別送信済みファイルのサイズ
        /// <summary>
        /// Value of sendTotalFileSize when the last file finished; UploadFile restarts from it.
        /// Example: with files of 3 MB and 2 MB, the second dropped after 1 MB leaves
        /// sendTotalFileSize at 4 MB. The next UploadFile sets it back to 3 MB and sends the second
        /// file again from its first byte.
        /// </summary>
        private long sendTotalFileSizePerFile;                      // 1ファイル送信前まで終了した送信ファイルのサイズ
        /// <summary>
        /// Denominator of the total bar: the sum of sendFlTotalSize from AddSendFiles, or replaced
        /// by it on a list update. RunWorkerCompleted marks a run as failed when this is larger
        /// than sendTotalFileSizePerFile, which is how skipped files surface.
        /// </summary>
        private long finishTotalFileSize;                           // 送信終了したファイルのサイズ（キャンセル対象も含む）

        /// <summary>
        /// Set when SetNetworkObject fails after storing the socket. The monitor thread treats it
        /// as a disconnect on its next pass, resets the connection and clears it.
        /// </summary>
        private bool isFailSCD;												// SCD送受信失敗フラグ
        /// <summary>
        /// Set by DeviceRedraw and cleared by the monitor thread or WillTerminate. When it is false
        /// at connect time, SetNetworkObject empties the old queue, and calls
        /// MainForm.DecDispViewCnt if the ACD write fails.
        /// </summary>
        private bool isDisplaying = false;                          // 端末画面が表示されているかのフラグ

        private int myOrderNumber = 0;                              // 私の順序番号
        /// <summary>
        /// Chooses the device icon in SetNetworkObject; any value other than the three known size
        /// codes falls back to the small icon.
        /// </summary>
        private ushort deviceDispType;                              // 端末表示種別

        // 監視スレッド
        private Thread TcpCheckThread = null;
        #endregion

        #region コンストラクタ処理
        /// <summary>
        /// The monitor thread starts before InitializeComponent and before FormMainAddress is set.
        /// While client and formMainAddress are both null, its loop does nothing but sleep.
        /// </summary>
        public DeviceViewForm()
        {
            // Set before the monitor thread starts, since that thread reads status from its first
            // pass.
            status = DeviceStatus.STS_NORMAL;                       // 端末状態 デフォルトはNormal

            // 監視スレッド
            TcpCheckThread = new Thread(new ThreadStart(this.TcpCheck));
            // A background thread, so its endless loop does not keep the process alive if
            // WillTerminate is never called.
            TcpCheckThread.IsBackground = true;
            TcpCheckThread.Start();

            // Must run before the two label lines below, which use controls created here.
            InitializeComponent();

            // Starts the size and file-count labels at zero of zero, the same text ResetParameter
            // writes.
            lblSendPerOneRatio.Text = String.Format(Resources.lblDeviceFilesize, 0, 0) + " " + Resources.lblDeviceUnitMB;
            lblSendPerFileCnt.Text = String.Format(Resources.lblDeviceFileDevice, this.sentCount, this.sendFileInfoArray.Count);
        }
        #endregion
        #region Dispose

        /// <summary>
        /// Only the designer container is disposed here. The socket, stream and monitor thread are
        /// released by WillTerminate, not by disposing the form.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Windows フォーム デザイナ生成のコード

        /// <summary>
        /// Designer-generated layout whose texts, positions and sizes come from the form's
        /// resources. Only the worker's DoWork handler is wired here; the Load handler attaches the
        /// other worker events and the Shown handler draws the first state.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceViewForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblDeviceName = new System.Windows.Forms.Label();
            this.imageDevice = new System.Windows.Forms.PictureBox();
            this.lblIPAddress = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblUnitOfSize = new System.Windows.Forms.Label();
            this.lblDefFile = new System.Windows.Forms.Label();
            this.lblSendPerFileCnt = new System.Windows.Forms.Label();
            this.lblSendPerOneRatio = new System.Windows.Forms.Label();
            this.prgOneRatio = new System.Windows.Forms.ProgressBar();
            this.prgTotalRatio = new System.Windows.Forms.ProgressBar();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageDevice)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.AccessibleDescription = null;
            this.panel1.AccessibleName = null;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BackgroundImage = null;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.lblDeviceName);
            this.panel1.Controls.Add(this.imageDevice);
            this.panel1.Font = null;
            this.panel1.Name = "panel1";
            // 
            // lblDeviceName
            // 
            this.lblDeviceName.AccessibleDescription = null;
            this.lblDeviceName.AccessibleName = null;
            resources.ApplyResources(this.lblDeviceName, "lblDeviceName");
            this.lblDeviceName.AutoEllipsis = true;
            this.lblDeviceName.Font = null;
            this.lblDeviceName.Name = "lblDeviceName";
            // 
            // imageDevice
            // 
            this.imageDevice.AccessibleDescription = null;
            this.imageDevice.AccessibleName = null;
            resources.ApplyResources(this.imageDevice, "imageDevice");
            this.imageDevice.BackgroundImage = null;
            this.imageDevice.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.imageDevice.Font = null;
            this.imageDevice.ImageLocation = null;
            this.imageDevice.Name = "imageDevice";
            this.imageDevice.TabStop = false;
            // 
            // lblIPAddress
            // 
            this.lblIPAddress.AccessibleDescription = null;
            this.lblIPAddress.AccessibleName = null;
            resources.ApplyResources(this.lblIPAddress, "lblIPAddress");
            this.lblIPAddress.Font = null;
            this.lblIPAddress.Name = "lblIPAddress";
            // 
            // lblStatus
            // 
            this.lblStatus.AccessibleDescription = null;
            this.lblStatus.AccessibleName = null;
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Font = null;
            this.lblStatus.Name = "lblStatus";
            // 
            // lblUnitOfSize
            // 
            this.lblUnitOfSize.AccessibleDescription = null;
            this.lblUnitOfSize.AccessibleName = null;
            resources.ApplyResources(this.lblUnitOfSize, "lblUnitOfSize");
            this.lblUnitOfSize.Font = null;
            this.lblUnitOfSize.Name = "lblUnitOfSize";
            // 
            // lblDefFile
            // 
            this.lblDefFile.AccessibleDescription = null;
            this.lblDefFile.AccessibleName = null;
            resources.ApplyResources(this.lblDefFile, "lblDefFile");
            this.lblDefFile.Font = null;
            this.lblDefFile.Name = "lblDefFile";
            // 
            // lblSendPerFileCnt
            // 
            this.lblSendPerFileCnt.AccessibleDescription = null;
            this.lblSendPerFileCnt.AccessibleName = null;
            resources.ApplyResources(this.lblSendPerFileCnt, "lblSendPerFileCnt");
            this.lblSendPerFileCnt.Font = null;
            this.lblSendPerFileCnt.Name = "lblSendPerFileCnt";
            // 
            // lblSendPerOneRatio
            // 
            this.lblSendPerOneRatio.AccessibleDescription = null;
            this.lblSendPerOneRatio.AccessibleName = null;
            resources.ApplyResources(this.lblSendPerOneRatio, "lblSendPerOneRatio");
            this.lblSendPerOneRatio.Font = null;
            this.lblSendPerOneRatio.Name = "lblSendPerOneRatio";
            // 
            // prgOneRatio
            // 
            this.prgOneRatio.AccessibleDescription = null;
            this.prgOneRatio.AccessibleName = null;
            resources.ApplyResources(this.prgOneRatio, "prgOneRatio");
            this.prgOneRatio.BackgroundImage = null;
            this.prgOneRatio.Font = null;
            this.prgOneRatio.Name = "prgOneRatio";
            // 
            // prgTotalRatio
            // 
            this.prgTotalRatio.AccessibleDescription = null;
            this.prgTotalRatio.AccessibleName = null;
            resources.ApplyResources(this.prgTotalRatio, "prgTotalRatio");
            this.prgTotalRatio.BackgroundImage = null;
            this.prgTotalRatio.Font = null;
            this.prgTotalRatio.Name = "prgTotalRatio";
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.WorkerReportsProgress = true;
            this.backgroundWorker.WorkerSupportsCancellation = true;
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
            // 
            // DeviceViewForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImage = null;
            this.ControlBox = false;
            this.Controls.Add(this.prgTotalRatio);
            this.Controls.Add(this.prgOneRatio);
            this.Controls.Add(this.lblSendPerOneRatio);
            this.Controls.Add(this.lblSendPerFileCnt);
            this.Controls.Add(this.lblDefFile);
            this.Controls.Add(this.lblUnitOfSize);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lblIPAddress);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = null;
            this.Name = "DeviceViewForm";
            this.Load += new System.EventHandler(this.DeviceView_Load);
            this.Shown += new System.EventHandler(this.DeviceView_Shown);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.imageDevice)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region アクセサ定義
        public int MyOrderNumber
        {
            get { return myOrderNumber; }
            set { myOrderNumber = value; }
        }

        /// <summary>
        /// MainFormのオブジェクト
        /// 
        /// デバイスViewの位置計算に使用するため
        /// </summary>
        private MainForm formMainAddress;
        /// <summary>
        /// Must be set before a connection is passed in. SetNetworkObject, the disconnect branch of
        /// TcpCheck, TcpSendFileData and both cancel paths use it without a null check.
        /// </summary>
        public MainForm FormMainAddress
        {
            get { return this.formMainAddress; }
            set { this.formMainAddress = value; }
        }


        /// <summary>
        /// 端末状態
        /// </summary>
        private DeviceStatus status;
        /// <summary>
        /// Read-only outside this class. Every change happens here, from the UI thread, the monitor
        /// thread or the worker.
        /// </summary>
        public DeviceStatus Status
        {
            get { return status; }
        }
        
        /// <summary>
        /// TCPソケットのTCPClient取得
        /// </summary>
        public Socket Client
        {
            // Becomes null after ResetTcp or WillTerminate, so callers must check it on each use.
            get { return client; }
        }
        
        /// <summary>
        /// 電文バージョン
        /// </summary>
        public int TelegramVersion
        {
            get { return telegramVersion; }
        }

        /// <summary>
        /// 端末画面表示状態
        /// </summary>
        public bool IsDisplaying
        {
            // True from the first DeviceRedraw until the monitor thread hides the view or
            // WillTerminate runs.
            get { return isDisplaying; }
        }

        /// <summary>
        /// TCPソケットのTCPClient
        /// </summary>
        private Socket client = null;

        /// <summary>
        /// TCPソケットのネットワークストリーム
        /// </summary>
        private NetworkStream ns = null;

        /// <summary>
        /// ResetTcpとWillTerminateの排他用。ワーカースレッド、監視スレッド、UIスレッドから呼ばれる
        /// </summary>
        private readonly object syncObj_Tcp = new object();

        #endregion
        #region イベントメソッド

        /// <summary>
        /// DeviceView描画イベント通知
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnRedraw(RedrawEventArgs e)
        {
            // Handlers run on whichever thread calls this, including the monitor thread.
            if (ehRedraw != null)
            {
                ehRedraw(this, e);
            }
        }

        /// <summary>
        /// 画面描画イベント（ロード時処理）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeviceView_Load(object sender, EventArgs e)
        {
            // バックグラウンド処理の通知を受けるイベントの定義
            this.backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(this.backgroundWorker_ProgressChanged);

            // バックグラウンド完了の通知を受けるイベントの定義
            this.backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
        }

        /// <summary>
        /// 画面描画イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeviceView_Shown(object sender, EventArgs e)
        {
            // The first draw after the form appears, which also marks the view as displayed.
            DeviceRedraw();
        }

        /// <summary>
        /// 画面の描画処理
        /// </summary>
        public void DeviceRedraw()
        {
            // Set before any label is touched. TcpCheck and SetNetworkObject read this flag to
            // decide whether to hide the view or clear its queue.
            isDisplaying = true;
            
            // IPアドレスを表示
            lblIPAddress.Text = Resources.lblDeviceIPAddress + "  " + ipAddress;
            
            // デバイス名を設定
            lblDeviceName.Text = name;
            
            // Relies on the numeric order of DeviceStatus: only states after STS_NORMAL refresh
            // the status label, so a normal device keeps the label's existing text.
            if ((int)status > (int)DeviceStatus.STS_NORMAL)
            {
                DispDeviceStatus();
            }
        }
        #endregion

        #region コネクション管理
        /// <summary>
        /// デバイスから切断されたかを監視
        /// </summary>
        void TcpCheck()
        {   
            // Runs until WillTerminate aborts the thread. Each pass handles either the
            // no-connection case or the connected case and then sleeps TcpConnectCheckInterval, so
            // a disconnect is noticed within about one second.
            while (true)
            {
                // No connection: either nothing has connected yet or ResetTcp has already cleared
                // it.
                if (client == null)
                {
                    if (formMainAddress != null)
                    {
                        // Hides the view only when all three hold: nothing has been sent (status
                        // before STS_SENT), MainForm has not reached STS_APP_START_SUCCEEDED, and
                        // the view is on screen. Clearing isDisplaying first makes this fire only
                        // once.
                        if ((int)status < (int)DeviceStatus.STS_SENT && (int)formMainAddress.AppStatus < (int)ApplicationStatus.STS_APP_START_SUCCEEDED && isDisplaying == true)
                        {
                            isDisplaying = false;
                            OnRedraw(new RedrawEventArgs(false));
                        }
                        // Any state before STS_FAILED_SENDING falls back to normal. A failed send
                        // is kept, so the next SetNetworkObject resumes the queue.
                        if ((int)status < (int)DeviceStatus.STS_FAILED_SENDING)
                        {
                            status = DeviceStatus.STS_NORMAL;
                        }
                    }
                }
                else
                {
                    bool isDisconnect = false;
                    try
                    {
						// A failed SetNetworkObject is handled as a disconnect even if the socket
						// still looks open.
						if (isFailSCD == true)
						{
							isDisconnect = true;
						}
						else if(client.Poll(0,SelectMode.SelectRead) && client.Available==0)
						{
							// Reached when Poll reports the socket readable yet no bytes are
							// queued, the usual sign that the peer closed its end.
							Util.writeInformationLog(this.ipAddress + " Disconnected", name);
							isDisconnect = true;
						}
                    }
                    catch
                    {
                        // Any exception from the checks is also taken as a disconnect, for example
                        // the socket being closed or the field cleared by another thread between
                        // the null check and Poll.
                        isDisconnect = true;
                    }
                    if (isDisconnect == true)
                    {
						// Cleared here so a failed SetNetworkObject causes exactly one forced
						// disconnect.
						isFailSCD = false;
						// 切断された場合
						if ((int)status < (int)DeviceStatus.STS_FAILED_SENDING)
						{
                            // A drop during an upload becomes STS_FAILED_SENDING, which
                            // AddSendFiles, SetNetworkObject and GetErrFileInfo treat as a queue
                            // to resume or report. Other live states return to normal.
                            if (this.status == DeviceStatus.STS_SENDING)
                            {
                                this.status = DeviceStatus.STS_FAILED_SENDING;
                            }
                            else
                            {
                                // Before MainForm reports a successful start, the view is also
                                // marked hidden. formMainAddress is used here without a null
                                // check.
                                if ((int)formMainAddress.AppStatus < (int)ApplicationStatus.STS_APP_START_SUCCEEDED)
                                {
                                    isDisplaying = false;
                                }
                                this.status = DeviceStatus.STS_NORMAL;
                            }
						}

						// Clears client and the stream, so the next pass takes the no-connection
						// branch and SetNetworkObject can accept a new socket.
						ResetTcp();
                        // Raised after every detected disconnect, whatever the previous state.
                        OnRedraw(new RedrawEventArgs(false));
                    }
                }
                
                // 次回検索の待ち時間
                Thread.Sleep(TcpConnectCheckInterval);
            }
        }
        #endregion
        #region TCP送信
        /// <summary>
        /// 接続確認のコマンド(ACD)を送信
        /// </summary>
        /// <param name="inns">対象機器のネットワークストリーム</param>
        private void TcpSendACDDataWithOK(NetworkStream inns)
        {
            // Builds and writes one ACD telegram, then flushes. No reply is read here, so only a
            // failed write reaches SetNetworkObject as an exception.
            TcpSendACDDeviceData acdData = new TcpSendACDDeviceData(1, "ACD", 0);
            byte[] acdBytes = acdData.GetSendData();
            inns.Write(acdBytes, 0, acdBytes.Length);
            inns.Flush();	// クライアント側へデータ送信を指示
        }
        #endregion


        #region 各プログレスバー、画面表示処理

        /// <summary>
        /// 接続した端末のネットワークオブジェクトを設定し、接続確認のコマンドを送信する
        /// </summary>
        /// <param name="inClient">端末のソケット</param>
        /// <param name="inns">端末のネットワークストリーム</param>
        /// <param name="inVer">電文バージョン</param>
        /// <param name="inIPAddress">端末のIPアドレス</param>
        /// <param name="inDeviceName">端末の機器名称</param>
        /// <param name="inDeviceDispType">端末の表示種別</param>
        public void SetNetworkObject(Socket inClient, NetworkStream inns, int inVer, string inIPAddress, string inDeviceName, ushort inDeviceDispType)
        {
            // A view that already holds a socket or stream ignores the new one; the passed objects
            // are neither stored nor closed here.
            if (client != null || ns != null)
            {
                return;
            }
            // The fields are stored before the ACD write. If the write fails, the socket stays
            // set, and the monitor thread, seeing isFailSCD, closes it through ResetTcp.
            this.telegramVersion = inVer;
            this.client = inClient;
            this.ns = inns;

            // SCDで受信したIPアドレス
            this.ipAddress = inIPAddress;

            // SCDで受信した機器名称
            this.name = inDeviceName;

            // SCDで受信した機器表示種別
            this.deviceDispType = inDeviceDispType;

            try
            {
                try
                {
                    // RemoteEndPoint is read from the stored socket for the trace text.
                    Util.writeTraceLog("TcpSendACDDataWithOK Start", client.RemoteEndPoint.ToString());
                    TcpSendACDDataWithOK(ns);
                    Util.writeTraceLog("TcpSendACDDataWithOK End", client.RemoteEndPoint.ToString());
                }
                catch (Exception sockEx) when (sockEx is SocketException || sockEx is IOException)
                {
                    // A view that is not displayed has its count taken back from the main form
                    // before the exception is passed on. The stream's write reports a socket
                    // error as an IOException, so that is caught too.
                    if (IsDisplaying == false)
                    {
                        formMainAddress.DecDispViewCnt();
                    }
                    // Rethrown to the outer catches. A SocketException, and an IOException through
                    // the general catch, both log a warning and set isFailSCD, and nothing below
                    // runs.
                    throw sockEx;
                }
                // DispViewCnt is read after the ACD write; exactly one counted view logs the first
                // connection.
                if (formMainAddress.DispViewCnt == FirstConnect)
                {
                    Util.writeInformationLog("First Connected", "");
                }
                Util.writeInformationLog("Connected", ipAddress + "\t" + name);

                // 機器アイコンを表示する。
                if (this.deviceDispType == Def.StsCodeDeviceTypeSizeS)
                {
                    // The icon follows the display type received for the device: small, medium or
                    // large.
                    this.imageDevice.Image = Resources.mobile_S;
                }
                else if (this.deviceDispType == Def.StsCodeDeviceTypeSizeM)
                {
                    this.imageDevice.Image = Resources.mobile_M;
                }
                else if (this.deviceDispType == Def.StsCodeDeviceTypeSizeL)
                {
                    this.imageDevice.Image = Resources.mobile_L;
                }
                else
                {
                    // Any other display type shows the small icon.
                    imageDevice.Image = Resources.mobile_S;
                }
                if (isDisplaying == false)
                {
                    // A view that was not on screen starts with an empty queue. ResetParameter
                    // sets status to STS_CONNECTED or STS_NORMAL from client.Connected, never to
                    // STS_FAILED_SENDING, so the resume branch below runs only for a view that was
                    // still displayed.
                    ResetParameter();
                }

                if (this.status == DeviceStatus.STS_FAILED_SENDING)
                {
                    // A queue left unfinished by a dropped connection resumes at sentCount on the
                    // new socket; TcpSendFiles moves the status to STS_SENDING.
                    TcpSendFiles();                                             // ファイル送信処理
                }
                else
                {
                    // 送信済みファイル数が0か、それ以上か
                    if (this.sentCount == 0)
                    {
                        // まだ送信していない
                        this.status = DeviceStatus.STS_CONNECTED;
                    }
                    else
                    {
                        // Some files were already sent before this connection, so the view shows
                        // the sent state rather than a fresh connection.
                        this.status = DeviceStatus.STS_SENT;
                    }
                }
                // Only the successful path redraws with true.
                OnRedraw(new RedrawEventArgs(true));
            }
            catch (SocketException excSock)
            {
                // Logged with the socket error code; isFailSCD hands the cleanup to the monitor
                // thread.
                Util.writeWarningLog("Socket Exception", "SCD\tSetNetworkObject\tErrorCode = " + excSock.ErrorCode.ToString());
				isFailSCD = true;
            }
            catch (ThreadAbortException)
            {
                // No flag is set for an aborted thread, and the runtime raises
                // ThreadAbortException again at the end of this handler.
                Util.writeWarningLog("Abort Exception", MethodNameSetNetworkObject);
            }
            catch (System.Exception exc)
            {
                Util.writeWarningLog("Exception", "SetNetworkObject\t" + exc.Message);
				// Any other failure, including the rethrown IOException from the ACD write, is
				// also left to the monitor thread through isFailSCD.
				isFailSCD = true;
            }
        }

        /// <summary>
        /// 送信完了すべきファイルの登録。ファイル送信開始と途中通知も行う
        /// </summary>
        /// <param name="sendFl">送信ファイル情報</param>
        /// <param name="sendFlTotalSize">送信ファイルの総byteサイズ</param>
        public void AddSendFiles(ArrayList sendFl, long sendFlTotalSize, bool isUpdateFileList)
        {
            // Any exception in this method is discarded without a log entry, so the caller cannot
            // tell whether the files were queued or the upload started.
            try
            {
                // A list update carrying the same number of entries as the current list is
                // ignored, even if the entries differ.
                if (isUpdateFileList && sendFl.Count == sendFileInfoArray.Count)
                {
                    return;
                }
                bool needSend = false;
                bool isNotifyFinish = false;
                if (isUpdateFileList == true)
                {
                    // A list update replaces both the entries and the byte total but keeps
                    // sentCount and sendTotalFileSize, so progress continues against the new list
                    // by index.
                    sendFileInfoArray.Clear();
                    finishTotalFileSize = sendFlTotalSize;
                }
                else
                {
                    // ファイルを受信
                    // 送信対象ファイルを既存の送信対象ファイル一覧へ登録する
                    if (this.status == DeviceStatus.STS_FAILED_SENDING)
                    {
                        // A queue that failed earlier is sent again together with the new files,
                        // but only while the socket is connected.
                        if (client != null && client.Connected == true)
                        {
                            needSend = true;
                        }
                    }
                    else if (client == null || client.Connected == false)
                    {
                        // No connection plus a full total bar means the last batch finished. The
                        // new files are marked failed so they are reported, and prgOneRatio is set
                        // to 1 so the counter below shows the next file number.
                        if (prgTotalRatio.Value == ProgressMaxValue)
                        {
                            this.status = DeviceStatus.STS_FAILED_SENDING;
                            DispDeviceStatus();
                            prgOneRatio.Value = ProgressJustalittle;
                            isNotifyFinish = true;
                        }
                    }
                    // New sizes add to the total, so the total bar's denominator covers every file
                    // queued since the last ResetParameter.
                    finishTotalFileSize += sendFlTotalSize;
                }
                // Appended after the existing entries, so sentCount still points at the first
                // unsent file.
                sendFileInfoArray.AddRange(sendFl);
                // 送信残ファイル表示
                if (prgOneRatio.Value == InitZero)
                {
                    // No file is in progress, so this shows the completed count out of the queued
                    // count, for example 2 / 5.
                    lblSendPerFileCnt.Text = String.Format(Resources.lblDeviceFileDevice, sentCount.ToString(), sendFileInfoArray.Count.ToString());
                }
                else
                {
                    // A file is under way, so the number shown is the one being sent: with 2 done
                    // of 5 and the per-file bar above zero, it reads 3 / 5.
                    lblSendPerFileCnt.Text = String.Format(Resources.lblDeviceFileDevice, (sentCount + 1).ToString(), sendFileInfoArray.Count.ToString());
                }
                
                string MBSendFilesize = Util.getMBFileSize(sendTotalFileSize);
                string MBFinishedFilesize = Util.getMBFileSize(finishTotalFileSize);
                // Sent and total bytes are shown in megabytes through Util.getMBFileSize.
                lblSendPerOneRatio.Text = String.Format(Resources.lblDeviceFilesize, MBSendFilesize, MBFinishedFilesize) + " " + Resources.lblDeviceUnitMB;
                // 送信割合計算
                int toTotalPer = (int)(((double)sendTotalFileSize / (double)finishTotalFileSize) * CoefConvertToPercent);
                // The total percentage is clamped to the bar's 0..100 range; for example, 3 MB
                // sent of 4 MB queued gives 75.
                if (toTotalPer > ProgressMaxValue)
                {
                    toTotalPer = ProgressMaxValue;
                }
                else if (toTotalPer < ProgressMinValue)
                {
                    toTotalPer = ProgressMinValue;
                }
                prgTotalRatio.Value = toTotalPer;
                // The upload starts only after the labels and bar reflect the new files.
                if (needSend)
                {
                    TcpSendFiles();
                }
                if (isNotifyFinish == true)
                {
                    // Tells the owner about the change to STS_FAILED_SENDING made above.
                    OnRedraw(new RedrawEventArgs(false));
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// バックグラウンド送信 ファイル送信前の処理
        /// </summary>
        public void SendStart()
        {
            // Same as TcpSendFiles: starts the worker only when unsent files exist, nothing is
            // being sent and the socket is connected.
            TcpSendFiles();
        }
        #endregion

        #region バックグラウンドスレッド処理

        #region 送信

        /// <summary>
        /// Starts the BackgroundWorker for the files from sentCount onward. It is called from
        /// SetNetworkObject, AddSendFiles and SendStart.
        /// </summary>
        public void TcpSendFiles()
        {
            if (this.sentCount < this.sendFileInfoArray.Count)
            {
                // This check keeps a second call from starting the worker while it runs, which
                // RunWorkerAsync would refuse with an exception.
                if (this.status == DeviceStatus.STS_SENDING)
                {
                    return;
                }

                // Without a connected socket, the queue stays as it is until a later call.
                if (client == null || client.Connected == false)
                {
                    return;
                }

                // Status is set before the worker starts so that a second caller returns at the
                // STS_SENDING check.
                this.status = DeviceStatus.STS_SENDING;
                DispDeviceStatus();
                OnRedraw(new RedrawEventArgs(false));
                // Progress and completion events are raised through the synchronization context
                // that is current when RunWorkerAsync is called.
                this.backgroundWorker.RunWorkerAsync();                     // ファイル送信処理はバックグラウンドで実行
            }
        }

        /// <summary>
        /// ファイルアップロード スレッドに通知
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs eventArgs)
        {
            // Runs on a thread-pool thread. An exception thrown by UploadFile ends the run and
            // arrives in RunWorkerCompleted as its Error.
            UploadFile(eventArgs);
        }

        /// <summary>
        /// ファイルアップロード
        /// </summary>
        /// <param name="eventArgs"></param>
        public void UploadFile(DoWorkEventArgs eventArgs)
        {
            // 送信ファイル分ループ        
            this.sendTotalFileSize = this.sendTotalFileSizePerFile;

            // The assignment above rolls the byte count back to the end of the last finished file,
            // because an interrupted file is sent again from its first byte. The loop re-reads
            // Count, so files appended by AddSendFiles during the run are sent in the same run.
            for (int fileIndex = this.sentCount; fileIndex < sendFileInfoArray.Count; fileIndex++)
            {
                // sentCount equals fileIndex at this point, so the logged index is one-based.
                Util.writeInformationLog(this.ipAddress + " File transmission start", "File Index = " + (sentCount + 1).ToString());
                bool fileIsOK;
                try
                {
                    // A failed check does not stop the exchange. The device still gets an SFN with
                    // size 0 and an error SFD, and only after its AFD reply is the file skipped.
                    fileIsOK = CheckAccessFile(((SendFileInfo)sendFileInfoArray[fileIndex]).filePath, ((SendFileInfo)sendFileInfoArray[fileIndex]).fileSize);

                    Util.writeTraceLog(this.ipAddress + " " + MethodNameTcpSendFileName + " Start", "");
                    // Sends the file name and size telegram, then waits for the AFN answer before
                    // any data goes out.
                    TcpSendFileName(ns, ((SendFileInfo)sendFileInfoArray[fileIndex]).filePath, ((SendFileInfo)sendFileInfoArray[fileIndex]).fileSize, fileIsOK);
                    Util.writeTraceLog(this.ipAddress + " " + MethodNameTcpSendFileName + " End", "");

                    Util.writeTraceLog(this.ipAddress + " " + MethodNameTcpReceive + " Start", "");
                    Byte[] afnBytes = TcpReceive(ns, eventArgs);
                    Util.writeTraceLog(this.ipAddress + " " + MethodNameTcpReceive + " End", "");
                    // A null reply means the device closed the connection; the
                    // DeviceCommunicationException below ends the run as a failure.
                    if (afnBytes == null)
                    {
                        throw new DeviceCommunicationException(-1, this.ipAddress + " AFN Data is Null" + "\tErrorCode = ");
                    }
                    TcpReceiveDeviceData afnData = new TcpReceiveDeviceData(afnBytes);
                    uint rcvStat = afnData.CheckStatus("AFN");
                    switch (rcvStat)
                    {
                        case 0:
                        // An AFN status of 0 or ERR_DEVICE_FILE_INVALID goes on to the data
                        // telegram; any other status fails the run.
                        case (uint)ResultCode.ERR_DEVICE_FILE_INVALID:
                            Util.writeTraceLog(this.ipAddress + " " + MethodNameTcpSendFileData + " Start", "");
                            // fileIsOK is passed by reference because TcpSendFileData sets it to
                            // false when it cannot open the file.
                            TcpSendFileData(ns, sendFileInfoArray, fileIndex, eventArgs, ref fileIsOK);
                            Util.writeTraceLog(this.ipAddress + " " + MethodNameTcpSendFileData + " End", "");

                            Util.writeTraceLog(this.ipAddress + " " + MethodNameTcpReceive + " Start", "");
                            // The AFD reply is read before the file and cancel checks, so the
                            // device's answer to an error or cancel SFD is consumed either way.
                            Byte[] afdBytes = TcpReceive(ns, eventArgs);
                            Util.writeTraceLog(this.ipAddress + " " + MethodNameTcpReceive + " End", "");
                            if (fileIsOK == false)
                            {
                                // Thrown here so the FileNotFoundException handler below marks the
                                // file Skip and moves on.
                                throw new FileNotFoundException();
                            }
                            if (eventArgs.Cancel == true)
                            {
                                // A cancelled file is left unsent: sentCount is not advanced, and
                                // RunWorkerCompleted sees Cancelled and clears the queue.
                                return;
                            }
                            if (afdBytes == null)
                            {
                                throw new DeviceCommunicationException(-1, this.ipAddress + " AFD Data is Null" + "\tErrorCode = ");
                            }
                            TcpReceiveDeviceData afdData = new TcpReceiveDeviceData(afdBytes);
                            rcvStat = afdData.CheckStatus("AFD");
                            if (rcvStat != (uint)ResultCode.TCP_ST_NORMAL)
                            {
                                // Any AFD status other than TCP_ST_NORMAL fails the whole run, not
                                // just this file.
                                throw new DeviceCommunicationException((int)rcvStat, this.ipAddress + " AFD Data is NG" + "\tErrorCode = ");
                            }
                            // The commit point for one file: the byte mark and sentCount advance
                            // together, and only after a normal AFD reply.
                            this.sendTotalFileSizePerFile = this.sendTotalFileSize;
                            this.sentCount++;
                            break;
                        default:
                            throw new DeviceCommunicationException((int)rcvStat, this.ipAddress + " AFN Data is NG" + "\tErrorCode = ");
                    }
                
           
                    Util.writeInformationLog(this.ipAddress + " File transmission end",  "File Index = " + this.sentCount.ToString()); 



                }
                catch (SocketException socketExByTimeout)
                {
                    // A SocketException ends the run. Status becomes STS_FAILED_SENDING, the
                    // connection is closed here rather than by the monitor thread, and the
                    // exception is rethrown for RunWorkerCompleted.
                    Util.writeWarningLog(this.ipAddress + " Socket Exception",  "ErrorCode = " + socketExByTimeout.ErrorCode.ToString());
                    if (socketExByTimeout.ErrorCode == (int)(TcpError.WSAETIMEDOUT))
                    {
                        Util.writeWarningLog(this.ipAddress + " Timeout", "");
                        this.status = DeviceStatus.STS_FAILED_SENDING;
                        ResetTcp();
                        Util.writeWarningLog(this.ipAddress + " Disconnected by Timeout for myself", name);
                        // A timeout is rethrown as a new SocketException with the same error code.
                        throw new SocketException((int)(TcpError.WSAETIMEDOUT));
                    }
                    this.status = DeviceStatus.STS_FAILED_SENDING;
                    ResetTcp();
                    Util.writeWarningLog(this.ipAddress + " Disconnected by SocketEx for myself", name);
                    throw socketExByTimeout;
                }
                catch (DeviceCommunicationException ExByNG)
                {
                    // An NG or missing reply from the device is handled like a socket failure:
                    // failed status, connection closed, run ended.
                    Util.writeWarningLog("Device Exception", ExByNG.Message + ExByNG.ErrorCode.ToString());
                    this.status = DeviceStatus.STS_FAILED_SENDING;
                    ResetTcp();
                    Util.writeWarningLog(this.ipAddress + " Disconnected by From NG Data for myself", name);
                    throw ExByNG;
                }
                catch (FileNotFoundException)
                {
                    // This handler must come before the IOException one, since
                    // FileNotFoundException derives from it. sentCount equals fileIndex here, so
                    // the current file is marked Skip and the loop continues with the next one.
                    Util.writeWarningLog(this.ipAddress + " FileNotFound Exception", ((SendFileInfo)sendFileInfoArray[sentCount]).filePath);
                    ((SendFileInfo)sendFileInfoArray[sentCount]).errFlg = SendFileInfo.ErrFlg.Skip;
                    this.sentCount++;
                    continue;
                }
                catch (UnauthorizedAccessException)
                {
                    // Refused access is skipped the same way as a missing file, without ending the
                    // run.
                    Util.writeWarningLog(this.ipAddress + " UnauthorAccess Exception", ((SendFileInfo)sendFileInfoArray[sentCount]).filePath);
                    ((SendFileInfo)sendFileInfoArray[sentCount]).errFlg = SendFileInfo.ErrFlg.Skip;
                    this.sentCount++;
                    continue;
                }
                catch (IOException exIO)
                {
                    // A failed stream read or write also lands here; the run ends with failed
                    // status and a closed connection.
                    Util.writeWarningLog(this.ipAddress + " " + "IO Exception", "UploadFile\t" + exIO.Message);
                    this.status = DeviceStatus.STS_FAILED_SENDING;
                    ResetTcp();
                    Util.writeWarningLog(this.ipAddress + " Disconnected by IOEx for myself", name);
                    throw exIO;
                }
                catch (Exception ex)
                {
                    // Any other exception also ends the run with failed status and a closed
                    // connection.
                    Util.writeWarningLog(this.ipAddress + " " + "Exception", "UploadFile\t" + ex.Message);
                    this.status = DeviceStatus.STS_FAILED_SENDING;
                    ResetTcp();
                    Util.writeWarningLog(this.ipAddress + " Disconnected by OtherEx for myself", name);
                    throw ex;
                }
            }        //// end of for fileIndex

        }

        /// <summary>
        /// バックグラウンドスレッド終了時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs eventArgs)
        {
            // A run that threw always ends in STS_FAILED_SENDING, except a
            // DeviceCommunicationException on a cancelled run, which returns to STS_CONNECTED.
            if (eventArgs.Error != null)
            {
                if (eventArgs.Error is DeviceCommunicationException)
                {
                    if (eventArgs.Cancelled == true)
                    {
                        this.status = DeviceStatus.STS_CONNECTED;
                    }
                    else
                    {
                        this.status = DeviceStatus.STS_FAILED_SENDING;
                    }
                }
                else if (eventArgs.Error is SocketException)
                {
                    int errCode = ((SocketException)eventArgs.Error).ErrorCode;

                    if (errCode == (int)(TcpError.WSAETIMEDOUT))
                    {
                        this.status = DeviceStatus.STS_FAILED_SENDING;
                    }
                    else
                    {
                        this.status = DeviceStatus.STS_FAILED_SENDING;
                    }
                }
                else if (eventArgs.Error is IOException)
                {
                    this.status = DeviceStatus.STS_FAILED_SENDING;
                }
                else
                {
                    this.status = DeviceStatus.STS_FAILED_SENDING;
                }
            }
            else if (eventArgs.Cancelled == true)
            {
                // A clean cancel clears the queue and counters before MainForm is told the cancel
                // finished. StopSending's needNotify does not apply to this path.
                ResetParameter();
                this.formMainAddress.NotifyEndCanceling();
            }
            else if (this.finishTotalFileSize > this.sendTotalFileSizePerFile)
            {
                this.status = DeviceStatus.STS_FAILED_SENDING;
            }
            else
            {
                // Every queued byte was committed.
                this.status = DeviceStatus.STS_SENT;
            }
            
            // The status label and owner are updated after every run, whatever its outcome.
            DispDeviceStatus();
            OnRedraw(new RedrawEventArgs(false));
        }

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs eventArgs)
        {
            // UserState carries the SendStatusProgressBar filled by the worker; the percentage
            // argument is always passed as 0 and not read.
            DispPrgStatus((Util.SendStatusProgressBar)eventArgs.UserState);
        }

        /// <summary>
        /// ファイルアクセス異常時の情報採取
        /// </summary>
        /// <param name="e">Exception</param>
        /// <param name="retryCount">リトライカウント。0からの場合は0</param>
        private void LogAtFileAccessError(Exception e, int retryCount)
        {
            // Logs the exception type with the retry number, the file name for a
            // FileNotFoundException, and the message, then the same for each inner exception down
            // the chain.
            Util.writeWarningLog("\t" + ipAddress + " " + e.GetType().ToString(), "Retry Count = " + retryCount.ToString());
            if (e is FileNotFoundException)
            {
                Util.writeWarningLog("\t" + ipAddress + " " + ((FileNotFoundException)e).FileName, "");
            }
            Util.writeWarningLog("\t" + ipAddress + " " + e.Message, "");
            Exception inEx = e.InnerException;
            while (inEx != null)
            {
                Util.writeWarningLog("\t" + ipAddress + " InnerType = " + inEx.GetType().ToString(), "");
                if (inEx is FileNotFoundException)
                {
                    Util.writeWarningLog("\t" + ipAddress + " " + ((FileNotFoundException)inEx).FileName, "");
                }
                Util.writeWarningLog("\t" + ipAddress + " " + inEx.Message, "");
                inEx = inEx.InnerException;
            }
        }

        /// <summary>
        /// 対象ファイルチェック
        /// </summary>
        /// <param name="sendFilepath">対象ファイルパス</param>
        /// <returns>チェック結果 true:アタリ、false:ハズレ</returns>
        private bool CheckAccessFile(string sendFilepath, long fileSize)
        {
            // Starts false, so it stays false if every attempt fails.
            bool fileIsOK = false;
                                    
            // ファイルをオープン
            // 一定回数リトライする。一定回数オープンに失敗しそうならこのメソッド内でエラーフラグを立てて送信処理もスキップする。
            for (int openRetryCount = 0; openRetryCount < FileOpenRetryCount; openRetryCount++)
            {
                try
                {
                    // The file is opened only to test that it can be read, then closed at once;
                    // the data is read later in TcpSendFileData.
                    using (FileStream openFile = new FileStream(sendFilepath
                                                                , FileMode.Open
                                                                , FileAccess.Read))
                    {
                        if (openFile != null)
                        {
                            openFile.Close();
                        }
                    }
                    fileIsOK = true;
                    break;                                  // オープン完了
                }
                catch (Exception e)                         // FileNotFoundException, UnauthorizedAccessException, IOException
                {
                    fileIsOK = false;
                    LogAtFileAccessError(e, openRetryCount);
                    // UnauthorizedAccessException does not derive from IOException, so it takes
                    // the no-retry branch below. Only IOExceptions other than a missing file are
                    // retried.
                    if (e is IOException)                  // FileNotFoundException, UnauthorizedAccessExceptionはIOExceptionの派生
                    {
                        // 対象ファイルがなくなった場合…即終了。リトライはしない
                        if (e is FileNotFoundException)
                        {
                            // A missing file is not retried.
                            break;
                        }
                        // リトライ
                        Thread.Sleep(FileOpenRetryInterval);
                    }
                    else
                    {
                        // リトライはしない
                        break;
                    }
                }
            }

            // 送信前とオープンしたファイルのサイズを比較し、異なっていたら送信エラーフラグを立てる
            // （変更されることがないことが前提なので、ファイルサイズだけをチェック）
            if (fileIsOK == true)
            {
                try
                {
                    // The length queued with the file must still match; for example, a file queued
                    // at 1,000 bytes that now has 1,200 is treated as not sendable.
                    if (fileSize != new FileInfo(sendFilepath).Length)
                    {
                        fileIsOK = false;
                    }
                }
                catch
                {
                    // A failure to read the length also marks the file as not sendable.
                    fileIsOK = false;
                }
            }

            return fileIsOK;
        }

        /// <summary>
        /// 送信準備（ファイル名送信）
        /// </summary>
        /// <param name="inns">対象機器のネットワークストリーム</param>
        /// <param name="sendFilepath">送信ファイルパス</param>
        /// <param name="inFileSize">送信ファイルのサイズ</param>
        /// <param name="fileIsOK">対象ファイルが開ける状態か</param>
        private void TcpSendFileName(NetworkStream inns, string sendFilepath, long inFileSize, bool fileIsOK)
        {
            // Only the file name is sent, never its folder.
            string sendFileName = Path.GetFileName(sendFilepath);
            // A file that failed CheckAccessFile is announced with size 0.
            long fileSize = 0;
            if (fileIsOK == true)
            {
                fileSize = inFileSize;
            }
            // The name length field is the byte count of the name in Util.EncodeCharCode, not its
            // character count.
            TcpSendSFNDeviceData sfnData = new TcpSendSFNDeviceData(1
                                                                            , "SFN"
                                                                            , fileSize
                                                                            , Util.EncodeCharCode.GetBytes(sendFileName).Length
                                                                            , Util.EncodeCharCode.GetBytes(sendFileName));

            Byte[] sfnBytes = sfnData.GetSendData();
            inns.Write(sfnBytes, 0, sfnBytes.Length);
            inns.Flush();
        }

        /// <summary>
        /// 対象ファイル送信
        /// </summary>
        /// <param name="inns">対象機器のネットワークストリーム</param>
        /// <param name="upFileList">送信対象ファイルリスト</param>
        /// <param name="fileIndex">現在送信処理中のファイルインデックス</param>
        /// <param name="eventArgs">バックグラウンド処理で渡されたEventArgs</param>
        /// <param name="fileIsOK">対象ファイルが開ける状態か</param>
        private void TcpSendFileData(NetworkStream inns, ArrayList upFileList, int fileIndex, DoWorkEventArgs eventArgs, ref bool fileIsOK)
        {
            // Sends the SFD telegrams for one file: either a single error telegram if the file
            // cannot be opened, or data chunks until end of file, or a cancel telegram.
            string sendFilepath = ((SendFileInfo)upFileList[fileIndex]).filePath;
            long totalOneFileByte = 0;
            long sendOneFileByte = 0;
            // One progress object is filled and reported for every chunk.
            Util.SendStatusProgressBar prgStatus = new Util.SendStatusProgressBar();

            // Closed in the finally block whether the send ends normally, by cancel or by
            // exception.
            FileStream openFile = null;
            TcpSendSFDDeviceData sendSFDData = null;
            try
            {
                // ファイルをオープン
                // 送信前とオープンしたファイルのサイズを比較して送信する
                if (fileIsOK == true)
                {
                    Exception e = null;
                    // Same retry rules as CheckAccessFile, but here the stream is kept open for
                    // reading.
                    for (int openRetryCount = 0; openRetryCount < FileOpenRetryCount; openRetryCount++)
                    {
                        try
                        {
                            // SFDを送る時点でのファイルサイズを送信
                            // （ファイルのサイズが変更されることがないことが前提）
                            openFile = new FileStream(sendFilepath
                                                        , FileMode.Open
                                                        , FileAccess.Read);
                            break;              // オープン完了
                        }
                        catch (Exception ex)    // FileNotFoundException, UnauthorizedAccessException, IOException
                        {
                            e = ex;
                            LogAtFileAccessError(e, openRetryCount);
                            if (e is IOException)   // FileNotFoundException, UnauthorizedAccessExceptionはIOExceptionの派生
                            {
                                // 対象ファイルがなくなった場合…即終了。リトライはしない
                                if (e is FileNotFoundException)
                                {
                                    break;
                                }
                                // リトライ
                                Thread.Sleep(FileOpenRetryInterval);
                            }
                            else
                            {
                                // リトライはしない
                                break;
                            }
                        }
                    }
                    
                    // The retries ran out, so the file is sent as an error; the false value
                    // travels back to UploadFile through the ref parameter.
                    if (openFile == null)
                    {
                        fileIsOK = false;
                    }
                }

                Byte[] sfdBytes = null;
                if (fileIsOK == false)
                {
                    // ファイルが開けなかった場合はファイルなしで送る
                    sendSFDData = new TcpSendSFDDeviceData(1, "SFD", 0);
                    sendSFDData.SetSendStatus(SENDSTATUS.OPENFILE_ERR);

                    uint lastData = 0;
                    // Marked as last data only when this is the last file of the list; for
                    // example, with 3 files, index 2 gives 3 <= 3.
                    if (upFileList.Count <= fileIndex + 1)
                    {
                        // IAPで送信した最後のファイルの場合
                        lastData = (uint)LASTDATASTATUS.LASTDATA;
                    }
                    sendSFDData.SetLastDataStatus(lastData);
                    sendSFDData.SendData = new byte[0];
                                    
                    sfdBytes = sendSFDData.GetSendData();
                    try
                    {
                        inns.Write(sfdBytes, 0, sfdBytes.Length);
                    }
                    catch (Exception e)
                    {
                        LogAtWriteToNetwork(e);
                        throw e;
                    }
                    inns.Flush();
                    // With fileIsOK false, the per-file bar goes to 0.
                    ReportProgress(prgStatus, fileIndex, sendFilepath, totalOneFileByte, sendOneFileByte, fileIsOK);
                    return;
                }

                // ファイルを開いた場合は．．．
                // 送信バッファのサイズを設定（定数）から取得
                byte[] sendBytes = new byte[formMainAddress.BuffsizeAtSendFile];

                // 送信ファイルのサイズを取得
                totalOneFileByte = new FileInfo(sendFilepath).Length;

                // 送信ファイル情報の設定
                //   バッファサイズからヘッダサイズを引いた値
                //               (つまり，ファイルは分割送信する）
                sendSFDData = new TcpSendSFDDeviceData(1
                                                        , "SFD"
                                                        , totalOneFileByte);

                // Each chunk holds at most BuffsizeAtSendFile minus the SFD header size, so header
                // and data fit in one buffer; for example, an 8,192-byte buffer and a 16-byte
                // header give chunks of up to 8,176 bytes. An empty file still sends this first
                // SFD with no data.
                int count = openFile.Read(sendBytes, 0, (formMainAddress.BuffsizeAtSendFile - sendSFDData.HeaderSize()));
                sendSFDData.SendData = new byte[count];
                // データ部をセット
                Array.Copy(sendBytes, sendSFDData.SendData, count);

                // 今回の送信ファイルの最後のデータを送る時で、送信バッファのサイズからヘッダサイズを引いた値以内に収まるときだけ始めの送信でデータの最後をセットする
                if (((upFileList.Count - 1) <= fileIndex)
                    && ((formMainAddress.BuffsizeAtSendFile - sendSFDData.HeaderSize()) >= (totalOneFileByte - sendOneFileByte)))
                {
                    // Set only for the last file of the list, and only when the bytes still to
                    // send fit in one chunk. For example, a 10,000-byte file sent in 8,176-byte
                    // chunks is flagged on its second chunk, when 1,824 bytes remain.
                    sendSFDData.SetLastDataStatus(1);
                }

                sfdBytes = sendSFDData.GetSendData();
                try
                {
                    inns.Write(sfdBytes, 0, sfdBytes.Length);
                }
                catch (Exception e)
                {
                    LogAtWriteToNetwork(e);
                    throw e;
                }
                // The counters advance only after the write returns.
                sendOneFileByte += sendSFDData.SendData.Length;
                this.sendTotalFileSize += sendSFDData.SendData.Length;
                inns.Flush();

                // 送信ファイル情報の2回目以降
                int toSendSleepCnt = 0;
                // Sends the remaining chunks until Read returns 0. Cancellation is checked before
                // each read, so even a one-chunk file gives one chance to cancel.
                while (true)
                {
                    if (backgroundWorker.CancellationPending == true)
                    {
                        // A cancel SFD carries status CANCEL_BUTTON, the last-data flag and no
                        // data. Setting eventArgs.Cancel below is what makes RunWorkerCompleted
                        // see a cancelled run.
                        sendSFDData.SetSendStatus(SENDSTATUS.CANCEL_BUTTON);
                        sendSFDData.SetLastDataStatus(1);
                        sendSFDData.SendData = new byte[0];
                        sfdBytes = sendSFDData.GetSendData();
                        try
                        {
                            ns.Write(sfdBytes, 0, sfdBytes.Length);
                        }
                        catch (Exception e)
                        {
                            LogAtWriteToNetwork(e);
                            throw e;
                        }
                        inns.Flush();
                        eventArgs.Cancel = true;
                        return;
                    }
                    count = openFile.Read(sendBytes, 0, (formMainAddress.BuffsizeAtSendFile - sendSFDData.HeaderSize()));
                    // Zero bytes read means end of file.
                    if (count == 0)     // EOFを読み込んだ時（読み込みバイト数が0）
                    {
                        break;
                    }
                    else
                    {
                        // ファイルを読み込んだ時
                        sendSFDData.SendData = new byte[count];
                        Array.Copy(sendBytes, sendSFDData.SendData, count);

                        // 送信ファイルの最後のデータを送る時で、送信バッファのサイズからヘッダサイズを引いた値内に収まるときはデータの最後をセットする
                        if (((upFileList.Count - 1) <= fileIndex)
                            && ((formMainAddress.BuffsizeAtSendFile - sendSFDData.HeaderSize()) >= (totalOneFileByte - sendOneFileByte)))
                        {
                            sendSFDData.SetLastDataStatus(1);
                        }
                        sfdBytes = sendSFDData.GetSendData();
                        try
                        {
                            ns.Write(sfdBytes, 0, sfdBytes.Length);
                        }
                        catch (Exception e)
                        {
                            LogAtWriteToNetwork(e);
                            throw e;
                        }
                        sendOneFileByte += sendSFDData.SendData.Length;
                        this.sendTotalFileSize += sendSFDData.SendData.Length;
                        inns.Flush();

                        // プログレスバー更新処理
                        prgStatus.sendNowFileNum = fileIndex + 1;
                        prgStatus.totalFileNum = sendFileInfoArray.Count;
                        prgStatus.perSendFileSize = sendTotalFileSize;             // １端末での送信済み総ファイルサイズ
                        prgStatus.totalsendFileSize = finishTotalFileSize;
                        // The file length is read again for every chunk. Example: 16,352 bytes
                        // sent of a 20,000-byte file gives 81.76, shown as 81.
                        prgStatus.sendNowFilePer = ((double)sendOneFileByte / (double)(new FileInfo(sendFilepath).Length)) * CoefConvertToPercent;
                        // The total bar uses the running byte count over all queued bytes.
                        prgStatus.totalFilePer = ((double)sendTotalFileSize / (double)finishTotalFileSize) * CoefConvertToPercent;

                        // Goes to DispPrgStatus, which marshals itself onto the UI thread when
                        // needed.
                        backgroundWorker.ReportProgress(0, prgStatus);
                        if (formMainAddress.SleepSendingInterval > 0)
                        {
                            // An optional pause between chunks, set on MainForm; a value of zero
                            // or less disables it.
                            Thread.Sleep(formMainAddress.SleepSendingInterval);
                        }
                    }
                }

                // A final report after end of file makes the per-file bar end at 100, even for a
                // file whose only chunk was the first one.
                ReportProgress(prgStatus, fileIndex, sendFilepath, totalOneFileByte, sendOneFileByte, fileIsOK);
            }
            catch (Exception e)
            {
                // Rethrown to UploadFile, whose handlers set the status and close the connection.
                throw e;
            }
            finally
            {
                if (openFile != null)
                {
                    // The file is closed on every exit, including cancel and error.
                    openFile.Close();
                }
            }
        }

        /// <summary>
        /// Network書き込み異常時の情報採取
        /// </summary>
        /// <param name="e">Exception</param>
        private void LogAtWriteToNetwork(Exception e)
        {
            // Only the type of the outer exception is logged, followed by the type, ErrorCode and
            // SocketErrorCode of each SocketException in its inner chain.
            Util.writeWarningLog("\t" + ipAddress + " " + e.GetType().ToString(), "");
            // InnerExceptionを見にいかないとSocketExceptionが分からない
            Exception inEx = e.InnerException;
            while (inEx != null)
            {
                if (inEx is SocketException)
                {
                    Util.writeWarningLog("\t" + ipAddress + " InnerType = " + inEx.GetType().ToString(), "");
                    Util.writeWarningLog("\t" + ipAddress + " ErrorCode = " + ((SocketException)inEx).ErrorCode, "");
                    Util.writeWarningLog("\t" + ipAddress + " SocketErrorCode = " + ((SocketException)inEx).SocketErrorCode, "");
                }
                inEx = inEx.InnerException;
            }
        }

        /// <summary>
        /// 送信進捗報告
        /// </summary>
        private void ReportProgress(Util.SendStatusProgressBar prgStatus, int fileIndex, string sendFilepath, long totalOneFileByte, long sendOneFileByte, bool fileIsOK)
        {
            prgStatus.perSendFileSize = sendTotalFileSize;
            prgStatus.totalsendFileSize = finishTotalFileSize;
            if (fileIsOK == false)
            {
                // An unopened file shows 0 percent.
                prgStatus.sendNowFilePer = 0;
            }
            else if (totalOneFileByte == 0)
            {
                // An empty file counts as fully sent.
                prgStatus.sendNowFilePer = CoefConvertToPercent;
            }
            else
            {
                prgStatus.sendNowFilePer = ((double)sendOneFileByte / (double)totalOneFileByte) * CoefConvertToPercent;
            }
            prgStatus.sendNowFileNum = fileIndex + 1;
            prgStatus.totalFileNum = sendFileInfoArray.Count;

            // When nothing has been sent, the total is 100 only if nothing is queued either.
            // Otherwise totalFilePer keeps its earlier value, which is 0 for a fresh progress
            // object.
            if (sendTotalFileSize == 0)
            {
                if (finishTotalFileSize == 0)
                {
                    prgStatus.totalFilePer = CoefConvertToPercent;
                }
            }
            else
            {
                // Example: 3 MB sent of 5 MB queued gives 60.
                prgStatus.totalFilePer = ((double)sendTotalFileSize / (double)finishTotalFileSize) * CoefConvertToPercent;
            }
            backgroundWorker.ReportProgress(0, prgStatus);
        }

        #endregion

        #region 共通				
        /// <summary>
        /// 受信処理
        /// </summary>
        /// <param name="inns">対象機器のネットワークストリーム</param>
        /// <param name="eventArgs">バックグラウンド処理で渡されたEventArgs</param>
        /// <returns>受信データ</returns>
        private Byte[] TcpReceive(NetworkStream inns, DoWorkEventArgs eventArgs)
        {
            // Collects one reply. Read blocks until at least one byte arrives, and further reads
            // follow while DataAvailable reports bytes already queued.
            using (MemoryStream total = new MemoryStream())
            {
                do
                {
                    // Each read takes at most Def.BuffsizeTelegram bytes.
                    byte[] buffer = new byte[Def.BuffsizeTelegram];
                    int cnt = inns.Read(buffer, 0, Def.BuffsizeTelegram);
                    if (cnt == 0)
                    {
                        Util.writeWarningLog(this.ipAddress + " " + MethodNameTcpReceive, string.Format("Return {0}", false));
                        // A read of 0 bytes means the device closed the connection; UploadFile
                        // turns this null into a DeviceCommunicationException.
                        return null;
                    }
                    total.Write(buffer, 0, cnt);
                } while (inns.DataAvailable);
                // The bytes gathered are returned as one array for TcpReceiveDeviceData to parse.
                byte[] received = total.ToArray();
                Util.writeTraceLog(this.ipAddress + " " + MethodNameTcpReceive, string.Format("Return {0}", true));
                return received;
            }
        }
        #endregion

        #endregion

        #region データ送信中断（キャンセル関連処理）

        /// <summary>
        /// データ送信処理を中断する
        /// </summary>
        public void StopSending(bool needNotify)
        {
            // A cancel that was already requested is not requested again.
            if (backgroundWorker.CancellationPending == true)
            {
                // すでにキャンセルボタン押下で送信中断処理を待っている場合は何もしない
                return;
            }
            // While the worker runs, only a cancel request is made. If the run then ends
            // cancelled, RunWorkerCompleted clears the queue and notifies MainForm regardless of
            // needNotify.
            if (backgroundWorker.IsBusy == true)
            {
                // キャンセルボタン押下で送信中断処理
                backgroundWorker.CancelAsync();
            }
            else
            {
                // With the worker idle, the queue is cleared at once, and MainForm is told only
                // when needNotify is true.
                ResetParameter();           //送信中断の押下ではなく、送信前にスクリプト実行中断と判断、送信情報をクリアが必要
                if (needNotify)
                {
                    this.formMainAddress.NotifyEndCanceling();
                }
            }
        }
        #endregion

        #region 画面表示関連
        private delegate void DispPrgStatusDelegate(Util.SendStatusProgressBar prgStatus);
        /// <summary>
        /// Reached from the worker through ProgressChanged. Invoke blocks the caller until the UI
        /// thread has applied the values.
        /// </summary>
        private void DispPrgStatus(Util.SendStatusProgressBar prgStatus)
        {
            if (this.InvokeRequired == true)
            {
                this.Invoke(new DispPrgStatusDelegate(this.DispPrgStatus), new object[] { prgStatus });
                return;
            }
            long PerSendFilesize = prgStatus.perSendFileSize;
            long TotalSendFilesize = prgStatus.totalsendFileSize;

            string MBSendFilesize = Util.getMBFileSize(PerSendFilesize);
            string MBFinishedFilesize = Util.getMBFileSize(TotalSendFilesize);

            lblSendPerOneRatio.Text = String.Format(Resources.lblDeviceFilesize, MBSendFilesize, MBFinishedFilesize) + " " + Resources.lblDeviceUnitMB;
            // The per-file percentage is truncated to an int and clamped to 0..100.
            int toFilePer = (int)prgStatus.sendNowFilePer;
            if (toFilePer > ProgressMaxValue)
            {
                toFilePer = ProgressMaxValue;
            }
            else if (toFilePer < ProgressMinValue)
            {
                toFilePer = ProgressMinValue;
            }
            prgOneRatio.Value = toFilePer;
            // Shows the number of the file in progress out of the list size.
            lblSendPerFileCnt.Text = String.Format(Resources.lblDeviceFileDevice, prgStatus.sendNowFileNum, prgStatus.totalFileNum);
            int toTotalPer = (int)prgStatus.totalFilePer;
            if (toTotalPer > ProgressMaxValue)
            {
                toTotalPer = ProgressMaxValue;
            }
            else if (toTotalPer < ProgressMinValue)
            {
                toTotalPer = ProgressMinValue;
            }
            prgTotalRatio.Value = toTotalPer;
        }

        private delegate void DispDeviceStatusDelegate();
        /// <summary>
        /// Called from TcpSendFiles, AddSendFiles and the completion handler, which can run on
        /// other threads, so it marshals itself with Invoke.
        /// </summary>
        private void DispDeviceStatus()
        {
            if (this.InvokeRequired == true)
            {
                this.Invoke(new DispDeviceStatusDelegate(this.DispDeviceStatus));
                return;
            }
            lblStatus.Text = Util.GetStringDeviceStatus(status);
        }
        #endregion
        #region 接続・送信情報初期化

        private delegate void ResetParameterDelegate();
        /// <summary>
        /// 送信データの残りをリセット
        /// </summary>
        public void ResetParameter()
        {
            // Invoke makes the reset run on the UI thread because it touches controls; the calling
            // thread waits for it.
            if (this.InvokeRequired == true)
            {
                this.Invoke(new ResetParameterDelegate(this.ResetParameter));
                return;
            }
            // Clears every counter and the list, so the next AddSendFiles starts from zero.
            this.sendTotalFileSize = 0;
            this.sentCount = 0;
            this.sendTotalFileSizePerFile = 0;
            sendFileInfoArray.Clear();

            this.finishTotalFileSize = 0;

            lblSendPerOneRatio.Text = String.Format(Resources.lblDeviceFilesize, 0, 0) + " " + Resources.lblDeviceUnitMB;
            lblSendPerFileCnt.Text = String.Format(Resources.lblDeviceFileDevice, this.sentCount, this.sendFileInfoArray.Count);

            prgOneRatio.Value = 0;
            prgTotalRatio.Value = 0;

            // Afterwards the status is only STS_NORMAL or STS_CONNECTED, depending on the socket,
            // so a failed or sent state is lost.
            if (client == null || client.Connected == false)
            {
                this.status = DeviceStatus.STS_NORMAL;
            }
            else if (client.Connected == true)
            {
                this.status = DeviceStatus.STS_CONNECTED;
            }
            // Written directly, since this part always runs on the UI thread.
            lblStatus.Text = Util.GetStringDeviceStatus(status);
        }

        /// <summary>
        /// TCP情報初期化
        /// </summary>
        public void ResetTcp()
        {
            // The stream is closed before the socket. Both are nulled, which lets SetNetworkObject
            // accept the next connection and lets TcpCheck see the disconnect. It is called from
            // the worker and monitor threads as well, so the check and the clear are made under
            // one lock.
            lock (syncObj_Tcp)
            {
                if (ns !=  null)
                {
                    ns.Close();
                    ns = null;
                }
                if (client != null)
                {
                    if (client.Connected == true)
                    {
                        // Shutdown is called only on a socket still marked connected; Close
                        // follows either way.
                        client.Shutdown(SocketShutdown.Both);
                    }
                    client.Close();
                    client = null;
                }
            }
        }
        #endregion

        #region データ終了
        private delegate void CloseViewDelegate();
        /// <summary>
        /// Close must run on the UI thread, so the call from WillTerminate is marshalled with
        /// Invoke.
        /// </summary>
        private void CloseView()
        {
            if (this.InvokeRequired == true)
            {
                this.Invoke(new CloseViewDelegate(this.CloseView));
                return;
            }
            Close();
        }

        /// <summary>
        /// APP消える通知受付
        /// </summary>
        public void WillTerminate()
        {
            // Steps run in this order: ask the worker to stop, close the connection, stop the
            // monitor thread, then close the form. With the worker idle, StopSending(false) clears
            // the queue without telling MainForm.
            try
            {
                // 送信処理を停止する
                StopSending(false);

                // The monitor thread may be in ResetTcp at this moment, so the same lock is taken.
                lock (syncObj_Tcp)
                {
                    // netWorkStreamを閉じる
                    if (ns != null)
                    {
                        // Nulling both fields means a later ResetTcp from the worker finds nothing
                        // left to close.
                        ns.Close();
                        ns = null;
                    }

                    // ソケットを閉じる
                    if (client != null)
                    {
                        if (client.Connected == true)
                        {
                            client.Shutdown(SocketShutdown.Both);
                        }
                        client.Close();
                        client = null;
                        if (isDisplaying == true)
                        {
                            // The disconnect is logged only for a view that was on screen.
                            Util.writeInformationLog(this.ipAddress + " Disconnected by ApplicationExit or No UDP for myself", name);
                        }
                    }
                }
                //バックグラウンドで切断チェックしているスレッドを停止する
                if (this.TcpCheckThread != null)
                {
                    // Abort raises ThreadAbortException in the monitor thread, ending its endless
                    // loop, and Join waits for it, so no check runs after this point.
                    this.TcpCheckThread.Abort();
                    this.TcpCheckThread.Join();
                    this.TcpCheckThread = null;
                }

                // Cleared before closing, so any later check treats the view as hidden.
                isDisplaying = false;
                //端末画面を隠す
                CloseView();
                Util.writeInformationLog(this.ipAddress + " Undisplay DeviceInfo by compulsion OK", "");
            }
            catch (ObjectDisposedException exObj)
            {
                // Failures are only logged; the caller is not told whether the view closed.
                Util.writeInformationLog(this.ipAddress + " Undisplay DeviceInfo by compulsion NG", exObj.Message);
            }
            catch (Exception ex)
            {
                Util.writeInformationLog(this.ipAddress + " Undisplay DeviceInfo by compulsion NG", ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// For a device in STS_FAILED_SENDING, lists the files that were skipped or never reached,
        /// preferring each file's fileURI over its path. Any other status gives null, so callers
        /// must check for it.
        /// </summary>
        public ErrFileInfo GetErrFileInfo()
        {
            Util.writeTraceLog(this.ipAddress + " " + MethodNameGetErrFileInfo + " Start", "");
            if (this.status == DeviceStatus.STS_FAILED_SENDING)
            {
                ErrFileInfo errFileInfo = new ErrFileInfo();
                errFileInfo.deviceName = this.name;
                for (int fileIdx = 0; fileIdx < sendFileInfoArray.Count; fileIdx++)
                {
                    // Example: with five files, sentCount 3 and the file at index 1 skipped,
                    // indices 1, 3 and 4 are reported.
                    if (((SendFileInfo)sendFileInfoArray[fileIdx]).errFlg == SendFileInfo.ErrFlg.Skip
                        || fileIdx >= sentCount)
                    {
                        if (String.IsNullOrEmpty(((SendFileInfo)sendFileInfoArray[fileIdx]).fileURI))
                        {
                            errFileInfo.errFileList.Add(((SendFileInfo)sendFileInfoArray[fileIdx]).filePath);
                        }
                        else
                        {
                            errFileInfo.errFileList.Add(((SendFileInfo)sendFileInfoArray[fileIdx]).fileURI);
                        }
                    }
                }
                Util.writeTraceLog(this.ipAddress + " " + MethodNameGetErrFileInfo + " End", string.Format("Return {0}", errFileInfo.errFileList.Count.ToString()));
                return errFileInfo;
            }
            Util.writeTraceLog(this.ipAddress + " " + MethodNameGetErrFileInfo + " End", string.Format("Return {0}", 0.ToString()));
            // Returns null here, not an empty list.
            return null;
        }
    }
}
