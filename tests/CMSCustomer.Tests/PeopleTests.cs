/*
 * Covers customers, members and permission grants through the shared app. Person builds the common
 * person form, with birth as dd/MM/yyyy and sex as a radio value, and each test appends its own
 * fields. The customer and member tests create, read back and edit rows, checking that the date
 * and the checked radio survive. The grant tests check a controller's function list, and that a
 * new grant appears in the list and in the staff user's menu.
 */
using System;
using System.Net;
using Xunit;

namespace CMSCustomer.Tests
{
    [Collection("app")]
    public class PeopleTests
    {
        readonly AppFixture app;
        public PeopleTests(AppFixture app) { this.app = app; }

        static string[] Person(string lastName, string birth, string sex, params string[] more)
        {
            // Birth_Datetime is day/month/year, so 25/12/1990 means 25 December, which sqlite3
            // prints as 1990-12-25 00:00:00.
            var form = new System.Collections.Generic.List<string> { "Thumbnail_Input", "a.png", "FirstName_Input", "Trần", "LastName_Input", lastName,
                "Birth_Datetime", birth, "Sexual_Radio", sex, "Address_Input", "Đà Nẵng", "Phone_Input", "0905", "Email_Input", "a@b.vn" };
            form.AddRange(more);
            return form.ToArray();
        }

        [Fact]
        public void CustomerIsCreatedListedAndEditedKeepingBirthAndSex()
        {
            var browser = app.SignedIn();
            // Seeds a continent, a nation and an area directly. Each insert finds its parent by
            // max(ID) of the previous table.
            app.Sql("INSERT INTO Continents (Name) VALUES ('Á'); INSERT INTO Nationals (Name, Continent_ID) VALUES ('Lào', (SELECT max(ID) FROM Continents));"
                + "INSERT INTO Areas (Name, National_ID) VALUES ('Viêng Chăn', (SELECT max(ID) FROM Nationals));");
            string continent = app.Sql("SELECT max(ID) FROM Continents;"), national = app.Sql("SELECT max(ID) FROM Nationals;"), area = app.Sql("SELECT max(ID) FROM Areas;");
            // The cascading lookups return JSON lists of Text/Value pairs. The nation must appear
            // under its continent, and the area under its nation.
            Assert.Contains("\"Text\":\"Lào\",\"Value\":\"" + national + "\"", browser.Get("/Customer/LayNation_TheoContient/" + continent));
            Assert.Contains("\"Text\":\"Viêng Chăn\",\"Value\":\"" + area + "\"", browser.Get("/Customer/LayKhuVuc_TheoQuocGia/" + national));
            string name = "Khách " + Guid.NewGuid().ToString("N");
            browser.Post("/Customer/Create", Person(name, "25/12/1990", "2", "Hobbies_Input", "đọc sách", "Area_ID", area, "Type_Customer", "0", "Total_Money", "1500000"));
            Assert.Equal("/Customer", browser.Url);
            string id = app.Sql("SELECT ID FROM Customers WHERE LastName = '" + name + "';");
            // sqlite3 joins columns with |. Total_Money is stored as a real, so 1500000 prints as
            // 1500000.0.
            Assert.Equal("1990-12-25 00:00:00|2|" + area + "|1500000.0", app.Sql("SELECT Birth, Sexual, Area_ID, Total_Money FROM Customers WHERE ID = " + id + ";"));
            string form = browser.Get("/Customer/Edit/" + id);
            Assert.Contains("name=\"Birth_Datetime\" value=\"25/12/1990\"", form);
            // The radio with value 2 must be pre-checked, matching the stored Sexual.
            Assert.Contains("value=\"2\" checked", form);
            // The edit clears Hobbies and sets Total_Money to 0, but only Birth (03/04/1991,
            // meaning 3 April) and Sexual are checked afterwards.
            browser.Post("/Customer/Edit/" + id, Person(name, "03/04/1991", "1", "ID", id, "Hobbies_Input", "", "Area_ID", area, "Type_Customer", "0", "Total_Money", "0"));
            Assert.Equal("1991-04-03 00:00:00|1", app.Sql("SELECT Birth, Sexual FROM Customers WHERE ID = " + id + ";"));
            Assert.Contains("value=\"03/04/1991\"", browser.Get("/Customer/Edit/" + id));
            // An ID with no row must give 404.
            browser.Get("/Customer/Edit/999999");
            Assert.Equal(HttpStatusCode.NotFound, browser.Status);
        }

        [Fact]
        public void MemberIsCreatedListedAndEditedKeepingBirthAndSex()
        {
            var browser = app.SignedIn();
            string name = "Thành viên " + Guid.NewGuid().ToString("N");
            browser.Post("/Member/Create", Person(name, "01/02/1985", "2"));
            string id = app.Sql("SELECT ID_Member FROM Members WHERE LastName = '" + name + "';");
            // The member list is paged by ten, so ID 27 is looked for on page 3.
            Assert.Contains(name, browser.Get("/Member/Index?page=" + Math.Ceiling(double.Parse(id) / 10)));
            string form = browser.Get("/Member/Edit/" + id);
            Assert.Contains("value=\"01/02/1985\"", form);
            Assert.Contains("value=\"2\" checked", form);
            // Only one radio may be checked, so value 1 must not be.
            Assert.DoesNotContain("value=\"1\" checked", form);
            browser.Post("/Member/Edit/" + id, Person(name + " sửa", "28/02/1986", "1", "ID_Member", id));
            Assert.Equal(name + " sửa|1986-02-28 00:00:00|1", app.Sql("SELECT LastName, Birth, Sexual FROM Members WHERE ID_Member = " + id + ";"));
            Assert.Contains("value=\"1\" checked", browser.Get("/Member/Edit/" + id));
        }

        [Fact]
        public void MenuFunctionsAreExactlyItsControls()
        {
            string json = app.SignedIn().Get("/Manager_Role_PQ/LayChucNang_TheoControl/Hotel");
            // Splitting on "Value" gives one more piece than there are matches, so subtracting one
            // counts the entries; Hotel must have exactly three.
            Assert.Equal(3, json.Split(new[] { "\"Value\"" }, StringSplitOptions.None).Length - 1);
            foreach (string control in new[] { "Index", "Create", "Upload_Albums" })
                Assert.Contains("\"Text\":\"" + control + "\"", json);
        }

        [Fact]
        public void NewGrantShowsInTheListAndInItsSectionMenu()
        {
            // Creates a member and a user, nhanvien, with admin's stored password value, so
            // nhanvien signs in with admin123.
            app.Sql("INSERT INTO Members (FirstName, LastName, Sexual) VALUES ('Lê', 'Ba', 1); INSERT INTO Users (Name_User, Password_User, Status_User, ID_Member_User) "
                + "VALUES ('nhanvien', '" + app.Sql("SELECT Password_User FROM Users WHERE Name_User = 'admin';") + "', 1, (SELECT max(ID_Member) FROM Members));");
            string user = app.Sql("SELECT ID_User FROM Users WHERE Name_User = 'nhanvien';");
            var browser = app.SignedIn();
            Assert.Contains(">nhanvien</option>", browser.Get("/Manager_Role_PQ/Create"));
            // Is_Active is sent twice, true then false, as a ticked checkbox posts with its hidden
            // field; the stored row must be active. The second grant sends only false.
            browser.Post("/Manager_Role_PQ/Create", "ID_User_PQ", user, "ID", "Customer", "txtquyen", "Create", "Is_Active", "true", "Is_Active", "false");
            browser.Post("/Manager_Role_PQ/Create", "ID_User_PQ", user, "ID", "Hotel", "txtquyen", "Index", "Is_Active", "false");
            // sqlite3 prints one row per line, with columns joined by |, in ID order.
            Assert.Equal("Customer|Create|1\nHotel|Index|0", app.Sql("SELECT Menu_Role, Chuc_Nang, Is_Active FROM Manager_Role_PQs WHERE ID_User_PQ = " + user + " ORDER BY ID;"));
            string last = app.Sql("SELECT max(ID) FROM Manager_Role_PQs;");
            // The newest grant is found on page ceil(ID/10), and its Hotel menu is shown as Khách
            // sạn.
            Assert.Contains("<td>" + last + "</td><td>nhanvien</td><td>Khách sạn</td><td>Index</td>", browser.Get("/Manager_Role_PQ/Index?page=" + Math.Ceiling(double.Parse(last) / 10)));
            var staff = app.NewBrowser();
            staff.Post("/Admin/Login", "txttaikhoan", "nhanvien", "txtmatkhau", "admin123", "remember2", "false");
            // The staff user sees the Customer link from the active grant, but no submenu in the
            // hotel section, whose only grant is inactive.
            Assert.Contains("<a href=\"/Customer/\">Khách hàng</a>", staff.Get("/Danh_Muc/Danh_Muc_Khach_Hang"));
            Assert.DoesNotContain("submenu", staff.Get("/Danh_Muc/Danh_Muc_Khach_San"));
        }
    }
}
