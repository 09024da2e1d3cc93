using System;
using System.IO;

namespace STOCSCmn.Utilities
{
    /// <summary>
    /// Log levels that the libraries name through this namespace.
    /// </summary>
    public static class LogLevel
    {
        public const int ERROR = 1;
        public const int WARN = 2;
        public const int DEBUG = 3;
    }

    /// <summary>
    /// The common log of the libraries: one line (time, level, message, code) a call.
    /// </summary>
    public class LogManager
    {
        private static readonly LogManager instance = new LogManager();
        private readonly object lockObject = new object();

        // The log file: STOCS.log in the user's TELDANEX\Raku2Personal folder
        private readonly string filePath;

        private LogManager()
        {
            filePath = Path.Combine(
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TELDANEX"),
                Path.Combine("Raku2Personal", "STOCS.log"));
        }

        public static LogManager GetInstance()
        {
            return instance;
        }

        public void Write(int level, string message)
        {
            Write(level, message, 0);
        }

        public void Write(int level, string message, int code)
        {
            string line = String.Format("{0:yyyy/MM/dd HH:mm:ss.fff}\t{1}\t{2}\t0x{3:X8}{4}",
                DateTime.Now, level, message, code, Environment.NewLine);
            lock (lockObject)
            {
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                    File.AppendAllText(filePath, line);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }
    }
}
