using System;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.common
{
    /// <summary>
    /// 機器から不正な電文・エラーステータスを受けたときの例外
    /// </summary>
    public class DeviceCommunicationException : Exception
    {
        public DeviceCommunicationException(int errorCode, string message)
            : base(message)
        {
            ErrorCode = errorCode;
        }

        /// <summary>
        /// Set only by the constructor; Message carries the text and ErrorCode the numeric code.
        /// </summary>
        public int ErrorCode { get; private set; }
    }
}
