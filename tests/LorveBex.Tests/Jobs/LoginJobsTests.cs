using System.Linq;
using LorveBex.Utils.Tables;
using Xunit;

namespace LorveBex.Tests.Jobs
{
    /// <summary>A1–A6: log in, resume the session, forgotten password, terms, change password, log out.</summary>
    public class LoginJobsTests : AppSession
    {
        [Fact]
        public void A1_LogIn_GoodPasswordOpensHome_WrongPasswordAndUnacceptedTermsAreRefused()
        {
            StartApp();
            Assert.Equal("LogIn", Shown);

            Device.Type("txtUserName", "1001");
            Device.Type("txtPassword", "123456");
            Device.Tap("btnLogin");
            Assert.Contains("syarat dan ketentuan", Device.Dialog.Message);
            Device.Answer("accept");

            Device.Check("chkWellarioLogin");
            Device.Type("txtPassword", "999999");
            Device.Tap("btnLogin");
            Assert.Equal("User Id atau Password salah.", Device.Dialog.Message);
            Device.Answer("accept");
            Assert.Equal("LogIn", Shown);

            Device.Type("txtPassword", "123456");
            var screen = Device.Tap("btnLogin");
            Assert.Equal("Home", Shown);
            Assert.Contains("User ID : 1001 - Budi Santoso", screen);
            Assert.Equal("1001", App.CurrentUser.USERID);
        }
    }
}
