/*
 * Builds the 16-byte ACD reply header: four 4-byte fields are set through properties, and
 * GetHeaderData packs them in order into a new array.
 */
using System;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.network {
    /// <summary>
    /// TCP受信で使用するTCP接続応答電文ヘッダ（制御コード：ACD）
    /// </summary>
    internal class TcpSendACDHeader {
        #region プライベート変数
        /// <summary>
        /// Fields hold bytes already in the order they are to be sent; nothing here converts
        /// numbers or byte order.
        /// </summary>
        private byte[] ver = new byte[4];        // バージョン
        private byte[] command = new byte[4];    // 制御コード
        private byte[] statusCode = new byte[4]; // ステータスコード
        private byte[] reserve = new byte[4];    // リザーブ
        #endregion

        #region プロパティ

        /// <summary>
        /// バージョン
        /// </summary>
        public byte[] Ver {
            get { return this.ver; }
            set { this.ver = value; }
        }

        /// <summary>
        /// 制御コード
        /// </summary>
        public byte[] Command {
            get { return this.command; }
            set { this.command = value; }
        }

        /// <summary>
        /// ステータスコード
        /// </summary>
        public byte[] StatusCode {
            get { return this.statusCode; }
            set { this.statusCode = value; }
        }

        /// <summary>
        /// リザーブ
        /// </summary>
        public byte[] Reserve {
            get { return this.reserve; }
            set { this.reserve = value; }
        }

        /// <summary>
        /// ヘッダ長を取得する
        /// </summary>
        /// <value>ヘッダ長</value>
        public int GetHeaderLength {
            // Must equal the sum of the four 4-byte copies in GetHeaderData (4 x 4 = 16); changing
            // one without the other breaks the packing.
            get { return 16; }
        }

        /// <summary>
        /// ヘッダ情報を変換して取得する
        /// </summary>
        /// <value>ヘッダ情報</value>
        public byte[] GetHeaderData {
            get {
                int headerLength = this.GetHeaderLength;
                byte[] headerByte = new byte[headerLength];
                // Fixed offsets: version 0-3, command 4-7, status 8-11, reserve 12-15. Array.Copy
                // takes exactly 4 bytes, so a field array shorter than 4 throws ArgumentException
                // and bytes past the fourth are dropped.
                Array.Copy(ver, 0, headerByte, 0, 4);           // バージョン
                Array.Copy(command, 0, headerByte, 4, 4);       // 制御コード
                Array.Copy(statusCode, 0, headerByte, 8, 4);    // ステータスコード
                Array.Copy(reserve, 0, headerByte, 12, 4);      // リザーブ

                return headerByte;
            }
        }
        #endregion
    }
}
