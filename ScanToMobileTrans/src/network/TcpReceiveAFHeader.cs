/*
 * Carries a reply header shared by the AFN and AFD telegrams in decoded form: version and result
 * code as numbers, control code as a string, reserve bytes raw.
 */
namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.network {
    /// <summary>
    /// TCP受信電文ヘッダ（AFN/AFD共用）
    /// </summary>
    internal class TcpReceiveAFHeader {
        #region プライベート変数
        private int ver = 0;                        // バージョン
        private string command = null;              // 制御コード（AFN/AFD）
        /// <summary>
        /// Kept as uint so Def codes such as StsCodeNG (0xFFFFFFFF) or StsCodeErrDupeFile
        /// (0x00030001) compare directly; the default 0 equals Def.StsCodeOK, so a header whose
        /// Status was never assigned reads as success.
        /// </summary>
        private uint status = 0;                    // 処理結果コード（数値へ変換）
        private byte[] reserve = new byte[4];       // リザーブ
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
        /// 制御コード（AFN/AFD）
        /// </summary>
        public string Command {
            get { return this.command; }
            set { this.command = value; }
        }

        /// <summary>
        /// 処理結果コード（数値へ変換）
        /// </summary>
        public uint Status {
            get { return this.status; }
            set { this.status = value; }
        }

        /// <summary>
        /// リザーブ
        /// </summary>
        public byte[] Reserve {
            get { return this.reserve; }
            set { this.reserve = value; }
        }
        #endregion
    }
}
