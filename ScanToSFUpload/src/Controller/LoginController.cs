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
                    response.ParamTable[CommonConst.RESPONSE_KEY_CODE] = 
                        CommonConst.RC_PARAM_ERROR;
                    manager.Write(LogLevel.ERROR,
                        "Error:LoginController::Run: Param request is null.",
                        CommonConst.RC_PARAM_ERROR);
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
                if (ret != CommonConst.RC_NORMAL)
                {
                    // The error file names the settings file so the message can point to it.
                    response.ParamTable[CommonConst.RESPONSE_KEY_CODE] = ret;
                    response.ParamTable[
                        CommonConst.RESPONSE_KEY_ERROR_FILE] = UserSettingManager.SETTING_FILE_NAME;
                    manager.Write(LogLevel.ERROR,
                        "Error:LoginController::Run: "
                        + UserSettingManager.SETTING_FILE_NAME + " access error.", ret);
                    manager.Write(LogLevel.DEBUG, "End  :LoginController::Run", 0);
                    return response;
                }


                // ---------- Get parameters of "request" to get userinfo.
                string username = string.Empty;
                string password = string.Empty;
                string securityToken = string.Empty;

                // A missing parameter stays an empty string, never null, so the concatenation and
                // the stored values below are always strings.
                if (request.ParamTable[CommonConst.REQUEST_KEY_USERNAME] != null)
                {
                    username = request.ParamTable[CommonConst.REQUEST_KEY_USERNAME].ToString();
                }

                if (request.ParamTable[CommonConst.REQUEST_KEY_PASSWORD] != null)
                {
                    password = request.ParamTable[CommonConst.REQUEST_KEY_PASSWORD].ToString();
                }

                if (request.ParamTable[CommonConst.REQUEST_KEY_SECURITY_TOKEN] != null)
                {
                    securityToken = request.ParamTable[CommonConst.REQUEST_KEY_SECURITY_TOKEN].ToString();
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
                    response.ParamTable[CommonConst.RESPONSE_KEY_CODE] =
                        CommonConst.RC_INVALID_OPERATION_WITH_EXPIRED_PASSWORD;
                    manager.Write(LogLevel.ERROR,
                        "Error:LoginController::Run: Password is expired.",
                        CommonConst.RC_INVALID_OPERATION_WITH_EXPIRED_PASSWORD);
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
                response.ParamTable[CommonConst.RESPONSE_KEY_CODE] = CommonConst.RC_NORMAL;
                manager.Write(LogLevel.DEBUG, "End  :LoginController::Run", 0);
                return response;
            }

            // ---------- Catch exception.
            catch (Exception e)
            {
                manager = LogManager.GetInstance();
                // Any exception from the settings or login steps goes through ErrorHandler. For
                // example, an INVALID_LOGIN fault gives RC_INVALID_LOGIN.
                int errorCode = ErrorHandler.HandleException(e);

                // <RC_FILE_TOO_LARGE> is not used for login error message in this source code.
                if (errorCode == CommonConst.RC_FILE_TOO_LARGE)
                {
                    // On this path an EXCEEDED_MAX_SIZE_REQUEST fault, which maps to
                    // RC_FILE_TOO_LARGE, is reported as a login failure instead.
                    errorCode = CommonConst.RC_INVALID_LOGIN;
                }

                response.ParamTable[CommonConst.RESPONSE_KEY_CODE] = errorCode;
                // The error message carries the raw exception message alongside the code.
                response.ParamTable[CommonConst.RESPONSE_KEY_ERROR_MSG] = e.Message;
                manager.Write(LogLevel.ERROR,
                    "Error:LoginController::Run: " + e.Message, errorCode);
                manager.Write(LogLevel.DEBUG, "End  :LoginController::Run", 0);
                return response;

            }
        }
    }
}
