/*
 * Central constants for the request and response protocol: table key names, operation names,
 * method kinds, return codes and timeouts. The private constructor prevents instances, so members
 * are reached only as CommonConst.X. These are compile-time constants, so other assemblies hold
 * copies of the values and must be rebuilt when one changes.
 */
using System;

namespace ScanToSFUpload.Utilities
{
    /// <summary>
    /// Web APIで利用する定数を管理するクラスです。
    /// </summary>
    public class CommonConst
    {
        #region 共通要求パラメータ

        /// <summary>
        /// These are the request key names. UploadController reads "ChatterInfo" and "StartIndex"
        /// as literal strings equal to the two constants, so changing a value here must be matched
        /// there.
        /// </summary>
        public const string REQUEST_KEY_TYPE = "Type";
        public const string REQUEST_KEY_USERNAME = "Username";
        public const string REQUEST_KEY_PASSWORD = "Password";
        public const string REQUEST_KEY_SECURITY_TOKEN = "SecurityToken";
        public const string REQUEST_KEY_OBJ_NAME = "ObjName";
        public const string REQUEST_KEY_STR_SEARCH = "StrSearch";
        public const string REQUEST_KEY_SEARCH_NUM = "SearchNum";
        public const string REQUEST_KEY_CHATTER_INFO = "ChatterInfo";
        public const string REQUEST_KEY_START_INDEX = "StartIndex";

        public const string REQUEST_VALUE_LOGIN = "Login";
        public const string REQUEST_VALUE_DESCRIBE = "Describe";
        public const string REQUEST_VALUE_SEARCH = "Search";
        public const string REQUEST_VALUE_UPLOAD = "Upload";
        public const string REQUEST_VALUE_LOGOUT = "Logout";

        /// <summary>
        /// Method kinds, of the same int type as ChatterInfo.Method.
        /// </summary>
        public const int METHOD_CHATTER = 0;
        public const int METHOD_ATTACHMENT = 1;

        #endregion

        #region 共通応答パラメータ

        /// <summary>
        /// These are the response key names. UploadController writes Code, ErrorFile, ErrorMsg and
        /// ReturnIdx as literals equal to these values.
        /// </summary>
        public const string RESPONSE_KEY_CODE = "Code";
        public const string RESPONSE_LABEL_LIST = "LabelList";
        public const string RESPONSE_SEARCH_RESULT = "SearchResult";
        public const string RESPONSE_SEARCH_IDS = "SearchIds";
        public const string RESPONSE_KEY_CHATTER_ENABLED = "ChatterEnabled";
        public const string RESPONSE_KEY_ERROR_FILE = "ErrorFile";
        public const string RESPONSE_KEY_ERROR_MSG = "ErrorMsg";
        public const string RESPONSE_KEY_RETURN_IDX = "ReturnIdx";
        #endregion

        #region 返却コード

        /// <summary>
        /// RC_NORMAL (0) is the success value that CheckFile returns and Run compares against, and
        /// RC_CANCEL sits apart from it at 0x00010000.
        /// </summary>
        public const int RC_NORMAL = 0x00000000;                    // 正常終了
        public const int RC_CANCEL = 0x00010000;                    // ユーザーにより処理を中止された

        /// <summary>
        /// Return codes are grouped by their top byte: 0x01 for server and API conditions, 0x02 for
        /// login, 0x03 for query, 0x04 for file size, storage and deleted data, and 0x05 for
        /// client-side and upload errors. The low part counts within each group; for example,
        /// RC_INVALID_LOGIN 0x02000001 is the first login code. After 0x...09 the low part
        /// continues at 0x...10.
        /// </summary>
        public const int RC_API_CURRENTLY_DISABLED = 0x01000001;    // SalesforceApi使用ライセンスがない
        public const int RC_API_DISABLED_FOR_ORG = 0x01000002;      // 組織でAPIが無効
        public const int RC_SERVER_UNAVAILABLE = 0x01000003;        // サーバーと通信できなかった
        public const int RC_SSO_SERVICE_DOWN = 0x01000004;          // システムからの応答がない
        public const int RC_INVALID_SESSION_ID = 0x01000005;        // セッション情報が無効
        public const int RC_REQUEST_LIMIT_EXCEEDED = 0x01000006;    // 最大要求数を超過
        public const int RC_REQUEST_RUNNING_TOO_LONG = 0x01000007;  // サーバーが要求に応えるまでの期間が過剰にかかっている
        public const int RC_UNSUPPORTED_API_VERSION = 0x01000008;   // 要求されたAPIのバージョンがサポートされていない
        public const int RC_UNSUPPORTED_CLIENT = 0x01000009;        // 要求したクライアントはサポートされなくなった
        public const int RC_SF_NOAUTH = 0x01000010;                 // Salesforceに対する権限がない
        public const int RC_UNKNOWN_EXCEPTION = 0x01000011;         // 不明なエラー

        public const int RC_INVALID_LOGIN = 0x02000001;                            // ユーザ名またはパスワード、パスワード有効期限が無効
        public const int RC_LOGIN_DURING_RESTRICTED_DOMAIN = 0x02000002;           // ドメイン制限により組織がアクセスを禁止
        public const int RC_LOGIN_DURING_RESTRICTED_TIME = 0x02000003;             // ログイン禁止時間帯のため組織がアクセスを禁止
        public const int RC_INVALID_OPERATION_WITH_EXPIRED_PASSWORD = 0x02000004;  // パスワードの有効期限が過ぎている
        public const int RC_LOGIN_MUST_USE_SECURITY_TOKEN = 0x02000005;            // ログイン時にセキュリティトークンが必要

        public const int RC_QUERY_TOO_COMPLICATED = 0x03000001;  // 命令文が過剰に複雑
        public const int RC_QUERY_TIMEOUT = 0x03000002;          // 命令実行されている時間が長すぎた

        public const int RC_FILE_TOO_LARGE = 0x04000001;                   // ファイルの容量がオーバー
        public const int RC_STORAGE_LIMIT_EXCEEDED = 0x04000002;           // システム保有容量を超過
        public const int RC_ENTITY_IS_DELETED = 0x04000003;                // 該当データが削除されているため実行できない

        /// <summary>
        /// CheckFile returns exactly these three codes on failure: NOFILE for a missing file or
        /// directory, NOAUTH for access and security exceptions, and OTHER for anything else.
        /// </summary>
        public const int RC_UPLOAD_NOFILE = 0x05000001;            // ファイルが存在しない
        public const int RC_UPLOAD_NOAUTH = 0x05000002;            // ファイルに対するアクセス権限がない
        public const int RC_UPLOAD_OTHER_ERROR = 0x05000003;       // その他のファイルアクセスエラー
        public const int RC_ERROR_MEMORY = 0x05000004;             // メモリ取得失敗
        public const int RC_ERROR_CL_NETWORK = 0x05000005;         // 通信エラー
        /// <summary>
        /// Run returns this code for a null request, a missing ChatterInfo or StartIndex entry, or
        /// a start index at or beyond the end of the list.
        /// </summary>
        public const int RC_PARAM_ERROR = 0x05000006;              // 不正なパラメータ
        public const int RC_ADDRESS_MASTER_NOFILE = 0x05000007;    // アドレスマスタファイルが存在しない
        public const int RC_ADDRESS_MASTER_NOAUTH = 0x05000008;    // アドレスマスタファイルに対するアクセス権限がない
        public const int RC_ADDRESS_MASTER_INVALID = 0x05000009;   // アドレスマスタファイルの内容が不正
        public const int RC_ADDRESS_MASTER_OTHER = 0x05000010;     // その他のファイルアクセスエラー
        public const int RC_USER_SETTING_NOAUTH = 0x05000011;      // ユーザ設定ファイルに対する書込み権限がない
        public const int RC_USER_SETTING_INVALID = 0x05000012;     // ユーザ設定ファイルの内容が不正
        public const int RC_USER_SETTING_OTHER = 0x05000013;       // その他のファイルアクセスエラー
        public const int RC_CLIENT_TIMEOUT = 0x05000014;           // クライアントサーバーの応答待ち時間が長すぎた
        public const int RC_GUESTACCOUNT_NOT_AVAILABLE = 0x05000015;  // ゲストユーザが利用できない

        /// <summary>
        /// These two use the third byte rather than the low bits, so they cannot collide with the
        /// 0x0500xxxx codes above.
        /// </summary>
        public const int RC_ERROR_CL_REQUEST = 0x05010000;         // 要求送信時に通信エラー
        public const int RC_ERROR_SV_REQUEST = 0x05020000;         // API側で要求を処理できなかった

        public const int RC_UNKNOWN_ERROR = 0x05090001;            // アップロード不明エラー
        
        #endregion

        #region タイムアウト

        /// <summary>
        /// The values are seconds multiplied by 1000: 600 * 1000 = 600000 (ten minutes) for adding
        /// to the address master, and 30 * 1000 = 30000 (thirty seconds) for other requests.
        /// </summary>
        public const int ADD_TIMEOUT_DEFAULT = 600 * 1000;  // アドレスマスタの追加要求に対するデフォルトのタイムアウト
        public const int TIMEOUT_DEFAULT = 30 * 1000;       // 各要求に対するデフォルトのタイムアウト
        public const int WAIT_INTERVAL = 100;               // ハンドラの返却を待つ間隔

        #endregion

        /// <summary>
        /// private コンストラクタ
        /// </summary>
        private CommonConst()
        {
        }
    }
}
