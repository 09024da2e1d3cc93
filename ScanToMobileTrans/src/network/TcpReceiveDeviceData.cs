/*
 * Reads an AF reply from the device into a TcpReceiveAFHeader. The reply holds a version, a
 * zero-terminated command string, a status code and reserve bytes, read at consecutive offsets
 * whose sizes come from Def. CheckStatus then checks the version and the command and, when both
 * match, hands back the status the device sent.
 */
using System;
using TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.common;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.network
{
    /// <summary>
    /// AF受信電文から、データをセットする。
    /// </summary>
    internal class TcpReceiveDeviceData
    {
        /// ヘッダー
        private TcpReceiveAFHeader header = new TcpReceiveAFHeader();

        /// <summary>
        /// AF受信電文より、データ設定
        /// </summary>
        /// <param name="receivedata"></param>
        public TcpReceiveDeviceData(byte[] receivedata)
        {
            int offset = 0;

            // ヴァージョンのセット
            byte[] word = new byte[Def.ByteSizeVersion];
            // Numeric fields arrive big-endian and are reversed before BitConverter reads them.
            Array.Copy(receivedata, word, Def.ByteSizeVersion);
            Array.Reverse(word);
            this.header.Ver = BitConverter.ToInt32(word, 0);
            offset += Def.ByteSizeVersion;

            // Commandのセット
            word = new byte[Def.ByteSizeCommand];
            int count = 0;
            // Looks for the first zero byte in at most ByteSizeCommand - 1 bytes, so count becomes
            // the string length; if there is no zero byte, the last byte of the field is never
            // decoded.
            for (; count < Def.ByteSizeCommand - 1; count++)
            {
                if (receivedata[offset + count] == 0)
                {
                    break;
                }
            }
            Array.Copy(receivedata, offset, word, 0, Def.ByteSizeCommand);
            // Example: the bytes A, C, D, 0 stop the scan at count 3 and give the command ACD.
            this.header.Command = Util.EncodeCharCode.GetString(word, 0, count);
            offset = offset + Def.ByteSizeCommand;

            // ステータスのセット
            word = new byte[Def.ByteSizeStatusCode];
            Array.Copy(receivedata, offset, word, 0, Def.ByteSizeStatusCode);
            Array.Reverse(word);
            this.header.Status = BitConverter.ToUInt32(word, 0);
            offset += Def.ByteSizeStatusCode;

            // 予約データ
            byte[] reserve = new byte[Def.ByteSizeReserve];
            Array.Copy(receivedata, offset, reserve, 0, Def.ByteSizeReserve);
            this.header.Reserve = reserve;
        }

        /// <summary>
        /// ヴァージョン
        /// </summary>
        public int Ver
        {
            get { return this.header.Ver; }
        }

        /// <summary>
        /// コマンド
        /// </summary>
        public string Command
        {
            get { return this.header.Command; }
        }

        /// <summary>
        /// ステータス
        /// </summary>
        public uint Status
        {
            get { return this.header.Status; }
        }

        /// <summary>
        /// 予約データ
        /// </summary>
        public byte[] Reserve
        {
            get { return this.header.Reserve; }
        }

        /// <summary>
        /// TCP受信電文のチェック。
        /// </summary>
        /// <param name="cmdOk">チェックするコマンド文字列</param>
        public uint CheckStatus(string cmdOk)
        {
            // Only version 1 is accepted. The version is tested first, so any other version
            // returns 3 even when the command also differs, and a command mismatch returns 2.
            if (this.header.Ver != 1)
            {
                return 3;
            }
            if (this.header.Command != cmdOk)
            {
                return 2;
            }
            return this.Status;  // 「 OK」の場合、この行で終了する
        }
    }
}
