/*
 * Builds the 20-byte SFN header: five 4-byte fields are set as raw bytes through properties and
 * packed by GetHeaderData into a new array. The file name itself is not part of this header; only
 * its size is carried here.
 */
using System;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.network {
    /// <summary>
    /// TCP受信で使用するTCPファイル名通知受付電文ヘッダ（制御コード：SFN）
    /// </summary>
    internal class TcpSendSFNHeader {
        #region プライベート変数
        private byte[] ver = new byte[4];           // バージョン
        private byte[] command = new byte[4];       // 制御コード
        private byte[] fileSize = new byte[4];      // ファイルサイズ
        /// <summary>
        /// Holds the name's size as the caller encodes it; this class does not measure or check the
        /// name, so keeping it equal to the bytes actually sent is up to the caller.
        /// </summary>
        private byte[] fileNameSize = new byte[4];  // ファイル名サイズ
        private byte[] reserve = new byte[4];       // リザーブ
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
        /// ファイルサイズ
        /// </summary>
        public byte[] FileSize {
            get { return this.fileSize; }
            set { this.fileSize = value; }
        }

        /// <summary>
        /// ファイル名サイズ
        /// </summary>
        public byte[] FileNameSize {
            get { return this.fileNameSize; }
            set { this.fileNameSize = value; }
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
            // Five fields x 4 bytes = 20; this must match the copies below.
            get { return 20; }
        }

        /// <summary>
        /// ヘッダ情報を変換して取得する
        /// </summary>
        /// <value>ヘッダ情報</value>
        public byte[] GetHeaderData {
            get {
                int headerLength = this.GetHeaderLength;
                byte[] headerByte = new byte[headerLength];
                // Offsets: version 0, command 4, file size 8, name size 12, reserve 16. A field
                // array shorter than 4 bytes makes Array.Copy throw ArgumentException, and bytes
                // past the fourth are ignored.
                Array.Copy(ver, 0, headerByte, 0, 4);               // バージョン
                Array.Copy(command, 0, headerByte, 4, 4);           // 制御コード
                Array.Copy(fileSize, 0, headerByte, 8, 4);          // ファイルサイズ
                Array.Copy(fileNameSize, 0, headerByte, 12, 4);     // ファイル名サイズ
                Array.Copy(reserve, 0, headerByte, 16, 4);          // リザーブ

                return headerByte;
            }
        }
        #endregion
    }
}
