/*
 * Holds the fields of a received UDP broadcast telegram as plain get/set properties; it does no
 * parsing, checking or byte-order work itself, so whoever fills it decides what each field
 * contains.
 */
using System.Net;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.network {
    /// <summary>
    /// UDP受信用電文情報を保持するクラス
    /// </summary>
    internal class BroadcastReceiveHeader {
        #region プライベート変数
        /// <summary>
        /// The 4-byte sizes here are only starting values: every array setter stores the given
        /// reference as is, so a caller can replace a field with an array of another length.
        /// </summary>
        private byte[] keyCode = new byte[4];
        private byte[] commandCode = new byte[4];
        /// <summary>
        /// Starts null, unlike the array fields, so reading Ipa before it is assigned yields null.
        /// </summary>
        private IPAddress ipa = null;
        private byte[] macAddress = new byte[8];
        private int port = 0;
        private byte[] reserve = new byte[4];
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
        /// CommandCode
        /// </summary>
        public byte[] CommandCode {
            get { return this.commandCode; }
            set { this.commandCode = value; }
        }

        /// <summary>
        /// IP Address
        /// </summary>
        public IPAddress Ipa {
            get { return this.ipa; }
            set { this.ipa = value; }
        }

        /// <summary>
        /// Mac address
        /// </summary>
        public byte[] MacAddress {
            get { return this.macAddress; }
            set { this.macAddress = value; }
        }

        /// <summary>
        /// Port
        /// </summary>
        public int Port {
            get { return this.port; }
            set { this.port = value; }
        }

        /// <summary>
        /// Reserve
        /// </summary>
        public byte[] Reserve {
            get { return this.reserve; }
            set { this.reserve = value; }
        }
        #endregion
    }
}
