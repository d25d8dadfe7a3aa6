/*
 * Lists, and creates, hotel contracts stored in the database, with an uploaded contract file kept
 * on disk under a folder per hotel provider. The Create form starts from a continent list; the
 * three JSON actions return ID/Name pairs for the children of a chosen continent, country or area.
 * Together they let the form narrow down to one hotel, whose ID comes back to the POST action.
 * That action saves the file under the hotel's Code_Provider folder and fills the contract from
 * form fields. It records the creating user, then saves and redirects to Index. The context lives
 * with the controller and is disposed with it.
 */
using CMSCustomer.Models;
using PagedList;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Transactions;
using System.Data.Entity;
using System.Web;
using System.Web.Mvc;
using System.Security.AccessControl;
using System.Security.Principal;

namespace CMSCustomer.Controllers
{
    public class Hop_Dong_Khach_SanController : Controller
    {
        SystemDBContext _DBContext = new SystemDBContext();
        Lib tv = new Lib();

        private string KiemTraTaiKhoan()
        {
            string name = HttpContext.User.Identity.Name;
            return name;
        }

        //
        // GET: /Hop_Dong_Khach_San/

        public ActionResult Index(int? page)
        {
            // The whole table is loaded into memory before paging, so ToPagedList cuts pages from
            // the full list: page 3 with size 10 yields items 21 to 30.
            List<Hop_Dong_Khach_San> listhdkssql = _DBContext.Hop_Dong_Khach_Sans.Select(i => i).ToList();

            return View(listhdkssql.ToPagedList(page ?? 1, 10));
        }

        public JsonResult LayNation_TheoContient(int Id)
        {
            var chauluc = _DBContext.Continents.Find(Id);
            if (chauluc == null)
            {
                // An unknown id gives an empty list rather than an error, so the client-side
                // dropdown simply empties.
                return Json(new SelectList(new National[0], "ID", "Name"), JsonRequestBehavior.AllowGet);
            }
            // Keeps only nationals whose Continent_ID matches the continent found above; the same
            // pattern filters areas and hotels below.
            var nationals = _DBContext.Nationals.Where(q => chauluc.ID == Id && chauluc.ID == q.Continent_ID);
            var selectNationals = new SelectList(nationals.ToArray(), "ID", "Name");
            return Json(selectNationals, JsonRequestBehavior.AllowGet);
        }

        public JsonResult LayKhuVuc_TheoQuocGia(int Id)
        {
            var quocgia = _DBContext.Nationals.Find(Id);
            if (quocgia == null)
            {
                return Json(new SelectList(new Area[0], "ID", "Name"), JsonRequestBehavior.AllowGet);
            }
            var areas = _DBContext.Areas.Where(k => quocgia.ID == Id && quocgia.ID == k.National_ID);
            var selectAreas = new SelectList(areas.ToArray(), "ID", "Name");
            return Json(selectAreas, JsonRequestBehavior.AllowGet);
        }

        public JsonResult LayKhachSan_TheoKhuVuc(int Id)
        {
            var area = _DBContext.Areas.Find(Id);
            if (area == null)
            {
                return Json(new SelectList(new Hotel[0], "ID", "Name"), JsonRequestBehavior.AllowGet);
            }
            var hotels = _DBContext.Hotels.Where(ks => area.ID == Id && area.ID == ks.Area_ID);
            var selectHotels = new SelectList(hotels.ToArray(), "ID", "Name");
            return Json(selectHotels, JsonRequestBehavior.AllowGet);
        }

        public ActionResult Create()
        {
            IQueryable<Continent> contient_rows = _DBContext.Continents.Select(i => i);
            List<SelectListItem> Select_Contient = new List<SelectListItem>();
            // The placeholder has value 0 and is preselected, so the form opens with no continent
            // chosen until the user picks one.
            Select_Contient.Add(new SelectListItem() { Text = "-- Chọn Châu Lục --", Value = "0", Selected = true });
            foreach (var contients in contient_rows)
            {
                Select_Contient.Add(new SelectListItem() { Text = contients.Name, Value = contients.ID.ToString() });
            }
            ViewBag.Select_Contient = Select_Contient;
            return View();
        }

        /// <summary>
        /// Request validation is turned off, so form fields holding markup, such as the contract
        /// content, reach the action unchanged.
        /// </summary>
        [HttpPost]
        [ValidateInput(false)]
        public ActionResult Create(Hop_Dong_Khach_San hop_dong_khach_san, int ID_ForeignKey_Hotel, IEnumerable<HttpPostedFileBase> tap_tin_file,
            Boolean Tinh_Trang_Ky_Check, DateTime Ngay_Ky_Datetime, DateTime Ngay_Hieu_Luc_Datetime, DateTime Ngay_Het_Hieu_Luc_Datetime, FormCollection collection)
        {
            //code file
            int Value_ForeignKey_Hotel = ID_ForeignKey_Hotel;
            // FirstOrDefault yields null when no hotel matches; string concatenation treats null
            // as empty, so the folder path would then become ~/File/Manager//Hop-Dong/.
            string Get_ID_Provider = (from i in _DBContext.Hotels where i.ID == Value_ForeignKey_Hotel select i.Code_Provider).FirstOrDefault();

            var path_all = Server.MapPath("~/File/Manager/" + Get_ID_Provider + "/Hop-Dong/");
            if (!Directory.Exists(path_all))
            {
                Directory.CreateDirectory(path_all);
                // On Windows NT the new folder gets a rule granting Modify rights to the Windows
                // account the process runs under, so later saves can write into it.
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    var currentUserSID = WindowsIdentity.GetCurrent().User;
                    var currentUserIR = currentUserSID.Translate(typeof(NTAccount));
                    var dinfo = new DirectoryInfo(path_all);
                    var dSecurity = dinfo.GetAccessControl();
                    dSecurity.AddAccessRule(new FileSystemAccessRule(currentUserIR, FileSystemRights.Modify, AccessControlType.Allow));
                    dinfo.SetAccessControl(dSecurity);
                }

                Directory.CreateDirectory(path_all);
            }
            foreach (var file in tap_tin_file)
            {
                // Empty slots are skipped, and a file is kept only when Lib.LaTepHopDong accepts
                // its file name.
                if (file != null && file.ContentLength > 0 && Lib.LaTepHopDong(file.FileName))
                {
                    //code file
                    var root_path = Server.MapPath("~/File/Manager/" + Get_ID_Provider + "/Hop-Dong/");
                    var name_file_upload_no_date = "";
                    name_file_upload_no_date = Path.GetFileNameWithoutExtension(file.FileName);
                    // The stamp is 14 digits of day, month, year, hour, minute and second, so two
                    // uploads with the same name in the same second get the same stored name.
                    string time_name = DateTime.Now.ToString("ddMMyyyyHHmmss");
                    string extension = Path.GetExtension(file.FileName);
                    var path_real = Server.MapPath("~/File/Manager/" + Get_ID_Provider + "/Hop-Dong/" + name_file_upload_no_date + "_" + time_name + extension);
                    Lib tv = new Lib();
                    string getname_vn_to_en = tv.ConvertVNtoEN(path_real);
                    string getname_vn_to_en2 = tv.ConvertVNtoEN(name_file_upload_no_date);

                    var fullPath = "";
                    fullPath = Path.Combine(root_path, getname_vn_to_en);
                    file.SaveAs(fullPath);
                    var fullSQL = "File/Manager/" + Get_ID_Provider + "/Hop-Dong/" + getname_vn_to_en2 + "_" + time_name + extension;
                    // Each accepted file overwrites this field, so when several files are uploaded
                    // only the last accepted one's path is stored.
                    hop_dong_khach_san.Tap_Tin_Hop_Dong = fullSQL;
                }
            }

            //Data Input Form
            hop_dong_khach_san.Name = collection["name_input"];
            hop_dong_khach_san.Ma_So_Hop_Dong = collection["ma_so_hop_dong_input"];
            hop_dong_khach_san.Noi_Dung_Hop_Dong = collection["noi_dung_input"];
            hop_dong_khach_san.ID_ForeignKey_Hotel = Value_ForeignKey_Hotel;
            hop_dong_khach_san.Ngay_Ky = Ngay_Ky_Datetime;
            hop_dong_khach_san.Ngay_Hieu_Luc = Ngay_Hieu_Luc_Datetime;
            hop_dong_khach_san.Ngay_Het_Hieu_Luc = Ngay_Het_Hieu_Luc_Datetime;
            hop_dong_khach_san.Tinh_Trang_Ky = Tinh_Trang_Ky_Check;
            //lay user

            var user_add = KiemTraTaiKhoan();
            // First throws InvalidOperationException when no user row has this name, so the
            // contract is then never saved.
            var convent_user_add_into_id = _DBContext.Users.First(o => o.Name_User == user_add);
            hop_dong_khach_san.Nhan_Vien_Tao = convent_user_add_into_id.ID_User;

            _DBContext.Hop_Dong_Khach_Sans.Add(hop_dong_khach_san);
            // The files are already on disk at this point, so a failure here leaves them saved
            // without a contract row.
            _DBContext.SaveChanges();

            return RedirectToAction("Index");
        }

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
