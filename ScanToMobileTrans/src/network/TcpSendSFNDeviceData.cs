/*
 * Builds SFN packets that send a file in one or more chunks. The first call to GetSendData puts
 * the header (version, command, file size and file-name size, all big-endian) in front of the
 * payload, and later calls send only the current SendData plus padding. Because of the
 * alreadySendHeader flag, one instance serves one transfer, and its output depends on how many
 * times GetSendData has already run.
 */
using System;
using System.IO;
using TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.common;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.network
{
    /// <summary>
    /// SFN送信データをセットする。
    /// </summary>
    class TcpSendSFNDeviceData
    {
        /// 送信データ
        private byte[] senddata;
        /// ヘッダー送信済かどうか
        private bool alreadySendHeader;

        /// <summary>
        /// SFN送信データ設定
        /// </summary>
        public TcpSendSFNDeviceData(int ver, string cmd, long datasize1, long datasize2, byte[] senddata)
            : this(ver, cmd, datasize1, datasize2)
        {
            // The chained constructor has already filled in the header; this one only adds the
            // first payload.
            this.senddata = senddata;
        }

        /// SFN用データ
        private TcpSendSFNHeader header = new TcpSendSFNHeader();

        /// <summary>
        /// SFN送信データ設定
        /// </summary>
        public TcpSendSFNDeviceData(int ver, string cmd, long fileSize, long fileNameSize)
        {

            //バージョン情報
            this.header.Ver = BitConverter.GetBytes(ver);
            Array.Reverse(this.header.Ver);
            //コマンド情報
            Util.EncodeCharCode.GetBytes(cmd).CopyTo(this.header.Command, 0);
            //ファイルサイズ
            this.header.FileSize = BitConverter.GetBytes((uint)fileSize);
            Array.Reverse(this.header.FileSize);
            //ファイル保存名サイズ
            this.header.FileNameSize = BitConverter.GetBytes((uint)fileNameSize);
            Array.Reverse(this.header.FileNameSize);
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

            using (MemoryStream ms = new MemoryStream())
            {
                // ヘッダーが送信済みでなければ、ヘッダーを送信する。
                if (!this.alreadySendHeader)
                {
                    //ヘッダー
                    ms.Write(this.header.GetHeaderData, 0, this.header.GetHeaderLength);
                    // Set as soon as the header is written, so every later call returns only the
                    // payload and its padding, even after SendData is replaced.
                    this.alreadySendHeader = true;
                }
                //送信データ
                ms.Write(this.senddata, 0, this.senddata.Length);

                // ワード境界できれていない場合、0x00でパディングする。
                if ((this.senddata.Length % Def.DelimitateSizeOfData) != 0)
                {
                    // Padding is worked out from the payload length only; the header's length is
                    // not included.
                    int paddinglen = Def.DelimitateSizeOfData - (this.senddata.Length % Def.DelimitateSizeOfData);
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
