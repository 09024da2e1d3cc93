using System;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.network {
    /// <summary>
    /// TCP送信で使用するTCP送信要求電文ヘッダ（UDP応答の制御コード：ABC）を保持するクラス
    /// </summary>
    /// <remarks>
    /// </remarks>
    internal class TcpSendForBroadcastHeader {
        #region プライベート変数
        /// <summary>
        /// Each array's length must be at least the count copied in GetHeaderData. A shorter array
        /// assigned through a setter makes Array.Copy throw ArgumentException.
        /// </summary>
        private byte[] keyCode = new byte[4];        // キーコード（4byte）
        /// <summary>
        /// Only 2 bytes wide, unlike most fields. Compare Def.ByteSizeConnectCode and
        /// StsCodeConnect_ABC/StsCodeDisConnect_ABC.
        /// </summary>
        private byte[] connectCode = new byte[2];    // 接続状態コード（2byte）：MS->Mobile 切断" 00 00 "、接続" 00 01 "、
        /// <summary>
        /// 2 bytes; values come from Def.StsCodeOK_ABC and StsCodeNG_ABC.
        /// </summary>
        private byte[] statusCode = new byte[2];     // ステータスコード（2byte）：MS->Mobile 正常" 00 00 "、なし" FF FF "

        private byte[] deviceType = new byte[4];     // デバイス種別（4byte）：Windows" 00 00 00 01 "
        private byte[] isPassword = new byte[4];     // Password要求（4byte）：必要としない"00 00 00 00"、必要とする" FF FF FF FF "
        private byte[] ipAddress = new byte[4];      // IP Address
        private byte[] port1 = new byte[4];          // Port1
        private byte[] port2 = new byte[4];          // Port2
        private byte[] macAddress = new byte[8];     // MAC Address
        private byte[] scannerStatus = new byte[4];  // スキャナー状態
        /// <summary>
        /// Fixed 64-byte field. A shorter name is padded with zero bytes; anything past 64 bytes is
        /// cut off by the copy.
        /// </summary>
        private byte[] hostName = new byte[64];      // ホスト名、nullCode="00"
        /// <summary>
        /// Trailing reserve that brings the header to 124 bytes.
        /// </summary>
        private byte[] reserve20b = new byte[20];    // リザーブ
        #endregion

        #region プロパティ

        /// <summary>
        /// KeyCode
        /// </summary>
        public byte[] KeyCode {
            get { return this.keyCode; }
            set { this.keyCode = value; }
        }

        /// <summary>
        /// ConnectCode
        /// </summary>
        public byte[] ConnectCode {
            get { return this.connectCode; }
            set { this.connectCode = value; }
        }

        /// <summary>
        /// StatusCode
        /// </summary>
        public byte[] StatusCode {
            get { return this.statusCode; }
            set { this.statusCode = value; }
        }

        /// <summary>
        /// DeviceType
        /// </summary>
        public byte[] DeviceType {
            get { return this.deviceType; }
            set { this.deviceType = value; }
        }

        /// <summary>
        /// IsPassword
        /// </summary>
        public byte[] IsPassword {
            get { return this.isPassword; }
            set { this.isPassword = value; }
        }

        /// <summary>
        /// IP Address
        /// </summary>
        public byte[] IpAddress {
            get { return this.ipAddress; }
            set { this.ipAddress = value; }
        }

        /// <summary>
        /// Port1
        /// </summary>
        public byte[] Port1 {
            get { return this.port1; }
            set { this.port1 = value; }
        }

        /// <summary>
        /// Port2
        /// </summary>
        public byte[] Port2 {
            get { return this.port2; }
            set { this.port2 = value; }
        }

        /// <summary>
        /// Mac Address
        /// </summary>
        public byte[] MacAddress {
            get { return this.macAddress; }
            set { this.macAddress = value; }
        }

        /// <summary>
        /// ScannerStatus
        /// </summary>
        public byte[] ScannerStatus {
            get { return this.scannerStatus; }
            set { this.scannerStatus = value; }
        }

        /// <summary>
        /// HostName
        /// </summary>
        public byte[] HostName {
            get { return this.hostName; }
            set { this.hostName = value; }
        }

        /// <summary>
        /// Reserve20b
        /// </summary>
        public byte[] Reserve20b {
            get { return this.reserve20b; }
            set { this.reserve20b = value; }
        }

        /// <summary>
        /// ヘッダ長を取得する
        /// </summary>
        /// <value>ヘッダ長</value>
        public int GetHeaderLength {
            // Must equal the sum of the field sizes: 4+2+2+4+4+4+4+4+8+4+64+20 = 124. Change it
            // together with the offsets below.
            get { return 124; }
        }

        /// <summary>
        /// ヘッダ情報を変換して取得する
        /// </summary>
        /// <value>ヘッダ情報</value>
        public byte[] GetHeaderData {
            get {
                // Fields are copied in wire order. Each offset is the previous offset plus its
                // size, so inserting a field shifts every later offset.
                int headerLength = this.GetHeaderLength;
                byte[] headerByte = new byte[headerLength];
                Array.Copy(keyCode, 0, headerByte, 0, 4);               // KeyCode 4byte
                Array.Copy(connectCode, 0, headerByte, 4, 2);           // ConnectCode 2byte
                Array.Copy(statusCode, 0, headerByte, 6, 2);            // StatusCode 2byte
                Array.Copy(deviceType, 0, headerByte, 8, 4);            // DeviceType 4byte
                Array.Copy(isPassword, 0, headerByte, 12, 4);           // IsPassword 4byte
                Array.Copy(ipAddress, 0, headerByte, 16, 4);            // IP Address 4byte
                Array.Copy(port1, 0, headerByte, 20, 4);                // Port1 4byte
                Array.Copy(port2, 0, headerByte, 24, 4);                // Port2 4byte
                Array.Copy(macAddress, 0, headerByte, 28, 8);           // MAC Address 8byte
                Array.Copy(scannerStatus, 0, headerByte, 36, 4);        // ScannerStatus 4byte
                // Offset 40 = 36 + 4 (scanner status); the name ends at 104, where the reserve
                // begins.
                Array.Copy(hostName, 0, headerByte, 40, 64);            // Hostname 64byte
                Array.Copy(reserve20b, 0, headerByte, 104, 20);         // リザーブ

                // A new array is built on every read, so changing the result does not change the
                // header.
                return headerByte;
            }
        }
        #endregion
    }
}
