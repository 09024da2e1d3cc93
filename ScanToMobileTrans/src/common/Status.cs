namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.common
{
    /// <summary>
    /// 機器から返る結果コード(AFN/AFD のステータス)
    /// </summary>
    public enum ResultCode : uint
    {
        TCP_ST_NORMAL = Def.StsCodeOK,
        // SFN でサイズ 0 (開けないファイル) を受けた機器の応答
        ERR_DEVICE_FILE_INVALID = 0x00030004,
    }

    /// <summary>
    /// ソケットエラーコード
    /// </summary>
    public enum TcpError : int
    {
        WSAETIMEDOUT = Def.ErrCodeSocketConnectTimeOut,
    }

    /// <summary>
    /// SFD の送信ステータス
    /// </summary>
    public static class SENDSTATUS
    {
        public const uint CANCEL_BUTTON = Def.StsCodeSendCancel;
        public const uint OPENFILE_ERR = 2;
    }

    /// <summary>
    /// SFD の最終データステータス
    /// </summary>
    public enum LASTDATASTATUS : uint
    {
        LASTDATA = Def.StsCodeLastData,
    }

    /// <summary>
    /// アプリケーション状態の区切り: これ未満は受付準備中・受付不可
    /// </summary>
    public enum ApplicationStatus : int
    {
        STS_APP_START_SUCCEEDED = (int)Util.AppStatus.STS_NORMAL,
    }
}
