/*
 * Serves the tour admin pages: cascading JSON lookups (continent to nations, nation to areas, area
 * to hotels) that feed the Create form, the tour insert itself, small partial views that read back
 * the current user's newest tour, and a bulk insert of per-day tour services. Every action uses
 * the one _DBContext field, which is disposed with the controller. The saved tour is tied to the
 * logged-in user by matching the identity name against Users.Name_User, and the partial views find
 * "the newest tour" the same way, by the highest ID_Tour among that user's tours.
 */
using CMSCustomer.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.IO;
namespace CMSCustomer.Controllers
{
    public class TourController : Controller
    {
        //
        // GET: /Tour/ 
        SystemDBContext _DBContext = new SystemDBContext();
        /// <summary>
        /// Returns the authenticated identity name; callers compare it against an empty string to
        /// decide whether to query, and the tour insert looks up the Users row by it.
        /// </summary>
        private string KiemTraTaiKhoan()
        {
            string taikhoan = HttpContext.User.Identity.Name;
            return taikhoan;
        }
        public ActionResult Index()
        {
            
            return View();
        }

        /// <summary>
        /// Cascade endpoint: given a continent ID, returns its nations as a SelectList serialized
        /// to JSON, with ID as value and Name as text; GET is allowed so the client can fetch it
        /// directly.
        /// </summary>
        public JsonResult LayNation_TheoContient(int Id)
        {
            Continent chauluc = _DBContext.Continents.Find(Id);
            // An unknown ID yields an empty SelectList, so the client always gets a list shape
            // back rather than an error.
            if (chauluc == null)
            {
                return Json(new SelectList(new National[0], "ID", "Name"), JsonRequestBehavior.AllowGet);
            }
            // Once Find has succeeded, chauluc.ID == Id always holds, so rows are selected by
            // Continent_ID alone.
            var quocgia = (from q in _DBContext.Nationals where chauluc.ID == Id && chauluc.ID == q.Continent_ID select q);
            return Json(new SelectList(quocgia.ToArray(), "ID", "Name"), JsonRequestBehavior.AllowGet);
        }

        public JsonResult LayKhuVuc_TheoQuocGia(int Id)
        {
            National quocgia = _DBContext.Nationals.Find(Id);
            if (quocgia == null)
            {
                return Json(new SelectList(new Area[0], "ID", "Name"), JsonRequestBehavior.AllowGet);
            }
            // Same pattern as the nation lookup: after a successful Find only the National_ID
            // match filters the areas.
            var khuvuc = (from k in _DBContext.Areas where quocgia.ID == Id && quocgia.ID == k.National_ID select k);
            return Json(new SelectList(khuvuc.ToArray(),"ID", "Name"), JsonRequestBehavior.AllowGet);
        }

        public JsonResult LayKhachSan_TheoKhuVuc(int Id)
        {
            Area area = _DBContext.Areas.Find(Id);
            if (area == null)
            {
                return Json(new SelectList(new Hotel[0], "ID", "Name"), JsonRequestBehavior.AllowGet);
            }
            // Hotels are selected by Area_ID; the area.ID == Id term always holds here.
            var khachsan = (from ks in _DBContext.Hotels where area.ID == Id && area.ID == ks.Area_ID select ks);
            return Json(new SelectList(khachsan.ToArray(),"ID", "Name"), JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// The first item is a selected placeholder with Value "0", so an untouched dropdown posts
        /// 0.
        /// </summary>
        public ActionResult Create(string THONGBAO)
        {
            var chauluc = from i in _DBContext.Continents select i;

            var listItem = new List<SelectListItem>();
            listItem.Add(new SelectListItem { Text = "-- Chọn Châu Lục --", Value = "0", Selected = true });
            foreach(var i in chauluc)
            {
                listItem.Add(new SelectListItem { Text = i.Name, Value = i.ID.ToString() });
            }
            ViewBag.Select_Contient = listItem;
            // THONGBAO arrives through the redirect after a successful save, or as an empty string
            // when the POST re-renders the form.
            ViewBag.MES = THONGBAO;
            return View();
        }

        [HttpPost]
        [ValidateInput(false)]
        public ActionResult Create(Tour tour, double gia_tren_dau_nguoi, double gia_tong_cong, DateTime thoi_gian_di, DateTime thoi_gian_ve, DateTime thoi_gian_dat_coc, FormCollection collection)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    // These fields are read by input name from the raw form, overwriting whatever
                    // model binding put on tour.
                    tour.Ten_Tour = collection["ten_tour"];                    
                    tour.NoiDung_Tour = collection["noi_dung_tour"];
                    tour.ThoiGian_DI = thoi_gian_di;
                    tour.ThoiGian_Ve = thoi_gian_ve;
                    tour.Ngay_DatCoc = thoi_gian_dat_coc;
                    // int.Parse throws on a missing or non-numeric value; the catch below then
                    // logs it and the form is shown again.
                    tour.Tong_Khach = int.Parse(collection["tong_khach"].ToString());
                    tour.Tong_Ngay = int.Parse(collection["tong_ngay"].ToString());
                    tour.Tong_Dem = int.Parse(collection["tong_dem"].ToString());
                    tour.Gia_TrenDauNguoi = gia_tren_dau_nguoi;
                    tour.Gia_TongTour = gia_tong_cong;

                    var user_add = KiemTraTaiKhoan();
                    // First throws when no user has this name, which also lands in the catch, so
                    // no tour is saved.
                    var User_Name_User = _DBContext.Users.First(o => o.Name_User == user_add);
                    tour.ID_User = User_Name_User.ID_User;

                    _DBContext.Tours.Add(tour);
                    _DBContext.SaveChanges();
                    // Redirecting after the save means a browser refresh repeats the GET, not the
                    // insert.
                    return RedirectToAction("Create", new { THONGBAO = "ThanhCong" });
                   
                }
            }
            catch(Exception ex)
            {
                // Appends one line per failure to a log file under the application's base
                // directory.
                string fileName = AppDomain.CurrentDomain.BaseDirectory + "Content\\log\\" + "logErrors.txt";
                
                StreamWriter sw = new StreamWriter(fileName, true); 
                sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " " + ex.InnerException);                
                sw.Close();
                ModelState.AddModelError("", "Lưu dữ liệu không thành công");
            }
            // Reached both when ModelState is invalid and after an exception; calling the GET
            // Create rebuilds the continent list in ViewBag.
            return Create("");
        }

        public ActionResult id_tour_vuanhap()
        {
            var taikhoan = KiemTraTaiKhoan();
            if (taikhoan != "")
            {
                string id_tour = "";
                // Take(1) after sorting by ID_Tour descending keeps only the newest tour, so the
                // loop appends at most one ID; with no tours GETID stays an empty string.
                var idtour = (from i in _DBContext.Tours where i.User.Name_User == taikhoan select i).OrderByDescending(i => i.ID_Tour).Take(1).ToList();
                for (int index = 0; index < idtour.Count; index++)
                {
                    id_tour = id_tour + idtour[index].ID_Tour.ToString();
                }
                ViewBag.GETID = id_tour;
            }
            return PartialView("Tour/_Partial_GetID");
        }

        public ActionResult ten_tour_vuanhap()
        {
            var taikhoan = KiemTraTaiKhoan();
            if (taikhoan != "")
            {
                string name_tour = "";
                // Same newest-tour query as id_tour_vuanhap, exposing Ten_Tour instead of the ID.
                var idtour = (from i in _DBContext.Tours where i.User.Name_User == taikhoan select i).OrderByDescending(i => i.ID_Tour).Take(1).ToList();
                for (int index = 0; index < idtour.Count; index++)
                {
                    name_tour = name_tour + idtour[index].Ten_Tour.ToString();
                }
                ViewBag.GETNAME = name_tour;
            }
            return PartialView("Tour/_Partial_GetName");
        }

        public ActionResult songay_tour_vuanhap()
        {
            var taikhoan = KiemTraTaiKhoan();
            if (taikhoan != "")
            {
                string song_tour = "";
                // Same newest-tour query, exposing Tong_Ngay, the day count the service form uses.
                var idtour = (from i in _DBContext.Tours where i.User.Name_User == taikhoan select i).OrderByDescending(i => i.ID_Tour).Take(1).ToList();
                for (int index = 0; index < idtour.Count; index++)
                {
                    song_tour = song_tour + idtour[index].Tong_Ngay.ToString();
                }
                ViewBag.GETNGAY = song_tour;
            }
            return PartialView("Tour/_Partial_SumDate");
        }



        //-------------------------------DỊCH VỤ TOUR-------------------------------
        [HttpPost]
        [ValidateInput(false)]
        public ActionResult Create_DichVu(DichVu_Tour dv, FormCollection frm)
        {
            var user_add = KiemTraTaiKhoan();
            if(user_add != "")
            {
                // txtsongay sets how many numbered field pairs are read: with 3 it reads
                // ID_ForeignKey_Hotel_1..3 and noi_dung_tour_1..3.
                int song = int.Parse(frm["txtsongay"].ToString());
                for (int i = 1; i <= song; i++)
                {
                    int matour = int.Parse(frm["txtmatour"].ToString());
                    int idkhachsen = int.Parse(frm["ID_ForeignKey_Hotel_" + i].ToString());
                    string noidung = frm["noi_dung_tour_" + i].ToString();    
                    dv.ID_ForeignKey_DVTour = matour;
                    dv.ID_ForeignKey_Hotel = idkhachsen;
                    dv.NoiDung_DV = noidung;
                    _DBContext.DichVu_Tours.Add(dv);
                    // SaveChanges runs on each pass, so rows from earlier days stay saved if a
                    // later parse throws.
                    _DBContext.SaveChanges();
                }
                return RedirectToAction("Index");
            }
            // Only reached when the identity name is empty.
            return View();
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
