/*
 * Builds the reply sent for a device-information request. It carries a fixed key code, the connect
 * and status codes, a fixed device type of 1, whether a password is needed, this machine's IPv4
 * address and MAC, two listening ports, the scanner's usage state and the host name. Numbers are
 * stored big-endian, and text values are turned into raw bytes inside the header's preallocated
 * buffers. GetSendData pads the header to a multiple of Def.DelimitateSizeOfData.
 */
using System;
using System.IO;
using TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.common;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.network
{
    /// <summary>
    /// デバイス情報要求に対する返却データをセットする。
    /// </summary>
    class TcpSendForBroadcastDeviceData
    {
        /// デバイス情報要求への返却用データ
        private TcpSendForBroadcastHeader header = new TcpSendForBroadcastHeader();

        /// <summary>
        /// デバイス情報要求への返却データ設定
        /// </summary>
        /// <param name="inConnectCode">コネクトコード</param>
        /// <param name="inStatusCode">ステータスコード</param>
        /// <param name="inNeedPassword">認証要否</param>
        /// <param name="inIpAddress">IP</param>
        /// <param name="inMacAddress">MAC</param>
        /// <param name="inPort1">待ち受けポート1</param>
        /// <param name="inPort2">待ち受けポート2</param>
        /// <param name="inScannerStatus">スキャナの使用状況</param>
        /// <param name="inMyComputerName">スキャナホスト名</param>
        public TcpSendForBroadcastDeviceData(ushort inConnectCode, ushort inStatusCode, int inNeedPassword, string inIpAddress, string inMacAddress, int inPort1, int inPort2, int inScannerStatus, string inMyComputerName)
        {
            //キーコード
            this.header.KeyCode = BitConverter.GetBytes(0x53574642u);
            // The key code constant is sent big-endian after reversal.
            Array.Reverse(this.header.KeyCode);
            //コネクトコード
            this.header.ConnectCode = BitConverter.GetBytes(inConnectCode);
            // Connect and status codes are ushort, so each takes 2 bytes on the wire.
            Array.Reverse(this.header.ConnectCode);
            //ステータスコード
            this.header.StatusCode = BitConverter.GetBytes(inStatusCode);
            Array.Reverse(this.header.StatusCode);
            //デバイス種別
            this.header.DeviceType = BitConverter.GetBytes(1u);
            Array.Reverse(this.header.DeviceType);
            //認証要否
            uint intIsPassword = 0;
            // 0 and 1 are sent as they are, 2 becomes uint.MaxValue (all four bytes 0xFF) and any
            // other value falls back to 0.
            switch (inNeedPassword)
            {
                case 0:
                    intIsPassword = 0;
                    break;
                case 1:
                    intIsPassword = 1;
                    break;
                case 2:
                    intIsPassword = uint.MaxValue;
                    break;
                default:
                    intIsPassword = 0;
                    break;
            }
            this.header.IsPassword = BitConverter.GetBytes(intIsPassword);
            Array.Reverse(this.header.IsPassword);
            //アドレスのセット
            string[] ipaddr = inIpAddress.Split('.');
            //保持フィールドを0x00で初期化（各バイトをセットするたびに0x00は必要ないので）
            for (int a = 0; a < Def.ByteSizeIPAddress; a++)
            {
                // Empty octets are skipped and keep the byte already in the buffer; a string with
                // fewer than ByteSizeIPAddress parts makes ipaddr[a] throw.
                if (ipaddr[a].Trim() != "")
                {
                    // Each octet is parsed as decimal and only its low byte is kept: 10 gives
                    // 0x0A, while 300 (0x12C) would give 0x2C.
                    this.header.IpAddress[a] = BitConverter.GetBytes(Convert.ToUInt32(ipaddr[a].Trim(), 10))[0];
                }
            }
            //Port1
            this.header.Port1 = BitConverter.GetBytes((uint)inPort1);
            // Ports are widened to uint and sent as 4 big-endian bytes each.
            Array.Reverse(this.header.Port1);
            //Port2
            this.header.Port2 = BitConverter.GetBytes((uint)inPort2);
            Array.Reverse(this.header.Port2);
            string hdrWord = "";
            // The MAC is read as hex pairs with no separators, for example "0011AABBCCDD". Only
            // MacAddressLength pairs are read, and a shorter string makes Substring throw.
            for (int a = 0; a < Def.ByteSizeMacAddress; a++)
            {
                // Bytes from MacAddressLength up to ByteSizeMacAddress are left untouched.
                if (a >= Def.MacAddressLength)
                {
                    //余りの２バイトは0x00なので,MAC情報を格納しなかった
                    break;
                }
                hdrWord = inMacAddress.Substring(a * 2, 2);
                // Pair a of the string fills byte a: with 0011AABBCCDD, a = 2 reads AA and stores
                // 170.
                this.header.MacAddress[a] = BitConverter.GetBytes(Convert.ToUInt32(hdrWord, 16))[0];
            }
            //スキャナ使用状態
            uint intScannerStatus = 0;
            // NOTUSE maps to 0, USE and OTHERUSE keep their enum values, and any other value is
            // sent as 0.
            switch (inScannerStatus)
            {
                case (int)Def.SCANNERSTATUS.SCANNER_STATUS_NOTUSE:
                    intScannerStatus = 0;
                    break;
                case (int)Def.SCANNERSTATUS.SCANNER_STATUS_USE:
                    intScannerStatus = (uint)Def.SCANNERSTATUS.SCANNER_STATUS_USE;
                    break;
                case (int)Def.SCANNERSTATUS.SCANNER_STATUS_OTHERUSE:
                    intScannerStatus = (uint)Def.SCANNERSTATUS.SCANNER_STATUS_OTHERUSE;
                    break;
                default:
                    intScannerStatus = 0;
                    break;
            }
            this.header.ScannerStatus = BitConverter.GetBytes(intScannerStatus);
            Array.Reverse(this.header.ScannerStatus);
            //スキャナのホスト名
            Util.EncodeCharCode.GetBytes(inMyComputerName.ToCharArray()).CopyTo(this.header.HostName, 0);
        }

        /// <summary>
        /// 送信用データを取得する。 
        /// </summary>
        public byte[] GetSendData()
        {
            byte[] sendData = null;

            using (MemoryStream ms = new MemoryStream())
            {
                //ヘッダー
                ms.Write(this.header.GetHeaderData, 0, this.header.GetHeaderLength);
                // ワード境界できれていない場合、0x00でパディングする。
                if ((this.header.GetHeaderLength % Def.DelimitateSizeOfData) != 0)
                {
                    // The header length is rounded up to the next multiple of the delimiter, as in
                    // the ACD sender.
                    int paddinglen = Def.DelimitateSizeOfData - (this.header.GetHeaderLength % Def.DelimitateSizeOfData);
                    byte[] padding = new byte[paddinglen];
                    ms.Write(padding, 0, padding.Length);
                }
                sendData = ms.ToArray();
            }
            return sendData;
        }

        /// <summary>
        /// ヘッダーのサイズを取得する。
        /// </summary>
        /// <returns>ヘッダーのサイズ</returns>
        public int HeaderSize()
        {
            return this.header.GetHeaderLength;
        }
    }
}
