/*
 * Holds the decoded header of an incoming SCD telegram: version, control code, MAC address, device
 * name size, display type, device type, password bytes and device name. It is a passive container
 * with no parsing or checks of its own, and Def supplies the password length.
 */
using TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.common;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.network {
    /// <summary>
    /// TCP受信で使用するTCP受信要求電文ヘッダ（制御コード：SCD）を保持するクラス
    /// </summary>
    internal class TcpReceiveSCDHeader {
        #region プライベート変数
        private int ver = 0;                        // バージョン
        private string command = null;              // 制御コード
        /// <summary>
        /// Eight bytes, matching Def.ByteSizeMacAddress; the setters store any array reference as
        /// given, so this and the other array sizes are only initial values.
        /// </summary>
        private byte[] macAddress = new byte[8];    // MAC Address（8byte）
        private byte[] reserve = new byte[4];       // リザーブ
        /// <summary>
        /// Stored separately from DeviceName; nothing in this class keeps the two consistent, so a
        /// caller comparing them must do so itself.
        /// </summary>
        private int deviceNameSize = 0;             // デバイス名サイズ
        /// <summary>
        /// Both type fields are ushort to fit the 2-byte SCD fields (Def.ByteSizeDeviceDispTypeSCD,
        /// Def.ByteSizeDeviceTypeSCD); DeviceType values such as Def.StsCodeDeviceTypeSizeS,
        /// 0x2001, fit in that range.
        /// </summary>
        private ushort deviceDispType = 0;          // デバイス表示タイプ
        private ushort deviceType = 0;              // デバイスタイプ
        /// <summary>
        /// Sized by Def.ByteSizePassWord, 16 bytes.
        /// </summary>
        private byte[] password = new byte[Def.ByteSizePassWord];     // Password
        private string deviceName = null;           // デバイス名
        #endregion

        #region プロパティ

        /// <summary>
        /// バージョン
        /// </summary>
        public int Ver {
            get { return this.ver; }
            set { this.ver = value; }
        }

        /// <summary>
        /// 制御コード
        /// </summary>
        public string Command {
            get { return this.command; }
            set { this.command = value; }
        }

        /// <summary>
        /// MAC Address
        /// </summary>
        public byte[] MacAddress {
            get { return this.macAddress; }
            set { this.macAddress = value; }
        }

        /// <summary>
        /// リザーブ
        /// </summary>
        public byte[] Reserve {
            get { return this.reserve; }
            set { this.reserve = value; }
        }

        /// <summary>
        /// デバイス名のサイズ
        /// </summary>
        public int DeviceNameSize {
            get { return this.deviceNameSize; }
            set { this.deviceNameSize = value; }
        }

        /// <summary>
        /// デバイス表示タイプ
        /// </summary>
        public ushort DeviceDispType {
            get { return this.deviceDispType; }
            set { this.deviceDispType = value; }
        }

        /// <summary>
        /// デバイスタイプ
        /// </summary>
        public ushort DeviceType {
            get { return this.deviceType; }
            set { this.deviceType = value; }
        }

        /// <summary>
        /// Password
        /// </summary>
        public byte[] Password {
            get { return this.password; }
            set { this.password = value; }
        }

        /// <summary>
        /// デバイス名
        /// </summary>
        public string DeviceName {
            get { return this.deviceName; }
            set { this.deviceName = value; }
        }
        #endregion
    }
}
