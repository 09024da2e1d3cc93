/*
 * Runs the ScanToSFUpload controllers and Example.exe against SalesforceStub.exe, which listens on
 * port 58089 and writes each uploaded file into a "created" folder. Each test starts the stub
 * through a Proc and may write a UserSetting.xml that makes the upload dialog close itself. It
 * then drives Example.exe as a separate process or runs BaseController directly through Request.
 * Results are checked from response codes, GlobalInfo, the processes' output and the bytes of the
 * files the stub saved.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ScanToSFUpload.Controller;
using ScanToSFUpload.Data;
using ScanToSFUpload.Utilities;
using Xunit;

namespace ScanToOffice.Tests
{
    /// <summary>ScanToSFUpload against the Salesforce stand-in, on the port that the example's and the tests' .config name.</summary>
    public class SalesforceTests
    {
        /// <summary>
        /// Four levels up from the test binary's folder is the root from which the stub and example
        /// builds are found in their Debug net48 output folders.
        /// </summary>
        private static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", ".."));
        private static readonly string StubExe = Path.Combine(Root, "stubs", "salesforce", "bin", "Debug", "net48", "SalesforceStub.exe");
        private static readonly string ExampleExe = Path.Combine(Root, "example", "bin", "Debug", "net48", "Example.exe");

        /// <summary>
        /// Page size and stall count reach the stub as text, and the defaults give two records a
        /// page and no stalled queryMore. Waiting for "listening" keeps a request from reaching the
        /// port before the stub accepts connections.
        /// </summary>
        private static Process StartStub(Proc run, string created, string pageSize = "2", string stallQueryMore = "0")
        {
            Process stub = run.Start(StubExe, "--port", "58089", "--out", created, "--page-size", pageSize, "--stall-query-more", stallQueryMore);
            run.WaitOutput(stub, "listening");
            return stub;
        }

        /// <summary>UserSetting.xml with the upload dialog closing by itself.</summary>
        private static void AutoCloseSetting(string appData, string timeout = "30000")
        {
            // This is the same ScanToSF folder where the login test finds UserSetting.xml.
            // addTimeOut is fixed at 600000 and timeOut takes the argument, so "3000" gives the
            // search-timeout test a three-second limit.
            string dir = Path.Combine(appData, "TELDANEX", "ScanToOffice", "ScanToSF");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "UserSetting.xml"), "<configuration><connect><add key=\"addTimeOut\" value=\"600000\" />"
                + "<add key=\"timeOut\" value=\"" + timeout + "\" /></connect><uploadView><add key=\"autoCloseAfterUpload\" value=\"1\" /></uploadView></configuration>");
        }

        /// <summary>
        /// Arguments after type are read in pairs: each even index is a key and the item after it
        /// is its value. For example, ("Username", "u", "Password", "p") sets two entries beside
        /// "Type".
        /// </summary>
        private static ResponseParam Request(string type, params object[] keysAndValues)
        {
            var request = new RequestParam();
            request.ParamTable["Type"] = type;
            for (int i = 0; i < keysAndValues.Length; i += 2) request.ParamTable[keysAndValues[i]] = keysAndValues[i + 1];
            return Ui.Run(() => BaseController.Create(request).Run());
        }

        [Fact]
        public void ExampleLogsInDescribesSearchesUploadsAndLogsOut()
        {
            using (var run = new Proc())
            {
                string created = Path.Combine(run.Home, "created");
                Process stub = StartStub(run, created);
                AutoCloseSetting(Path.Combine(run.Home, ".config"));
                string doc1 = Path.Combine(run.Home, "doc1.pdf"), doc2 = Path.Combine(run.Home, "doc2.pdf");
                byte[] data1 = TestHome.RandomFile(doc1, 300000), data2 = TestHome.RandomFile(doc2, 100000);

                Process example = run.Start(ExampleExe, "user@example.com", "Secret1", "TOK123", "Account", "acme", doc1, doc2);
                Assert.True(example.WaitForExit(90000), run.Output(example));
                string output = run.Output(example);
                Assert.Equal(0, example.ExitCode);
                foreach (string line in new[] { "Login: Code 0", "Describe: Code 0", "ChatterEnabled True", "Name \"Account Name\" string",
                    "Birthdate \"Birthdate\" date", "Search: Code 0", "001000000000003AAA | Acme Logistics | 06-5555-6666 | 2026/03/10 12:00 | Taro Yamada",
                    "Upload: Code 0 ReturnIdx 2", "Logout: Code 0" })
                    Assert.Contains(line, output);
                // The stand-in's Contact has no Email: the column is dropped.
                Assert.DoesNotContain("Email", output);
                // "acme" matches three Accounts and a page holds two, so the stub must have been
                // asked for a second page with queryMore.
                Assert.Contains("queryMore", run.Output(stub));
                // Single also asserts that each document was saved exactly once. The 0F7 and 00P
                // prefixes tell which kind of record the stub created for each file.
                Assert.Equal(data1, File.ReadAllBytes(Directory.GetFiles(created, "0F7*_doc1.pdf").Single()));
                Assert.Equal(data2, File.ReadAllBytes(Directory.GetFiles(created, "00P*_doc2.pdf").Single()));

                // Searching Contact instead checks that the birthdate column is printed in the
                // yyyy/MM/dd form.
                example = run.Start(ExampleExe, "user@example.com", "Secret1", "TOK123", "Contact", "suzuki", doc1, doc2);
                Assert.True(example.WaitForExit(90000), run.Output(example));
                Assert.Contains("003000000000001AAA | Suzuki | 1980/04/01", run.Output(example));
            }
        }

        [Fact]
        public void LoginChecksThePasswordAndKeepsUserSettings()
        {
            // TestHome.AppData points the application-data folder at a fresh directory, so the
            // settings file starts absent.
            string settings = Path.Combine(TestHome.AppData(), "TELDANEX", "ScanToOffice", "ScanToSF", "UserSetting.xml");
            using (var run = new Proc())
            {
                StartStub(run, Path.Combine(run.Home, "created"));
                ResponseParam response = Request("Login", "Username", "user@example.com", "Password", "wrong", "SecurityToken", "TOK123");
                Assert.Equal(CommonConst.RC_INVALID_LOGIN, response.ParamTable["Code"]);
                // Even a failed login leaves a UserSetting.xml behind.
                Assert.True(File.Exists(settings));

                // The second login finds 45000 in GlobalInfo.Timeout, which shows it reads the
                // existing file instead of writing defaults over it.
                File.WriteAllText(settings, File.ReadAllText(settings).Replace("\"30000\"", "\"45000\""));
                response = Request("Login", "Username", "user@example.com", "Password", "Secret1", "SecurityToken", "TOK123");
                Assert.Equal(0, response.ParamTable["Code"]);
                Assert.Equal(45000, GlobalInfo.Timeout);
                Assert.Equal("005000000000001AAA", GlobalInfo.UserId);
            }
        }

        [Fact]
        public void ASearchWhoseLaterPageNeverComesTimesOut()
        {
            using (var run = new Proc())
            {
                // One record a page: "acme" finds three, and the second queryMore gets no answer.
                StartStub(run, Path.Combine(run.Home, "created"), "1", "2");
                // With a 3000 timeout the client gives up on the stalled page well inside the
                // 60-second wait for the example to exit.
                AutoCloseSetting(Path.Combine(run.Home, ".config"), "3000");
                Process example = run.Start(ExampleExe, "user@example.com", "Secret1", "TOK123", "Account", "acme", "a.pdf", "b.pdf");
                Assert.True(example.WaitForExit(60000), run.Output(example));
                Assert.Contains("Search: Code " + CommonConst.RC_CLIENT_TIMEOUT, run.Output(example));
            }
        }

        [Fact]
        public void SearchBeforeLoginIsRefused()
        {
            // GlobalInfo is shared by tests in this process, and clearing ColumnInfo is what puts
            // the controller back in its not-logged-in state here.
            GlobalInfo.ColumnInfo = null;
            ResponseParam response = Request("Search", "ObjName", "Account", "StrSearch", "acme", "SearchNum", 50u);
            Assert.Equal(ErrorHandler.SystemErrors.ERR_WITHOUT_LOGIN, response.ParamTable["Code"]);
        }

        [Fact]
        public void UploadReportsAMissingFileAndLogsInAgainWhenTheSessionExpired()
        {
            // This fresh folder holds the auto-close setting, so the upload dialog closes without
            // a handler.
            AutoCloseSetting(TestHome.AppData());
            using (var run = new Proc())
            {
                string created = Path.Combine(run.Home, "created");
                Process stub = StartStub(run, created);
                Assert.Equal(0, Request("Login", "Username", "user@example.com", "Password", "Secret1", "SecurityToken", "TOK123").ParamTable["Code"]);
                string doc = Path.Combine(run.Home, "doc.pdf");
                byte[] data = TestHome.RandomFile(doc, 50000);
                var files = new List<ChatterInfo>
                {
                    new ChatterInfo { AddressID = "001000000000001AAA", FilePath = doc, SaveName = "doc.pdf", Message = "m", Description = "", Method = 0 },
                    new ChatterInfo { AddressID = "001000000000001AAA", FilePath = Path.Combine(run.Home, "gone.pdf"), SaveName = "gone.pdf", Message = "", Description = "", Method = 1 },
                };
                // The second entry's file does not exist. The upload answers RC_UPLOAD_NOFILE and
                // names "gone.pdf" in ErrorFile, while ReturnIdx stays 0 although the first file
                // exists.
                ResponseParam response = Request("Upload", "ChatterInfo", files, "StartIndex", 0u);
                Assert.Equal(CommonConst.RC_UPLOAD_NOFILE, response.ParamTable["Code"]);
                Assert.Equal("gone.pdf", response.ParamTable["ErrorFile"]);
                Assert.Equal(0u, response.ParamTable["ReturnIdx"]);

                // A restarted stand-in has forgotten the session.
                stub.Kill();
                // Waiting for exit frees port 58089 before a new stub binds it.
                stub.WaitForExit();
                stub = StartStub(run, created);
                // The new stub rejects the old session with INVALID_SESSION_ID, and the upload
                // still succeeds after logging in again. ReturnIdx 1 is one past the single entry
                // sent.
                response = Request("Upload", "ChatterInfo", files.Take(1).ToList(), "StartIndex", 0u);
                Assert.Equal(0, response.ParamTable["Code"]);
                Assert.Equal(1u, response.ParamTable["ReturnIdx"]);
                Assert.Contains("fault INVALID_SESSION_ID", run.Output(stub));
                Assert.Equal(data, File.ReadAllBytes(Directory.GetFiles(created, "0F7*_doc.pdf").Single()));
            }
        }
    }
}
