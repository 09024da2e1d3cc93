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
			this.response = new ResponseParam();
		}

		public override ResponseParam Run()
		{
			// Run never throws; any failure becomes a code and message in the response.
			try 
			{
				LogManager.GetInstance().Write( DefineParam.Logging.LOG_TYPE_INFO, "Start:LogoutController::Run", DefineParam.Error.ERR_SUCCESS );

				LogoutProvider provider = new LogoutProvider();
				provider.Execute();

				response.ParamTable[DefineParam.Response.KEY_CODE] = DefineParam.Error.ERR_SUCCESS;

				LogManager.GetInstance().Write( DefineParam.Logging.LOG_TYPE_INFO, "End  :LogoutController::Run", DefineParam.Error.ERR_SUCCESS );

				return response;
			}
			catch ( System.Exception exc )
			{
				// Only this path sets KEY_ERRORMSG, and the code comes from ErrorHandler.
				int code = ErrorHandler.HandleException( exc );
				response.ParamTable[DefineParam.Response.KEY_CODE]     = code;
				response.ParamTable[DefineParam.Response.KEY_ERRORMSG] = exc.Message;

				LogManager.GetInstance().Write( DefineParam.Logging.LOG_TYPE_ERROR, "Error:LogoutController::Run: " + exc.Message, code );
				// The End entry is written on both paths, so Start and End entries pair up.
				LogManager.GetInstance().Write( DefineParam.Logging.LOG_TYPE_INFO, "End  :LogoutController::Run", DefineParam.Error.ERR_SUCCESS );

				return response;
			}
		}
	}
}
