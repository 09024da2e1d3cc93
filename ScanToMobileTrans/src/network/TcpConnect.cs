using System;
using System.Net.Sockets;
using System.Threading;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.network {
    /// <summary>
    /// TcpConnectクラス
    /// タイムアウト時間付きのTCP接続を定義する。
    /// </summary>
    public class TcpConnect {
        #region プライベートフィールド
        /// <summary>
        /// Manual-reset, so once the callback sets it, it stays set until the next Connect resets
        /// it.
        /// </summary>
        private ManualResetEvent _evConnect = new ManualResetEvent(false);
        private Exception _connEx;
        /// <summary>
        /// The client of the Connect call now waiting. A late callback of an earlier, timed-out
        /// call sees another client here and leaves the event and _connEx alone.
        /// </summary>
        private TcpClient _client;
        /// <summary>
        /// Serialises Connect calls on one instance, because the event and _connEx are shared per
        /// instance rather than per connection.
        /// </summary>
        private readonly object syncObject = new object();
        #endregion


        #region プライベートメソッド
        #region Methods
        /// <summary>
        /// BeginConnectメソッドのコールバック
        /// </summary>
        /// <param name="ar">非同期接続処理の状態を格納しているインターフェース</param>
        private void ConnectCallBack(IAsyncResult ar) {
            // Runs on a thread-pool thread once BeginConnect completes, including when the attempt
            // fails or the socket has already been closed.
            // AsyncState is the TcpClient that Connect passed to BeginConnect.
            TcpClient client = ar.AsyncState as TcpClient;
            Exception connEx = null;
            try {
                // After a timeout, Connect closes the client and Client becomes null, so
                // EndConnect is skipped for a connection already abandoned.
                if (client.Client != null) {
                    client.EndConnect(ar);
                }
            } catch (SocketException ex) {
                // The connect's own error (refused, unreachable) goes to the waiting Connect.
                connEx = ex;
            } catch {
                // SocketExceptionが発生した後に
                // EndConnectメソッド経由してObjectDispose Exceptionが発生するための対策
            } finally {
                // Set in finally so the waiting Connect wakes on success and failure alike.
                // Without it, every failure would only end at the full timeout.
                lock (_evConnect) {
                    if (client == _client) {
                        _connEx = connEx;
                        _evConnect.Set();
                    }
                }
            }
        }
        #endregion
        #endregion


        #region パブリックメソッド
        /// <summary>
        /// TCP接続を行う
        /// </summary>
        /// <param name="host">ホスト名</param>
        /// <param name="portNo">ポート番号</param>
        /// <param name="timeoutMSec">接続処理のタイムアウト時間（ミリ秒）</param>
        /// <remarks>connectメソッドを使用してサーバーに接続する
        ///          TcpClientクラスはTimeoutプロパティはサポートしないため、別途実装する</remarks>
        public TcpClient Connect(string host, int portNo, int timeoutMSec) {
            lock (syncObject) {
                // A new client is made per call. On success the caller owns it and must close it.
                TcpClient client = new TcpClient();
                // Clears any signal left from an earlier call. Otherwise WaitOne would return at
                // once, before this connection completes.
                lock (_evConnect) {
                    _client = client;
                    _evConnect.Reset();
                    _connEx = null;
                }
                // Must be set before BeginConnect, since socket options that affect binding have
                // no effect once the socket is bound.
                client.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                // Passing the client as state lets the callback find it without touching shared
                // fields.
                client.BeginConnect(host, portNo, new AsyncCallback(ConnectCallBack), client);
                // 非同期接続（通信完了までブロック。wait）
                if (_evConnect.WaitOne(timeoutMSec, false)) {
                    // Success here only means the callback finished. Connected is checked next
                    // because a swallowed EndConnect failure also signals the event. A failed
                    // client is closed before the throw.
                    if (_connEx == null) {
                        // 接続OK
                        if (client.Connected == false) {
                            // 接続されていない場合は接続拒否として扱う
                            client.Close();
                            throw new SocketException((int)SocketError.ConnectionRefused);
                        } else {
                            // Only returned path; every other branch throws a SocketException or
                            // the stored exception.
                            return client;
                        }
                    } else {
                        // Rethrowing this way resets the exception's stack trace to this line.
                        client.Close();
                        throw _connEx;
                    }
                } else {
                    // 接続失敗ならソケットを破棄してからエラーを投げる
                    client.Close();
                    // The late callback may still run after Close; its catch absorbs the resulting
                    // exception. Callers can match the code against
                    // Def.ErrCodeSocketConnectTimeOut (10060).
                    throw new SocketException((int)SocketError.TimedOut);
                }
            }
        }
        #endregion
    }
}
