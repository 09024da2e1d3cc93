/*
 * Holds one device name and the list of file names that failed to send to it; both start empty
 * rather than null.
 */
using System.Collections.Generic;


namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans
{
    /// <summary>
    /// ファイル送信失敗した機器の情報の保持する
    /// </summary>
    public class ErrFileInfo
    {
	    public string deviceName = "";
	    public List<string> errFileList = new List<string>();
    }
}
