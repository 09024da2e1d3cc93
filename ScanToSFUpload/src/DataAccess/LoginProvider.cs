/*
 * Performs a blocking login through the shared SforceProxy instance, using the credentials stored
 * at construction. It logs millisecond timestamps before and after the call and returns the
 * proxy's LoginResult unchanged. No exception is caught here, so a failed login reaches the caller
 * as an exception. The BaseProvider asynchronous hooks are overridden with empty bodies, so this
 * provider has no asynchronous request or failure event of its own.
 */
using System;
using ScanToSFUpload.sforce;
using STOCSCmn.Utilities;

namespace ScanToSFUpload.DataAccess
{
    /// <summary>
    /// ログイン処理を行うクラスです。
    /// </summary>
    class LoginProvider : BaseProvider
    {
        #region メンバ変数

        private string username;
        private string password;
        #endregion

        #region コンストラクタ

        /// <summary>
        /// LoginProviderコンストラクタ
        /// </summary>
        /// <param name="username">ユーザ名</param>
        /// <param name="password">パスワード（セキュリティトークン付）</param>
        public LoginProvider(string username, string password)
        {
            this.username = username;
            this.password = password;
        }
        #endregion

        #region メソッド

        /// <summary>
        /// ログイン要求を実行します。
        /// </summary>
        /// <returns>ログイン結果（LoginResult）</returns>
        public LoginResult Execute()
        {
            //ログイン開始
            string message = string.Format("Start:LoginProvider::login " + "time={0:yyyy/MM/dd HH:mm:ss.fff}", DateTime.Now);
            LogManager.GetInstance().Write(LogLevel.DEBUG, message);

            // The call blocks until the service answers, and the password string is passed exactly
            // as the constructor received it.
            LoginResult loginResult = SforceProxy.GetInstance().login(username, password);

            //ログイン終了
            message = string.Format("End  :LoginProvider::login " + "time={0:yyyy/MM/dd HH:mm:ss.fff}", DateTime.Now);
            LogManager.GetInstance().Write(LogLevel.DEBUG, message);

            return loginResult;
        }
        #endregion

        /// <summary>
        /// <see cref="BaseProvider.DoRequestAsync()"/>参照
        /// </summary>
        protected override void DoRequestAsync() { }

        /// <summary>
        /// <see cref="BaseProvider.InvokeFailedEvent()"/>参照
        /// </summary>
        protected override void InvokeFailedEvent() { }

        /// <summary>
        /// <see cref="BaseProvider.InvokeTimeoutEvent()"/>参照
        /// </summary>
        protected override void InvokeTimeoutEvent() { }
    }
}
