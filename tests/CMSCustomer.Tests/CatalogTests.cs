/*
 * Exercises the catalog screens (Continent, National, Area, TypeCustomer) through a signed-in
 * Browser and checks the results directly in the database with Sql. NewContinent and NewNational
 * post create forms with unique names and read back the new IDs, chained so that each nation gets
 * a fresh continent. CreateListEditDelete runs the shared create, list, edit and delete cycle for
 * each controller. The other tests cover validation messages, soft delete, and an area edit that
 * leaves nations untouched.
 */
using System;
using Xunit;

namespace CMSCustomer.Tests
{
    [Collection("app")]
    public class CatalogTests
    {
        readonly AppFixture app;
        public CatalogTests(AppFixture app) { this.app = app; }

        string NewContinent(Browser browser)
        {
            // Eight hex characters of a GUID make the name unique, so the SELECT by name returns
            // one ID even though tests share one database.
            string name = "Châu " + Guid.NewGuid().ToString("N").Substring(0, 8);
            browser.Post("/Continent/Create", "Name_Input", name, "Thumbnail_Input", "");
            // If the create was refused, the query prints nothing and an empty ID is returned.
            return app.Sql("SELECT ID FROM Continents WHERE Name = '" + name + "';");
        }

        string NewNational(Browser browser)
        {
            string name = "Nước " + Guid.NewGuid().ToString("N").Substring(0, 8);
            browser.Post("/National/Create", "Name_Input", name, "Thumbnail_Input", "", "Continent_ID", NewContinent(browser));
            return app.Sql("SELECT ID FROM Nationals WHERE Name = '" + name + "';");
        }

        // Creates two rows, lists them, edits one and deletes the other, through the controller's screens.
        void CreateListEditDelete(string controller, string table, params string[] fields)
        {
            var browser = app.SignedIn();
            string first = "Một " + Guid.NewGuid().ToString("N"), second = "Hai " + Guid.NewGuid().ToString("N");
            foreach (string name in new[] { first, second })
            {
                // The extra fields are appended after the name, in the same name/value pairs that
                // Browser.Post takes.
                var form = new System.Collections.Generic.List<string> { "Name_Input", name };
                form.AddRange(fields);
                browser.Post("/" + controller + "/Create", form.ToArray());
                // A successful create redirects to the controller's root, which shows the form was
                // accepted.
                Assert.Equal("/" + controller, browser.Url);
            }
            // Lists are paged by ten, so the last page is ceil(count/10): with 23 rows, page 3 is
            // opened, and the newest row, second, must appear there.
            string list = browser.Get("/" + controller + "/Index?page=" + Math.Ceiling(double.Parse(app.Sql("SELECT count(*) FROM " + table + ";")) / 10));
            Assert.Contains(second, list);
            string id = app.Sql("SELECT ID FROM " + table + " WHERE Name = '" + first + "';");
            // The page holding first is found from its ID, so ID 14 gives page 2. This relies on
            // IDs running from 1 without gaps, in ascending order.
            Assert.Contains("href=\"/" + controller + "/Edit/" + id + "\"", browser.Get("/" + controller + "/Index?page=" + Math.Ceiling(double.Parse(id) / 10)));
            Assert.Contains("value=\"" + first + "\"", browser.Get("/" + controller + "/Edit/" + id));
            var edit = new System.Collections.Generic.List<string> { "ID", id, "Name_Input", first + " sửa" };
            edit.AddRange(fields);
            browser.Post("/" + controller + "/Edit/" + id, edit.ToArray());
            // The edit posts the ID and all the fields again, and the new name is read back from
            // the database.
            Assert.Equal(first + " sửa", app.Sql("SELECT Name FROM " + table + " WHERE ID = " + id + ";"));
            string other = app.Sql("SELECT ID FROM " + table + " WHERE Name = '" + second + "';");
            // GET Delete shows a confirmation holding the name. The POST then removes the row, so
            // its count must be 0.
            Assert.Contains(second, browser.Get("/" + controller + "/Delete/" + other));
            browser.Post("/" + controller + "/Delete/" + other);
            Assert.Equal("0", app.Sql("SELECT count(*) FROM " + table + " WHERE ID = " + other + ";"));
        }

        [Fact]
        public void Continents() { CreateListEditDelete("Continent", "Continents", "Thumbnail_Input", "chau.png"); }

        /// <summary>
        /// NewContinent runs while the fields are built, so both nations created in the cycle share
        /// one continent.
        /// </summary>
        [Fact]
        public void Nationals() { CreateListEditDelete("National", "Nationals", "Thumbnail_Input", "", "Continent_ID", NewContinent(app.SignedIn())); }

        [Fact]
        public void Areas() { CreateListEditDelete("Area", "Areas", "National_ID", NewNational(app.SignedIn())); }

        [Fact]
        public void CustomerTypes() { CreateListEditDelete("TypeCustomer", "TypeCustomers", "Thumbnail_Input", "vip.png"); }

        [Fact]
        public void AnEmptyNameIsRefused()
        {
            var browser = app.SignedIn();
            // Each empty name must return the form with its message. The national post with
            // Continent_ID 0 must also report that no continent was chosen.
            Assert.Contains("Chưa nhập châu lục", browser.Post("/Continent/Create", "Name_Input", "", "Thumbnail_Input", ""));
            Assert.Contains("Chưa nhập quốc gia", browser.Post("/National/Create", "Name_Input", "", "Thumbnail_Input", "", "Continent_ID", "0"));
            Assert.Contains("Chưa chọn châu lục", browser.Post("/National/Create", "Name_Input", "", "Thumbnail_Input", "", "Continent_ID", "0"));
            Assert.Contains("Chưa nhập khu vực", browser.Post("/Area/Create", "Name_Input", "", "National_ID", "0"));
            // No continent with an empty or null name may exist afterwards.
            Assert.Equal("0", app.Sql("SELECT count(*) FROM Continents WHERE Name = '' OR Name IS NULL;"));
        }

        [Fact]
        public void SoftDeleteHidesTheNationButKeepsItsRow()
        {
            var browser = app.SignedIn();
            string id = NewNational(browser);
            string name = app.Sql("SELECT Name FROM Nationals WHERE ID = " + id + ";");
            // DeleteNational is a soft delete: the row stays, with Delete_Bit 1, Delete_User admin
            // and a Delete_Date set. sqlite3 prints the two columns as "1|admin".
            browser.Post("/National/DeleteNational/" + id);
            Assert.Equal("1|admin", app.Sql("SELECT Delete_Bit, Delete_User FROM Nationals WHERE ID = " + id + ";"));
            Assert.NotEqual("", app.Sql("SELECT Delete_Date FROM Nationals WHERE ID = " + id + ";"));
            // Only the first five list pages are searched for the hidden name.
            for (int page = 1; page <= 5; page++)
                Assert.DoesNotContain(name, browser.Get("/National/Index?page=" + page));
        }

        [Fact]
        public void AnAreaEditChangesTheAreaAndNoNation()
        {
            var browser = app.SignedIn();
            string national = NewNational(browser);
            browser.Post("/Area/Create", "Name_Input", "Khu cũ", "National_ID", national);
            // max(ID) picks the area just created.
            string id = app.Sql("SELECT max(ID) FROM Areas;");
            string other = NewNational(browser);
            // A full dump of Nationals taken before the edit is compared with one taken after it,
            // so a change to any nation row fails the test.
            string nations = app.Sql("SELECT * FROM Nationals ORDER BY ID;");
            browser.Post("/Area/Edit/" + id, "ID", id, "Name_Input", "Khu mới", "National_ID", other);
            Assert.Equal("Khu mới|" + other, app.Sql("SELECT Name, National_ID FROM Areas WHERE ID = " + id + ";"));
            Assert.Equal(nations, app.Sql("SELECT * FROM Nationals ORDER BY ID;"));
        }
    }
}
