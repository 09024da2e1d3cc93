/*
 * Holds the search settings for one object: its name and label, two enable flags and six lists.
 * Each property only reads or replaces its field, with no checks, so it is up to the code that
 * fills an instance to keep the values consistent.
 */
using System.Collections.Generic;

namespace ScanToSFUpload.Data
{
    /// <summary>
    ///検索時の抽出項目を格納する用のクラス
    /// </summary>
    public class ColumnSettings
    {
        #region メンバ変数

        private string objectName;
        private string objectLabel;
        /// <summary>
        /// Both flags are false until they are set.
        /// </summary>
        private bool isFeedEnabled;
        private bool isAttachmentEnabled;
        /// <summary>
        /// Nothing here creates the six lists, so each one is null until its setter runs, and
        /// readers must handle null.
        /// </summary>
        private List<string> columList;
        /// <summary>
        /// The class keeps no link between the list lengths. Any code that pairs ColumList[i] with
        /// LabelList[i], ColumSizeList[i], FromObjectList[i], SearchabeList[i] or TypeList[i]
        /// depends on the filler keeping the counts equal.
        /// </summary>
        private List<string> labelList;
        private List<int> columSizeList;
        private List<string> fromObjectList;
        private List<bool> searchabeList;
        private List<string> typeList;
        #endregion

        #region プロパティ

        /// <summary>
        /// プロパティ：ObjectName
        /// </summary>
        public string ObjectName
        {
            get { return objectName; }
            set { objectName = value; }
        }

        /// <summary>
        /// プロパティ：ObjectLabel
        /// </summary>
        public string ObjectLabel
        {
            get { return objectLabel; }
            set { objectLabel = value; }
        }

        /// <summary>
        /// プロパティ：IsFeedEnabled
        /// </summary>
        public bool IsFeedEnabled
        {
            get { return isFeedEnabled; }
            set { isFeedEnabled = value; }
        }

        /// <summary>
        /// プロパティ：IsAttachmentEnabled
        /// </summary>
        public bool IsAttachmentEnabled
        {
            get { return isAttachmentEnabled; }
            set { isAttachmentEnabled = value; }
        }

        /// <summary>
        /// プロパティ：ColumList
        /// </summary>
        public List<string> ColumList
        {
            get { return columList; }
            // Setters store the list reference they are given, not a copy, so later changes the
            // caller makes to that list show through the getter.
            set { columList = value; }
        }

        /// <summary>
        /// プロパティ：LabelList
        /// </summary>
        public List<string> LabelList
        {
            get { return labelList; }
            set { labelList = value; }
        }

        /// <summary>
        /// プロパティ：ColumSizeList
        /// </summary>
        public List<int> ColumSizeList
        {
            get { return columSizeList; }
            set { columSizeList = value; }
        }

        /// <summary>
        /// プロパティ：FromObjectList
        /// </summary>
        public List<string> FromObjectList
        {
            get { return fromObjectList; }
            set { fromObjectList = value; }
        }

        /// <summary>
        /// プロパティ：SearchabeList
        /// </summary>
        public List<bool> SearchabeList
        {
            get { return searchabeList; }
            set { searchabeList = value; }
        }

        /// <summary>
        /// プロパティ：TypeList
        /// </summary>
        public List<string> TypeList
        {
            get { return typeList; }
            set { typeList = value; }
        }
        #endregion
    }
}
