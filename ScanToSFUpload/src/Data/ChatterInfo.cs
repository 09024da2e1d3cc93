/*
 * Plain holder for one upload entry: six independent fields behind pass-through properties, with
 * no validation. The string fields stay null until assigned, and Method defaults to 0.
 */
namespace ScanToSFUpload.Data
{
    /// <summary>
    ///Chatter情報を格納するクラスです。
    /// </summary>
    public class ChatterInfo
    {
        #region メンバ変数

        private string addressID;
        private string message;
        private string saveName;
        private string description;
        /// <summary>
        /// UploadController opens this path for its access check and later compares it with the
        /// form's error file by exact string equality. The path must therefore be stored in the
        /// same form the upload form reports it.
        /// </summary>
        private string filePath;
        /// <summary>
        /// Has the same int type as CommonConst.METHOD_CHATTER (0) and METHOD_ATTACHMENT (1), but
        /// the setter accepts any value.
        /// </summary>
        private int method;

        #endregion

        #region プロパティ

        /// <summary>
        /// プロパティ：AddressID
        /// </summary>
        public string AddressID
        {
            get { return addressID; }
            set { addressID = value; }
        }

        /// <summary>
        /// プロパティ：Message
        /// </summary>
        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        /// <summary>
        /// プロパティ：SaveName
        /// </summary>
        public string SaveName
        {
            get { return saveName; }
            set { saveName = value; }
        }

        /// <summary>
        /// プロパティ：Description
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// プロパティ：FilePath
        /// </summary>
        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; }
        }

        /// <summary>
        /// プロパティ：Method
        /// </summary>
        public int Method
        {
            get { return method; }
            set { method = value; }
        }
        #endregion
    }
}
