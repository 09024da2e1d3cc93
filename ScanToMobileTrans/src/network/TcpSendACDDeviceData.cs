/*
 * Builds an ACD reply for the device. The constructor stores the version and status big-endian,
 * copies the encoded command into the header's fixed command buffer and sets the reserve to four
 * zero bytes. GetSendData writes the header and pads it with zeros up to a multiple of
 * Def.DelimitateSizeOfData.
 */
using System;
using System.IO;
using TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.common;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.network
{
    /// <summary>
    /// ACD送信データをセットする。
    /// </summary>
    class TcpSendACDDeviceData
    {
        /// <summary>
        /// ACD用データ
        /// </summary>
        private TcpSendACDHeader header = new TcpSendACDHeader();

        /// <summary>
        /// ACD送信データ設定
        /// </summary>
        public TcpSendACDDeviceData(int ver, string cmd, uint status)
        {

            //バージョン情報
            this.header.Ver = BitConverter.GetBytes(ver);
            // Reversed so that the little-endian bytes from BitConverter go out big-endian:
            // version 1 is sent as 00 00 00 01.
            Array.Reverse(this.header.Ver);
            //コマンド情報
            Util.EncodeCharCode.GetBytes(cmd).CopyTo(this.header.Command, 0);
            //ステータス情報
            this.header.StatusCode = BitConverter.GetBytes(status);
            Array.Reverse(this.header.StatusCode);
            //予約領域情報
            this.header.Reserve = BitConverter.GetBytes(0);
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
                //ヘッダー
                ms.Write(this.header.GetHeaderData, 0, this.header.GetHeaderLength);
                // ワード境界できれていない場合、0x00でパディングする。
                if ((this.header.GetHeaderLength % Def.DelimitateSizeOfData) != 0)
                {
                    // Example with a delimiter of 4: a 14-byte header leaves a remainder of 2, so
                    // 2 zero bytes are added and 16 bytes are sent; an aligned header gets no
                    // padding.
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
