/*
 * Entry point that starts logging, checks the three command-line arguments, sets the UI culture,
 * refuses a second instance with a named mutex and then runs MainForm until it closes. ConsoleUtil
 * parses the arguments, and its Lang, Execmode and Helppath feed the later steps. Each failed
 * check logs a message, shows it in a dialog and returns. Every path, including an unexpected
 * exception, returns exit code 0.
 */
using System;
using System.Windows.Forms;

using System.Threading;
using System.Net.Sockets;
using TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.network;
using TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.common;
using TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.console;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans
{
    /// <summary>
    /// このクラスは、DM-03AFのスキャナ機能の各メソッドから呼び出される 
    /// 
    /// 引数は３個 arg1 arg2 arg3
    /// arg1 : 実行モード  ( /AF /SCD )
    /// arg2 : 言語コード   ( J/E )
    /// arg3 : ヘルプの配置フォルダ
    /// 
    /// </summary>
    static class ScanToMobileTransMain
    {
        /// <summary>
        /// Exactly this many arguments are accepted; any other nonzero count is reported with
        /// ErrArgsCount.
        /// </summary>
        private const int commandArgsCount = 3;
        private const string SEPARATOR = "----------------------------------------------------------------";

        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            string dispMessage = string.Empty;

            try
            {

                // Visual styles and text rendering are set before any window is created, including
                // the message boxes shown by the checks below.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                // ログ出力処理開始メッセージ
                Util.startLog();

                // File version of the running assembly, written to the log on the Start line.
                string vinfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion;

                // ログファイルに区切り線を入れる。
                Util.writeInformationLog(SEPARATOR, "");
                // アプリケーション起動メッセージ
                Util.writeInformationLog("Start", "楽２モバイル連携\t" + vinfo);

                // 引数がなかったらエラーメッセージ
                if (args.Length == 0)
                {
                    // With no arguments a dedicated message is shown with an error icon; every
                    // later check shows the numbered internal-error message with a warning icon.
                    Util.writeErrorLog("Display message", Properties.Resources.MsgNoArgs);
                    MessageBox.Show(Properties.Resources.MsgNoArgs, Properties.Resources.AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return 0;
                }

                // 引数の数をチェック
                if (args.Length != commandArgsCount)
                {
                    // The number in the message tells which check failed. Parameter errors carry
                    // ConsoleUtil's own code.
                    dispMessage = string.Format(Properties.Resources.MsgInternalError, (int)Def.DispErrorCode.ErrArgsCount);
                    Util.writeErrorLog("Display message", dispMessage);
                    MessageBox.Show(dispMessage, Properties.Resources.AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return 0;
                }

                // コマンドライン解析クラスのインスタンス作成
                ConsoleUtil consoleUtil = new ConsoleUtil(args);

                // コマンドラインパラメータ取得
                Def.DispErrorCode errorCode = consoleUtil.CheckCommandParam();
                if (errorCode != Def.DispErrorCode.ErrOK)
                {
                    dispMessage = string.Format(Properties.Resources.MsgInternalError, (int)errorCode);
                    Util.writeErrorLog("Display message", dispMessage);
                    MessageBox.Show(dispMessage, Properties.Resources.AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return 0;
                }

                // 言語設定
                if (!Util.setUICulture(consoleUtil.Lang))
                {
                    // If the language from consoleUtil.Lang can't be applied, the run ends with
                    // ErrCulture before any form is shown.
                    dispMessage = string.Format(Properties.Resources.MsgInternalError, (int)Def.DispErrorCode.ErrCulture);
                    Util.writeErrorLog("Display message", dispMessage);
                    MessageBox.Show(dispMessage, Properties.Resources.AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return 0;
                }

                // すでに起動している場合は終了する
                Mutex appMutex = new Mutex(false, "ScanToMobileTrans.exe_Raku2");
                // A zero timeout makes WaitOne return at once; false means another process holds
                // the named mutex, so this run stops.
                if (!appMutex.WaitOne(0, false))
                {
                    dispMessage = string.Format(Properties.Resources.MsgInternalError, (int)Def.DispErrorCode.ErrDoubleStart);
                    Util.writeErrorLog("Display message", dispMessage);
                    MessageBox.Show(dispMessage, Properties.Resources.AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return 0;
                }

                //メインフォームの起動
                Application.Run(new MainForm(consoleUtil.Execmode, consoleUtil.Helppath));

                // アプリケーションの exit code の正常値として０  
                appMutex.ReleaseMutex();
                return 0;
            }
            catch (System.Exception ex)
            {
                // エラーメッセージをログファイルに記録する
                dispMessage = string.Format(Properties.Resources.MsgInternalError, (int)Def.DispErrorCode.ErrUnknown);
                string exMessage = String.Empty;
                Exception innerException = ex;
                // Follows InnerException down to the innermost exception and takes its message;
                // when there is no inner exception, ex's own message is used.
                while (true)
                {
                    if (innerException.InnerException == null)
                    {
                        exMessage = innerException.Message;
                        break;
                    }
                    innerException = innerException.InnerException;
                }
                Util.writeErrorLog("Display message", dispMessage + "\t" + exMessage);
                // The user sees only the code ErrUnknown; the exception text goes to the log alone.
                MessageBox.Show(dispMessage, Properties.Resources.AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return 0;
            }
        }
    }
}
