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
            Assert.Contains("Nhap us", page);
            Assert.Contains("Nhap pass", page);
            page = browser.Post("/Admin/Login", "txttaikhoan", "admin", "txtmatkhau", "sai", "remember2", "false");
            Assert.Contains("tai khoan khong ton tai", page);
            Assert.Contains("name=\"txtmatkhau\"", page);
        }

        [Fact]
        public void AdminSignsInSeesTheDashboardAndSignsOut()
        {
            var browser = app.NewBrowser();
            string page = browser.Post("/Admin/Login", "txttaikhoan", "admin", "txtmatkhau", "admin123", "remember2", "true");
            Assert.Equal("/", browser.Url);
            Assert.Contains("Quản Trị", page);
            page = browser.Get("/Admin/Logout");
            Assert.Contains("name=\"txtmatkhau\"", page);
            browser.Get("/Home/Index");
            Assert.Equal("/Admin/Login", browser.Url);
        }
    }
}
