/*
 * Builds an SFD packet that carries a block of file data after a header. The constructor fills in
 * the version, the command, send and last-data statuses of zero and the file size. Callers can
 * update both statuses and must set SendData before calling GetSendData. GetSendData joins header
 * and payload, pads the payload to the delimiter size and writes the total packet length into the
 * header bytes.
 */
using System;
using System.IO;
using TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.common;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.network
{
    /// <summary>
    /// SFD送信データをセットする。
    /// </summary>
    class TcpSendSFDDeviceData
    {
        /// 送信データ
        private byte[] senddata;

        /// SFD用データ
        private TcpSendSFDHeader header = new TcpSendSFDHeader();

        /// <summary>
        /// SFD送信データ設定
        /// </summary>
        public TcpSendSFDDeviceData(int ver, string cmd, long datasize)
        {

            //バージョン情報
            this.header.Ver = BitConverter.GetBytes(ver);
            Array.Reverse(this.header.Ver);
            //コマンド情報
            Util.EncodeCharCode.GetBytes(cmd).CopyTo(this.header.Command, 0);
            //ステータス情報
            this.header.SendStatus = BitConverter.GetBytes(0u);
            Array.Reverse(this.header.SendStatus);
            //最終送信データチェック
            this.header.LastDataStatus = BitConverter.GetBytes(0u);
            Array.Reverse(this.header.LastDataStatus);
            //ファイルサイズ
            this.header.FileSize = BitConverter.GetBytes((uint)datasize);
            Array.Reverse(this.header.FileSize);
        }

        /// <summary>
        /// 送信ステータスをセットする。（更新）
        /// </summary>
        /// <param name="sendStatus">送信ステータス</param>
        public void SetSendStatus(uint sendStatus)
        {
            // Replaces the status bytes; the new value is used by the next GetSendData call.
            this.header.SendStatus = BitConverter.GetBytes(sendStatus);
            Array.Reverse(this.header.SendStatus);
        }

        /// <summary>
        /// 最終データステータスをセットする。（更新）
        /// </summary>
        /// <param name="lastDataStatus">最終データステータス</param>
        public void SetLastDataStatus(uint lastDataStatus)
        {
            this.header.LastDataStatus = BitConverter.GetBytes(lastDataStatus);
            Array.Reverse(this.header.LastDataStatus);
        }

        /// <summary>
        /// 送信データを取得する。
        /// </summary>
        public byte[] SendData
        {
            get { return this.senddata; }
            set { this.senddata = value; } //格納位置は上位呼び出し側で調整する
        }

        /// <summary>
        /// 送信用データを取得する。
        /// </summary>
        /// <returns>送信用データ</returns>
        public byte[] GetSendData()
        {
            byte[] sendData = null;

            // A null SendData makes the payload write throw.
            using (MemoryStream ms = new MemoryStream())
            {
                //ヘッダー
                ms.Write(this.header.GetHeaderData, 0, this.header.GetHeaderLength);
                //送信データ
                ms.Write(this.senddata, 0, this.senddata.Length);
                // ワード境界できれていない場合、0x00でパディングする。
                if ((this.senddata.Length % Def.DelimitateSizeOfData) != 0)
                {
                    // Padding depends on the payload length alone, and the header is written
                    // without padding; with a delimiter of 4, 10 payload bytes get 2 zero bytes.
                    int paddinglen = Def.DelimitateSizeOfData - (this.senddata.Length % Def.DelimitateSizeOfData);
                    byte[] padding = new byte[paddinglen];
                    ms.Write(padding, 0, padding.Length);
                }
                sendData = ms.ToArray();

                // 送信データ＋ヘッダー部分のサイズを取得し、ヘッダー部分に設定
                byte[] size = new byte[Def.ByteSizePacketSize];
                // The length of the finished array (header, payload and padding) is written
                // big-endian over the 4 bytes at offset 16, replacing what the header had there; a
                // 20-byte header, 10 data bytes and 2 padding bytes give 32, stored as 00 00 00
                // 20.
                size = BitConverter.GetBytes((uint)sendData.Length);
                Array.Reverse(size);
                // ファイルサイズ設定
                Array.Copy(size, 0, sendData, 16, Def.ByteSizePacketSize);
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
