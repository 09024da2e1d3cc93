/*
 * Logs out the shared SforceProxy with one blocking call, logging start and end times to the
 * millisecond.
 */
using System;
using ScanToSFUpload.Utilities;
using STOCSCmn.Utilities;

namespace ScanToSFUpload.DataAccess
{
	class LogoutProvider : BaseProvider
	{
		public LogoutProvider()
		{
		}

		public void Execute()
		{
			string msgParam = String.Format("Start:LogoutProvider::logout time={0:yyyy/MM/dd HH:mm:ss.fff}", DateTime.Now);

			STOCSCmn.Utilities.LogManager.GetInstance().Write(LogLevel.DEBUG, msgParam, CommonConst.RC_NORMAL);

			// An exception here skips the End log and reaches the caller, where LogoutController
			// turns it into an error code.
			SforceProxy.GetInstance().logout();

			msgParam = String.Format("End  :LogoutProvider::logout time={0:yyyy/MM/dd HH:mm:ss.fff}", DateTime.Now);

			STOCSCmn.Utilities.LogManager.GetInstance().Write(LogLevel.DEBUG, msgParam, CommonConst.RC_NORMAL);
		}

		#region Abstract Method

		/// <summary>
		/// Execute starts no timer or retry, so these hooks are left empty.
		/// </summary>
		protected override void DoRequestAsync()
		{
		}

		protected override void InvokeFailedEvent()
		{
		}

		protected override void InvokeTimeoutEvent()
		{
		}

		#endregion
	}
}
