using System;
using ScanToSFUpload.Data;
using ScanToSFUpload.Utilities;
using ScanToSFUpload.DataAccess;
using STOCSCmn.Utilities;

namespace ScanToSFUpload.Controller
{
    // Summary
    //   Controler class for execute login process.
    internal class LoginController : BaseController
    {
        // Summary
        //   Constructor
        // Parameter
        //   <request>: request object
        public LoginController(RequestParam request)
        {
            this.request = request;
            this.response = new ResponseParam();
        }



        // Summary
        //   Execute login process.
        // return
        //   response object
        public override ResponseParam Run()
        {
            LogManager manager;


            try
            {
                manager = LogManager.GetInstance();
                manager.Write(LogLevel.DEBUG, "Start:LoginController::Run", 0);

                // ---------- Check whether the "request" is valid or not.
                if (request == null)
                {
                    // A null request is rejected before any settings or network access.
                    response.ParamTable[ParamKey.ERR_CODE] = 
                        (int)ErrorCode.ERR_CSV_GENERIC;
                    manager.Write(LogLevel.CRIT,
                        "Error:LoginController::Run: Param request is null.",
                        (int)ErrorCode.ERR_CSV_GENERIC);
                    manager.Write(LogLevel.DEBUG, "End  :LoginController::Run", 0);
                    return response;
                }


                // ---------- Create or get user settings.
                int ret = 0;
                // The settings file is loaded if it exists and created otherwise. Both paths
                // return a code that is checked below.
                if (UserSettingManager.Exist())
                {
                    ret = UserSettingManager.Get();
                }
                else
                {
                    ret = UserSettingManager.Create();
                }


                // ---------- Check parsing result of user settings.
                if (ret != (int)ErrorCode.NO_ERR)
                {
                    // ERR_FILE names the settings file so the message can point to it.
                    response.ParamTable[ParamKey.ERR_CODE] = ret;
                    response.ParamTable[
                        ParamKey.ERR_FILE] = GlobalInfo.FILE_USER_SETTING;
                    manager.Write(LogLevel.CRIT,
                        "Error:LoginController::Run: "
                        + GlobalInfo.FILE_USER_SETTING + " access error.", ret);
                    manager.Write(LogLevel.DEBUG, "End  :LoginController::Run", 0);
                    return response;
                }


                // ---------- Get parameters of "request" to get userinfo.
                string username = string.Empty;
                string password = string.Empty;
                string securityToken = string.Empty;

                // A missing parameter stays an empty string, never null, so the concatenation and
                // the stored values below are always strings.
                if (request.ParamTable[ParamKey.USERNAME] != null)
                {
                    username = request.ParamTable[ParamKey.USERNAME].ToString();
                }

                if (request.ParamTable[ParamKey.PASSWORD] != null)
                {
                    password = request.ParamTable[ParamKey.PASSWORD].ToString();
                }

                if (request.ParamTable[ParamKey.SECURITY_TOKEN] != null)
                {
                    securityToken = request.ParamTable[ParamKey.SECURITY_TOKEN].ToString();
                }


                // ---------- Login.
                LoginProvider provider = new LoginProvider(username, password + securityToken);
                // The provider receives the password and token as one string. For example, "pass"
                // + "TOKEN" gives "passTOKEN", and an empty token leaves the password unchanged.
                ScanToSFUpload.sforce.LoginResult result = provider.Execute();

                // ---------- Check result password expiration.
                if (result.passwordExpired)
                {
                    // On an expired password the function returns before the proxy is updated or
                    // the globals are saved, so no session is kept.
                    response.ParamTable[ParamKey.ERR_CODE] =
                        (int)ErrorCode.ERR_PASSWORD_EXPIRED;
                    manager.Write(LogLevel.CRIT,
                        "Error:LoginController::Run: Password is expired.",
                        (int)ErrorCode.ERR_PASSWORD_EXPIRED);
                    manager.Write(LogLevel.DEBUG, "End  :LoginController::Run", 0);
                    return response;
                }


                // ---------- Update SforceProxy
                SforceProxy.GetInstance().UpdateProxy(result.serverUrl, result.sessionId);


                // ---------- Save login information in global area.
                GlobalInfo.Username = username;
                // The password and the token are stored separately, not in their concatenated
                // form.
                GlobalInfo.Password = password;
                GlobalInfo.SecurityToken = securityToken;
                GlobalInfo.UserId = result.userId;

                // ---------- Return response.
                response.ParamTable[ParamKey.ERR_CODE] = (int)ErrorCode.NO_ERR;
                manager.Write(LogLevel.DEBUG, "End  :LoginController::Run", 0);
                return response;
            }

            // ---------- Catch exception.
            catch (Exception e)
            {
                manager = LogManager.GetInstance();
                // Any exception from the settings or login steps goes through ErrorHandler. For
                // example, an INVALID_LOGIN fault gives ERR_LOGIN_FAILED.
                int errorCode = ErrorHandler.HandleException(e);

                // <ERR_SIZE_LIMIT> is not used for login error message in this source code.
                if (errorCode == (int)ErrorCode.ERR_SIZE_LIMIT)
                {
                    // On this path an EXCEEDED_MAX_SIZE_REQUEST fault, which maps to
                    // ERR_SIZE_LIMIT, is reported as a login failure instead.
                    errorCode = (int)ErrorCode.ERR_LOGIN_FAILED;
                }

                response.ParamTable[ParamKey.ERR_CODE] = errorCode;
                // ERR_TEXT carries the raw exception message alongside the code.
                response.ParamTable[ParamKey.ERR_TEXT] = e.Message;
                manager.Write(LogLevel.CRIT,
                    "Error:LoginController::Run: " + e.Message, errorCode);
                manager.Write(LogLevel.DEBUG, "End  :LoginController::Run", 0);
                return response;

            }
        }
    }
}
