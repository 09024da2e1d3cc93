/*
 * Writes timestamped lines to a text file in the user's temporary folder through one TraceSource,
 * with four entry levels filtered by the source's switch. The constructor builds the source and
 * its file listener, and setLevel sets the switch. Each write method builds its line, then under a
 * shared lock checks the file size, emits the event with a running ID and flushes. A size check
 * only goes ahead when the ID is at the start of a check interval, and a file at or over the limit
 * is renamed to a .bak copy. Any exception in construction or writing sets an error flag, after
 * which the write methods and setLevel return at once.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.Log
{
    /// <summary>
    /// Log
    /// </summary>
    internal class LOG
    {
        /// <summary>LogLevel</summary>
        /// <para>Error</para>
        public const int LOG_LEVEL_ERROR = 1;
        /// <para>Warning</para>
        public const int LOG_LEVEL_WARNING = 2;
        /// <para>Information</para>
        public const int LOG_LEVEL_INFORMATION = 3;
        /// <para>Trace(Verbose)</para>
        public const int LOG_LEVEL_TRACE = 4;

        /// <summary>TraceName</summary>
        private const string TRACE_NAME = "LogFile";
        /// <summary>DefaultListenerName</summary>
        private const string DEFAULT_LISTENER = "Default";

        /// <summary>TabChar</summary>
        private const string CHARACTER_TAB = "\t";
        /// <summary>.</summary>
        private const string CHARACTER_PERIOD = ".";

        /// <summary>MillisecondFormat</summary>
        private const string MILLI_FORMAT = "000";

        /// <summary>Kbyte</summary>
        private const int KiloByte = 1024;
        /// <summary>CheckInterval</summary>
        private const int IntervalDefault = 100;
        /// <summary>Zero</summary>
        private const int Zero = 0;
        /// <summary>CountFirst</summary>
        private const int CountFirst = 1;

        /// <summary>Blank4</summary>
        private const string Blank4 = "    ";

        /// <summary>Blank6</summary>
        private const string Blank6 = "      ";

        /// <summary>
        /// Static, so all LOG instances share one source: each constructor replaces it, and every
        /// instance's writes then go to the source built last.
        /// </summary>
        private static TraceSource appTrace;

        /// <summary>IDCount</summary>
        private int count;

        /// <summary>LogCheckInterval</summary>
        private int checkInterval = IntervalDefault;

        /// <summary>LogLevel</summary>
        private int logLevel = LOG_LEVEL_ERROR;

        /// <summary>ErrorFlag</summary>
        private bool logError;

        /// <summary>LogFilePath</summary>
        private string log_path;

        /// <summary>MaxSize</summary>
        private long fileMaxSize;

        /// <summary>lock</summary>
        private object thisLock = new object();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="logfilename">LogFileName</param>
        /// <param name="appname">callAppName</param>
        /// <param name="maxSizeKB">MaxSize(KB)</param>
        public LOG(string logfilename, string appname, int maxSizeKB)
        {

            logError = false;
            // IDs start at 1, which also makes the constructor's own checkLog call fall on an
            // interval start (1 % 100 = 1), so an oversized file is rotated before the first
            // entry.
            count = CountFirst;

            try
            {
                appTrace = new TraceSource(appname);
                // Starts at Error only; setLevel must be called before warnings, information or
                // verbose entries get through, since TraceEvent drops events the switch rejects.
                appTrace.Switch.Level = SourceLevels.Error;
                // Removing the Default listener leaves the file listener added below as the only
                // output.
                appTrace.Listeners.Remove(DEFAULT_LISTENER);

                //Temp
                string path;
                path = Path.GetTempPath();
                // Plain concatenation, so logfilename is appended straight to the temp path, which
                // GetTempPath returns with a trailing separator.
                log_path = path + logfilename;
                // Limit in bytes, e.g. 512 KB gives 524288; zero turns size checks off in
                // checkLog.
                fileMaxSize = maxSizeKB * KiloByte;
                TextWriterTraceListener listener = new TextWriterTraceListener(log_path, TRACE_NAME);
                appTrace.Listeners.Add(listener);

                checkLog();

            }
            catch
            {
                // While this flag is set, every write method and setLevel return at once, so one
                // failure here disables the logger for this instance.
                logError = true;
            }
        }

        /// <summary>
        /// write ErrorLog
        /// </summary>
        /// <param name="msg">LogText</param>
        public void writeError(string msg)
        {
            //ErrorCheck
            if (logError)
            {
                return;
            }

            try
            {
                string trace_msg;
                //Make Text(ErrorLevel XX:XX:XX.XXX ID TEXT)
                DateTime now = DateTime.Now;
                // Error lines get six spaces before the tab, warning and trace lines four,
                // information lines none. The DateTime goes through its default ToString, then a
                // period and the milliseconds padded to three digits are appended, e.g. 7 ms gives
                // ".007".
                trace_msg = Blank6 + CHARACTER_TAB + now + CHARACTER_PERIOD + now.Millisecond.ToString(MILLI_FORMAT) + CHARACTER_TAB + msg;
                //with exclusive control
                lock (thisLock)
                {
                    //checkLogSize
                    checkLog();
                    // The size check above runs under the same lock, so no other thread writes
                    // while the file may be renamed; count is the event ID and advances after
                    // every error entry.
                    appTrace.TraceEvent(TraceEventType.Error, count, trace_msg);
                    // Flushing after each entry keeps the file length current for the next size
                    // check and leaves complete lines on disk.
                    appTrace.Flush();
                    //addID
                    count++;
                }
            }
            catch
            {
                // A failure here also disables every later write.
                logError = true;
            }

        }

        /// <summary>
        /// write WarningLog
        /// </summary>
        /// <param name="msg">LogText</param>
        public void writeWarning(string msg)
        {
            //ErrorCheck
            if (logError)
            {
                return;
            }

            try
            {
                string trace_msg;
                //Make Text(ErrorLevel XX:XX:XX.XXX ID TEXT)
                DateTime now = DateTime.Now;
                trace_msg = Blank4 + CHARACTER_TAB + now + CHARACTER_PERIOD + now.Millisecond.ToString(MILLI_FORMAT) + CHARACTER_TAB + msg;
                //with exclusive control
                lock (thisLock)
                {
                    //checkLogSize
                    checkLog();
                    appTrace.TraceEvent(TraceEventType.Warning, count, trace_msg);
                    appTrace.Flush();
                    //addID
                    if (LOG_LEVEL_ERROR < logLevel)
                    {
                        // count advances only when logLevel is above Error, i.e. once setLevel
                        // lets warnings through; at the default level 1 a warning is dropped by
                        // the switch and count stays put.
                        count++;
                    }
                }
            }
            catch
            {
                logError = true;
            }

        }

        /// <summary>
        /// write InformationLog
        /// </summary>
        /// <param name="msg">LogText</param>
        public void writeInformation(string msg)
        {
            //ErrorCheck
            if (logError)
            {
                return;
            }

            try
            {
                string trace_msg;
                //Make Text(ErrorLevel XX:XX:XX.XXX ID TEXT)
                DateTime now = DateTime.Now;
                trace_msg = CHARACTER_TAB + now + CHARACTER_PERIOD + now.Millisecond.ToString(MILLI_FORMAT) + CHARACTER_TAB + msg;
                //with exclusive control
                lock (thisLock)
                {
                    //checkLogSize
                    checkLog();
                    appTrace.TraceEvent(TraceEventType.Information, count, trace_msg);
                    appTrace.Flush();
                    //addID
                    if (LOG_LEVEL_WARNING < logLevel)
                    {
                        // Advances only from Information level (3) upward, matching when the
                        // switch lets these entries through.
                        count++;
                    }
                }
            }
            catch
            {
                logError = true;
            }
        }

        /// <summary>
        /// write TraceLog
        /// </summary>
        /// <param name="msg">LogText</param>
        public void writeTrace(string msg)
        {
            //ErrorCheck
            if (logError)
            {
                return;
            }

            try
            {
                string trace_msg;
                //Make Text(ErrorLevel XX:XX:XX.XXX ID TEXT)
                DateTime now = DateTime.Now;
                trace_msg = Blank4 + CHARACTER_TAB + now + CHARACTER_PERIOD + now.Millisecond.ToString(MILLI_FORMAT) + CHARACTER_TAB + msg;
                //with exclusive control
                lock (thisLock)
                {
                    //checkLogSize
                    checkLog();
                    // Trace entries use the Verbose event type, which only the LOG_LEVEL_TRACE
                    // switch setting passes.
                    appTrace.TraceEvent(TraceEventType.Verbose, count, trace_msg);
                    appTrace.Flush();
                    //addID
                    if (LOG_LEVEL_INFORMATION < logLevel)
                    {
                        // Advances only when logLevel is above 3.
                        count++;
                    }
                }
            }
            catch
            {
                logError = true;
            }
        }

        /// <summary>
        /// LogLevelSet
        /// </summary>
        /// <param name="level">LogLevel</param>
        public void setLevel(int level)
        {
            // Guarded by the same flag as the writes, because after a failed constructor the
            // source may not be set up.
            if (logError)
            {
                return;
            }

            // An unknown level leaves the switch as it is but is still stored in logLevel, which
            // decides whether count advances.
            switch (level)
            {
                // Each SourceLevels value also passes every more severe type, e.g. Warning lets
                // both errors and warnings through.
                case LOG_LEVEL_ERROR:
                    appTrace.Switch.Level = SourceLevels.Error;
                    break;
                case LOG_LEVEL_WARNING:
                    appTrace.Switch.Level = SourceLevels.Warning;
                    break;
                case LOG_LEVEL_INFORMATION:
                    appTrace.Switch.Level = SourceLevels.Information;
                    break;
                case LOG_LEVEL_TRACE:
                    appTrace.Switch.Level = SourceLevels.Verbose;
                    break;
                default:
                    break;
            }
            logLevel = level;
        }

        /// <summary>
        /// LogCheckLineSet
        /// </summary>
        /// <param name="line">read Line</param>
        public void setCheckInterval(int line)
        {
            // Intervals below 100 are raised to 100, e.g. 50 becomes 100 while 250 is kept; the
            // value is the modulus used in checkLog.
            if (line < IntervalDefault)
            {
                checkInterval = IntervalDefault;
            }
            else
            {
                checkInterval = line;
            }
        }

        /// <summary>
        /// LogSizeCheck
        /// </summary>
        /// <returns>CheckResult</returns>
        private bool checkLog()
        {
            // A zero maximum turns rotation off.
            if (fileMaxSize == Zero)
            {
                return false;
            }
            // Proceeds only when count % checkInterval equals 1, e.g. with the default 100 at IDs
            // 1, 101, 201 and so on, rather than on every write.
            if (count % checkInterval != CountFirst)
            {
                return false;
            }
            try
            {
                // Reading Length throws if the file is missing or cannot be read; the catch below
                // turns that into false.
                FileInfo fc = new FileInfo(log_path);
                long fileSize = fc.Length;

                // Rotation starts at the limit itself: a file of exactly fileMaxSize bytes is
                // renamed.
                if (fileSize < fileMaxSize)
                {
                    return false;
                }
                //with exclusive control
                lock (thisLock)
                {
                    // The write methods call this while already holding thisLock, and Monitor
                    // locks re-enter on the same thread, so this does not block. Closing the
                    // source closes its listeners and releases the file so it can be moved.
                    appTrace.Close();
                    // Only one backup is kept: the previous .bak is deleted first because
                    // File.Move fails when the target exists.
                    File.Delete(log_path + ".bak");
                    File.Move(log_path, log_path + ".bak");
                }

            }
            catch
            {
                //error
                return false;
            }

            // true only when the log file was renamed to .bak.
            return true;
        }

    }
}
