namespace ScanToSFUpload
{
    /// <summary>
    /// Request and response keys, log levels and detail error codes, under the names the code uses
    /// for the values of CommonConst.
    /// </summary>
    internal static class DefineParam
    {
        internal static class Request
        {
            public const string KEY_TYPE = Utilities.CommonConst.REQUEST_KEY_TYPE;
            public const string VALUE_TYPE_LOGIN = Utilities.CommonConst.REQUEST_VALUE_LOGIN;
            public const string VALUE_TYPE_DESCRIBE = Utilities.CommonConst.REQUEST_VALUE_DESCRIBE;
            public const string VALUE_TYPE_SEARCH = Utilities.CommonConst.REQUEST_VALUE_SEARCH;
            public const string VALUE_TYPE_UPLOAD = Utilities.CommonConst.REQUEST_VALUE_UPLOAD;
            public const string VALUE_TYPE_LOGOUT = Utilities.CommonConst.REQUEST_VALUE_LOGOUT;
        }

        internal static class Response
        {
            public const string KEY_CODE = Utilities.CommonConst.RESPONSE_KEY_CODE;
            public const string KEY_ERRORMSG = Utilities.CommonConst.RESPONSE_KEY_ERROR_MSG;
        }

        internal static class Logging
        {
            public const int LOG_TYPE_ERROR = 1;
            public const int LOG_TYPE_WARN = 2;
            public const int LOG_TYPE_INFO = 3;
        }

        /// <summary>Detail codes, ORed with ErrorHandler.ERROR_SET_OTHER into the RC_USER_SETTING_* codes.</summary>
        internal static class Error
        {
            public const int ERR_SUCCESS = 0;
            public const int ERR_COM_SECURITY = Utilities.CommonConst.RC_USER_SETTING_NOAUTH & 0xF;
            public const int ERR_COM_XML = Utilities.CommonConst.RC_USER_SETTING_INVALID & 0xF;
            public const int ERR_COM_UNSPECIFIED = Utilities.CommonConst.RC_USER_SETTING_OTHER & 0xF;
        }
    }
}

namespace ScanToSFUpload.Utilities
{
    /// <summary>
    /// Request and response keys of the login.
    /// </summary>
    internal static class ParamKey
    {
        public const string USERNAME = CommonConst.REQUEST_KEY_USERNAME;
        public const string PASSWORD = CommonConst.REQUEST_KEY_PASSWORD;
        public const string SECURITY_TOKEN = CommonConst.REQUEST_KEY_SECURITY_TOKEN;
        public const string ERR_CODE = CommonConst.RESPONSE_KEY_CODE;
        public const string ERR_FILE = CommonConst.RESPONSE_KEY_ERROR_FILE;
        public const string ERR_TEXT = CommonConst.RESPONSE_KEY_ERROR_MSG;
    }

    /// <summary>
    /// The return codes of CommonConst under the names the code uses.
    /// </summary>
    internal static class ErrorCode
    {
        public const int NO_ERROR = CommonConst.RC_NORMAL;
        public const int NO_ERR = CommonConst.RC_NORMAL;
        public const int USER_CANCEL = CommonConst.RC_CANCEL;
        public const int ERR_MNT_DISABLED = CommonConst.RC_API_CURRENTLY_DISABLED;
        public const int ERR_LICENSE_API_DISABLED = CommonConst.RC_API_DISABLED_FOR_ORG;
        public const int ERR_SESSION_TIMEOUT = CommonConst.RC_INVALID_SESSION_ID;
        public const int ERR_COMMUNICATION_LIMIT = CommonConst.RC_REQUEST_LIMIT_EXCEEDED;
        public const int ERR_COMMUNICATION_TIMEOUT = CommonConst.RC_REQUEST_RUNNING_TOO_LONG;
        public const int ERR_API_UNSUPPORT = CommonConst.RC_UNSUPPORTED_API_VERSION;
        public const int ERR_UNSUPPORTED_CLIENT = CommonConst.RC_UNSUPPORTED_CLIENT;
        public const int ERR_ACCESS_INVALID = CommonConst.RC_SF_NOAUTH;
        public const int ERR_LOGIN_FAILED = CommonConst.RC_INVALID_LOGIN;
        public const int ERR_REJECT_DOMAIN = CommonConst.RC_LOGIN_DURING_RESTRICTED_DOMAIN;
        public const int ERR_REJECT_TIME = CommonConst.RC_LOGIN_DURING_RESTRICTED_TIME;
        public const int ERR_PASSWORD_EXPIRED = CommonConst.RC_INVALID_OPERATION_WITH_EXPIRED_PASSWORD;
        public const int ERR_LOGIN_TOKEN_ERROR = CommonConst.RC_LOGIN_MUST_USE_SECURITY_TOKEN;
        public const int ERR_QUERY_COMPLEX = CommonConst.RC_QUERY_TOO_COMPLICATED;
        public const int ERR_SERVER_BUSY = CommonConst.RC_QUERY_TIMEOUT;
        public const int ERR_SIZE_LIMIT = CommonConst.RC_FILE_TOO_LARGE;
        public const int ERR_STORAGE_LIMIT = CommonConst.RC_STORAGE_LIMIT_EXCEEDED;
        public const int ERR_ENTIRY_NOTEXIST = CommonConst.RC_ENTITY_IS_DELETED;
        public const int NOT_FOUND_FILE_ERROR = CommonConst.RC_UPLOAD_NOFILE;
        public const int ACCESS_AUTHORIZATION_ERROR = CommonConst.RC_UPLOAD_NOAUTH;
        public const int READ_FILE_ERROR = CommonConst.RC_UPLOAD_OTHER_ERROR;
        public const int NOT_ENOUGH_MEMORY_ERROR = CommonConst.RC_ERROR_MEMORY;
        public const int ERR_MEMORY_SHORTAGE = CommonConst.RC_ERROR_MEMORY;
        public const int ERR_MNT_SYS_ERROR = CommonConst.RC_ERROR_CL_NETWORK;
        public const int ERR_CSV_GENERIC = CommonConst.RC_PARAM_ERROR;
        public const int ERR_MNT_CONMUNICATION = CommonConst.RC_CLIENT_TIMEOUT;
        public const int ERR_GUEST_ACCOUNT = CommonConst.RC_GUESTACCOUNT_NOT_AVAILABLE;
        public const int ERR_HTTP_CLIENT = CommonConst.RC_ERROR_CL_REQUEST;
        public const int ERR_HTTP_SERVER = CommonConst.RC_ERROR_SV_REQUEST;
        public const int ERR_SYSTEM_ERROR = CommonConst.RC_UNKNOWN_ERROR;
    }
}
