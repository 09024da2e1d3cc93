using System;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ScanToOffice.Tests
{
    /// <summary>
    /// Points the user's application data folder (Mono: XDG_CONFIG_HOME) at a fresh temporary folder.
    /// </summary>
    internal static class TestHome
    {
        public static string AppData()
        {
            string dir = Path.Combine(Path.GetTempPath(), "stotest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
            Assert.Equal(dir, Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            return dir;
        }

        /// <summary>A scanner host's job file (Application Raku2) in the folder, naming the files.</summary>
        public static string JobIni(string dir, params string[] files)
        {
            string job = Path.Combine(dir, "job.ini");
            File.WriteAllText(job, "[INFO]\r\nApplication=Raku2\r\n[FILES]\r\nFileCount=" + files.Length + "\r\n"
                + string.Concat(files.Select((f, i) => "File" + (i + 1) + "=" + f + "\r\n")));
            return job;
        }

        /// <summary>Writes a file of that many random bytes and returns them.</summary>
        public static byte[] RandomFile(string path, int size)
        {
            byte[] data = new byte[size];
            new Random(size).NextBytes(data);
            File.WriteAllBytes(path, data);
            return data;
        }
    }
}
