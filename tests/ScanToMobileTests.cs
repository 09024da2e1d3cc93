/*
 * Tests ScanToMobileMain by calling its Main in-process through reflection and answering its
 * dialogs through Ui. Each test starts with its own temporary folder and with the ScanToMobile key
 * under HKCU removed. The tests cover argument errors, the basic-settings and settings dialogs,
 * job-file checks and the hand-off to ScanToMobileTrans. For the hand-off, TransSide plays the
 * ScanToMobileTrans role: it holds that program's mutex and serves the remoting object on the IPC
 * port ScanToMobile connects to, recording what it is sent.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobile;
using TELDANEX.DORBETRA.Image.ScanToOffice.ScantoMobileRemote;
using Xunit;
using R = TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobile.Properties.Resources;

namespace ScanToOffice.Tests
{
    public class ScanToMobileTests
    {
        private const string REGKEY = @"Software\TELDANEX\ScanToOffice\ScanToMobile";
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "stm-" + Guid.NewGuid().ToString("N"));

        public ScanToMobileTests()
        {
            Directory.CreateDirectory(dir);
            // The false argument means no error if the key is absent. The first-start test depends
            // on there being no saved settings.
            Registry.CurrentUser.DeleteSubKeyTree(REGKEY, false);
        }

        /// <summary>Main as a new process runs it: its static fields as they start.</summary>
        private static int Main(params string[] args)
        {
            // Main's static fields keep their values between calls in one process. Resetting
            // extAppFile, callApp and the private hMutex makes each call see them as they are at
            // process start.
            ScanToMobileMain.extAppFile = string.Empty;
            ScanToMobileMain.callApp = ScanToMobileMain.CallApp.Else;
            typeof(ScanToMobileMain).GetField("hMutex", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // The args array is wrapped as Main's single string[] parameter, and the returned int
            // is the exit code the tests assert.
            return (int)Ui.Call(typeof(ScanToMobileMain), null, "Main", new object[] { args });
        }

        private static Action<Form> Box(Action<string> text, DialogResult answer = DialogResult.OK)
        {
            // The returned handler hands the form's text to the caller's action, then answers the
            // form, with OK by default.
            return f => { text(Ui.Text(f)); Ui.Answer(f, answer); };
        }

        private static void SetBasicSettings(string password)
        {
            string cipher = null;
            // The cipher comes from the program's own Utility.PasswordEncryption, so the dialog
            // decrypts it back to the given password.
            Utility.PasswordEncryption(password, ref cipher);
            RegistryKey key = Registry.CurrentUser.CreateSubKey(REGKEY);
            foreach (string name in new[] { "CHECKED", "AUTOSTART", "WAITCONNECT", "REQUEST" })
                key.SetValue(name, name == "CHECKED" || name == "WAITCONNECT" ? 1 : 0, RegistryValueKind.DWord);
            key.SetValue("PASSWORD", cipher);
            key.SetValue("PORT", "50123");
            key.Close();
        }

        private string JobFile(params string[] files)
        {
            return TestHome.JobIni(dir, files);
        }

        private string DataFile(string name, int size)
        {
            string path = Path.Combine(dir, name);
            TestHome.RandomFile(path, size);
            return path;
        }

        [Fact]
        public void ArgumentErrorsAreShown()
        {
            string text = null;
            // No arguments gives IDS_ERRMSG_03. An unknown switch gives IDS_ERRMSG_07 with 101,
            // and a nonexistent job file gives it with 104, each with exit code 1.
            Assert.Equal(1, Ui.Run(() => Main(), Box(t => text = t)));
            Assert.Equal(R.IDS_ERRMSG_03, text);
            Assert.Equal(1, Ui.Run(() => Main("/x", "y"), Box(t => text = t)));
            Assert.Equal(string.Format(R.IDS_ERRMSG_07, 101), text);
            Assert.Equal(1, Ui.Run(() => Main(Path.Combine(dir, "missing.ini")), Box(t => text = t)));
            Assert.Equal(string.Format(R.IDS_ERRMSG_07, 104), text);
        }

        [Fact]
        public void BasicSettingsDialogShowsChecksAndSavesTheRegistry()
        {
            SetBasicSettings("abc");
            Ui.Run(() => Main("/b"), f =>
            {
                Assert.Equal("abc", Ui.Find<TextBox>(f, "txtPassword").Text);
                Assert.Equal("50123", Ui.Find<TextBox>(f, "txtPort").Text);
                Assert.True(Ui.Find<CheckBox>(f, "chkConnect").Checked);
                // A confirmation of "abd" against "abc" keeps the dialog open with IDS_ERRMSG_01,
                // and PORT stays unchanged in the registry.
                Ui.Find<TextBox>(f, "txtPasswordConf").Text = "abd";
                Ui.Find<Button>(f, "btnOK").PerformClick();
                Assert.Equal(R.IDS_ERRMSG_01, Ui.Find<Label>(f, "lblPwdCom").Text);
                Assert.Equal("50123", Registry.CurrentUser.OpenSubKey(REGKEY).GetValue("PORT"));
                // btnChange opens the detail dialog handled by the second lambda. Its accepted
                // port then shows here as 50200.
                Ui.Find<Button>(f, "btnChange").PerformClick();
                Assert.Equal("50200", Ui.Find<TextBox>(f, "txtPort").Text);
                Ui.Find<TextBox>(f, "txtPasswordConf").Text = "xyz";
                Ui.Find<TextBox>(f, "txtPassword").Text = "xyz";
                Ui.Find<CheckBox>(f, "chkRequest").Checked = true;
                Ui.Find<Button>(f, "btnOK").PerformClick();
            }, detail =>
            {
                Assert.Equal("50123", Ui.Find<TextBox>(detail, "txtPort").Text);
                // 65536 is one past the highest TCP port and is refused with IDS_ERRMSG_20, while
                // 50200 is accepted.
                Ui.Find<TextBox>(detail, "txtPort").Text = "65536";
                Ui.Find<Button>(detail, "btnOK").PerformClick();
                Assert.Equal(R.IDS_ERRMSG_20, Ui.Find<Label>(detail, "lblError").Text);
                Ui.Find<TextBox>(detail, "txtPort").Text = "50200";
                Ui.Find<Button>(detail, "btnOK").PerformClick();
            });
            RegistryKey key = Registry.CurrentUser.OpenSubKey(REGKEY);
            string plain = null;
            Utility.PasswordDecryption((string)key.GetValue("PASSWORD"), ref plain);
            Assert.Equal("xyz", plain);
            Assert.Equal("50200", key.GetValue("PORT"));
            // Only REQUEST changed, through chkRequest. The other three flags keep the values
            // SetBasicSettings wrote.
            Assert.Equal(new object[] { 0, 1, 1, 1 }, new[] { "AUTOSTART", "WAITCONNECT", "REQUEST", "CHECKED" }.Select(n => key.GetValue(n)));
        }

        [Fact]
        public void SettingsDialogShowsAndSavesDeleteFile()
        {
            string settings = Path.Combine(dir, "settings.ini");
            // The [Other] section sits before [config] and the key is written in lower case with
            // spaces. After saving, [Other] is left as it was and the key is rewritten as
            // DELETEFILE=0.
            File.WriteAllText(settings, "[Other]\r\nA=1\r\n[config]\r\ndeletefile = 1\r\n");
            Ui.Run(() => Main("/s", settings), f =>
            {
                CheckBox chk = Ui.Find<CheckBox>(f, "chkDelete");
                Assert.True(chk.Checked);
                chk.Checked = false;
                Ui.Find<Button>(f, "btnOK").PerformClick();
            });
            Assert.Equal("[Other]\r\nA=1\r\n[config]\r\nDELETEFILE=0\r\n", File.ReadAllText(settings));
        }

        [Fact]
        public void JobFilesAreCheckedBeforeSending()
        {
            string text = null;
            // The message names only the missing file's name. The job file is deleted even though
            // the job fails.
            string job = JobFile(DataFile("a.jpg", 10), Path.Combine(dir, "gone.jpg"));
            Assert.Equal(1, Ui.Run(() => Main(job), Box(t => text = t)));
            Assert.Equal(string.Format(R.IDS_ERRMSG_09, "gone.jpg"), text);
            Assert.False(File.Exists(job));

            // A zero-byte file fails with IDS_ERRMSG_18.
            job = JobFile(DataFile("empty.jpg", 0));
            Assert.Equal(1, Ui.Run(() => Main(job), Box(t => text = t)));
            Assert.Equal(R.IDS_ERRMSG_18, text);

            // 101 files is one over the limit of 100 shown in IDS_ERRMSG_08.
            job = JobFile(Enumerable.Range(0, 101).Select(i => DataFile(i + ".jpg", 1)).ToArray());
            Assert.Equal(1, Ui.Run(() => Main(job), Box(t => text = t)));
            Assert.Equal(string.Format(R.IDS_ERRMSG_08, 100), text);
        }

        /// <summary>The ScanToMobileTrans side of the IPC channel, served by the test for the whole run.</summary>
        private sealed class TransSide
        {
            /// <summary>
            /// Created on first use and kept for the run, because registering a second channel with
            /// the same name throws in one process.
            /// </summary>
            public static readonly TransSide Instance = new TransSide();
            public ArrayList Received;
            public bool BroughtForward;

            private TransSide()
            {
                // ScanToMobileTrans holds this mutex while it runs; held here, ScanToMobile starts no process.
                var held = new ManualResetEvent(false);
                // The mutex is created owned on a background thread that then sleeps forever, so
                // it stays held. WaitOne keeps the constructor from going on until the mutex
                // exists.
                var thread = new Thread(() => { new Mutex(true, "ScanToMobileTrans.exe_Raku2"); held.Set(); Thread.Sleep(Timeout.Infinite); });
                thread.IsBackground = true;
                thread.Start();
                held.WaitOne();
                // The port name is built from the user's domain and name. Only one TransSide
                // exists, so this channel name is registered once.
                ChannelServices.RegisterChannel(new IpcChannel(new Hashtable { { "name", "trans-side" },
                    { "portName", "Port_Raku2_" + Environment.UserDomainName + "_" + Environment.UserName } }, null, null), false);
                var remote = new RemoteObjectClass();
                // Each handler answers one remote call. The file list is the only call whose
                // argument is kept, in Received.
                remote.NotifyStatus += () => 3;
                remote.NotifyTotalFileNumber += () => 0;
                remote.NotifyTotalFileSize += () => 0L;
                remote.NotifyForeground += () => BroughtForward = true;
                remote.NotifyLastErrorMessage += () => string.Empty;
                remote.NotifyFileList += list => { Received = list; return true; };
                RemotingServices.Marshal(remote, "scantomobiletrans.rem");
            }
        }

        [Fact]
        public void JobHandsTheFilesToScanToMobileTrans()
        {
            SetBasicSettings("abc");
            string a = DataFile("a.jpg", 300000), b = DataFile("b.jpg", 200000);
            string job = JobFile(a, b);
            var trans = TransSide.Instance;
            // Exit code 0 means the hand-off succeeded. The list arrives in job order, with every
            // file flagged Delete, and the job file is removed.
            Assert.Equal(0, Ui.Run(() => Main(job)));
            Assert.Equal(new[] { a, b }, trans.Received.Cast<SendFile>().Select(f => f.filePath));
            Assert.All(trans.Received.Cast<SendFile>(), f => Assert.Equal(SendFile.ActionFile.Delete, f.ActionFlag));
            Assert.False(File.Exists(job));
        }

        [Fact]
        public void FirstStartShowsGuidanceThenBasicSettingsThenBringsTransForward()
        {
            string text = null;
            // With no registry key, /e shows the guidance with IDS_DLGMSG_01. Cancel returns 1 and
            // saves nothing.
            Assert.Equal(1, Ui.Run(() => Main("/e"), f => { text = Ui.Find<Label>(f, "lblMessage").Text; Ui.Answer(f, DialogResult.Cancel); }));
            Assert.Equal(R.IDS_DLGMSG_01, text);
            Assert.Null(Registry.CurrentUser.OpenSubKey(REGKEY));

            var trans = TransSide.Instance;
            // Instance is shared by all tests, so the flag is reset before this run.
            trans.BroughtForward = false;
            // The handlers answer, in order, the guidance box with OK, the basic settings with a
            // matching password, and a final box expected to show IDS_ERRMSG_17.
            Assert.Equal(0, Ui.Run(() => Main("/e"), Box(t => text = t), f =>
            {
                Ui.Find<TextBox>(f, "txtPassword").Text = "pw1";
                Ui.Find<TextBox>(f, "txtPasswordConf").Text = "pw1";
                Ui.Find<Button>(f, "btnOK").PerformClick();
            }, Box(t => text = t)));
            Assert.Equal(R.IDS_ERRMSG_17, text);
            Assert.True(trans.BroughtForward);
            Assert.Equal(1, Registry.CurrentUser.OpenSubKey(REGKEY).GetValue("CHECKED"));
        }
    }
}
