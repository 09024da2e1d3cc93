/*
 * Builds the 24-byte SFD header: six 4-byte fields are set as raw bytes through properties and
 * packed by GetHeaderData into a fresh array on each read.
 */
using System;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.network {
    /// <summary>
    /// TCP受信で使用するTCPファイル受付電文ヘッダ（制御コード：SFD）
    /// </summary>
    internal class TcpSendSFDHeader {
        #region プライベート変数
        private byte[] ver = new byte[4];                   // バージョン
        private byte[] command = new byte[4];               // 制御コード
        /// <summary>
        /// Def.StsCodeSendNormal (0) and Def.StsCodeSendCancel (1) are the numeric values; this
        /// class only stores the four bytes the caller encodes.
        /// </summary>
        private byte[] sendStatus = new byte[4];            // 送信ステータス（MS->Mobile：送信完了"00 00 00 00"、処理中止"00 00 00 01"）
        /// <summary>
        /// Likewise paired with Def.StsCodeNotLastData (0) and Def.StsCodeLastData (1).
        /// </summary>
        private byte[] lastDataStatus = new byte[4];        // 最終データステータス（最終以外"00 00 00 00"、最終"00 00 00 01"）
        private byte[] packetSize = new byte[4];            // パケットサイズ（デフォルト32KB）
        /// <summary>
        /// Four bytes bound the value to 32 bits: Def.SendFileMaxSize (1 GB = 1,073,741,824 bytes)
        /// fits, while a size above 4,294,967,295 bytes could not be expressed in this field.
        /// </summary>
        private byte[] fileSize = new byte[4];              // ファイルサイズ（SFNで送信したファイルサイズと一致）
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
        /// 送信ステータス
        /// </summary>
        public byte[] SendStatus {
            get { return this.sendStatus; }
            set { this.sendStatus = value; }
        }

        /// <summary>
        /// 最終データステータス
        /// </summary>
        public byte[] LastDataStatus {
            get { return this.lastDataStatus; }
            set { this.lastDataStatus = value; }
        }

        /// <summary>
        /// パケットサイズ
        /// </summary>
        public byte[] PacketSize {
            get { return this.packetSize; }
            set { this.packetSize = value; }
        }

        /// <summary>
        /// ファイルサイズ
        /// </summary>
        public byte[] FileSize {
            get { return this.fileSize; }
            set { this.fileSize = value; }
        }

        /// <summary>
        /// ヘッダ長を取得する
        /// </summary>
        /// <value>ヘッダ長</value>
        public int GetHeaderLength {
            // Six fields x 4 bytes = 24; keep this in step with the copies in GetHeaderData.
            get { return 24; }
        }

        /// <summary>
        /// ヘッダ情報を変換して取得する
        /// </summary>
        /// <value>ヘッダ情報</value>
        public byte[] GetHeaderData {
            get {
                int headerLength = this.GetHeaderLength;
                byte[] headerByte = new byte[headerLength];
                // Offsets: version 0, command 4, send status 8, last-data status 12, packet size
                // 16, file size 20. Each copy reads exactly 4 bytes, so a property set to a
                // shorter array makes this getter throw ArgumentException.
                Array.Copy(ver, 0, headerByte, 0, 4);                       // バージョン
                Array.Copy(command, 0, headerByte, 4, 4);                   // 制御コード
                Array.Copy(sendStatus, 0, headerByte, 8, 4);                // 送信ステータス
                Array.Copy(lastDataStatus, 0, headerByte, 12, 4);           // 最終データステータス
                Array.Copy(packetSize, 0, headerByte, 16, 4);               // パケットサイズ
                Array.Copy(fileSize, 0, headerByte, 20, 4);                 // ファイルサイズ

                // A new array is returned on every access, so a caller may modify it without
                // changing this header's fields.
                return headerByte;
            }
        }
        #endregion
    }
}
