/*
 * Parses a 28-byte device information reply into a BroadcastReceiveHeader and checks whether its
 * key code, command code and address are usable. The constructor reads fixed offsets in order: key
 * code at bytes 0-3, command code at 4-7, IPv4 address at 8-11, MAC at 12-19, port at 20-23 and
 * reserve at 24-27. A buffer shorter than 28 bytes makes Array.Copy throw. The properties expose
 * the header fields, and CheckStatus turns them into a Def.NetworkStatus value.
 */
using System;
using System.Net;
using TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.common;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.network
{
    /// <summary>
    /// デバイス情報要求に対する返却データをセットする。
    /// </summary>
    class BroadcastReceiveDeviceData
    {
        /// ヘッダー
        private BroadcastReceiveHeader header = new BroadcastReceiveHeader();

        private const int IPAddress0 = 0;
        private const int IPAddress1 = 1;
        private const int IPAddress2 = 2;
        private const int IPAddress3 = 3;

        /// <summary>
        /// デバイス情報要求への返却データ設定
        /// </summary>
        /// <param name="receivedata"></param>
        public BroadcastReceiveDeviceData(byte[] receivedata)
        {
            // キーコードのセット
            byte[] word = new byte[4];
            Array.Copy(receivedata, 0, word, 0, 4);
            // Reversed so that BitConverter on a little-endian machine reads the big-endian wire
            // value: wire bytes 00 00 00 01 become 01 00 00 00, which ToUInt32 in CheckStatus
            // reads as 1.
            Array.Reverse(word);
            this.header.KeyCode = word;

            // 返答時の命令コード
            word = new byte[4];
            Array.Copy(receivedata, 4, word, 0, 4);
            Array.Reverse(word);
            this.header.CommandCode = word;

            // IP
            byte[] addressWord = new byte[4];
            // Address bytes are kept in wire order and joined as decimal text, so byte values a,
            // b, c, d become the string a.b.c.d.
            Array.Copy(receivedata, 8, addressWord, 0, 4);
            IPAddress ipAddress = null;

            // ipアドレス取得
            if (!IPAddress.TryParse(addressWord[IPAddress0] + "." + addressWord[IPAddress1] + "." + addressWord[IPAddress2] + "." + addressWord[IPAddress3], out ipAddress))
                return;
            // If parsing fails, the constructor has already returned above, leaving Ipa null and
            // the MAC, port and reserve at their defaults; CheckStatus then reports
            // NetworkStatusIllegalIP when the key code and command code match.
            this.header.Ipa = ipAddress;

            //MACアドレス
            byte[] macWord = new byte[8];
            // All eight MAC bytes are kept as received, with no reversal.
            Array.Copy(receivedata, 12, macWord, 0, 8);
            this.header.MacAddress = macWord;

            word = new byte[4];
            Array.Copy(receivedata, 20, word, 0, 4);

            Array.Reverse(word);
            // The port is read as a big-endian 32-bit value.
            this.header.Port = BitConverter.ToInt32(word, 0);

            word = new byte[4];
            Array.Copy(receivedata, 24, word, 0, 4);
            // Reserve bytes are stored without reversal.
            this.header.Reserve = word;
        }

        /// <summary>
        /// キーコード
        /// </summary>
        public byte[] KeyCode
        {
            get { return this.header.KeyCode; }
        }

        /// <summary>
        /// 結果コード
        /// </summary>
        public byte[] CommandCode
        {
            get { return this.header.CommandCode; }
        }

        /// <summary>
        /// IPアドレス
        /// </summary>
        public IPAddress Ipa
        {
            get { return this.header.Ipa; }
        }

        /// <summary>
        /// MACアドレス
        /// </summary>
        public byte[] MacAddress
        {
            get { return this.header.MacAddress; }
        }

        /// <summary>
        /// ポート
        /// </summary>
        public int Port
        {
            get { return this.header.Port; }
        }

        /// <summary>
        /// 予約
        /// </summary>
        public byte[] Reserve
        {
            get { return this.header.Reserve; }
        }

        /// <summary>
        /// TCP受信要求デバイス情報のチェック。
        /// </summary>
        public uint CheckStatus()
        {
            // Checks run in the order key code, command code, address, and the first mismatch
            // decides the result.
            uint keyCode = BitConverter.ToUInt32(this.header.KeyCode, 0);
            if (keyCode != Def.StsCodeKeyCode)
            {
                return Def.NetworkStatusDiffKeyCode;
            }
            uint commandCode = BitConverter.ToUInt32(this.header.CommandCode, 0);
            if (commandCode != Def.StsCodeCommandCode)
            {
                return Def.NetworkStatusDiffCommandCode;
            }
            if(this.header.Ipa == null)
            {
                return Def.NetworkStatusIllegalIP;
            }
            return Def.NetworkStatusOk;
        }
    }
}
