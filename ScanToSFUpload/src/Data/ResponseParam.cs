/*
 * Result carrier for the API: a key-value table plus a separate int code.
 */
using System.Collections;

namespace ScanToSFUpload.Data
{
    /// <summary>
    /// Apiの返却用の情報を格納するクラスです。
    /// </summary>
    public class ResponseParam
    {
        #region メンバ変数

        /// <summary>
        /// The table is created in the constructor, so it is never null unless a caller replaces
        /// it. Assigning to an existing key replaces the entry, which UploadController relies on
        /// when its catch rewrites Code and ErrorMsg.
        /// </summary>
        private Hashtable paramTable; //パラメータテーブル<キー,パラメータ>
        /// <summary>
        /// Separate from the "Code" table entry; UploadController writes only the table entry.
        /// </summary>
        private int code;  //応答コード
        #endregion

        #region プロパティ

        /// <summary>
        /// プロパティ：ParamTable
        /// </summary>
        public Hashtable ParamTable
        {
            get { return paramTable; }
            set { paramTable = value; }
        }

        /// <summary>
        /// プロパティ：Code
        /// </summary>
        public int Code
        {
            get { return code; }
            set { code = value; }
        }
        #endregion


        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ResponseParam()
        {
            paramTable = new Hashtable();
        }
        #endregion
    }
}
