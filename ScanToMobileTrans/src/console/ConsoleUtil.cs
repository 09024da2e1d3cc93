using System;
using System.Globalization;
using System.IO;
using TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.common;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.console
{
    /// <summary>
    /// コマンドライン解析: 動作モード(1 or 2)、言語(16進のLCID)、ヘルプパス
    /// </summary>
    public class ConsoleUtil
    {
        private readonly string[] args;

        public ConsoleUtil(string[] args)
        {
            this.args = args;
        }

        public int Execmode { get; private set; }
        public string Lang { get; private set; }
        public string Helppath { get; private set; }

        /// <summary>
        /// 引数を検査して値を取り出す
        /// </summary>
        public Def.DispErrorCode CheckCommandParam()
        {
            // Needs at least three arguments; with fewer, indexing throws before any code is
            // returned.
            int mode;
            if (!int.TryParse(args[0], out mode) || (mode != Def.ExecModeSpeedPriority && mode != Def.ExecModeStabilityPriority))
            {
                return Def.DispErrorCode.ErrExecMode;
            }
            ushort lcid;
            // The language is read as hex, e.g. "411" gives 1041, but Lang keeps the original
            // text.
            if (!ushort.TryParse(args[1], NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out lcid))
            {
                return Def.DispErrorCode.ErrLang;
            }
            // An empty help path passes this check.
            if (args[2].IndexOfAny(Path.GetInvalidPathChars()) >= 0)
            {
                return Def.DispErrorCode.ErrHelpPath;
            }
            // The properties change only when all three arguments pass; after an error they keep
            // their previous values.
            Execmode = mode;
            Lang = args[1];
            Helppath = args[2];
            return Def.DispErrorCode.ErrOK;
        }
    }
}
