/*
 * Defines the int return codes from AccountController.Save and Get: zero means success, and three
 * error values with 0x01000000 set mark permission, other and memory failures.
 */
namespace STOAccountInfo.Utilities
{
    public class CommonConst
    {
        //リターンコード
        public const int RC_CFG_NORMAL = 0x00000000;                                //正常終了
        public const int RC_CFG_ACCOUNT_SETTING_NOAUTH = 0x01000001;                //アカウント設定エラー(権限不足)
        public const int RC_CFG_ACCOUNT_SETTING_OTHER_ERROR = 0x01000002;           //アカウント設定エラー(その他)
        public const int RC_CFG_ERROR_MEMORY = 0x01000003;                          //メモリエラー

        private CommonConst()
        {
        }
    }
}
