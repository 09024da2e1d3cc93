using TELDANEX.DORBETRA.Image.ScanToOffice.ScantoMobileRemote;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans
{
    /// <summary>
    /// 送信ファイル情報: ScanToMobile から受け取った SendFile にファイルサイズと送信エラーを加えたもの
    /// </summary>
    public class SendFileInfo : SendFile
    {
        public enum ErrFlg
        {
            None = 0,
            Skip = 1,
        }

        /// <summary>
        /// Both fields start at their defaults: fileSize is 0 and errFlg is None until assigned.
        /// </summary>
        public long fileSize;
        public ErrFlg errFlg = ErrFlg.None;
    }
}
