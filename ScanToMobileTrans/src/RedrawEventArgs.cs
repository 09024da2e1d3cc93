using System;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans
{
    /// <summary>
    /// 再描画イベントの引数: ファイルを追加して送信するかどうか
    /// </summary>
    public class RedrawEventArgs : EventArgs
    {
        /// <summary>
        /// A public field, so any handler that receives the arguments can change it.
        /// </summary>
        public bool flgAddFile;

        public RedrawEventArgs(bool flgAddFile)
        {
            this.flgAddFile = flgAddFile;
        }
    }
}
