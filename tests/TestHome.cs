using System;
using System.IO;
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
    }
}
