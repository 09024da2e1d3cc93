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
            return TestHome.JobIni(run.Home, files);
        }

        private static string Scan(Proc run, string name, int size)
        {
            string path = Path.Combine(run.Home, name);
            TestHome.RandomFile(path, size);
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
    

        [Fact]
        public void WaitingFilesGoAtStartAndARefusedFileIsListedAndSaved()
        {
            using (var run = new Proc())
            {
                int port = Proc.FreeUdpPort();
                run.Settings(port, "pw1", waitConnect: true);
                string job = Job(run, Scan(run, "a.jpg", 100000), Scan(run, "b.jpg", 50000));
                Assert.True(run.Start(Mobile, job).WaitForExit(60000));
                Process device = run.Start(Proc.DeviceExe, "--pc-port", port.ToString(), "--out", Path.Combine(run.Home, "r"),
                    "--password", "pw1", "--name", "Phone A", "--error-file", "b.jpg");
                run.WaitOutput(device, "accepted");
                System.Threading.Thread.Sleep(2000);
                Assert.DoesNotContain("SFN", run.Output(device));

                Proc.Click("ScanToMobileTrans", 63, 360);                  // Start sending
                run.WaitOutput(device, "SFN b.jpg 50000 bytes -> AFN 0x00040001");
                Assert.Contains("received a.jpg 100000 bytes", run.Output(device));
                run.WaitLog(Log, "Disconnected by From NG Data for myself");

                Proc.Click("ScanToMobileTrans", 110, 37);                  // the failure link
                Proc.Click("Files that could not be sent", 430, 21);       // Save...
                string saved = Path.Combine(run.Home, "errors.txt");
                Proc.Click("Save As", 315, 337);                           // the file name
                Proc.XDo("type", saved);
                Proc.XDo("key", "Return");
                Proc.Wait(() => File.Exists(saved), 20, saved);
                Assert.Equal("Phone A\tb.jpg" + System.Environment.NewLine, File.ReadAllText(saved));
            }
        }

        [Fact]
        public void CancelDuringASendSendsTheCancelPacket()
        {
            using (var run = new Proc())
            {
                int port = Proc.FreeUdpPort();
                run.Settings(port, "pw1", waitConnect: true);
                string big = Scan(run, "big.jpg", 20000000);
                Assert.True(run.Start(Mobile, Job(run, big)).WaitForExit(60000));
                Process device = run.Start(Proc.DeviceExe, "--pc-port", port.ToString(), "--out", Path.Combine(run.Home, "r"),
                    "--password", "pw1", "--slow", "20");
                run.WaitOutput(device, "accepted");
                Proc.Click("ScanToMobileTrans", 63, 360);                  // Start sending
                run.WaitOutput(device, "SFN big.jpg");
                Proc.Click("ScanToMobileTrans", 169, 360);                 // Cancel
                run.WaitOutput(device, "SFD big.jpg ended with send status 1", 60);
                run.WaitLog(Log, "On Button[Stop Sending]");
            }
        }

        [Fact]
        public void ADeviceThatGoesAwayLosesItsPanel()
        {
            using (var run = new Proc())
            {
                int port = Proc.FreeUdpPort();
                run.Settings(port, "pw1");
                run.Start(Path.Combine(Proc.Bin, "ScanToMobileTrans.exe"), "2", "0409", "");
                run.WaitLog(Log, "Preparing connection OK");
                Process device = run.Start(Proc.DeviceExe, "--pc-port", port.ToString(), "--out", Path.Combine(run.Home, "r"), "--password", "pw1", "--name", "Phone B");
                run.WaitLog(Log, "Connected\t127.0.0.1\tPhone B");
                device.Kill();
                // No announcement for 45 s: the device is removed with its panel.
                run.WaitLog(Log, "Delete DeviceInfo Of No UDP\tPhone B", 60);
            }
        }
    }
}
