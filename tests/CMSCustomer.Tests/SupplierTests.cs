/*
 * Drives the supplier pages of the running site through a signed-in browser from the shared
 * fixture, then checks each outcome twice: in the database through raw SQL and on disk under the
 * web root. Each test builds a fresh continent, national and area chain with NewArea and picks a
 * unique name from a GUID fragment, so it can find its own rows by name. The form helpers return
 * flat arrays of field names and values, and Upload posts them along with triples of file field,
 * file name and content. The tests cover thumbnail, logo and album storage, refusal of non-image
 * uploads, validation messages and contract files.
 */
using System;
using System.IO;
using System.Net;
using Xunit;

namespace CMSCustomer.Tests
{
    /// <summary>
    /// The shared "app" collection gives every test one AppFixture, and xUnit runs tests in a
    /// collection one after another, which the max(ID) lookups depend on.
    /// </summary>
    [Collection("app")]
    public class SupplierTests
    {
        readonly AppFixture app;
        public SupplierTests(AppFixture app) { this.app = app; }

        /// <summary>
        /// Inserts a continent, a national and an area, linking each to the one before through
        /// max(ID), and returns the new area's ID as text; the subqueries pick the rows just
        /// inserted only because nothing else writes these tables at the same time.
        /// </summary>
        string NewArea()
        {
            app.Sql("INSERT INTO Continents (Name) VALUES ('Âu'); INSERT INTO Nationals (Name, Continent_ID) VALUES ('Pháp', (SELECT max(ID) FROM Continents));"
                + "INSERT INTO Areas (Name, National_ID) VALUES ('Paris', (SELECT max(ID) FROM Nationals));");
            return app.Sql("SELECT max(ID) FROM Areas;");
        }

        /// <summary>
        /// Returns the provider form as alternating field names and values; any pairs passed in
        /// more are appended after the defaults, which the edit calls use to add ID, Floder_Input,
        /// Thumbnail and ID_User.
        /// </summary>
        string[] Provider(string name, string area, params string[] more)
        {
            var form = new System.Collections.Generic.List<string> { "Name_Input", name, "Adress_Input", "1 Lê Lợi", "Phone_Input", "0236", "Email_Input", "ncc@x.vn",
                "Fax_Input", "0237", "KeyPerson_Input", "Hùng", "Mobile_Input", "0905", "Rating", "3", "TypeProvider_ID", "1", "Area_ID", area, "Content_Provider_Input", "Giới thiệu" };
            form.AddRange(more);
            return form.ToArray();
        }

        /// <summary>
        /// Name and email are parameters so a test can submit an empty name or a malformed address,
        /// while every other hotel field stays valid.
        /// </summary>
        string[] Hotel(string name, string area, string email)
        {
            return new[] { "Name_Input", name, "Director_Input", "Minh", "Adress_Input", "Bạch Đằng", "Phone_Input", "0236", "Email_Input", email,
                "Fax_Input", "0237", "KeyPerson_Input", "Lan", "Mobile_Input", "0905", "VAT_Input", "0401", "Loai_Ngan_Hang", "VCB", "Namebank_Input", "KS",
                "TK_Input", "0011", "General_Room", "50", "Single_Room", "10", "Twins_Room", "20", "Double_Room", "20", "gia_thap_nhat", "500000",
                "gia_cao_nhat", "2000000", "Rating", "4", "Area_ID", area, "Content_Provider_Input", "Gần biển" };
        }

        [Fact]
        public void ProviderWithThumbnailIsSavedInItsFolderAndEditKeepsIt()
        {
            var browser = app.SignedIn();
            // An eight-character GUID prefix makes the name unique, so the later WHERE Name query
            // matches exactly one row.
            string area = NewArea(), name = "Nhà xe " + Guid.NewGuid().ToString("N").Substring(0, 8);
            browser.Upload("/Provider/Create", Provider(name, area), "Browser_Thumbnail", "xe.png", "ảnh xe");
            Assert.Equal("/Provider", browser.Url);
            // The tests read Sql results as columns joined by '|', so row holds ID, Code_Provider
            // and Thumbnail in that order.
            string[] row = app.Sql("SELECT ID, Code_Provider, Thumbnail FROM Providers WHERE Name = '" + name + "';").Split('|');
            // The stored thumbnail path is relative to the web root and must lie in the folder
            // named after the provider code.
            Assert.StartsWith("File/Manager/" + row[1] + "/", row[2]);
            Assert.Equal("ảnh xe", File.ReadAllText(Path.Combine(app.WebRoot, row[2])));
            // Index pages are taken as ten rows each in ID order, so an ID of 23 gives page
            // ceil(2.3) = 3, where the new row's image tag should appear.
            Assert.Contains("<img src=\"/" + row[2] + "\"", browser.Get("/Provider/Index?page=" + Math.Ceiling(double.Parse(row[0]) / 10)));
            Assert.Equal("ảnh xe", browser.Get("/" + row[2]));
            string form = browser.Get("/Provider/Edit/" + row[0]);
            Assert.Contains("name=\"Floder_Input\" value=\"" + row[1] + "\"", form);
            // The empty file name means no new thumbnail is sent; the old path goes back in
            // Thumbnail and must survive the edit while the name changes.
            browser.Upload("/Provider/Edit/" + row[0], Provider(name + " mới", area, "ID", row[0], "Floder_Input", row[1], "Thumbnail", row[2], "ID_User", "0"), "Browser_Thumbnail", "", "");
            Assert.Equal(name + " mới|" + row[2], app.Sql("SELECT Name, Thumbnail FROM Providers WHERE ID = " + row[0] + ";"));
            // An unknown ID must answer 404 rather than an empty form.
            browser.Get("/Provider/Edit/999999");
            Assert.Equal(HttpStatusCode.NotFound, browser.Status);
        }

        [Fact]
        public void AProviderThumbnailThatIsNotAnImageIsNotSaved()
        {
            var browser = app.SignedIn();
            string area = NewArea(), name = "Nhà xe " + Guid.NewGuid().ToString("N").Substring(0, 8);
            // A file named .aspx whose content is server-page markup must not be stored as a
            // thumbnail.
            browser.Upload("/Provider/Create", Provider(name, area), "Browser_Thumbnail", "trang.aspx", "<%= 6 * 7 %>");
            // ifnull turns a NULL thumbnail into an empty string, so both count as nothing saved.
            string[] row = app.Sql("SELECT ID, Code_Provider, ifnull(Thumbnail, '') FROM Providers WHERE Name = '" + name + "';").Split('|');
            Assert.Equal("", row[2]);
            // The edit path must refuse the same file too.
            browser.Upload("/Provider/Edit/" + row[0], Provider(name, area, "ID", row[0], "Floder_Input", row[1], "ID_User", "0"), "Browser_Thumbnail", "trang.aspx", "<%= 6 * 7 %>");
            Assert.Equal("", app.Sql("SELECT ifnull(Thumbnail, '') FROM Providers WHERE ID = " + row[0] + ";"));
            // The search covers the whole File tree, not just this provider's folder, so a refused
            // file written anywhere fails the test.
            Assert.Empty(Directory.GetFiles(Path.Combine(app.WebRoot, "File"), "*.aspx", SearchOption.AllDirectories));
        }

        [Fact]
        public void HotelIsSavedThenItsAlbumIsUploaded()
        {
            var browser = app.SignedIn();
            string name = "Khách sạn " + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Creating a hotel answers with the album page instead of a redirect; that page must
            // carry the hotel ID and provider code as hidden fields for the next post.
            string page = browser.Upload("/Hotel/Create", Hotel(name, NewArea(), "ks@x.vn"), "Browser_Thumbnail", "mat-tien.jpg", "thumb", "Browser_Logo", "logo.png", "logo");
            string[] row = app.Sql("SELECT ID, Code_Provider, Thumbnail, Logo_Hotel FROM Hotels WHERE Name = '" + name + "';").Split('|');
            Assert.Equal("thumb", File.ReadAllText(Path.Combine(app.WebRoot, row[2])));
            Assert.Equal("logo", File.ReadAllText(Path.Combine(app.WebRoot, row[3])));
            Assert.Contains("<b>" + name + "</b>", page);
            Assert.Contains("name=\"ID_ForeignKey_Hotel\" value=\"" + row[0] + "\"", page);
            Assert.Contains("name=\"txtcode_provider\" value=\"" + row[1] + "\"", page);
            // Content of over 20000 characters checks that a larger album file is stored whole.
            string pool = "hồ bơi " + new string('x', 20000);
            // Three album files go in one request; the two images must be kept and the .aspx one
            // dropped.
            string answer = browser.Upload("/Hotel/Upload_Albums", new[] { "txtcode_provider", row[1], "ID_ForeignKey_Hotel", row[0] },
                "album_0", "phong.jpg", "phòng", "album_1", "ho-boi.jpg", pool, "album_2", "trang.aspx", "<%= 6 * 7 %>");
            // The JSON answer describes only the first file, and its size is the UTF-8 byte count
            // of the content: "phòng" has five letters but six bytes, since ò takes two.
            Assert.Equal("{\"name\":\"phong.jpg\",\"type\":\"image/jpeg\",\"size\":\"" + System.Text.Encoding.UTF8.GetByteCount("phòng") + "\"}", answer);
            // Rows come back separated by newlines in upload order, so exactly two rows means the
            // .aspx file got no record.
            string[] files = app.Sql("SELECT All_File FROM Upload_Images WHERE ID_ForeignKey_Hotel = " + row[0] + " ORDER BY ID_Upload_File;").Split('\n');
            Assert.Equal(2, files.Length);
            Assert.Equal("phòng", File.ReadAllText(Path.Combine(app.WebRoot, files[0])));
            Assert.Equal(pool, File.ReadAllText(Path.Combine(app.WebRoot, files[1])));
            Assert.Empty(Directory.GetFiles(Path.Combine(app.WebRoot, "File"), "*.aspx", SearchOption.AllDirectories));
            Assert.Contains(name, browser.Get("/Hotel/Index?page=" + Math.Ceiling(double.Parse(row[0]) / 10)));
        }

        [Fact]
        public void HotelWithAnEmptyFieldAndABadEmailIsRefused()
        {
            var browser = app.SignedIn();
            string[] form = Hotel("", NewArea(), "khong-phai-email");
            // The count is taken before the post, so any row inserted despite the errors would
            // show as a change.
            string count = app.Sql("SELECT count(*) FROM Hotels;");
            // Empty name and content for both file fields submit no thumbnail and no logo.
            string page = browser.Upload("/Hotel/Create", form, "Browser_Thumbnail", "", "", "Browser_Logo", "", "");
            // Both messages must appear on the same page, one for the empty name and one for the
            // bad email.
            Assert.Contains("Chưa nhập tên khách sạn", page);
            Assert.Contains("Email không đúng định dạng.", page);
            Assert.Equal(count, app.Sql("SELECT count(*) FROM Hotels;"));
        }

        [Fact]
        public void ContractFileLosesItsDiacriticsAndOpensFromItsPath()
        {
            var browser = app.SignedIn();
            string area = NewArea(), name = "KS " + Guid.NewGuid().ToString("N").Substring(0, 8);
            browser.Upload("/Hotel/Create", Hotel(name, area, "ks@x.vn"), "Browser_Thumbnail", "", "", "Browser_Logo", "", "");
            string hotel = app.Sql("SELECT ID FROM Hotels WHERE Name = '" + name + "';");
            // The lookup answers JSON items with Text and Value, and the new hotel must be listed
            // under its area.
            Assert.Contains("\"Text\":\"" + name + "\",\"Value\":\"" + hotel + "\"", browser.Get("/Hop_Dong_Khach_San/LayKhachSan_TheoKhuVuc/" + area));
            // Tinh_Trang_Ky_Check is sent twice, true and then false, as a checkbox with a hidden
            // companion posts it; dates go in as day/month/year.
            browser.Upload("/Hop_Dong_Khach_San/Create", new[] { "name_input", "Hợp đồng 2027", "ma_so_hop_dong_input", "HD-01", "noi_dung_input", "Giá phòng",
                "Tinh_Trang_Ky_Check", "true", "Tinh_Trang_Ky_Check", "false", "Ngay_Ky_Datetime", "15/01/2027", "Ngay_Hieu_Luc_Datetime", "01/02/2027",
                "Ngay_Het_Hieu_Luc_Datetime", "31/12/2027", "ID_ForeignKey_Hotel", hotel }, "tap_tin_file", "hợp đồng Đà Nẵng.pdf", "nội dung");
            Assert.Equal("/Hop_Dong_Khach_San", browser.Url);
            string[] row = app.Sql("SELECT Tap_Tin_Hop_Dong, Tinh_Trang_Ky, Ngay_Ky, Ngay_Het_Hieu_Luc FROM Hop_Dong_Khach_Sans WHERE ID_ForeignKey_Hotel = " + hotel + ";").Split('|');
            // The stored name has its diacritics removed and a 14-digit stamp before the
            // extension, and it lies under the provider code's Hop-Dong folder.
            Assert.Matches("^File/Manager/[^/]+/Hop-Dong/hop dong Da Nang_[0-9]{14}\\.pdf$", row[0]);
            // The doubled checkbox must store 1, and the dates must be stored in year-month-day
            // form with a midnight time.
            Assert.Equal(new[] { "1", "2027-01-15 00:00:00", "2027-12-31 00:00:00" }, new[] { row[1], row[2], row[3] });
            Assert.Equal("nội dung", browser.Get("/" + row[0]));
            Assert.Contains("<a href=\"/" + row[0] + "\">", browser.Get("/Hop_Dong_Khach_San/Index?page=" + Math.Ceiling(double.Parse(app.Sql("SELECT max(ID) FROM Hop_Dong_Khach_Sans;")) / 10)));
        }

        [Fact]
        public void ContractKeepsEachAttachedDocumentAndNoServerPage()
        {
            var browser = app.SignedIn();
            string name = "KS " + Guid.NewGuid().ToString("N").Substring(0, 8);
            browser.Upload("/Hotel/Create", Hotel(name, NewArea(), "ks@x.vn"), "Browser_Thumbnail", "", "", "Browser_Logo", "", "");
            string[] hotel = app.Sql("SELECT ID, Code_Provider FROM Hotels WHERE Name = '" + name + "';").Split('|');
            string[] form = { "name_input", "Hợp đồng", "ma_so_hop_dong_input", "HD-02", "noi_dung_input", "x", "Tinh_Trang_Ky_Check", "false",
                "Ngay_Ky_Datetime", "15/01/2027", "Ngay_Hieu_Luc_Datetime", "01/02/2027", "Ngay_Het_Hieu_Luc_Datetime", "31/12/2027", "ID_ForeignKey_Hotel", hotel[0] };
            // A contract whose only attachment is an .aspx page is still saved, but with no file
            // path.
            browser.Upload("/Hop_Dong_Khach_San/Create", form, "tap_tin_file", "trang.aspx", "<%= 6 * 7 %>");
            Assert.Equal("", app.Sql("SELECT ifnull(Tap_Tin_Hop_Dong, '') FROM Hop_Dong_Khach_Sans WHERE ID_ForeignKey_Hotel = " + hotel[0] + ";"));
            // Two files under the same field name must each be written to disk.
            browser.Upload("/Hop_Dong_Khach_San/Create", form, "tap_tin_file", "gia.pdf", "giá", "tap_tin_file", "phu-luc.docx", "phụ lục");
            string folder = Path.Combine(app.WebRoot, "File", "Manager", hotel[1], "Hop-Dong");
            string[] files = Directory.GetFiles(folder);
            // Sorting makes the order fixed; the expected list assumes the price file's name sorts
            // before the appendix's.
            Array.Sort(files);
            Assert.Equal(new[] { "giá", "phụ lục" }, Array.ConvertAll(files, File.ReadAllText));
        }

    }
}
