/*
 * Serves the hotel admin pages: it lists hotels in pages of ten, feeds cascading continent,
 * country and area dropdowns as JSON, creates a hotel record with its own upload folder under
 * ~/File/Manager, and adds album images to that folder. The Create POST checks the raw form
 * fields, makes a folder named from the hotel name plus a GUID, saves the thumbnail and logo
 * there, and stores that folder name as Code_Provider. The three *_vuanhap partials read back the
 * ID, name and Code_Provider of the current user's newest hotel. Upload_Albums takes that code and
 * a hotel ID from the form, puts each image in the Hinh-Anh subfolder and records it in
 * Upload_Images. All actions share one SystemDBContext per controller instance, which Dispose
 * releases.
 */
using System;
using System.Linq;
using System.IO;
using PagedList;
using System.Web.UI;
using System.Web.Mvc;
using CMSCustomer.Models;
using System.Security;
using System.Web;
using System.Collections.Generic;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text.RegularExpressions;
namespace CMSCustomer.Controllers
{
    public class HotelController : Controller
    {
        // Khai báo bảng _DBContext cho ASP.
        private SystemDBContext _DBContext = new SystemDBContext();
        /// <summary>
        /// Returns the name of the signed-in identity; callers treat an empty string as no account
        /// and look users up by matching it against Users.Name_User.
        /// </summary>
        private string KiemTraTaiKhoan()
        {
            string taikhoan = HttpContext.User.Identity.Name;
            return taikhoan;
        }
        // Trả về đường dẫn đầy đủ, chỉ khi nó nằm trong thư mục gốc
        private string DuongDanTrongThuMuc(string thuMucGoc, string duongDan)
        {
            // Trimming and then adding exactly one separator makes the prefix test below match
            // whole folder names: with root C:\site\File\Manager, a path in C:\site\File\Manager2
            // fails because it lacks the separator after Manager.
            string goc = Path.GetFullPath(thuMucGoc).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // GetFullPath resolves '..' segments first, so a code such as ..\x that climbs out of
            // the root is caught by the prefix test and cannot slip past a plain string compare.
            string dayDu = Path.GetFullPath(duongDan);
            // Case is ignored, matching how Windows compares paths.
            if (!dayDu.StartsWith(goc, StringComparison.OrdinalIgnoreCase))
            {
                // Callers rely on this exception to stop the operation; in Upload_Albums it is
                // caught, logged and turned into the 500 JSON error.
                throw new ArgumentException("Mã nhà cung cấp không hợp lệ.");
            }
            return dayDu;
        }
        // Trả về view khách sạn trong giao diện admin.
        public ActionResult Index(int?page)
        {
            // All hotels are read into memory before paging, so ToPagedList slices the list rather
            // than the database query.
            List<Hotel> hotel = _DBContext.Hotels.Select(i => i).ToList();
            int pageSize = 10;
            // A missing page means the first page; page 3 with size 10 shows items 21 to 30.
            int pageNumber = (page ?? 1);
            return View(hotel.ToPagedList(pageNumber, pageSize));
        }
        /// <summary>
        /// Feeds the country dropdown when a continent is chosen; it returns a SelectList
        /// serialized as JSON, where each entry's Value is the country ID and its Text is the Name.
        /// </summary>
        public JsonResult LayNation_TheoContient(int Id)
        {
            var chauluc = _DBContext.Continents.Find(Id);
            if (chauluc == null)
            {
                // An unknown continent ID gives an empty list rather than an error, so the client
                // dropdown is simply cleared.
                return Json(new SelectList(new National[0], "ID", "Name"), JsonRequestBehavior.AllowGet);
            }
            var quocgia = _DBContext.Nationals.Where(q => chauluc.ID == Id && chauluc.ID == q.Continent_ID);
            // AllowGet is needed because MVC otherwise refuses to return JSON to GET requests.
            return Json(new SelectList(quocgia.ToArray(), "ID", "Name"), JsonRequestBehavior.AllowGet);
        }
        /// <summary>
        /// Same pattern one level down: the areas whose National_ID matches the chosen country.
        /// </summary>
        public JsonResult LayKhuVuc_TheoQuocGia(int Id)
        {
            var quocgia = _DBContext.Nationals.Find(Id);
            if (quocgia == null)
            {
                // An unknown country ID likewise yields an empty list.
                return Json(new SelectList(new Area[0], "ID", "Name"), JsonRequestBehavior.AllowGet);
            }
            var khuvuc = _DBContext.Areas.Where(k => quocgia.ID == Id && quocgia.ID == k.National_ID);
            return Json(new SelectList(khuvuc.ToArray(), "ID", "Name"), JsonRequestBehavior.AllowGet);
        }
        /// <summary>
        /// Renders the create form. The POST action also calls it to show the form again, and the
        /// model errors already added in that request stay in ModelState.
        /// </summary>
        public ActionResult Create(string THONGBAO)
        {
            // Lấy châu lục ra
            var continent = _DBContext.Continents.Select(i => i);
            // The placeholder with Value 0 comes first and is selected, so a form posted without
            // choosing a continent sends 0.
            List<SelectListItem> list_continent = new List<SelectListItem>();
            // Dữ liệu đẩy vào trước cho select drop down
            list_continent.Add(new SelectListItem { Text = "-- Chọn Châu Lục --", Value = "0", Selected = true });
            // Iterating the IQueryable runs the continent query here; each continent's ID becomes
            // the option value.
            foreach (var item in continent)
            {
                list_continent.Add(new SelectListItem { Text = item.Name, Value = item.ID.ToString() });
            }
            // Trả về cho drown down châu lục
            ViewBag.Select_Contient = list_continent;
            // Nếu thành công thì tạo thông báo : thêm mới thành công
            ViewBag.MES = THONGBAO;
            // ViewBag.MES is ThanhCong only after the redirect from a successful save; the failure
            // path passes an empty string.
            return View();
        }
        // Tạo mới khách sạn
        [ValidateInput(false)]
        [HttpPost]
        public ActionResult Create(Hotel hotel, IEnumerable<HttpPostedFileBase> Browser_Thumbnail, IEnumerable<HttpPostedFileBase> Browser_Logo, int Rating, int Area_ID, FormCollection collection)
        {
            // Every field is checked from the raw FormCollection rather than from the bound hotel,
            // and hotel is then filled from the same keys. Each check pairs an empty test with a
            // length or format test, so a field gets at most one of its two errors. Any exception,
            // whether from saving files, the user lookup or SaveChanges, is logged and the form is
            // shown again.
            try
            {
                // Kiểm tra Text_Input có bị bỏ  trống không
                if (String.IsNullOrEmpty(collection["Name_Input"]))
                {
                    // Errors are keyed by the Hotel property name (Name, Director and so on), not
                    // by the form key ending in _Input.
                    ModelState.AddModelError("Name", "Chưa nhập tên khách sạn"); // Nếu để trống thì thông báo lỗi
                }
                // Nếu nhập quá 225 ký tự
                if (!String.IsNullOrEmpty(collection["Name_Input"]))
                {
                    // 225 is the limit used for every free-text field here; a 226-character name
                    // gets this error.
                    if (collection["Name_Input"].Length > 225)
                    {
                        ModelState.AddModelError("Name", "Nhập quá giới hạn ký tự 225");
                    }
                }

                // Kiểm tra Text_Input có bị bỏ  trống không
                if (String.IsNullOrEmpty(collection["Director_Input"]))
                {
                    ModelState.AddModelError("Director", "Chưa nhập tên giám đốc"); // Nếu để trống thì thông báo lỗi
                }
                // Nếu nhập quá 225 ký tự
                if (!String.IsNullOrEmpty(collection["Director_Input"]))
                {
                    if (collection["Director_Input"].Length > 225)
                    {
                        ModelState.AddModelError("Director", "Nhập quá giới hạn ký tự 225");
                    }
                }



                // Kiểm tra Text_Input_EX có bị bỏ  trống không
                if (String.IsNullOrEmpty(collection["Adress_Input"]))
                {
                    ModelState.AddModelError("Address", "Chưa nhập địa chỉ"); // Nếu để trống thì thông báo lỗi
                }
                // Nếu nhập quá 225 ký tự
                if (!String.IsNullOrEmpty(collection["Adress_Input"]))
                {
                    if (collection["Adress_Input"].Length > 225)
                    {
                        ModelState.AddModelError("Address", "Nhập quá giới hạn ký tự 225");
                    }
                }
                // Kiểm tra Text_Input_EX có bị bỏ  trống không
                if (String.IsNullOrEmpty(collection["Phone_Input"]))
                {
                    ModelState.AddModelError("Phone", "Chưa nhập địa chỉ"); // Nếu để trống thì thông báo lỗi
                }
                // Kiểm tra định dạng
                if (!String.IsNullOrEmpty(collection["Phone_Input"]))
                {
                    // The pattern accepts an optional sign, then digits, then an optional dot with
                    // at most two digits after it, and the value must end in a digit. 0912345678,
                    // +84912 and 12.5 pass; 091-234, 0912 345 and 12. fail.
                    if (!Regex.IsMatch(collection["Phone_Input"], @"^[-+]?[0-9]*\.?[0-9]?[0-9]$"))
                    {
                        ModelState.AddModelError("Phone", "Phone không đúng định dạng.");
                    }
                }

                // Kiểm tra Text_Input_EX có bị bỏ  trống không
                if (String.IsNullOrEmpty(collection["Email_Input"]))
                {
                    ModelState.AddModelError("Email", "Chưa nhập email"); // Nếu để trống thì thông báo lỗi
                }
                // Kiểm tra định dạng
                if (!String.IsNullOrEmpty(collection["Email_Input"]))
                {
                    if (!Regex.IsMatch(collection["Email_Input"], @"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*"))
                    {
                        ModelState.AddModelError("Email", "Email không đúng định dạng.");
                    }
                }


                // Kiểm tra Text_Input_EX có bị bỏ  trống không
                if (String.IsNullOrEmpty(collection["Fax_Input"]))
                {
                    ModelState.AddModelError("Fax", "Chưa nhập địa chỉ"); // Nếu để trống thì thông báo lỗi
                }
                // Kiểm tra định dạng
                if (!String.IsNullOrEmpty(collection["Fax_Input"]))
                {
                    // Fax, Mobile, VAT, the account number and both prices reuse the same numeric
                    // pattern as Phone.
                    if (!Regex.IsMatch(collection["Fax_Input"], @"^[-+]?[0-9]*\.?[0-9]?[0-9]$"))
                    {
                        ModelState.AddModelError("Fax", "Phone không đúng định dạng.");
                    }
                }
                // Kiểm tra Text_Input_EX có bị bỏ  trống không
                if (String.IsNullOrEmpty(collection["KeyPerson_Input"]))
                {
                    ModelState.AddModelError("KeyPerson", "Chưa nhập tên"); // Nếu để trống thì thông báo lỗi
                }
                // Nếu nhập quá 225 ký tự
                if (!String.IsNullOrEmpty(collection["KeyPerson_Input"]))
                {
                    if (collection["KeyPerson_Input"].Length > 225)
                    {
                        ModelState.AddModelError("KeyPerson", "Nhập quá giới hạn ký tự 225");
                    }
                }

                // Kiểm tra Text_Input_EX có bị bỏ  trống không
                if (String.IsNullOrEmpty(collection["Mobile_Input"]))
                {
                    ModelState.AddModelError("Mobile", "Chưa nhập mobile"); // Nếu để trống thì thông báo lỗi
                }
                // Kiểm tra định dạng
                if (!String.IsNullOrEmpty(collection["Mobile_Input"]))
                {
                    if (!Regex.IsMatch(collection["Mobile_Input"], @"^[-+]?[0-9]*\.?[0-9]?[0-9]$"))
                    {
                        ModelState.AddModelError("Mobile", "Mobile không đúng định dạng.");
                    }
                }

                // Kiểm tra Text_Input_EX có bị bỏ  trống không
                if (String.IsNullOrEmpty(collection["VAT_Input"]))
                {
                    ModelState.AddModelError("Number_VAT", "Chưa nhập mobile"); // Nếu để trống thì thông báo lỗi
                }
                // Kiểm tra định dạng
                if (!String.IsNullOrEmpty(collection["VAT_Input"]))
                {
                    if (!Regex.IsMatch(collection["VAT_Input"], @"^[-+]?[0-9]*\.?[0-9]?[0-9]$"))
                    {
                        ModelState.AddModelError("Number_VAT", "Mobile không đúng định dạng.");
                    }
                }
                // Kiểm tra Text_Input_EX có bị bỏ  trống không
                if (String.IsNullOrEmpty(collection["Loai_Ngan_Hang"]))
                {
                    ModelState.AddModelError("Type_Bank", "Chưa nhập tên ngân hàng"); // Nếu để trống thì thông báo lỗi
                }
                // Nếu nhập quá 225 ký tự
                if (!String.IsNullOrEmpty(collection["Loai_Ngan_Hang"]))
                {
                    if (collection["Loai_Ngan_Hang"].Length > 225)
                    {
                        ModelState.AddModelError("Type_Bank", "Nhập quá giới hạn ký tự 225");
                    }
                }

                // Kiểm tra Text_Input_EX có bị bỏ  trống không
                if (String.IsNullOrEmpty(collection["Namebank_Input"]))
                {
                    ModelState.AddModelError("Name_Bank", "Chưa nhập tên tài khoản"); // Nếu để trống thì thông báo lỗi
                }
                // Nếu nhập quá 225 ký tự
                if (!String.IsNullOrEmpty(collection["Namebank_Input"]))
                {
                    if (collection["Namebank_Input"].Length > 225)
                    {
                        ModelState.AddModelError("Name_Bank", "Nhập quá giới hạn ký tự 225");
                    }
                }
                // Kiểm tra Text_Input_EX có bị bỏ  trống không
                if (String.IsNullOrEmpty(collection["TK_Input"]))
                {
                    ModelState.AddModelError("Username_Bank", "Chưa nhập tên tài khoản"); // Nếu để trống thì thông báo lỗi
                }
                // Kiểm tra định dạng
                if (!String.IsNullOrEmpty(collection["TK_Input"]))
                {
                    // The bank account number is checked as a number too, so it cannot contain
                    // letters or spaces.
                    if (!Regex.IsMatch(collection["TK_Input"], @"^[-+]?[0-9]*\.?[0-9]?[0-9]$"))
                    {
                        ModelState.AddModelError("Username_Bank", "Mobile không đúng định dạng.");
                    }
                }
                // Kiểm tra Text_Input_EX có bị bỏ  trống không
                if (String.IsNullOrEmpty(collection["gia_thap_nhat"]))
                {
                    ModelState.AddModelError("Lowest_Price", "Chưa nhập giá tiền."); // Nếu để trống thì thông báo lỗi
                }
                // Kiểm tra định dạng
                if (!String.IsNullOrEmpty(collection["gia_thap_nhat"]))
                {
                    // Prices must fit the numeric pattern, for example 1500000 or 99.99, and are
                    // stored as the submitted strings.
                    if (!Regex.IsMatch(collection["gia_thap_nhat"], @"^[-+]?[0-9]*\.?[0-9]?[0-9]$"))
                    {
                        ModelState.AddModelError("Lowest_Price", "Giá tiền không đúng định dạng.");
                    }
                }
                // Kiểm tra Text_Input_EX có bị bỏ  trống không
                if (String.IsNullOrEmpty(collection["gia_cao_nhat"]))
                {
                    ModelState.AddModelError("Best_Price", "Chưa nhập giá tiền."); // Nếu để trống thì thông báo lỗi
                }
                // Kiểm tra định dạng
                if (!String.IsNullOrEmpty(collection["gia_cao_nhat"]))
                {
                    if (!Regex.IsMatch(collection["gia_cao_nhat"], @"^[-+]?[0-9]*\.?[0-9]?[0-9]$"))
                    {
                        ModelState.AddModelError("Best_Price", "Giá tiền không đúng định dạng.");
                    }
                }
                // ModelState also carries any binding errors for hotel, so the save runs only when
                // both the manual checks and binding succeeded. Otherwise control falls through
                // and the form is shown again with these errors.
                if (ModelState.IsValid)
                {
                    // 1. Tạo thư mục quản lý
                    Lib lib = new Lib();
                    // Tạo tên thư mục
                    string pathname = lib.ConvertVNtoEN(collection["Name_Input"]) + "_" + Guid.NewGuid().ToString("N");
                    // Nếu đường dẫn ko tồn tại thì sẽ khỏi tạo đường dẫn mới
                    string path = Server.MapPath("~/File/Manager/" + pathname + "/");
                    // The 32-hex-digit GUID suffix makes the folder name unique per hotel, so this
                    // branch runs on every valid post; image saving sits inside it and is skipped
                    // only if the folder already existed.
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);

                        // ACL changes use Windows-only APIs, hence the platform check. On Windows
                        // the process identity is granted Modify on the new folder so later
                        // uploads into it can write files.
                        if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                        {
                            // Cấp quyền sửa thư mục cho tài khoản đang chạy
                            SecurityIdentifier sid1 = WindowsIdentity.GetCurrent().User;
                            // The SID is translated to an account name before the rule is built
                            // from it.
                            IdentityReference identity = sid1.Translate(typeof(NTAccount));
                            DirectoryInfo info = new DirectoryInfo(path);
                            DirectorySecurity dsecurity = info.GetAccessControl();
                            dsecurity.AddAccessRule(new FileSystemAccessRule(identity, FileSystemRights.Modify, AccessControlType.Allow));
                            // The rule takes effect only once it is written back with
                            // SetAccessControl.
                            info.SetAccessControl(dsecurity);
                        }

                        // Tạo thư mục ảnh mặc định cho thumbnail
                        Directory.CreateDirectory(path);
                        // 2. Luu anh thumbnail
                        foreach (var thumbnail in Browser_Thumbnail)
                        {
                            // Files that are null, empty or rejected by Lib.LaTepAnh are skipped
                            // silently. When several thumbnails pass, each one is saved but
                            // Thumbnail keeps the last.
                            if (thumbnail != null && thumbnail.ContentLength > 0 && Lib.LaTepAnh(thumbnail.FileName))
                            {
                                var path_img = Server.MapPath("~/File/Manager/" + pathname + "/");
                                var fileName = "";
                                fileName = Path.GetFileNameWithoutExtension(thumbnail.FileName);

                                // The byte count goes into the file name; as a double, a 2048-byte
                                // file still prints as 2048.
                                double dung_luong_file = 0;
                                // Lấy dung lượng file
                                dung_luong_file += thumbnail.ContentLength;

                                //Đặt tên file
                                string Id_code_pro = null;
                                // Tạo tên thư mục, giờ tạo, phút tạo, giây tạo
                                string gio_phut_giay = DateTime.Now.ToString("ddMMyyyyHHmmss");
                                // The timestamp plus the tick count keeps names apart when two
                                // files arrive with the same original name.
                                string ticks = DateTime.Now.Ticks.ToString();
                                string extension_img = Path.GetExtension(thumbnail.FileName);
                                // Id_code_pro is null, and concatenating null adds nothing, so the
                                // name has two underscores in a row: anh.png of 2048 bytes becomes
                                // <ddMMyyyyHHmmss>__2048_anh_<ticks>.png.
                                string file = Server.MapPath("~/File/Manager/" + pathname + "/" + gio_phut_giay + "_" + Id_code_pro + "_" + dung_luong_file + "_" + fileName + "_" + ticks + extension_img);
                                string allfile = "";
                                // MapPath already returned a rooted path, so Path.Combine gives
                                // back file unchanged. The database gets the same name as a
                                // site-relative path with forward slashes and no leading slash:
                                // File/Manager/<pathname>/<name>.
                                allfile = Path.Combine(path_img, file);
                                // Lưu ảnh vào thư mục trên server
                                thumbnail.SaveAs(allfile);
                                // 4. Luu vào db
                                var img_luu_db = "File/Manager/" + pathname + "/" + gio_phut_giay + "_" + Id_code_pro + "_" + dung_luong_file + "_" + fileName + "_" + ticks + extension_img;
                                // Gán vào thumbnail
                                hotel.Thumbnail = img_luu_db;
                            }
                        }

                        // 2. Luu anh Logo
                        foreach (var logohotel in Browser_Logo)
                        {
                            // The logo repeats the thumbnail steps in the same folder; Logo_Hotel
                            // keeps the last accepted file.
                            if (logohotel != null && logohotel.ContentLength > 0 && Lib.LaTepAnh(logohotel.FileName))
                            {
                                var path_img = Server.MapPath("~/File/Manager/" + pathname + "/");
                                var fileName = "";
                                fileName = Path.GetFileNameWithoutExtension(logohotel.FileName);

                                double dung_luong_file = 0;
                                // Lấy dung lượng file
                                dung_luong_file += logohotel.ContentLength;

                                //Đặt tên file
                                string Id_code_pro = null;
                                // Tạo tên thư mục, giờ tạo, phút tạo, giây tạo
                                string gio_phut_giay = DateTime.Now.ToString("ddMMyyyyHHmmss");
                                string ticks = DateTime.Now.Ticks.ToString();
                                string extension_img = Path.GetExtension(logohotel.FileName);
                                // Built exactly like the thumbnail name, using the logo's own size
                                // and original name.
                                string file = Server.MapPath("~/File/Manager/" + pathname + "/" + gio_phut_giay + "_" + Id_code_pro + "_" + dung_luong_file + "_" + fileName + "_" + ticks + extension_img);
                                string allfile = "";
                                allfile = Path.Combine(path_img, file);
                                // Lưu ảnh vào thư mục trên server
                                logohotel.SaveAs(allfile);
                                // 4. Luu vào db
                                var img_luu_db = "File/Manager/" + pathname + "/" + gio_phut_giay + "_" + Id_code_pro + "_" + dung_luong_file + "_" + fileName + "_" + ticks + extension_img;
                                // Gán vào Logo
                                hotel.Logo_Hotel = img_luu_db;
                            }
                        }

                    }
                    // 4. Luu dữ liệu vào database

                    hotel.Name = collection["Name_Input"];
                    // Values are copied from the form keys checked above, overwriting whatever the
                    // binder put in the same hotel properties.
                    hotel.Director = collection["Director_Input"];
                    // The slug is the same Lib.ConvertVNtoEN output used for the folder name,
                    // without the GUID suffix.
                    hotel.Slug_Provider = lib.ConvertVNtoEN(collection["Name_Input"]);
                    hotel.Address = collection["Adress_Input"];
                    hotel.Phone = collection["Phone_Input"];
                    hotel.Email = collection["Email_Input"];
                    hotel.Fax = collection["Fax_Input"];
                    hotel.KeyPerson = collection["KeyPerson_Input"];
                    hotel.Mobile = collection["Mobile_Input"];
                    hotel.Number_VAT = collection["VAT_Input"];
                    hotel.Type_Bank = collection["Loai_Ngan_Hang"];
                    hotel.Name_Bank = collection["Namebank_Input"];
                    hotel.Username_Bank = collection["TK_Input"];
                    // The room fields are taken as submitted; none of them is checked above.
                    hotel.General_Room = collection["General_Room"];
                    hotel.Room_Single = collection["Single_Room"];
                    hotel.Room_Twin = collection["Twins_Room"];
                    hotel.Room_Double = collection["Double_Room"];
                    hotel.Best_Price = collection["gia_cao_nhat"];
                    hotel.Lowest_Price = collection["gia_thap_nhat"];
                    // Rating and Area_ID come from separate action parameters, not from
                    // collection.
                    hotel.Rating = Rating;
                    hotel.Area_ID = Area_ID;
                    hotel.Content_Provider = collection["Content_Provider_Input"];
                    // Code_Provider stores the folder name; this is the value Upload_Albums
                    // expects in txtcode_provider to find this hotel's folder.
                    hotel.Code_Provider = pathname;
                    var user_add = KiemTraTaiKhoan();
                    // First throws if no Users row has this name; control then goes to the catch
                    // and the form is shown again.
                    var user = _DBContext.Users.First(o => o.Name_User == user_add);
                    hotel.ID_User = user.ID_User;
                    // Lưu hotel
                    _DBContext.Hotels.Add(hotel);
                    // Nothing reaches the database until this call, so a failure before it leaves
                    // a folder and image files with no hotel row.
                    _DBContext.SaveChanges();
                    // Redirecting after the save means a browser refresh reloads the empty form
                    // instead of posting again; THONGBAO becomes the GET action's ViewBag.MES.
                    return RedirectToAction("Create", new { THONGBAO = "ThanhCong" });
                }
            }
            catch (Exception e)
            {
                // Lỗi 
                // Lưu các lỗi dưới dạng log
                string Logfile = AppDomain.CurrentDomain.BaseDirectory + "Content\\log\\logErrors.txt";
                // The writer opens in append mode, so each failure adds a line with the time,
                // message and inner exception. StreamWriter throws if the Content\log folder does
                // not exist.
                StreamWriter log = new StreamWriter(Logfile, true);
                log.WriteLine(DateTime.Now.ToString() + " " +
                            e.Message + " " + e.InnerException);
                log.Close();
                // The empty key makes this a form-level error rather than one tied to a field.
                ModelState.AddModelError("", "Lưu dữ liệu không thành công");
            }
            // Calls the GET action directly to rebuild the continent dropdown. This request's
            // ModelState is kept, so the view shows the errors, and MES is empty.
            return Create("");
        }

        // Lấy ID khách sạn nhập vào
        public ActionResult id_hotel_vuanhap()
        {
            // All three *_vuanhap actions run the same query: the current user's hotel with the
            // highest ID, taken as the most recently created one.
            var taikhoan = KiemTraTaiKhoan();
            // An unauthenticated request has an empty name, so ViewBag.GETID stays unset and the
            // partial renders without it.
            if (taikhoan != "")
            {
                string id_hotel_nhap = "";
                // Take(1) limits the loop below to at most one pass, so the result is one ID, or
                // an empty string when the user has no hotel.
                var id_nhap = _DBContext.Hotels.Where(i => i.User.Name_User == taikhoan).OrderByDescending(i => i.ID).Take(1);
                var list = id_nhap.ToList();
                for (int i = 0; i < list.Count; i++)
                {
                    id_hotel_nhap += list[i].ID.ToString();
                }

                ViewBag.GETID = id_hotel_nhap;
            }
            return PartialView("Hotel/_Partial_GetID");

        }
        // Lấy tên khách sạn vừa nhập vào
        public ActionResult ten_hotel_vuanhap()
        {
            var taikhoan = KiemTraTaiKhoan();
            if (taikhoan != "")
            {
                string ten_hotel_nhap = "";
                var id_nhap = _DBContext.Hotels.Where(i => i.User.Name_User == taikhoan).OrderByDescending(i => i.ID).Take(1);
                var list = id_nhap.ToList();
                for (int i = 0; i < list.Count; i++)
                {
                    ten_hotel_nhap += list[i].Name.ToString();
                }

                // Same lookup as id_hotel_vuanhap, giving the newest hotel's Name.
                ViewBag.GETNAME = ten_hotel_nhap;
            }
            return PartialView("Hotel/_Partial_GetName");

        }

        // Lấy mã nhà cung cấp khách sạn vừa nhập vào
        public ActionResult codeprovider_hotel_vuanhap()
        {
            var taikhoan = KiemTraTaiKhoan();
            if (taikhoan != "")
            {
                string code_hotel_nhap = "";
                var id_nhap = _DBContext.Hotels.Where(i => i.User.Name_User == taikhoan).OrderByDescending(i => i.ID).Take(1);
                var list = id_nhap.ToList();
                for (int i = 0; i < list.Count; i++)
                {
                    code_hotel_nhap += list[i].Code_Provider.ToString();
                }
                // This Code_Provider is the folder name that Upload_Albums expects as
                // txtcode_provider.
                ViewBag.CODEPRO = code_hotel_nhap;
            }
            return PartialView("Hotel/_Partial_GetCode");

        }

        // Phần tải ảnh khách sạn
        [ValidateInput(false)]
        [HttpPost]
        public ContentResult Upload_Albums(FormCollection collection)
        {
            // Holds a summary of each saved file for the JSON reply; only the first entry is sent
            // back.
            List<Upload_Image> lst = new List<Upload_Image>();
            // Lấy tên tài khoản đăng nhập
            var taikhoancontroller_upload = KiemTraTaiKhoan();
            
            // Everything runs inside try, so a bad folder code, a missing hotel ID, no accepted
            // file or a database error all end in the same logged 500 response.
            try
            {
                // Lưu thông tin hình ảnh wallpaper
                Upload_Image ketqua = new Upload_Image();
                // The folder code comes straight from the form and is checked for containment
                // before anything is created or written.
                var txtcode_provider = collection["txtcode_provider"];
                var path_add = Server.MapPath("~/File/Manager/" + txtcode_provider + "/Hinh-Anh/");
                // Called only for the ArgumentException it throws when the code would lead outside
                // ~/File/Manager; its return value is discarded.
                DuongDanTrongThuMuc(Server.MapPath("~/File/Manager/"), path_add);
                // 1 Tạo folder chứa hình ảnh tải về cho sản phẩm
                if (!Directory.Exists(path_add))
                {
                    // A missing Hinh-Anh folder is created and granted Modify for the process
                    // account, as Create does for the hotel folder; both branches then save files
                    // the same way.
                    Directory.CreateDirectory(path_add);

                    if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    {
                        // Cấp quyền sửa thư mục cho tài khoản đang chạy
                        SecurityIdentifier sid1 = WindowsIdentity.GetCurrent().User;
                        IdentityReference identity = sid1.Translate(typeof(NTAccount));
                        DirectoryInfo info = new DirectoryInfo(path_add);
                        DirectorySecurity dsecurity = info.GetAccessControl();
                        dsecurity.AddAccessRule(new FileSystemAccessRule(identity, FileSystemRights.Modify, AccessControlType.Allow));
                        info.SetAccessControl(dsecurity);
                    }

                    Directory.CreateDirectory(path_add);
                    // Request.Files is enumerated by field key, and each key is looked up to get
                    // the posted file.
                    foreach (string file in Request.Files)
                    {
                        var uploadfile = Request.Files[file];
                        // Same filter as in Create: null, empty or non-image files are skipped and
                        // add nothing to lst.
                        if (uploadfile != null && uploadfile.ContentLength > 0 && Lib.LaTepAnh(uploadfile.FileName))
                        {
                            var path_img = Server.MapPath("~/File/Manager/" + txtcode_provider + "/Hinh-Anh/"); 
                            var fileName = ""; 
                            
                            fileName = Path.GetFileNameWithoutExtension(Path.GetFileName(uploadfile.FileName)); 

                            double dung_luong_file = 0; 
                            // Lấy dung lượng file 
                            dung_luong_file += taikhoancontroller_upload.Length; 
                            dung_luong_file += uploadfile.ContentLength; 

                            //Đặt tên file
                            // Tạo tên thư mục, giờ tạo, phút tạo, giây tạo 
                            string gio_phut_giay = DateTime.Now.ToString("ddMMyyyyHHmmss"); 
                            string ticks = DateTime.Now.Ticks.ToString(); 
                            string extension_img = Path.GetExtension(Path.GetFileName(uploadfile.FileName)); 
                            // The stored name is <ddMMyyyyHHmmss>_<number>_<ticks><ext>; the
                            // original file name is left out of it.
                            string file_hinh = Server.MapPath("~/File/Manager/" + txtcode_provider + "/Hinh-Anh/" + gio_phut_giay + "_" + dung_luong_file + "_" + ticks + extension_img); 
                            string allfile = ""; 
                            // As in Create, Combine returns the rooted file_hinh unchanged.
                            allfile = Path.Combine(path_img, file_hinh); 
                            // Lưu ảnh vào thư mục trên server 
                            uploadfile.SaveAs(allfile); 
                                                         
                            // 4. Luu vào db 
                            string ghep_ten_img = gio_phut_giay + "_" + dung_luong_file + "_" + ticks + extension_img; 
                            // Đưa tên hình ảnh được ghép lại 
                            ketqua.NAME = ghep_ten_img; 
                            // Đua tên hình ảnh 
                            var img_luu_db = "File/Manager/" + txtcode_provider + "/Hinh-Anh/" + gio_phut_giay + "_" + dung_luong_file + "_" + ticks + extension_img; 
                            // All_File holds the site-relative path
                            // File/Manager/<code>/Hinh-Anh/<name>; NAME holds only the bare file
                            // name.
                            ketqua.All_File = img_luu_db; 
                        
                            // Đưa dung lượng file vào db 
                            if (uploadfile.ContentLength > (1024 * 1024 * 1024)) 
                            { 
                                // The float divisor keeps the fraction, which integer division
                                // would drop.
                                float GB = uploadfile.ContentLength / (1024f * 1024 * 1024);
                                ketqua.SIZE=GB.ToString() + " GB";
                            } 
                            else if (uploadfile.ContentLength > (1024 * 1024)) 
                            { 
                                float MB = uploadfile.ContentLength / (1024f * 1024);
                                ketqua.SIZE=MB.ToString() + " MB";
                            } 
                            else if (uploadfile.ContentLength > (1024)) 
                            { 
                                float KB = uploadfile.ContentLength / 1024f;
                                ketqua.SIZE = KB.ToString() + " KB";
                            } 
                            else
                            {
                                ketqua.SIZE = uploadfile.ContentLength + " B";
                            }
                        
                            // đưa dung lượng file vào 
                            ketqua.ID_ForeignKey_Hotel = int.Parse(collection["ID_ForeignKey_Hotel"].ToString());
                            ketqua.TYPE = uploadfile.ContentType; 
                            var user_add = KiemTraTaiKhoan();
                            // The user is looked up again for every file; First throws if the
                            // account has no Users row.
                            var user = _DBContext.Users.First(o => o.Name_User == user_add);
                            ketqua.Member_Upload = user.ID_User;
                            _DBContext.Upload_Images.Add(ketqua); 
                            // Each file is saved to the database right after it is written to
                            // disk, so a failure partway through keeps the earlier files.
                            _DBContext.SaveChanges(); 


                            // Đổ dữ liệu vào cho view 
                            lst.Add(new Upload_Image() { NAME = uploadfile.FileName, SIZE = (uploadfile.ContentLength).ToString(), TYPE = uploadfile.ContentType });
                        }
                    }               

                }
                else
                {
                    // When the folder already exists, the same per-file steps run without creating
                    // it or changing its permissions.
                    foreach (string file in Request.Files)
                    {
                        var uploadfile = Request.Files[file];
                        if (uploadfile != null && uploadfile.ContentLength > 0 && Lib.LaTepAnh(uploadfile.FileName))
                        {
                            var path_img = Server.MapPath("~/File/Manager/" + txtcode_provider + "/Hinh-Anh/");
                            var fileName = "";

                            fileName = Path.GetFileNameWithoutExtension(Path.GetFileName(uploadfile.FileName));

                            double dung_luong_file = 0;
                            // Lấy dung lượng file 
                            dung_luong_file += taikhoancontroller_upload.Length;
                            dung_luong_file += uploadfile.ContentLength;

                            //Đặt tên file
                            // Tạo tên thư mục, giờ tạo, phút tạo, giây tạo 
                            string gio_phut_giay = DateTime.Now.ToString("ddMMyyyyHHmmss");
                            string ticks = DateTime.Now.Ticks.ToString();
                            string extension_img = Path.GetExtension(Path.GetFileName(uploadfile.FileName));
                            string file_hinh = Server.MapPath("~/File/Manager/" + txtcode_provider + "/Hinh-Anh/" + gio_phut_giay + "_" + dung_luong_file + "_" + ticks + extension_img);
                            string allfile = "";
                            allfile = Path.Combine(path_img, file_hinh);
                            // Lưu ảnh vào thư mục trên server 
                            uploadfile.SaveAs(allfile);

                            // 4. Luu vào db 
                            string ghep_ten_img = gio_phut_giay + "_" + dung_luong_file + "_" + ticks + extension_img;
                            // Đưa tên hình ảnh được ghép lại 
                            ketqua.NAME = ghep_ten_img;
                            // Đua tên hình ảnh 
                            var img_luu_db = "File/Manager/" + txtcode_provider + "/Hinh-Anh/" + gio_phut_giay + "_" + dung_luong_file + "_" + ticks + extension_img;
                            ketqua.All_File = img_luu_db;

                            // Đưa dung lượng file vào db
                            if (uploadfile.ContentLength > (1024 * 1024 * 1024))
                            {
                                float GB = uploadfile.ContentLength / (1024f * 1024 * 1024);
                                ketqua.SIZE = GB.ToString() + " GB";
                            }
                            else if (uploadfile.ContentLength > (1024 * 1024))
                            {
                                float MB = uploadfile.ContentLength / (1024f * 1024);
                                ketqua.SIZE = MB.ToString() + " MB";
                            }
                            else if (uploadfile.ContentLength > (1024))
                            {
                                float KB = uploadfile.ContentLength / 1024f;
                                ketqua.SIZE = KB.ToString() + " KB";
                            }
                            else
                            {
                                ketqua.SIZE = uploadfile.ContentLength + " B";
                            }

                            // đưa dung lượng file vào 
                            ketqua.ID_ForeignKey_Hotel = int.Parse(collection["ID_ForeignKey_Hotel"].ToString());
                            ketqua.TYPE = uploadfile.ContentType;
                            var user_add = KiemTraTaiKhoan();
                            var user = _DBContext.Users.First(o => o.Name_User == user_add);
                            ketqua.Member_Upload = user.ID_User;
                            _DBContext.Upload_Images.Add(ketqua);
                            _DBContext.SaveChanges();


                            // Đổ dữ liệu vào cho view 
                            lst.Add(new Upload_Image() { NAME = uploadfile.FileName, SIZE = (uploadfile.ContentLength).ToString(), TYPE = uploadfile.ContentType });
                        }
                    }
                }

                // Only lst[0] is reported. If no file passed the filter, lst[0] throws
                // ArgumentOutOfRangeException and the request ends in the catch.
                // JavaScriptStringEncode escapes quotes and backslashes in the name and type so
                // the hand-built JSON stays valid; size holds digits only.
                return Content("{\"name\":\"" + HttpUtility.JavaScriptStringEncode(lst[0].NAME) + "\",\"type\":\"" + HttpUtility.JavaScriptStringEncode(lst[0].TYPE) + "\",\"size\":\"" + lst[0].SIZE.ToString() + "\"}", "application/json");
            }
            catch (Exception e)
            {
                // Lỗi 
                // Lưu các lỗi dưới dạng log
                string Logfile = AppDomain.CurrentDomain.BaseDirectory + "Content\\log\\logErrors.txt";
                StreamWriter log = new StreamWriter(Logfile, true);
                log.WriteLine(DateTime.Now.ToString() + " " +
                            e.Message + " " + e.InnerException);
                log.Close();
            }
            // Reached only through the catch, since the success path returns above.
            Response.StatusCode = 500;
            return Content("{\"error\":\"Tải ảnh lên không thành công\"}", "application/json");

        }

        /// <summary>
        /// Releases the shared context when MVC disposes the controller at the end of the request.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _DBContext.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
