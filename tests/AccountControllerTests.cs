using System.IO;
using System.Xml;
using STOAccountInfo.Controller;
using STOAccountInfo.Utilities;
using Xunit;

namespace ScanToOffice.Tests
{
    public class AccountControllerTests
    {
        [Fact]
        public void SaveEncryptsKeepsBackupAndGetReadsBack()
        {
            string dir = Path.Combine(TestHome.AppData(), "TELDANEX", "Raku2Personal");
            string file = Path.Combine(dir, "SendToSalesforceSetting.xml");

            Assert.Equal(0, AccountController.Save("user@example.com", "pass1", "TOKEN1"));
            string first = File.ReadAllText(file);
            Assert.DoesNotContain("pass1", first);
            Assert.DoesNotContain("user@example.com", first);
            var doc = new XmlDocument();
            doc.LoadXml(first);
            Assert.Equal(3, doc.SelectNodes("/configuration/account/add").Count);

            Assert.Equal(0, AccountController.Save("other@example.com", "pass2", "TOKEN2"));
            Assert.Equal(first, File.ReadAllText(Path.Combine(dir, "SendToSalesforceSetting.bak")));

            string user, password, token;
            Assert.Equal(0, AccountController.Get(out user, out password, out token));
            Assert.Equal(new[] { "other@example.com", "pass2", "TOKEN2" }, new[] { user, password, token });
        }

        [Fact]
        public void GetWithoutFileGivesEmptyValues()
        {
            TestHome.AppData();
            string user, password, token;
            Assert.Equal(0, AccountController.Get(out user, out password, out token));
            Assert.Equal(new[] { "", "", "" }, new[] { user, password, token });
        }

        [Fact]
        public void GetOfUnreadableFileGivesOtherError()
        {
            string dir = Path.Combine(TestHome.AppData(), "TELDANEX", "Raku2Personal");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "SendToSalesforceSetting.xml"),
                "<configuration><account><add key=\"password\" value=\"not base64!\"/></account></configuration>");
            string user, password, token;
            Assert.Equal(CommonConst.RC_CFG_ACCOUNT_SETTING_OTHER_ERROR, AccountController.Get(out user, out password, out token));
        }
    }
}
