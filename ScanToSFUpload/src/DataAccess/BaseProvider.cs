using System;
using System.Windows.Forms;
using ScanToSFUpload.Utilities;
using ScanToSFUpload.sforce;

using STOCSCmn.Utilities;

namespace ScanToSFUpload.DataAccess
{
	/// <summary>
	/// BaseProvider는 Salesforce와 로그인, 로그아웃, 검색, 업로드 등을 처리하는
	/// Provider 클래스가 구현해야 하는 기본 메쏘드를 포함한 추상 클래스이다.
	/// </summary>
	abstract class BaseProvider
	{
		protected Exception error;
		protected Timer timer;

		/// <summary>
		/// 최근 발생한 요청에 대해 Salesforce에 요청을 새로 생성해 다시 보낸다.
		/// </summary>
		abstract protected void DoRequestAsync();

		/// <summary>
		///  Provider 클래스를 사용하는 측에 실패를 알릴 때 사용한다.
		/// </summary>
		abstract protected void InvokeFailedEvent();

		/// <summary>
		/// Provider 클래스를 사용하는 측에 Salesforce와 통신 하던 중 타임아웃이 발생했음을 알릴 때 사용한다.
		/// </summary>
		abstract protected void InvokeTimeoutEvent();

		/// <summary>
		/// Salesforce에서 발생한 예외가 세션 타임아웃인 경우 로그인을 다시 시도하고
		/// 성공했을 경우 실패했던 요청을 다시 보낸다.
		/// </summary>
		/// <param name="e">Salesforce에서 발생한 예외 클래스 객체</param>
		protected void HandleSessionTimeoutAsync(Exception e)
		{
			// Stored before branching, so error holds this exception on both the relogin path and
			// the failure path.
			error = e;

			if (ErrorHandler.IsSessionTimeout(e))
			{
				LogManager.GetInstance().Write(LogLevel.ERROR, "Error:BaseProvider::HandleSessionTimeoutAsync: Session timout. Auto relogin and retrying...", -1);
				// Attached per relogin and removed in OnReLoginCompleted, so each session timeout
				// gets one callback.
				SforceProxy.GetInstance().loginCompleted += new loginCompletedEventHandler(OnReLoginCompleted);
				// The security token is appended to the password for the login call.
				SforceProxy.GetInstance().loginAsync(GlobalInfo.Username, GlobalInfo.Password + GlobalInfo.SecurityToken);
			}
			else
			{
				InvokeFailedEvent();
			}
		}

		/// <summary>
		/// 타이머를 생성하고 지정된 시간이 경과하면 Tick 이벤트를 발생시킨다.
		/// </summary>
		/// <param name="asyncTimeout">경과를 확인하기 위한 시간 (밀리초)</param>
		protected void StartTimer(int asyncTimeout)
		{
			// Interval is in milliseconds and must be at least 1, or the Timer rejects it.
			timer = new Timer();
			timer.Interval = asyncTimeout;
			timer.Tick += new EventHandler(timer_Tick);
			timer.Enabled = true;
		}

		/// <summary>
		/// 실행한 타이머를 종료한다.
		/// </summary>
		protected void StopTimer()
		{
			// Assumes StartTimer has run, since timer is null until then; the Enabled check makes
			// a second call harmless.
			if (timer.Enabled)
			{
				timer.Enabled = false;
				timer.Tick -= new EventHandler(timer_Tick);
			}
		}

		/// <summary>
		/// Salesforce와의 통신에 대한 타임아웃을 처리하고 타이머 실행을 종료한다.
		/// </summary>
		/// <param name="sender">이벤트를 발생시킨 객체</param>
		/// <param name="e">이벤트와 관련된 정보</param>
		private void timer_Tick(object sender, EventArgs e)
		{
			// Stopped first because a Forms timer repeats every Interval, and the timeout must be
			// reported only once.
			StopTimer();
			LogManager.GetInstance().Write(LogLevel.ERROR, "Error:BaseProvider::timer_Tick: Client timeout occurred.", -1);
			InvokeTimeoutEvent();
		}

		/// <summary>
		/// Salesforce에 로그인하여 서버 URL과 session Id를 대리객체 클래스 변수에 설정하고
		/// 최근 실패한 요청을 다시 보낸다.
		/// </summary>
		/// <param name="sender">이벤트를 발생시킨 객체</param>
		/// <param name="e">이벤트와 관련된 정보</param>
		private void OnReLoginCompleted(object sender, loginCompletedEventArgs e)
		{
			// Removed before anything else, since the proxy is shared and a handler left attached
			// would run on every later login.
			SforceProxy.GetInstance().loginCompleted -= new loginCompletedEventHandler(OnReLoginCompleted);

			if (e.Error != null)
			{
				LogManager.GetInstance().Write(LogLevel.ERROR, "Error:BaseProvider::OnReLoginCompleted: Auto relogin failed." + e.Error.Message, -1);
				InvokeFailedEvent();
			}
			else
			{
				// A login that succeeds with an expired password gives no session to retry with,
				// so it is treated as a failure.
				if (e.Result.passwordExpired)
				{
					LogManager.GetInstance().Write(LogLevel.ERROR, "Error:BaseProvider::OnReLoginCompleted: Auto relogin failed. Pasword expired.", -1);
					InvokeFailedEvent();
				}
				else
				{
					LogManager.GetInstance().Write(LogLevel.DEBUG, "Auto relogin done.", CommonConst.RC_NORMAL);
					// The proxy must carry the new URL and session before DoRequestAsync sends the
					// retried request.
					SforceProxy.GetInstance().UpdateProxy(e.Result.serverUrl, e.Result.sessionId);
					DoRequestAsync();
				}
			}
		}
	}
}
