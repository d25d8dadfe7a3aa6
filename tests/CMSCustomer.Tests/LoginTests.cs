/*
 * Checks sign-in on fresh browsers: the empty-field and wrong-password messages, an admin sign-in
 * that reaches the dashboard and then signs out, and a user whose ID_Member_User points at no
 * member.
 */
using Xunit;

namespace CMSCustomer.Tests
{
    [Collection("app")]
    public class LoginTests
    {
        readonly AppFixture app;
        public LoginTests(AppFixture app) { this.app = app; }

        [Fact]
        public void EmptyFieldsAndWrongPasswordKeepTheFormWithTheirMessages()
        {
            var browser = app.NewBrowser();
            string page = browser.Post("/Admin/Login", "txttaikhoan", "", "txtmatkhau", "", "remember2", "false");
            // Both empty fields must give their own messages in the same response.
            Assert.Contains("Nhap us", page);
            Assert.Contains("Nhap pass", page);
            page = browser.Post("/Admin/Login", "txttaikhoan", "admin", "txtmatkhau", "sai", "remember2", "false");
            Assert.Contains("tai khoan khong ton tai", page);
            // After a wrong password, the login form is shown again; its txtmatkhau field
            // identifies it.
            Assert.Contains("name=\"txtmatkhau\"", page);
        }

        [Fact]
        public void AdminSignsInSeesTheDashboardAndSignsOut()
        {
            var browser = app.NewBrowser();
            string page = browser.Post("/Admin/Login", "txttaikhoan", "admin", "txtmatkhau", "admin123", "remember2", "true");
            // A successful login redirects to the site root, where the dashboard shows Quản Trị.
            Assert.Equal("/", browser.Url);
            Assert.Contains("Quản Trị", page);
            page = browser.Get("/Admin/Logout");
            Assert.Contains("name=\"txtmatkhau\"", page);
            // After logout, the signed-out browser is sent from /Home/Index to the login page.
            browser.Get("/Home/Index");
            Assert.Equal("/Admin/Login", browser.Url);
        }

        [Fact]
        public void AUserWithNoMemberRecordSignsInToTheDashboard()
        {
            // Copies admin's stored password value, so thuctap signs in with admin123. It points
            // thuctap at member 999, which has no row in a fresh database.
            app.Sql("INSERT INTO Users (Name_User, Password_User, Status_User, ID_Member_User) SELECT 'thuctap', Password_User, 1, 999 FROM Users WHERE Name_User = 'admin';");
            var browser = app.NewBrowser();
            string page = browser.Post("/Admin/Login", "txttaikhoan", "thuctap", "txtmatkhau", "admin123", "remember2", "false");
            Assert.Equal(System.Net.HttpStatusCode.OK, browser.Status);
            Assert.Contains("Tin tức nội bộ", page);
        }
    }
}
