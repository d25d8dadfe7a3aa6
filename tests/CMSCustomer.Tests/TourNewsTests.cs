/*
 * Drives the tour and internal news pages through a signed-in browser and checks the results in
 * the database and under the web root. The tour test seeds a geography chain and two hotels in
 * SQL, creates a tour whose answer page offers one service entry per day, and then posts those
 * entries. The other tests check that the cascading lookups answer an empty list for 0, that an
 * edit without a new file keeps the news image, and that a non-image file is never stored.
 */
using System;
using System.IO;
using Xunit;

namespace CMSCustomer.Tests
{
    [Collection("app")]
    public class TourNewsTests
    {
        readonly AppFixture app;
        public TourNewsTests(AppFixture app) { this.app = app; }

        [Fact]
        public void ThreeDayTourSavesAServiceForEachDay()
        {
            app.Sql("INSERT INTO Continents (Name) VALUES ('Á'); INSERT INTO Nationals (Name, Continent_ID) VALUES ('Việt Nam', (SELECT max(ID) FROM Continents));"
                + "INSERT INTO Areas (Name, National_ID) VALUES ('Huế', (SELECT max(ID) FROM Nationals));"
                + "INSERT INTO Hotels (Name, Rating, Area_ID, ID_User) VALUES ('Hương Giang', 4, (SELECT max(ID) FROM Areas), 1), ('Sài Gòn Morin', 5, (SELECT max(ID) FROM Areas), 1);");
            // Both hotels come from one INSERT, so the first one's ID is taken as one less than
            // the max: a max of 12 gives 11.
            string area = app.Sql("SELECT max(ID) FROM Areas;"), second = app.Sql("SELECT max(ID) FROM Hotels;"), first = (int.Parse(second) - 1).ToString();
            var browser = app.SignedIn();
            Assert.Contains("\"Text\":\"Sài Gòn Morin\",\"Value\":\"" + second + "\"", browser.Get("/Tour/LayKhachSan_TheoKhuVuc/" + area));
            string name = "Huế " + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Post sends plain name/value pairs with no files; tong_ngay of 3 sets how many
            // service fields the answer page renders.
            string page = browser.Post("/Tour/Create", "ten_tour", name, "noi_dung_tour", "Cố đô", "thoi_gian_di", "01/03/2027", "thoi_gian_ve", "03/03/2027",
                "thoi_gian_dat_coc", "15/02/2027", "tong_khach", "20", "tong_ngay", "3", "tong_dem", "2", "gia_tren_dau_nguoi", "3000000", "gia_tong_cong", "60000000");
            string tour = app.Sql("SELECT ID_Tour FROM Tours WHERE Ten_Tour = '" + name + "';");
            // The departure date, posted day/month/year, must be stored in year-month-day form,
            // and ID_User must be 1.
            Assert.Equal("2027-03-01 00:00:00|3|1", app.Sql("SELECT ThoiGian_DI, Tong_Ngay, ID_User FROM Tours WHERE ID_Tour = " + tour + ";"));
            Assert.Contains("<b>" + name + "</b>", page);
            Assert.Contains("name=\"txtmatour\" value=\"" + tour + "\"", page);
            // Service fields are numbered from 1 up to the day count, so the third exists and no
            // fourth does.
            Assert.Contains("name=\"noi_dung_tour_3\"", page);
            Assert.DoesNotContain("noi_dung_tour_4", page);
            // Each day pairs a hotel with its content, and the same hotel may appear on more than
            // one day.
            browser.Post("/Tour/Create_DichVu", "txtmatour", tour, "txtsongay", "3", "ID_ForeignKey_Hotel_1", first, "noi_dung_tour_1", "Đại Nội",
                "ID_ForeignKey_Hotel_2", second, "noi_dung_tour_2", "Lăng Tự Đức", "ID_ForeignKey_Hotel_3", first, "noi_dung_tour_3", "Chùa Thiên Mụ");
            Assert.Equal("/Tour", browser.Url);
            // Ordering by ID checks that the services are stored in day order.
            Assert.Equal(first + "|Đại Nội\n" + second + "|Lăng Tự Đức\n" + first + "|Chùa Thiên Mụ",
                app.Sql("SELECT ID_ForeignKey_Hotel, NoiDung_DV FROM DichVu_Tours WHERE ID_ForeignKey_DVTour = " + tour + " ORDER BY ID;"));
        }

        [Fact]
        public void TheCascadeAnswersAnEmptyListForTheUnchosenPlaceholder()
        {
            var browser = app.SignedIn();
            foreach (string action in new[] { "LayNation_TheoContient", "LayKhuVuc_TheoQuocGia", "LayKhachSan_TheoKhuVuc" })
            {
                // ID 0 is the unchosen placeholder in each cascading dropdown, and each lookup
                // must answer an empty JSON array for it.
                Assert.Equal("[]", browser.Get("/Tour/" + action + "/0"));
            }
        }

        [Fact]
        public void NewsIsCreatedShownAndEditedKeepingItsImage()
        {
            var browser = app.SignedIn();
            string title = "Tin " + Guid.NewGuid().ToString("N").Substring(0, 8);
            browser.Upload("/Tin_Tuc_Noi_Bo/Create", new[] { "Tieu_De_Tin_Tuc_Input", title, "Content_Tin_Tuc_Input", "Khai trương" }, "Browser_Thumbnail", "anh.jpg", "ảnh");
            Assert.Equal("/Tin_Tuc_Noi_Bo", browser.Url);
            string[] row = app.Sql("SELECT ID_Tin_Tuc_Noi_Bo, Anh_Dai_Dien FROM Tin_Tuc_Noi_Bos WHERE Tieu_De_Tin_Tuc = '" + title + "';").Split('|');
            Assert.Equal("ảnh", File.ReadAllText(Path.Combine(app.WebRoot, row[1])));
            Assert.Contains("<img src=\"/" + row[1] + "\"", browser.Get("/Tin_Tuc_Noi_Bo/Index?page=" + Math.Ceiling(double.Parse(row[0]) / 10)));
            string details = browser.Get("/Tin_Tuc_Noi_Bo/Details/" + row[0]);
            Assert.Contains("<img src=\"/" + row[1] + "\"", details);
            Assert.Contains("Khai trương", details);
            // No file is sent, so the edit must change the title and content but keep the stored
            // image path.
            browser.Upload("/Tin_Tuc_Noi_Bo/Edit/" + row[0], new[] { "Tieu_De_Tin_Tuc_Input", title + " sửa", "Content_Tin_Tuc_Input", "Đã khai trương" }, "Browser_Thumbnail", "", "");
            Assert.Equal(title + " sửa|Đã khai trương|" + row[1], app.Sql("SELECT Tieu_De_Tin_Tuc, Noi_Dung_Tin_Tuc, Anh_Dai_Dien FROM Tin_Tuc_Noi_Bos WHERE ID_Tin_Tuc_Noi_Bo = " + row[0] + ";"));
        }

        [Fact]
        public void AFileThatIsNotAnImageIsNotSavedAsTheNewsImage()
        {
            var browser = app.SignedIn();
            string title = "Tin " + Guid.NewGuid().ToString("N").Substring(0, 8);
            // A file with a .exe name must not become the news image.
            browser.Upload("/Tin_Tuc_Noi_Bo/Create", new[] { "Tieu_De_Tin_Tuc_Input", title, "Content_Tin_Tuc_Input", "x" }, "Browser_Thumbnail", "virus.exe", "MZ");
            Assert.Equal("", app.Sql("SELECT ifnull(Anh_Dai_Dien, '') FROM Tin_Tuc_Noi_Bos WHERE Tieu_De_Tin_Tuc = '" + title + "';"));
            // The search covers the whole File tree, so any copy of the refused upload left on
            // disk fails the test.
            Assert.Empty(Directory.GetFiles(Path.Combine(app.WebRoot, "File"), "*virus*", SearchOption.AllDirectories));
        }
    }
}
