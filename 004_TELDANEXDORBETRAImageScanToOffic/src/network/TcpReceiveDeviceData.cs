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
            // Fields are read in fixed order: version, command, status, reserve.
            int offset = 0;

            // ヴァージョンのセット
            byte[] word = new byte[Def.VERSION_WORD_LENGTH];
            Array.Copy(receivedata, word, Def.VERSION_WORD_LENGTH);
            Array.Reverse(word);
            this.header.Ver = BitConverter.ToInt32(word, 0);
            offset += Def.VERSION_WORD_LENGTH;

            // Commandのセット
            word = new byte[Def.CMD_WORD_LENGTH];
            int count = 0;
            // The command is up to CMD_WORD_LENGTH - 1 characters and ends at the first zero byte.
            for (; count < Def.CMD_WORD_LENGTH - 1; count++)
            {
                if (receivedata[offset + count] == 0)
                {
                    break;
                }
            }
            Array.Copy(receivedata, offset, word, 0, Def.CMD_WORD_LENGTH);
            this.header.Command = Util.EncodeCharCode.GetString(word, 0, count);
            offset = offset + Def.CMD_WORD_LENGTH;

            // ステータスのセット
            word = new byte[Def.STATUS_WORD_LENGTH];
            Array.Copy(receivedata, offset, word, 0, Def.STATUS_WORD_LENGTH);
            Array.Reverse(word);
            // The status is big-endian on the wire.
            this.header.Status = BitConverter.ToUInt32(word, 0);
            offset += Def.STATUS_WORD_LENGTH;

            // 予約データ
            byte[] bw = new byte[Def.RESERVEWORD_LEN];
            Array.Copy(receivedata, offset, bw, 0, Def.RESERVEWORD_LEN);
            this.header.Reserve = bw;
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
            // Version must be 1, otherwise 3; a wrong command gives 2. Otherwise the peer's own
            // status is passed through as the result.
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
