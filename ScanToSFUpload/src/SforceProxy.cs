/*
 * Holds one lazily created Salesforce service client for the whole program, and UpdateProxy swaps
 * its endpoint and session header after each login.
 */
using System;
using ScanToSFUpload.Utilities;
using ScanToSFUpload.sforce;

using STOCSCmn.Utilities;

namespace ScanToSFUpload
{
	class SforceProxy : sforce.SforceService
	{
		private static SforceProxy proxy;
        protected SforceProxy()
		{
			// This is read only once, when the instance is first created.
			Timeout = GlobalInfo.Timeout;
		}

		public static SforceProxy GetInstance()
		{
			if (proxy == null)
			{
				proxy = new SforceProxy();
			}
			return proxy;
		}

		public void UpdateProxy( String url, String sessionId )
		{
			Url = url;
			SessionHeaderValue = new ScanToSFUpload.sforce.SessionHeader();
			SessionHeaderValue.sessionId = sessionId;
		}
	}
}
