using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.common;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.network
{
    /// <summary>
    /// 機器への TCP 送信(ブロードキャストへの応答、スキャナ状態の通知)
    /// </summary>
    public class TcpUtil
    {
        private readonly IPEndPoint endpoint;
        private readonly int connectTimeout;
        private readonly int retryCount;
        private readonly int replyTimeout;

        public TcpUtil(IPEndPoint endpoint, int connectTimeout, int retryCount, int replyTimeout)
        {
            this.endpoint = endpoint;
            this.connectTimeout = connectTimeout;
            this.retryCount = retryCount;
            this.replyTimeout = replyTimeout;
        }

        /// <summary>接続状態を問い合わせるメインフォーム</summary>
        public MainForm MainFormAddress { get; set; }

        /// <summary>
        /// 機器の待ち受けポートに接続し、このPCの情報(待ち受けポート、パスワード要否、スキャナ状態、
        /// MAC アドレス、コンピュータ名、機器との接続状態)を送る
        /// </summary>
        public void TcpSendForBroadcast(int sendKind, int tcpReceivePort, int needPassword, int scannerStatus,
                                        string myMacAddress, string myComputerName, byte[] deviceMacAddress)
        {
            TcpClient client = null;
            // Makes up to retryCount + 1 connection attempts with a pause between them, e.g.
            // retryCount 2 gives three tries and two sleeps. The last SocketException is rethrown,
            // and any other exception ends the loop at once.
            for (int retry = 0; ; retry++)
            {
                try
                {
                    client = new TcpConnect().Connect(endpoint.Address.ToString(), endpoint.Port, connectTimeout);
                    break;
                }
                catch (SocketException)
                {
                    if (retry >= retryCount)
                    {
                        throw;
                    }
                    Thread.Sleep(Def.NetworkRetryIntervalTime);
                }
            }
            // The client is disposed after the send, also when writing throws.
            using (client)
            {
                // MainFormAddress must be set before this call.
                ushort connectCode = (ushort)(MainFormAddress.CheckTcpConnectStatus(deviceMacAddress)
                    ? Def.ConnectCodeConnecting : Def.ConnectCodeDisConnecting);
                // Sends the local address of this connection, which is the address of the
                // interface used to reach the device.
                string myIpAddress = ((IPEndPoint)client.Client.LocalEndPoint).Address.ToString();
                TcpSendForBroadcastDeviceData data = new TcpSendForBroadcastDeviceData(
                    connectCode, Def.StsCodeOK_ABC, needPassword, myIpAddress, myMacAddress,
                    tcpReceivePort, 0, scannerStatus, myComputerName);
                byte[] sendData = data.GetSendData();
                NetworkStream ns = client.GetStream();
                // replyTimeout bounds the write here; nothing is read back.
                ns.WriteTimeout = replyTimeout;
                ns.Write(sendData, 0, sendData.Length);
                ns.Flush();
                Util.writeTraceLog("TcpSendForBroadcast", sendKind + "\t" + endpoint + "\t" + connectCode);
            }
        }
    }
}
