/*
 * Drives the app through a simulated device against a local test server to check logging in,
 * resuming a stored session, losing it to a second phone, the forgotten-password mail, the terms
 * page, changing the password and logging out. Each test begins with an inherited helper
 * (StartApp, LogInToHome) and then types, taps and answers dialogs. After each step it asserts the
 * screen named by Shown, the dialog text, the local Users table and the server's recorded state.
 * The nested Observer adapts a delegate to IObserver, so the password-change test can record the
 * URLs of server requests.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using LorveBex.Utils.Tables;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;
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

            // The terms box is still unchecked, so a correct user ID and password are refused with
            // the terms dialog first; the box is only checked further down.
            Device.Type("txtUserName", "1001");
            Device.Type("txtPassword", "123456");
            Device.Tap("btnLogin");
            Assert.Contains("syarat dan ketentuan", Device.Dialog.Message);
            Device.Answer("accept");

            Device.Check("chkWellarioLogin");
            // With terms accepted, a wrong password gives the credentials error and leaves the app
            // on LogIn.
            Device.Type("txtPassword", "999999");
            Device.Tap("btnLogin");
            Assert.Equal("User Id atau Password salah.", Device.Dialog.Message);
            Device.Answer("accept");
            Assert.Equal("LogIn", Shown);

            Device.Type("txtPassword", "123456");
            var screen = Device.Tap("btnLogin");
            Assert.Equal("Home", Shown);
            Assert.Contains("User ID : 1001 - Budi Santoso", screen);
            // CurrentUser is only checked after the successful attempt; the refused ones above do
            // not move off LogIn.
            Assert.Equal("1001", App.CurrentUser.USERID);
        }

        /// <summary>
        /// Counts rows in the app's local Users table, read through Device.Invoke like the other
        /// reads of app state; the tests expect 0 once a session is wiped.
        /// </summary>
        int StoredUsers() => Device.Invoke(() => App.CARDatabase.Connection.Table<Users>().Count());

        [Fact]
        public void A2_StartAgain_StoredSessionOpensHome_StoredUserOfAnOldVersionMustLogIn()
        {
            LogInToHome("1002", "234567");

            // A second start after logging in goes straight to Home from the stored user, without
            // the LogIn screen.
            var screen = StartApp();
            Assert.Equal("Home", Shown);
            Assert.Contains("User ID : 1002 - Sari Wulandari", screen);

            Device.Invoke(() =>
            {
                // Rewriting the stored user's VERSION to an older value makes the next start
                // refuse the stored session: LogIn is shown and the Users table ends up empty.
                var user = App.CARDatabase.Connection.Table<Users>().First();
                user.VERSION = "0.9.0.0";
                App.CARDatabase.Connection.Update(user);
            });
            StartApp();
            Assert.Equal("LogIn", Shown);
            Assert.Equal(0, StoredUsers());
        }

        [Fact]
        public async Task A2_LogInOnASecondPhone_FirstPhoneIsToldTheUserIsInUseElsewhereAndMustLogInAgain()
        {
            LogInToHome("1002", "234567");
            // Waits for the sync after login before the second phone logs in with the same
            // credentials over plain HTTP.
            WaitForSync();

            // The second phone logs in as the same user.
            using (var phone2 = new HttpClient())
                Assert.Contains("\"Status\":true", await phone2.GetStringAsync(Server.BaseUrl + "User/Login?UserId=1002&Password=234567"));

            // The next tap on the first phone brings the in-use message; accepting it returns to
            // LogIn and deletes the stored user.
            Device.Tap("btnFAQ");
            Assert.Equal("User ini sudah digunakan di perangkat lain, silahkan login kembali.", Device.Dialog.Message);
            Device.Answer("accept");
            Assert.Equal("LogIn", Shown);
            Assert.Equal(0, StoredUsers());

            // Restarting keeps LogIn, because no stored session is left to resume.
            StartApp();
            Assert.Equal("LogIn", Shown);
        }

        [Fact]
        public void A3_ForgottenPassword_MailOfTheUserIsSent_OtherMailIsRefused()
        {
            StartApp();
            Device.Tap("lblForgotPassword");
            Assert.Equal("FormForgotPassword", Shown);
            // Submitting with no user ID is refused before any email is asked for.
            Device.Tap("btnSubmit");
            Assert.Equal("User ID harus diisi.", Device.Dialog.Message);
            Device.Answer("accept");

            Device.Type("txtUserName", "1001");
            Device.Tap("btnSubmit");
            // After a user ID is submitted, txtVerifikasi takes the email; this one fails the
            // format check.
            Device.Type("txtVerifikasi", "budi@mail");
            Device.Tap("btnSubmit");
            Assert.Equal("Alamat Email hanya boleh berisi huruf (a-z), angka (0-9), dan titik (.)", Device.Dialog.Message);
            Device.Answer("accept");

            Device.Type("txtVerifikasi", "sari@mail.example");
            Device.Tap("btnSubmit");
            // A well-formed address that does not match the user ID is refused, and the server's
            // outbox stays empty.
            Assert.Equal("Alamat Email tidak sesuai dengan User ID yang terdaftar.", Device.Dialog.Message);
            Device.Answer("accept");
            Assert.Empty(Server.State.Outbox);

            Device.Type("txtVerifikasi", "budi@mail.example");
            Device.Tap("btnSubmit");
            Assert.Equal("Email konfirmasi Password sudah terkirim melalui email.", Device.Dialog.Message);
            Device.Answer("accept");
            // Only the matching address sends mail, and exactly one message reaches the outbox,
            // addressed to it.
            var mail = Assert.Single(Server.State.Outbox);
            Assert.Equal("budi@mail.example", (string)mail["to"]);

            Device.Tap("btnBack");
            Assert.Equal("LogIn", Shown);
        }

        [Fact]
        public void A4_Terms_OpenFromLogInAndGoBack()
        {
            StartApp();
            var screen = Device.Tap("lblWellarioLogin");
            Assert.Equal("FormKetentuan", Shown);
            Assert.Contains("Syarat dan Ketentuan", screen);
            Assert.Contains("Satu User ID hanya dapat digunakan pada satu perangkat", screen);

            Device.Tap("btnBack");
            Assert.Equal("LogIn", Shown);
        }

        [Fact]
        public void A5_ChangePassword_ShortPasswordIsRefused_NewPasswordLogsIn()
        {
            LogInToHome("1002", "234567");
            Device.Tap("btnDrawMenu");
            // Row 1 of the drawer menu opens password change; row 2, used later, logs out.
            Device.Row("listMenuHome", 1);
            Assert.Equal("FormChangePassword", Shown);

            Device.Type("txtKataSandiLama", "234567");
            Device.Type("txtKataSandiBaru", "12345");
            Device.Type("txtKonfirmasiKataSandiBaru", "12345");
            Device.Tap("btnSubmit");
            // Five characters are refused by the length check before the confirmation is compared.
            Assert.Equal("Password harus lebih besar dari 6 karakter.", Device.Dialog.Message);
            Device.Answer("accept");

            Device.Type("txtKataSandiBaru", "654321");
            Device.Tap("btnSubmit");
            // The new password is now six characters but the confirmation still holds the old
            // five, so the mismatch is refused and the server keeps the old password.
            Assert.Equal("Konfirmasi Password baru harus sama dengan Password baru.", Device.Dialog.Message);
            Device.Answer("accept");
            Assert.Equal("234567", (string)Server.State.Agent("1002")["Password"]);

            Device.Type("txtKonfirmasiKataSandiBaru", "654321");
            Device.Tap("btnSubmit");
            Assert.Equal("Anda yakin akan mengganti Password lama dengan yang baru?", Device.Dialog.Message);
            // Records the path and query of every ASP.NET Core diagnostic event whose payload is
            // an HttpContext, only while the confirmation "Ya" is answered. The lock guards the
            // list because events may arrive from server threads.
            var urls = new List<string>();
            using (DiagnosticListener.AllListeners.Subscribe(new Observer<DiagnosticListener>(l =>
            {
                if (l.Name == "Microsoft.AspNetCore")
                    l.Subscribe(new Observer<KeyValuePair<string, object>>(e => { if (e.Value is HttpContext c) lock (urls) urls.Add(c.Request.Path + c.Request.QueryString); }));
            })))
                Device.Answer("Ya");
            Assert.Equal("Password berhasil diperbaharui.", Device.Dialog.Message);
            // The passwords go in the request's body, not in its URL.
            Assert.Contains(urls, u => u.StartsWith("/api/User/ChangePassword"));
            Assert.DoesNotContain(urls, u => u.Contains("234567") || u.Contains("654321"));
            Device.Answer("accept");
            Assert.Equal("Home", Shown);

            // Lets the sync finish before logging out, then logs in again with the old password,
            // which must now fail.
            WaitForSync();
            Device.Tap("btnDrawMenu");
            Device.Row("listMenuHome", 2);
            LogIn("1002", "234567");
            Assert.Equal("User Id atau Password salah.", Device.Dialog.Message);
            Device.Answer("accept");
            Device.Type("txtPassword", "654321");
            Device.Tap("btnLogin");
            Assert.Equal("Home", Shown);
        }

        [Fact]
        public void A5_ChangePassword_WrongOldPasswordIsRefusedByTheServer_NonMemberIsTurnedAway()
        {
            LogInToHome("1002", "234567");
            Device.Tap("btnDrawMenu");
            Device.Row("listMenuHome", 1);
            // The wrong old password passes the phone's checks and is only refused by the server
            // after "Ya". The form stays open and the server password is unchanged.
            Device.Type("txtKataSandiLama", "111111");
            Device.Type("txtKataSandiBaru", "654321");
            Device.Type("txtKonfirmasiKataSandiBaru", "654321");
            Device.Tap("btnSubmit");
            Device.Answer("Ya");
            Assert.Equal("Password lama salah.", Device.Dialog.Message);
            Device.Answer("accept");
            Assert.Equal("FormChangePassword", Shown);
            Assert.Equal("234567", (string)Server.State.Agent("1002")["Password"]);

            Device.Tap("btnBack");
            WaitForSync();
            Device.Tap("btnDrawMenu");
            Device.Row("listMenuHome", 2);
            // After logging out, user 1003 logs in; for him the password-change menu row is
            // refused with the not-a-member message and Home stays shown.
            LogInToHome("1003", "345678");
            Device.Tap("btnDrawMenu");
            Device.Row("listMenuHome", 1);
            Assert.Equal("Anda belum bisa akses menu ini karena belum terdaftar sebagai anggota.", Device.Dialog.Message);
            Device.Answer("accept");
            Assert.Equal("Home", Shown);
        }

        [Fact]
        public void A6_LogOut_WipesTheStoredSession()
        {
            LogInToHome("1002", "234567");
            Device.Tap("btnDrawMenu");
            Device.Row("listMenuHome", 2);
            // The log-out waits until the background sync is idle (Home checks once a second), then shows LogIn.
            for (int i = 0; i < 300 && Shown != "LogIn"; i++)
                System.Threading.Thread.Sleep(100);
            // The loop above polls for at most 300 × 100 ms = 30 s; if LogIn is still not shown by
            // then, this assert fails.
            Assert.Equal("LogIn", Shown);
            Assert.Null(App.CurrentUser);
            Assert.Equal(0, StoredUsers());
            // Logging out also keeps user.json under DataFolder/Wellario, but with an empty TOKEN;
            // a restart therefore opens LogIn.
            var stored = JObject.Parse(File.ReadAllText(Path.Combine(DataFolder, "Wellario", "user.json")));
            Assert.Equal("", (string)stored["TOKEN"]);

            StartApp();
            Assert.Equal("LogIn", Shown);
        }

        /// <summary>
        /// Minimal IObserver that passes each value to the given delegate and ignores errors and
        /// completion, so a failing diagnostic source never stops the test.
        /// </summary>
        sealed class Observer<T> : IObserver<T>
        {
            readonly Action<T> next;
            public Observer(Action<T> next) => this.next = next;
            public void OnNext(T value) => next(value);
            public void OnError(Exception error) { }
            public void OnCompleted() { }
        }
    }
}
