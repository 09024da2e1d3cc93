/*
 * Writes timestamped lines, filtered by level, to a text file in the temp folder through a
 * TraceSource, and moves that file to a .bak copy once it grows past a size limit. TRACE is
 * defined so that the conditional TraceSource calls below are compiled in. The constructor builds
 * the source and its file listener and runs a first size check. Each write method then formats its
 * line and, under a shared lock, checks the size, emits a trace event, flushes and may advance a
 * running counter; that counter decides when checkLog looks at the file. Any exception sets a flag
 * that turns every later write method and setLevel into a no-op.
 */
#define TRACE

using System;
using System.Diagnostics;
using System.IO;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.Log
{
    class LOG
    {
        #region 定数
        /// <summary>
        /// Levels accepted by setLevel; a higher number lets more kinds of message through and also
        /// decides which write methods advance count.
        /// </summary>
        public const int LOG_LEVEL_ERROR = 1;
        public const int LOG_LEVEL_WARNING = 2;
        public const int LOG_LEVEL_INFORMATION = 3;
        public const int LOG_LEVEL_TRACE = 4;
        private const string TRACE_NAME = "LogFile";
        private const string DEFAULT_LISTENER = "Default";
        private const string CHARACTER_TAB = "\t";
        private const string CHARACTER_PERIOD = ".";
        private const string MILLI_FORMAT = "000";
        /// <summary>
        /// Turns the constructor's size in kilobytes into bytes: 512 KB becomes 524288 bytes.
        /// </summary>
        private const int KiloByte = 1024;
        /// <summary>
        /// Lowest allowed check interval; setCheckInterval raises any smaller value to this.
        /// </summary>
        private const int IntervalDefault = 100;
        private const int Zero = 0;
        /// <summary>
        /// Starting value of count and also the remainder checkLog looks for, so with the default
        /// interval of 100 the size is checked when count is 1, 101, 201 and so on.
        /// </summary>
        private const int CountFirst = 1;
        /// <summary>
        /// Padding put before the tab so that event name plus padding comes to 11 characters at
        /// every level: Error 5+6, Warning and Verbose 7+4, Information 11+0.
        /// </summary>
        private const string Blank4 = "    ";
        private const string Blank6 = "      ";

        #endregion

        #region 変数
        private int checkInterval = IntervalDefault;     // チェック設定（行数）
        private int logLevel = LOG_LEVEL_ERROR; // ログレベル
        // トレースソース変数
        private static TraceSource appTrace;
        /// <summary>
        /// Event id of the next line and the counter that checkLog tests; only writes that pass the
        /// current level advance it.
        /// </summary>
        private int count;
        /// <summary>
        /// Set on the first exception; after that every write method and setLevel return at once.
        /// </summary>
        private bool logError;
        // ロック用オブジェクト
        private Object thisLock = new Object();
        // ログファイル名（パスあり）
        private string log_path;
        //ログファイル最大サイズ[byte]
        private long fileMaxSize = Zero;
        #endregion


        #region メソッド
        // コンストラクタ
        public LOG(string logfilename, string appname, int maxSizeKB)
        {
            logError = false;
            count = CountFirst;
            try
            {
                // トレース出力
                appTrace = new TraceSource(appname);
                // エラー以上をトレースレベルに設定
                appTrace.Switch.Level = SourceLevels.Error;
                // DefaultListenerを削除
                appTrace.Listeners.Remove(DEFAULT_LISTENER);
                // テンポラリのパスを取得
                string dir_path = System.IO.Path.GetTempPath();
                // ログファイルパスを作成
                log_path = dir_path + logfilename;
                // ログファイルサイズを設定
                fileMaxSize = maxSizeKB * KiloByte;
                // The log goes to the temp path with logfilename appended directly, which relies
                // on GetTempPath ending in a backslash.
                TextWriterTraceListener txtlog = new TextWriterTraceListener(log_path, TRACE_NAME);
                // ListenersにTextWriterTraceListenerを追加
                appTrace.Listeners.Add(txtlog);
                // 最大行数チェック
                checkLog();
            }
            catch
            {
                // A failure anywhere in setup, such as a file that can't be opened, disables the
                // logger instead of throwing to the caller.
                logError = true;
            }
        }


        // エラーログ出力処理
        public void writeError(string msg)
        {
            if (!logError)
            {
                try
                {
                    // 記録メッセージを作成
                    DateTime now = DateTime.Now;
                    // Layout: padding, tab, local date and time, a period, milliseconds padded to
                    // three digits, tab, message; 7 ms is written as .007.
                    string log_msg = Blank6 + CHARACTER_TAB + now + CHARACTER_PERIOD + now.Millisecond.ToString(MILLI_FORMAT) + CHARACTER_TAB + msg;
                    // The lock keeps the size check, the event, the flush and the count update for
                    // one line together when several threads log.
                    lock (thisLock)
                    {
                        // 最大行数チェック
                        checkLog();
                        // ログ出力(レベル1：Error)
                        appTrace.TraceEvent(TraceEventType.Error, count, log_msg);
                        // トレース書き込み
                        appTrace.Flush();
                        // Error lines pass at every level, so count always advances here.
                        count++;
                    }
                }
                catch
                {
                    logError = true;
                }
            }
        }

        // ワーニングログ出力処理
        public void writeWarning(string msg)
        {
            if (!logError)
            {
                try
                {
                    // 記録メッセージを作成
                    DateTime now = DateTime.Now;
                    string log_msg = Blank4 + CHARACTER_TAB + now + CHARACTER_PERIOD + now.Millisecond.ToString(MILLI_FORMAT) + CHARACTER_TAB + msg;
                    lock (thisLock)
                    {
                        // 最大行数チェック
                        checkLog();
                        // ログ出力(レベル2：Warning)
                        appTrace.TraceEvent(TraceEventType.Warning, count, log_msg);
                        // トレース書き込み
                        appTrace.Flush();
                        // Warnings are written only when logLevel is above 1, so count advances
                        // only for lines the switch lets through at levels 2 to 4.
                        if (LOG_LEVEL_ERROR < logLevel)
                        {
                            count++;
                        }
                    }
                }
                catch
                {
                    logError = true;
                }
            }
        }

        // インフォメーションログ出力処理
        public void writeInformation(string msg)
        {
            if (!logError)
            {
                try
                {
                    // 記録メッセージを作成
                    DateTime now = DateTime.Now;
                    string log_msg = CHARACTER_TAB + now + CHARACTER_PERIOD + now.Millisecond.ToString(MILLI_FORMAT) + CHARACTER_TAB + msg;
                    lock (thisLock)
                    {
                        // 最大行数チェック
                        checkLog();
                        // ログ出力(レベル3：Information)
                        appTrace.TraceEvent(TraceEventType.Information, count, log_msg);
                        // トレース書き込み
                        appTrace.Flush();
                        // Same rule as for warnings: information lines count only when logLevel is
                        // above 2.
                        if (LOG_LEVEL_WARNING < logLevel)
                        {
                            count++;
                        }
                    }
                }
                catch
                {
                    logError = true;
                }
            }
        }
        

        // トレースログ出力処理
        public void writeTrace(string msg)
        {
            if (!logError)
            {
                try
                {
                    // 記録メッセージを作成
                    DateTime now = DateTime.Now;
                    string log_msg = Blank4 + CHARACTER_TAB + now + CHARACTER_PERIOD + now.Millisecond.ToString(MILLI_FORMAT) + CHARACTER_TAB + msg;
                    lock (thisLock)
                    {
                        // 最大行数チェック
                        checkLog();
                        // ログ出力(レベル4：Trace)
                        appTrace.TraceEvent(TraceEventType.Verbose, count, log_msg);
                        // トレース書き込み
                        appTrace.Flush();
                        // Verbose lines count only when logLevel is above 3.
                        if (LOG_LEVEL_INFORMATION < logLevel)
                        {
                            count++;
                        }
                    }
                }
                catch
                {
                    logError = true;
                }
            }
        }

        // 出力レベル設定
        public void setLevel(int level)
        {
            if (!logError)
            {
                // Values outside 1 to 4 leave the switch unchanged. They are still stored in
                // logLevel, where they decide which writes advance count.
                switch (level)
                {
                    case LOG_LEVEL_ERROR:
                        // エラー以上をトレースレベルに設定
                        appTrace.Switch.Level = SourceLevels.Error;
                        break;
                    case LOG_LEVEL_WARNING:
                        // ワーニング以上をトレースレベルに設定
                        appTrace.Switch.Level = SourceLevels.Warning;
                        break;
                    case LOG_LEVEL_INFORMATION:
                        // インフォメーション以上をトレースレベルに設定
                        appTrace.Switch.Level = SourceLevels.Information;
                        break;
                    case LOG_LEVEL_TRACE:
                        // 全トレースレベルに設定
                        appTrace.Switch.Level = SourceLevels.Verbose;
                        break;
                    default:
                        break;
                }
                logLevel = level; // ログレベル設定
            }
        }

        // 出力チェック間隔設定（行数）
        public void setCheckInterval(int line)
        {
            // 最小値
            if (line < IntervalDefault)
            {
                // Any value under 100, including zero or a negative number, becomes 100, which
                // also keeps the modulo in checkLog from dividing by zero.
                checkInterval = IntervalDefault;
                return;
            }
            checkInterval = line;
            return;
        }

        // ログファイルサイズによるログファイル出力の確認
        private bool checkLog()
        {
            //出力サイズを0と判定基準とした場合
            if (fileMaxSize == Zero)
            {
                //ファイルサイズを比較しない設定の場合
                return false;
            }
            // チェック設定間隔により、ログファイルチェックしない場合
            if ((count % checkInterval) != CountFirst)
                return false;
            // If the log file does not exist, FileInfo.Length throws and the catch skips rotation.
            try
            {
                FileInfo file = new FileInfo(log_path);
                long file_size = file.Length;

                //ファイルサイズを超えたかチェック
                if (file_size < fileMaxSize)
                {
                    //ログファイルサイズOK
                    return false;
                }

                // Closing the source releases the file so it can be renamed; an existing .bak is
                // deleted first because File.Move fails when the target already exists.
                lock (thisLock)
                {
                    // トレースを閉じる
                    appTrace.Close();
                    // バックアップファイルの削除
                    File.Delete(log_path + ".bak");
                    // バックアップファイルにリネーム
                    File.Move(log_path, log_path + ".bak");
                }
            }
            // ログ出力エラー等のエラーを検出した場合
            catch
            {
                // Any failure during the check or the rotation is swallowed and reported as no
                // rotation; unlike the write methods, it does not set logError.
                return false;
            }
            // true means the log file was moved to .bak.
            return true;
        }
        #endregion
    }
}
