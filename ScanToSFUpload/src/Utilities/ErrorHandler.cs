using System;
using System.Web.Services.Protocols;
using System.Net;
using System.Net.Sockets;
using ScanToSFUpload.sforce;
using System.Security;
using System.Security.Authentication;
using STOCSCmn.Utilities;
using System.Security.Principal;
using System.Configuration;



namespace ScanToSFUpload.Utilities
{
    // Summary
    //   Error handler.
    internal class ErrorHandler
    {
        // Summary
        //   Base of the user settings error codes; a DefineParam.Error detail code is ORed into it.
        public const int ERROR_SET_OTHER = CommonConst.RC_USER_SETTING_NOAUTH & ~0xF;

        // Summary
        //   Errors of the library itself.
        public static class SystemErrors
        {
            // A search without the column settings of a login and describe.
            public const int ERR_WITHOUT_LOGIN = CommonConst.RC_INVALID_SESSION_ID;
        }

        // Summary
        //   Process exception.
        // Parameter
        //   <exception>: exception
        // return
        //   error code.
        public static int HandleException(Exception e)
        {
            // A null exception returns 0 rather than a failure code, so callers may pass an error
            // value that can be null.
            if (e == null)
            {
                return 0;
            }
            //---------- soap exception
            else if (e is SoapException)
            {
                return ErrorHandler.HandleSoapException((SoapException)e);
            }
            //---------- web exception
            else if (e is WebException)
            {
                return HandleWebException((WebException)e);
            }
            //---------- socket exception
            else if (e is SocketException)
            {
                return ErrorCode.ERR_MNT_SYS_ERROR;
            }
            //---------- authentication exception
            else if (e is AuthenticationException
                || e is InvalidCredentialException)
            {
                return ErrorCode.ERR_MNT_SYS_ERROR;
            }
            //---------- timeout exception
            else if (e is TimeoutException)
            {
                // The providers raise TimeoutException themselves when their own timer expires.
                // That case gets ERR_MNT_CONMUNICATION, which is separate from
                // ERR_COMMUNICATION_TIMEOUT, the code for a REQUEST_RUNNING_TOO_LONG fault.
                return ErrorCode.ERR_MNT_CONMUNICATION;
            }
            //---------- config exception
            else if (e is ConfigurationException)
            {
                // Check whether Windows login user is guest account
                // or not.
                if (ErrorHandler.IsGuestAccount())
                {
                    return ErrorCode.ERR_GUEST_ACCOUNT;
                }
                else
                {
                    // IsGuestAccount returns false when its own check fails, so that case is
                    // reported as ERR_SYSTEM_ERROR.
                    return ErrorCode.ERR_SYSTEM_ERROR;
                }
            }
            //---------- memory exception
            else if (e is OutOfMemoryException)
            {
                return ErrorCode.ERR_MEMORY_SHORTAGE;
            }
            else
            {
                return ErrorCode.ERR_SYSTEM_ERROR;
            }
        }


        // Summary
        //   Return an error code depending on ExceptionCode.
        // Parameter
        //   <code>: exception code
        // return
        //   error code.
        public static int HandleStatusErrorCode(StatusCode code)
        {
            // This maps per-record status codes rather than thrown faults. The three codes listed
            // just above default get the same fallback value as every unlisted code.
            switch (code)
            {
                case StatusCode.CANNOT_INSERT_UPDATE_ACTIVATE_ENTITY:
                case StatusCode.FIELD_CUSTOM_VALIDATION_EXCEPTION:
                case StatusCode.INSUFFICIENT_ACCESS_ON_CROSS_REFERENCE_ENTITY:
                case StatusCode.INSUFFICIENT_ACCESS_OR_READONLY:
                    {
                        return ErrorCode.ERR_ACCESS_INVALID;
                    }

                case StatusCode.IMAGE_TOO_LARGE:
                case StatusCode.MAXIMUM_SIZE_OF_ATTACHMENT:
                    {
                        return ErrorCode.ERR_SIZE_LIMIT;
                    }

                case StatusCode.ENTITY_IS_DELETED:
                    {
                        return ErrorCode.ERR_ENTIRY_NOTEXIST;
                    }

                case StatusCode.STORAGE_LIMIT_EXCEEDED:
                    {
                        return ErrorCode.ERR_STORAGE_LIMIT;
                    }

                case StatusCode.INVALID_SESSION_ID:
                    {
                        return ErrorCode.ERR_SESSION_TIMEOUT;
                    }

                case StatusCode.INVALID_FIELD_FOR_INSERT_UPDATE:
                case StatusCode.INACTIVE_OWNER_OR_USER:
                case StatusCode.UNKNOWN_EXCEPTION:
                default:

                    // This is the same literal as the unknown-fault branch in HandleSoapException,
                    // so keep the two in step.
                    return 0x01000011;

            }
        }


        // Summary
        //   Check whether session timeout occurred or not.
        // Parameter
        //   <exception>: exception
        // return
        //   Return true if session timeout occurred. otherwise return false.
        public static bool IsSessionTimeout(Exception e)
        {
            // Only a SoapException carries a fault code. Every other type, including WebException,
            // returns false.
            if (e != null
                                && e is SoapException)
            {
                // The match is ordinal and case-sensitive against the enum member's name, so the
                // fault code must spell it exactly.
                if (ScanToSFUpload.sforce.ExceptionCode.INVALID_SESSION_ID.ToString().Equals(
                    ((SoapException)e).Code.Name))
                {
                    return true;
                }
            }

            return false;
        }




        // Summary
        //   Convert SOAP exception to error code.
        // Parameter
        //   <e>: soap exception
        // return
        //   soap exception code
        private static int HandleSoapException(SoapException e)
        {
            int re = 0;


            // Code is a qualified name. Name is its local part only, so the fault namespace plays
            // no part in the comparisons below.
            string exType = e.Code.Name.ToString();

            // Each branch compares the fault name with the text of one enum member. A name that
            // matches none of them reaches the final else.
            if (exType.Equals(ScanToSFUpload.sforce.ExceptionCode.API_CURRENTLY_DISABLED.ToString()))
            {
                re = (int)ErrorCode.ERR_MNT_DISABLED;
            }
            else if(exType.Equals(ScanToSFUpload.sforce.ExceptionCode.API_DISABLED_FOR_ORG.ToString()))
            {
                re = (int)ErrorCode.ERR_LICENSE_API_DISABLED;
            }
            else if (exType.Equals(ScanToSFUpload.sforce.ExceptionCode.EXCEEDED_MAX_SIZE_REQUEST.ToString()))
            {
                re = (int)ErrorCode.ERR_SIZE_LIMIT;
            }
            else if (exType.Equals(ScanToSFUpload.sforce.ExceptionCode.EXCEEDED_QUOTA.ToString()))
            {
                re = (int)ErrorCode.ERR_STORAGE_LIMIT;
            }
            else if (exType.Equals(ScanToSFUpload.sforce.ExceptionCode.INVALID_LOGIN.ToString()))
            {
                re = (int)ErrorCode.ERR_LOGIN_FAILED;
            }
            else if (exType.Equals(ScanToSFUpload.sforce.ExceptionCode.INVALID_OPERATION_WITH_EXPIRED_PASSWORD.ToString()))
            {
                re = (int)ErrorCode.ERR_PASSWORD_EXPIRED;
            }
            else if (exType.Equals(ScanToSFUpload.sforce.ExceptionCode.INVALID_SESSION_ID.ToString()))
            {
                re = (int)ErrorCode.ERR_SESSION_TIMEOUT;
            }
            else if (exType.Equals(ScanToSFUpload.sforce.ExceptionCode.LOGIN_DURING_RESTRICTED_DOMAIN.ToString()))
            {
                re = (int)ErrorCode.ERR_REJECT_DOMAIN;
            }
            else if (exType.Equals(ScanToSFUpload.sforce.ExceptionCode.LOGIN_DURING_RESTRICTED_TIME.ToString()))
            {
                re = (int)ErrorCode.ERR_REJECT_TIME;
            }
            else if (exType.Equals(ScanToSFUpload.sforce.ExceptionCode.LOGIN_MUST_USE_SECURITY_TOKEN.ToString()))
            {
                re = (int)ErrorCode.ERR_LOGIN_TOKEN_ERROR;
            }
            else if (exType.Equals(ScanToSFUpload.sforce.ExceptionCode.QUERY_TIMEOUT.ToString()))
            {
                re = (int)ErrorCode.ERR_SERVER_BUSY;
            }
            else if (exType.Equals(ScanToSFUpload.sforce.ExceptionCode.QUERY_TOO_COMPLICATED.ToString()))
            {
                re = (int)ErrorCode.ERR_QUERY_COMPLEX;
            }
            else if (exType.Equals(ScanToSFUpload.sforce.ExceptionCode.REQUEST_LIMIT_EXCEEDED.ToString()))
            {
                re = (int)ErrorCode.ERR_COMMUNICATION_LIMIT;
            }
            else if (exType.Equals(ScanToSFUpload.sforce.ExceptionCode.REQUEST_RUNNING_TOO_LONG.ToString()))
            {
                re = (int)ErrorCode.ERR_COMMUNICATION_TIMEOUT;
            }
            else if (exType.Equals(ScanToSFUpload.sforce.ExceptionCode.SERVER_UNAVAILABLE.ToString()))
            {
                re = 0x01000003;
            }
            else if (exType.Equals(ScanToSFUpload.sforce.ExceptionCode.SSO_SERVICE_DOWN.ToString()))
            {
                // This is the same literal that HandleWebException returns for HTTP 503.
                re = 0x01000004;
            }
            else if (exType.Equals(ScanToSFUpload.sforce.ExceptionCode.UNSUPPORTED_API_VERSION.ToString()))
            {
                re = (int)ErrorCode.ERR_API_UNSUPPORT;
            }
            else if (exType.Equals(ScanToSFUpload.sforce.ExceptionCode.UNSUPPORTED_CLIENT.ToString()))
            {
                re = (int)ErrorCode.ERR_UNSUPPORTED_CLIENT;
            }
            else
            {
                // Unrecognised fault names share the fallback value used by HandleStatusErrorCode.
                re = 0x01000011;
            }

            return re;

        }

        // Summary
        //   Convert web exception to error code.
        // Parameter
        //   <e>: web exception
        // return
        //   soap exception code
        private static int HandleWebException(WebException e)
        {
            int ret = 0;
            HttpWebResponse response;

            // ProtocolError means the server answered with an HTTP status. The other statuses
            // listed below mean no usable HTTP response arrived.
            switch (e.Status)
            {
                case WebExceptionStatus.ProtocolError:
                    {
                        //   e.g.
                        //   The remote server returned an error: (401) Unauthorized.
                        //   The remote server returned an error: (403) Forbidden.
                        //   The remote server returned an error: (405) Method Not Allowed.
                        //   The remote server returned an error: (407) Proxy Authentication Required.
                        //   The remote server returned an error: (408) Request Timeout.
                        //   The remote server returned an error: (503) Service Unavailable.
                        // Note:
                        //   To extract the status code from the error message, cast e.Response to HttpWebResponse
                        //     and check the StatusCode property.

                        response = (HttpWebResponse)e.Response;

                        // The cast relies on e.Response being an HTTP response, which holds when
                        // the status is ProtocolError over HTTP.
                        switch (response.StatusCode)
                        {
                            case HttpStatusCode.BadRequest:
                            case HttpStatusCode.Forbidden:
                                {
                                    ret = ErrorCode.ERR_HTTP_CLIENT;
                                    // The HTTP status number is added to the base code. For
                                    // example, 403 gives ERR_HTTP_CLIENT + 403 (0x193).
                                    ret += (int)response.StatusCode;
                                    break;
                                }
                            case HttpStatusCode.ProxyAuthenticationRequired:
                            case HttpStatusCode.RequestTimeout:
                                {
                                    // 407 and 408 are 4xx statuses but use the server base. For
                                    // example, 408 gives ERR_HTTP_SERVER + 408.
                                    ret = ErrorCode.ERR_HTTP_SERVER;
                                    ret += (int)response.StatusCode;
                                    break;
                                }
                            case HttpStatusCode.ServiceUnavailable:
                                {
                                    // A 503 gets a fixed code with no status added.
                                    ret = 0x01000004;
                                    break;
                                }
                            default:
                                {
                                    // For other statuses, 5xx uses the server base and everything
                                    // else uses the client base. Statuses below 400 are included,
                                    // so 302 gives ERR_HTTP_CLIENT + 302.
                                    if ((int)response.StatusCode >= 500)
                                    {
                                        ret = ErrorCode.ERR_HTTP_SERVER;
                                        ret += (int)response.StatusCode;
                                    }
                                    else if ((int)response.StatusCode >= 400)
                                    {
                                        ret = ErrorCode.ERR_HTTP_CLIENT;
                                        ret += (int)response.StatusCode;
                                    }
                                    else
                                    {
                                        ret = ErrorCode.ERR_HTTP_CLIENT;
                                        ret += (int)response.StatusCode;
                                    }

                                    break;
                                }
                        }
                        break;
                    }
                case WebExceptionStatus.NameResolutionFailure:
                case WebExceptionStatus.ConnectFailure:
                case WebExceptionStatus.SendFailure:
                case WebExceptionStatus.RequestCanceled:
                case WebExceptionStatus.ConnectionClosed:
                case WebExceptionStatus.TrustFailure:
                case WebExceptionStatus.SecureChannelFailure:
                case WebExceptionStatus.KeepAliveFailure:
                case WebExceptionStatus.Timeout:
                case WebExceptionStatus.ProxyNameResolutionFailure:
                case WebExceptionStatus.RequestProhibitedByProxy:
                    {
                        // These are transport failures with no HTTP status. They include
                        // WebExceptionStatus.Timeout, which does not get the code that
                        // TimeoutException gets.
                        ret = (int)ErrorCode.ERR_MNT_SYS_ERROR;
                        break;
                    }
                default:
                    {
                        // Any other status gets the bare client base with nothing added.
                        ret = ErrorCode.ERR_HTTP_CLIENT;
                        break;
                    }
            }

            return ret;

        }


        // Summary
        //   Check whether Windows login user is guest account or not.
        // return
        //   true : Windows login user is guest account.
        //   false: Windows login user is not guest account.
        private static bool IsGuestAccount()
        {
            try
            {
                // This builds the guest SID for the current user's own account domain and compares
                // it with the user's SID.
                WindowsIdentity id = WindowsIdentity.GetCurrent();
                SecurityIdentifier guestSID = id.User.AccountDomainSid;
                SecurityIdentifier guestArrSID = new SecurityIdentifier(
                    WellKnownSidType.AccountGuestSid, guestSID);

                if (guestArrSID.Equals(id.User))
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch (Exception e)
            {
                LogManager.GetInstance().Write(LogLevel.CRIT, "Error:ErrorHandler::IsGuestAccount: " + e.Message, -1);
                // Any failure here is logged and treated as not a guest.
                return false;
            }
        }

    }
}
