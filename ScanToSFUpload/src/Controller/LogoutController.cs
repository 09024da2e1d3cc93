/*
 * Runs a logout through LogoutProvider and reports the result only through the response table.
 * Success stores RC_NORMAL as the code, and any exception becomes an ErrorHandler code plus
 * message instead of reaching the caller.
 */
using ScanToSFUpload.Data;
using ScanToSFUpload.DataAccess;
using ScanToSFUpload.Utilities;

using STOCSCmn.Utilities;

namespace ScanToSFUpload.Controller
{
	class LogoutController : BaseController
	{
		public LogoutController( RequestParam request )
		{
			this.request = request;
			// The response is built once here, so every Run on this instance writes into and
			// returns the same object.
			this.response = new ResponseParam();
		}

		public override ResponseParam Run()
		{
			try 
			{
				LogManager.GetInstance().Write( LogLevel.DEBUG, "Start:LogoutController::Run", CommonConst.RC_NORMAL );

				LogoutProvider provider = new LogoutProvider();
				provider.Execute();

				response.ParamTable[CommonConst.RESPONSE_KEY_CODE] = CommonConst.RC_NORMAL;

				LogManager.GetInstance().Write( LogLevel.DEBUG, "End  :LogoutController::Run", CommonConst.RC_NORMAL );

				return response;
			}
			catch ( System.Exception exc )
			{
				// Only this path sets the error message, and the code comes from ErrorHandler.
				int code = ErrorHandler.HandleException( exc );
				response.ParamTable[CommonConst.RESPONSE_KEY_CODE]     = code;
				response.ParamTable[CommonConst.RESPONSE_KEY_ERROR_MSG] = exc.Message;

				LogManager.GetInstance().Write( LogLevel.ERROR, "Error:LogoutController::Run: " + exc.Message, code );
				LogManager.GetInstance().Write( LogLevel.DEBUG, "End  :LogoutController::Run", CommonConst.RC_NORMAL );

				return response;
			}
		}
	}
}
