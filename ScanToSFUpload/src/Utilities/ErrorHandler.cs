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
                return CommonConst.RC_ERROR_CL_NETWORK;
            }
            //---------- authentication exception
            else if (e is AuthenticationException
                || e is InvalidCredentialException)
            {
                return CommonConst.RC_ERROR_CL_NETWORK;
            }
            //---------- timeout exception
            else if (e is TimeoutException)
            {
                // The providers raise TimeoutException themselves when their own timer expires.
                // That case gets RC_CLIENT_TIMEOUT, which is separate from
                // RC_REQUEST_RUNNING_TOO_LONG, the code for a REQUEST_RUNNING_TOO_LONG fault.
                return CommonConst.RC_CLIENT_TIMEOUT;
            }
            //---------- config exception
            else if (e is ConfigurationException)
            {
                // Check whether Windows login user is guest account
                // or not.
                if (ErrorHandler.IsGuestAccount())
                {
                    return CommonConst.RC_GUESTACCOUNT_NOT_AVAILABLE;
                }
                else
                {
                    // IsGuestAccount returns false when its own check fails, so that case is
                    // reported as RC_UNKNOWN_ERROR.
                    return CommonConst.RC_UNKNOWN_ERROR;
                }
            }
            //---------- memory exception
            else if (e is OutOfMemoryException)
            {
                return CommonConst.RC_ERROR_MEMORY;
            }
            else
            {
                return CommonConst.RC_UNKNOWN_ERROR;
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
                        return CommonConst.RC_SF_NOAUTH;
                    }

                case StatusCode.IMAGE_TOO_LARGE:
                case StatusCode.MAXIMUM_SIZE_OF_ATTACHMENT:
                    {
                        return CommonConst.RC_FILE_TOO_LARGE;
                    }

                case StatusCode.ENTITY_IS_DELETED:
                    {
                        return CommonConst.RC_ENTITY_IS_DELETED;
                    }

                case StatusCode.STORAGE_LIMIT_EXCEEDED:
                    {
                        return CommonConst.RC_STORAGE_LIMIT_EXCEEDED;
                    }

                case StatusCode.INVALID_SESSION_ID:
                    {
                        return CommonConst.RC_INVALID_SESSION_ID;
                    }

                case StatusCode.INVALID_FIELD_FOR_INSERT_UPDATE:
                case StatusCode.INACTIVE_OWNER_OR_USER:
                case StatusCode.UNKNOWN_EXCEPTION:
                default:

                    return CommonConst.RC_UNKNOWN_EXCEPTION;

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
                re = CommonConst.RC_API_CURRENTLY_DISABLED;
            }
            else if(exType.Equals(ScanToSFUpload.sforce.ExceptionCode.API_DISABLED_FOR_ORG.ToString()))
            {
                re = CommonConst.RC_API_DISABLED_FOR_ORG;
            }
            else if (exType.Equals(ScanToSFUpload.sforce.ExceptionCode.EXCEEDED_MAX_SIZE_REQUEST.ToString()))
            {
                re = CommonConst.RC_FILE_TOO_LARGE;
            }
            else if (exType.Equals(ScanToSFUpload.sforce.ExceptionCode.EXCEEDED_QUOTA.ToString()))
            {
                re = CommonConst.RC_STORAGE_LIMIT_EXCEEDED;
            }
            else if (exType.Equals(ScanToSFUpload.sforce.ExceptionCode.INVALID_LOGIN.ToString()))
            {
                re = CommonConst.RC_INVALID_LOGIN;
            }
            else if (exType.Equals(ScanToSFUpload.sforce.ExceptionCode.INVALID_OPERATION_WITH_EXPIRED_PASSWORD.ToString()))
            {
                re = CommonConst.RC_INVALID_OPERATION_WITH_EXPIRED_PASSWORD;
            }
            else if (exType.Equals(ScanToSFUpload.sforce.ExceptionCode.INVALID_SESSION_ID.ToString()))
            {
                re = CommonConst.RC_INVALID_SESSION_ID;
            }
            else if (exType.Equals(ScanToSFUpload.sforce.ExceptionCode.LOGIN_DURING_RESTRICTED_DOMAIN.ToString()))
            {
                re = CommonConst.RC_LOGIN_DURING_RESTRICTED_DOMAIN;
            }
            else if (exType.Equals(ScanToSFUpload.sforce.ExceptionCode.LOGIN_DURING_RESTRICTED_TIME.ToString()))
            {
                re = CommonConst.RC_LOGIN_DURING_RESTRICTED_TIME;
            }
            else if (exType.Equals(ScanToSFUpload.sforce.ExceptionCode.LOGIN_MUST_USE_SECURITY_TOKEN.ToString()))
            {
                re = CommonConst.RC_LOGIN_MUST_USE_SECURITY_TOKEN;
            }
            else if (exType.Equals(ScanToSFUpload.sforce.ExceptionCode.QUERY_TIMEOUT.ToString()))
            {
                re = CommonConst.RC_QUERY_TIMEOUT;
            }
            else if (exType.Equals(ScanToSFUpload.sforce.ExceptionCode.QUERY_TOO_COMPLICATED.ToString()))
            {
                re = CommonConst.RC_QUERY_TOO_COMPLICATED;
            }
            else if (exType.Equals(ScanToSFUpload.sforce.ExceptionCode.REQUEST_LIMIT_EXCEEDED.ToString()))
            {
                re = CommonConst.RC_REQUEST_LIMIT_EXCEEDED;
            }
            else if (exType.Equals(ScanToSFUpload.sforce.ExceptionCode.REQUEST_RUNNING_TOO_LONG.ToString()))
            {
                re = CommonConst.RC_REQUEST_RUNNING_TOO_LONG;
            }
            else if (exType.Equals(ScanToSFUpload.sforce.ExceptionCode.SERVER_UNAVAILABLE.ToString()))
            {
                re = CommonConst.RC_SERVER_UNAVAILABLE;
            }
            else if (exType.Equals(ScanToSFUpload.sforce.ExceptionCode.SSO_SERVICE_DOWN.ToString()))
            {
                re = CommonConst.RC_SSO_SERVICE_DOWN;
            }
            else if (exType.Equals(ScanToSFUpload.sforce.ExceptionCode.UNSUPPORTED_API_VERSION.ToString()))
            {
                re = CommonConst.RC_UNSUPPORTED_API_VERSION;
            }
            else if (exType.Equals(ScanToSFUpload.sforce.ExceptionCode.UNSUPPORTED_CLIENT.ToString()))
            {
                re = CommonConst.RC_UNSUPPORTED_CLIENT;
            }
            else
            {
                // Unrecognised fault names share the fallback value used by HandleStatusErrorCode.
                re = CommonConst.RC_UNKNOWN_EXCEPTION;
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
                                    ret = CommonConst.RC_ERROR_CL_REQUEST;
                                    // The HTTP status number is added to the base code. For
                                    // example, 403 gives RC_ERROR_CL_REQUEST + 403 (0x193).
                                    ret += (int)response.StatusCode;
                                    break;
                                }
                            case HttpStatusCode.ProxyAuthenticationRequired:
                            case HttpStatusCode.RequestTimeout:
                                {
                                    // 407 and 408 are 4xx statuses but use the server base. For
                                    // example, 408 gives RC_ERROR_SV_REQUEST + 408.
                                    ret = CommonConst.RC_ERROR_SV_REQUEST;
                                    ret += (int)response.StatusCode;
                                    break;
                                }
                            case HttpStatusCode.ServiceUnavailable:
                                {
                                    // A 503 gets a fixed code with no status added, the same as an
                                    // SSO_SERVICE_DOWN fault.
                                    ret = CommonConst.RC_SSO_SERVICE_DOWN;
                                    break;
                                }
                            default:
                                {
                                    // For other statuses, 5xx uses the server base and everything
                                    // else uses the client base. Statuses below 400 are included,
                                    // so 302 gives RC_ERROR_CL_REQUEST + 302.
                                    if ((int)response.StatusCode >= 500)
                                    {
                                        ret = CommonConst.RC_ERROR_SV_REQUEST;
                                        ret += (int)response.StatusCode;
                                    }
                                    else if ((int)response.StatusCode >= 400)
                                    {
                                        ret = CommonConst.RC_ERROR_CL_REQUEST;
                                        ret += (int)response.StatusCode;
                                    }
                                    else
                                    {
                                        ret = CommonConst.RC_ERROR_CL_REQUEST;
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
                        ret = CommonConst.RC_ERROR_CL_NETWORK;
                        break;
                    }
                default:
                    {
                        // Any other status gets the bare client base with nothing added.
                        ret = CommonConst.RC_ERROR_CL_REQUEST;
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
                LogManager.GetInstance().Write(LogLevel.ERROR, "Error:ErrorHandler::IsGuestAccount: " + e.Message, -1);
                // Any failure here is logged and treated as not a guest.
                return false;
            }
        }

    }
}
