/*
 * Tests ScanToMobileTrans in two ways. Started as a separate process through Proc, it is judged by
 * lines in ScanToMobileTrans.log and by remoting calls. TcpConnect and ErrorListForm are tested
 * in-process. The remoting tests reach the running program's object through a single IPC client
 * channel, at a port name built from the Proc's user. The tray test clicks the window and tray
 * menu through Proc.XDo under a trayer panel, and the socket test counts /proc/self/fd, so these
 * tests need a Linux desktop under Mono.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Windows.Forms;
using TELDANEX.DORBETRA.Image.ScanToOffice.ScantoMobileRemote;
using TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans;
using TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.network;
using Xunit;
using R = TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.Properties.Resources;

namespace ScanToOffice.Tests
{
    public class ScanToMobileTransTests
    {
        private const string Log = "ScanToMobileTrans.log";
        private static readonly string Trans = Path.Combine(Proc.Bin, "ScanToMobileTrans.exe");

        /// <summary>
        /// A channel name can be registered only once per process, so this flag registers
        /// tests-client at most once.
        /// </summary>
        private static bool clientRegistered;

        /// <summary>The remoting object of the run's ScanToMobileTrans, as ScanToMobile reaches it.</summary>
        private static RemoteObjectClass Remote(Proc run)
        {
            if (!clientRegistered)
            {
                ChannelServices.RegisterChannel(new IpcClientChannel(new Hashtable { { "name", "tests-client" } }, null), false);
                clientRegistered = true;
            }
            // The URI is the port name built from run.User plus the object name
            // scantomobiletrans.rem.
            return (RemoteObjectClass)Activator.GetObject(typeof(RemoteObjectClass),
                "ipc://Port_Raku2_" + Environment.UserDomainName + "_" + run.User + "/scantomobiletrans.rem");
        }

        [Fact]
        public void StartErrorsAreShown()
        {
            // Each case pairs arguments with the logged message. A wrong count gives 2 or 3, "zz"
            // in place of "0409" gives 4, and correct arguments with no settings written give 13.
            var cases = new[]
            {
                new { Args = new string[0], Message = R.MsgNoArgs },
                new { Args = new[] { "2", "0409" }, Message = string.Format(R.MsgInternalError, 2) },
                new { Args = new[] { "3", "0409", "" }, Message = string.Format(R.MsgInternalError, 3) },
                new { Args = new[] { "2", "zz", "" }, Message = string.Format(R.MsgInternalError, 4) },
                new { Args = new[] { "2", "0409", "" }, Message = string.Format(R.MsgInternalError, 13) },
            };
            foreach (var c in cases)
            {
                using (var run = new Proc())
                {
                    // Each case runs in its own Proc, so one started program cannot affect the
                    // next case's log.
                    run.Start(Trans, c.Args);
                    run.WaitLog(Log, "Display message\t" + c.Message);
                }
            }
        }

        [Fact]
        public void ServesTheRemotingCallsOfAnotherProcess()
        {
            using (var run = new Proc())
            {
                // Settings with a free UDP port and a password come first; without them, start
                // ends with error 13.
                run.Settings(Proc.FreeUdpPort(), "pw");
                run.Start(Trans, "2", "0409", "");
                run.WaitLog(Log, "Preparing connection OK");
                RemoteObjectClass remote = Remote(run);
                Assert.Equal(2, remote.GetStatus());
                Assert.Equal(string.Empty, remote.GetLastErrorMessage());
                string a = Path.Combine(run.Home, "a.jpg"), b = Path.Combine(run.Home, "b.jpg");
                File.WriteAllBytes(a, new byte[1000]);
                File.WriteAllBytes(b, new byte[234]);
                var files = new ArrayList
                {
                    new SendFile { filePath = a, fileURI = "", ActionFlag = SendFile.ActionFile.Delete },
                    new SendFile { filePath = b, fileURI = "", ActionFlag = SendFile.ActionFile.None },
                };
                Assert.True(remote.AddFileList(files));
                Assert.Equal(2, remote.GetTotalFileNumber());
                // The files hold 1000 and 234 bytes, so the total is 1234 over two files, whatever
                // their ActionFlag.
                Assert.Equal(1234L, remote.GetTotalFileSize());
                Assert.True(remote.SetForeground());
            }
        }
    

        [Fact]
        public void ARefusedConnectLeavesNoSocketOpen()
        {
            int port;
            // Port 0 lets the system choose a free port. Stopping the listener closes it, so a
            // connect to it is refused.
            var listener = new TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Action refused = () => Assert.Throws<SocketException>(() => new TcpConnect().Connect("127.0.0.1", port, 5000));
            refused();                          // the runtime opens its own socket machinery once
            // /proc/self/fd lists this process's open descriptors. Ten refused connects may add
            // fewer than five.
            int before = Directory.GetFiles("/proc/self/fd").Length;
            for (int i = 0; i < 10; i++) refused();
            Assert.True(Directory.GetFiles("/proc/self/fd").Length - before < 5, "refused connects left their sockets open");
        }

        /// <summary>The error list as the main form makes it, closed with a given reason.</summary>
        private sealed class ErrorList : ErrorListForm
        {
            public ErrorList() : base(new System.Collections.Generic.List<ErrFileInfo>(), "") { }

            public bool Closes(CloseReason reason)
            {
                // OnFormClosing may set Cancel, so Closes reports whether the form would actually
                // close for that reason.
                var e = new FormClosingEventArgs(reason, false);
                OnFormClosing(e);
                return !e.Cancel;
            }
        }

        [Fact]
        public void TheErrorListOnlyHidesOnTheUsersCloseAndLetsShutdownThrough()
        {
            Ui.Run(() =>
            {
                var list = new ErrorList();
                try
                {
                    // A user close is cancelled and the form hidden, while a shutdown close is not
                    // cancelled.
                    Assert.False(list.Closes(CloseReason.UserClosing));
                    Assert.False(list.Visible);
                    Assert.True(list.Closes(CloseReason.WindowsShutDown));
                }
                finally
                {
                    list.Dispose();
                    Application.DoEvents();     // Mono takes the window off the display only here
                }
                return 0;
            });
        }

        [Fact]
        public void TrayMenuShowsTheVersionAndEndDeletesTheSentFiles()
        {
            using (var run = new Proc())
            {
                run.Settings(Proc.FreeUdpPort(), "pw");
                // trayer gives a 100 by 24 pixel tray at the top right, so the icon's place
                // follows from the display width.
                run.StartProgram("trayer", "--edge", "top", "--align", "right", "--widthtype", "pixel", "--width", "100", "--height", "24");
                run.Start(Trans, "2", "0409", "");
                run.WaitLog(Log, "Preparing connection OK");
                RemoteObjectClass remote = Remote(run);
                string a = Path.Combine(run.Home, "a.jpg");
                File.WriteAllBytes(a, new byte[10]);
                Assert.True(remote.AddFileList(new ArrayList { new SendFile { filePath = a, fileURI = "", ActionFlag = SendFile.ActionFile.Delete } }));
                Proc.Click("ScanToMobileTrans", 391, 360);                 // Close: back to the tray

                int width = int.Parse(Proc.XDo("getdisplaygeometry").Split(' ')[0]);
                Action<int> menu = y =>
                {
                    // A right click 16 pixels from the right edge opens the tray menu. After a
                    // pause, a left click at the given height picks an item.
                    Proc.XDo("mousemove", (width - 16).ToString(), "11", "click", "3");
                    System.Threading.Thread.Sleep(1500);
                    Proc.XDo("mousemove", (width - 100).ToString(), y.ToString(), "click", "1");
                };
                menu(139);                                                 // Version
                Proc.Click("Version information", 264, 85);                // OK
                menu(168);                                                 // End
                run.WaitLog(Log, "ToolStripMenuItem_End_Click");
                // The file flagged Delete is removed when End is chosen.
                Proc.Wait(() => !File.Exists(a), 20, "the file flagged Delete to be deleted");
                run.WaitLog(Log, "End\t楽２モバイル連携");
            }
        }
    }
}
