/*
 * Checks the menus built from the Manager_Role_PQs grants: which links a section lists, that an
 * inactive grant drops out, that every controller opens, and that the dashboard links its news.
 */
using Xunit;

namespace CMSCustomer.Tests
{
    [Collection("app")]
    public class MenuTests
    {
        readonly AppFixture app;
        public MenuTests(AppFixture app) { this.app = app; }

        [Fact]
        public void CatalogMenuListsExactlyTheActiveCatalogGrants()
        {
            string page = app.SignedIn().Get("/Danh_Muc/Index");
            // Cuts the first submenu list out of the page. The expected string fixes both the
            // links and their order.
            string menu = page.Substring(page.IndexOf("<ul class=\"submenu\">"));
            menu = menu.Substring(0, menu.IndexOf("</ul>"));
            Assert.Equal("<ul class=\"submenu\"><li><a href=\"/Continent/\">Châu lục</a></li><li><a href=\"/Area/\">Khu vực</a></li>"
                + "<li><a href=\"/TypeCustomer/\">Loại khách hàng</a></li><li><a href=\"/National/\">Quốc gia</a></li>", menu);
        }

        [Fact]
        public void AnInactiveGrantDropsOutOfItsMenu()
        {
            var browser = app.SignedIn();
            Assert.Contains("href=\"/Provider/\"", browser.Get("/Danh_Muc/Danh_Muc_Nha_Cung_Cap"));
            // The grant is changed directly in the shared database. The finally block restores
            // Is_Active so other tests in the collection still see the Provider menu.
            app.Sql("UPDATE Manager_Role_PQs SET Is_Active = 0 WHERE Menu_Role = 'Provider';");
            try
            {
                Assert.DoesNotContain("submenu", browser.Get("/Danh_Muc/Danh_Muc_Nha_Cung_Cap"));
            }
            finally
            {
                app.Sql("UPDATE Manager_Role_PQs SET Is_Active = 1 WHERE Menu_Role = 'Provider';");
            }
        }

        [Fact]
        public void EachMenuLinkOpensItsListAndTheFilesPageShows()
        {
            var browser = app.SignedIn();
            // Each controller's root must answer 200. The controller name is the assertion
            // message, so a failure names the controller that failed.
            foreach (string controller in new[] { "Continent", "National", "Area", "TypeCustomer", "Customer", "Member", "Manager_Role_PQ", "Provider", "Hotel", "Hop_Dong_Khach_San", "Tour", "Tin_Tuc_Noi_Bo", "FileNoiBo" })
            {
                browser.Get("/" + controller + "/");
                Assert.True(browser.Status == System.Net.HttpStatusCode.OK, controller);
            }
        }

        [Fact]
        public void DashboardShowsTheNewsWithItsLink()
        {
            // The title holds markup and an entity. Because Browser HTML-decodes the page, finding
            // "<b>R&amp;D</b>" shows the page sent the title encoded once more, not as live
            // markup.
            app.Sql("INSERT INTO Tin_Tuc_Noi_Bos (Anh_Dai_Dien, Tieu_De_Tin_Tuc, Noi_Dung_Tin_Tuc, ID_User) VALUES ('', 'Họp giao ban <b>R&amp;D</b>', 'x', 1);");
            string id = app.Sql("SELECT max(ID_Tin_Tuc_Noi_Bo) FROM Tin_Tuc_Noi_Bos;");
            string page = app.SignedIn().Get("/Home/Index");
            Assert.Contains("<a href=\"/Tin_Tuc_Noi_Bo/Details/" + id + "\">Họp giao ban <b>R&amp;D</b>", page);
        }
    }
}
