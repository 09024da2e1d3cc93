using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.common
{
    /// <summary>
    /// ネットワーク関連の共通処理
    /// </summary>
    public class NetUtil
    {
        /// <summary>
        /// ネットワークが使えるかどうか
        /// </summary>
        public static bool CheckNetworkAvailable()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }

        /// <summary>
        /// このコンピュータの名前
        /// </summary>
        public static string GetMyComputerName()
        {
            return Dns.GetHostName();
        }

        /// <summary>
        /// 稼働中のネットワークアダプタの MAC アドレスを区切りなしの16進文字列で取得する
        /// </summary>
        public static bool GetNetworkAddress(ref string macAddress)
        {
            // Takes the first adapter in enumeration order that is up, is not loopback and has an
            // address of exactly MacAddressLength bytes. When false is returned, macAddress keeps
            // the value it came in with.
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.OperationalStatus != OperationalStatus.Up || nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                {
                    continue;
                }
                byte[] mac = nic.GetPhysicalAddress().GetAddressBytes();
                if (mac.Length != Def.MacAddressLength)
                {
                    continue;
                }
                StringBuilder sb = new StringBuilder();
                foreach (byte b in mac)
                {
                    // Two uppercase hex digits per byte with no separator, e.g. bytes 0x0A, 0xF3
                    // give "0AF3".
                    sb.Append(b.ToString("X2"));
                }
                macAddress = sb.ToString();
                return true;
            }
            return false;
        }

        /// <summary>
        /// from から to までで最初に待ち受けられる TCP ポート。なければ 0
        /// </summary>
        public static int TcpFreePort(int from, int to)
        {
            for (int port = from; port <= to; port++)
            {
                TcpListener listener = new TcpListener(IPAddress.Any, port);
                try
                {
                    // A port counts as free if it can be bound on all interfaces. The finally
                    // block stops the listener on success as well, so the port is already released
                    // when it is returned.
                    listener.Start();
                    return port;
                }
                catch (SocketException)
                {
                }
                finally
                {
                    listener.Stop();
                }
            }
            // Also returned when from is greater than to.
            return Def.PortError;
        }

        /// <summary>
        /// UDP ポートを他のソフトが使っていなければ true
        /// </summary>
        public static bool isPossibleToUseForUdp(int port)
        {
            // Looks only at the listeners active at this moment and binds nothing itself.
            foreach (IPEndPoint ep in IPGlobalProperties.GetIPGlobalProperties().GetActiveUdpListeners())
            {
                if (ep.Port == port)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
