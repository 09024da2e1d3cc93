using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using TELDANEX.DORBETRA.Image.ScanToOffice.ScantoMobileRemote;
using Xunit;
using R = TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.Properties.Resources;

namespace ScanToOffice.Tests
{
    public class ScanToMobileTransTests
    {
        private const string Log = "ScanToMobileTrans.log";
        private static readonly string Trans = Path.Combine(Proc.Bin, "ScanToMobileTrans.exe");

        [Fact]
        public void StartErrorsAreShown()
        {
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
                run.Settings(Proc.FreeUdpPort(), "pw");
                run.Start(Trans, "2", "0409", "");
                run.WaitLog(Log, "Preparing connection OK");
                if (ChannelServices.GetChannel("ipc client") == null)
                    ChannelServices.RegisterChannel(new IpcClientChannel(), false);
                var remote = (RemoteObjectClass)Activator.GetObject(typeof(RemoteObjectClass),
                    "ipc://Port_Raku2_" + Environment.UserDomainName + "_" + run.User + "/scantomobiletrans.rem");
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
                Assert.Equal(1234L, remote.GetTotalFileSize());
                Assert.True(remote.SetForeground());
            }
        }
    }
}
