using System.IO;
using System.Linq;
using System.Diagnostics;
using Xunit;

namespace ScanToOffice.Tests
{
    /// <summary>ScanToMobile, ScanToMobileTrans and the device stand-in, each a process of its own.</summary>
    public class MobileDeviceTests
    {
        private const string Log = "ScanToMobileTrans.log";
        private static readonly string Mobile = Path.Combine(Proc.Bin, "ScanToMobile.exe");

        private static string Job(Proc run, params string[] files)
        {
            string job = Path.Combine(run.Home, "job.ini");
            File.WriteAllText(job, "[INFO]\r\nApplication=Raku2\r\n[FILES]\r\nFileCount=" + files.Length + "\r\n"
                + string.Concat(files.Select((f, i) => "File" + (i + 1) + "=" + f + "\r\n")));
            return job;
        }

        private static string Scan(Proc run, string name, int size)
        {
            string path = Path.Combine(run.Home, name);
            byte[] data = new byte[size];
            new System.Random(size).NextBytes(data);
            File.WriteAllBytes(path, data);
            return path;
        }

        [Fact]
        public void JobFilesArriveAtTheDevice()
        {
            using (var run = new Proc())
            {
                int port = Proc.FreeUdpPort();
                run.Settings(port, "pw1");
                string a = Scan(run, "a.jpg", 300000), b = Scan(run, "b.jpg", 200000);
                byte[] dataA = File.ReadAllBytes(a), dataB = File.ReadAllBytes(b);
                string job = Job(run, a, b);
                Process mobile = run.Start(Mobile, job);
                Assert.True(mobile.WaitForExit(60000));
                Assert.Equal(0, mobile.ExitCode);
                Assert.False(File.Exists(job));

                string received = Path.Combine(run.Home, "received");
                Process device = run.Start(Proc.DeviceExe, "--pc-port", port.ToString(), "--out", received, "--password", "pw1", "--name", "Phone A");
                run.WaitOutput(device, "received b.jpg");
                Assert.Equal(dataA, File.ReadAllBytes(Path.Combine(received, "a.jpg")));
                Assert.Equal(dataB, File.ReadAllBytes(Path.Combine(received, "b.jpg")));
                run.WaitLog(Log, "Connected\t127.0.0.1\tPhone A");
                // Files flagged Delete are removed once every device has them.
                Proc.Wait(() => !File.Exists(a) && !File.Exists(b), 20, "the sent files to be deleted");
            }
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            using (var run = new Proc())
            {
                int port = Proc.FreeUdpPort();
                run.Settings(port, "pw1");
                run.Start(Path.Combine(Proc.Bin, "ScanToMobileTrans.exe"), "2", "0409", "");
                run.WaitLog(Log, "Preparing connection OK");
                Process device = run.Start(Proc.DeviceExe, "--pc-port", port.ToString(), "--out", Path.Combine(run.Home, "r"), "--password", "nope");
                Assert.True(device.WaitForExit(30000));
                Assert.Equal(2, device.ExitCode);
                Assert.Contains("refused 0x00020001", run.Output(device));
                Assert.DoesNotContain("Connected\t", run.Log(Log));
            }
        }
    }
}
