/*
 * Keeps login details, column settings, timeouts and an auto-close flag in static fields that any
 * class can read or replace through plain properties. The properties add no checks, locking or
 * change notification, so a value set anywhere is seen everywhere at once.
 */
using System.Collections.Generic;
using ScanToSFUpload.Data;

namespace ScanToSFUpload.Utilities
{
    /// <summary>
    /// Process-wide login and settings data, held in static fields and shared by every controller
    /// for the life of the application.
    /// </summary>
    class GlobalInfo
    {
        #region Member Variables
        /// <summary>
        /// Login values stay as set until overwritten; nothing here clears them.
        /// </summary>
        private static string username;
        private static string password;
        private static string securityToken;
        private static string userId;
        #endregion

        #region Member Variables
        /// <summary>
        /// Null until column settings are loaded; SearchController rejects a search while it is
        /// null.
        /// </summary>
        private static List<ColumnSettings> columnInfo;
        /// <summary>
        /// Both timeouts start from CommonConst defaults, so they have values before any settings
        /// are applied.
        /// </summary>
        private static int addTimeout = CommonConst.ADD_TIMEOUT_DEFAULT;
        private static int timeout = CommonConst.TIMEOUT_DEFAULT;
        private static bool autoCloseAfterUpload = false;
        #endregion

        #region Public Properties
        public static string Username
        {
            get { return GlobalInfo.username; }
            set { GlobalInfo.username = value; }
        }

        public static string Password
        {
            get { return GlobalInfo.password; }
            set { GlobalInfo.password = value; }
        }

        public static string SecurityToken
        {
            get { return GlobalInfo.securityToken; }
            set { GlobalInfo.securityToken = value; }
        }

        public static string UserId
        {
            get { return GlobalInfo.userId; }
            set { GlobalInfo.userId = value; }
        }

        /// <summary>
        /// SearchController reads this list when building its query and again in its completion
        /// handler, calling ObjectName.Equals on each entry without a null check.
        /// </summary>
        public static List<ColumnSettings> ColumnInfo
        {
            get { return GlobalInfo.columnInfo; }
            set { GlobalInfo.columnInfo = value; }
        }

        public static int AddTimeout
        {
            get { return GlobalInfo.addTimeout; }
            set { GlobalInfo.addTimeout = value; }
        }

        public static int Timeout
        {
            get { return GlobalInfo.timeout; }
            set { GlobalInfo.timeout = value; }
        }

        /// <summary>
        /// Starts false until something sets it.
        /// </summary>
        public static bool AutoCloseAfterUpload
        {
            get { return GlobalInfo.autoCloseAfterUpload; }
            set { GlobalInfo.autoCloseAfterUpload = value; }
        }
        #endregion
    }
}
