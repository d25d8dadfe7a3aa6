/*
 * Serves a set of pages under Danh_Muc: every action returns the view named after itself, with no
 * model, ViewBag data or database access, so each page's content comes entirely from its view.
 */
using System.Web;
using System.Web.Mvc;

namespace CMSCustomer.Controllers
{
    public class Danh_MucController : Controller
    {
        // GET: Danh_Muc
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Danh_Muc_Khach_Hang()
        {
            return View();
        }

        public ActionResult Danh_Muc_Thanh_Vien()
        {
            return View();
        }

        public ActionResult Danh_Muc_Nha_Cung_Cap()
        {
            return View();
        }

        public ActionResult Danh_Muc_Khach_San()
        {
            return View();
        }

        public ActionResult Danh_Muc_Tour()
        {
            return View();
        }
    }
}
