/*
 * Serves the signed-in home page and a partial listing of internal news. Index redirects anonymous
 * visitors to the Admin login. TinTuc loads every Tin_Tuc_Noi_Bo row and builds HTML rows as one
 * string in ViewBag for the partial view. The database context is created per controller instance
 * and released in Dispose.
 */
using CMSCustomer.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace CMSCustomer.Controllers
{
    public class HomeController : Controller
    {

        SystemDBContext _DBContext = new SystemDBContext();
        Lib tv = new Lib();

        private string KiemTraTaiKhoan()
        {
            string name = HttpContext.User.Identity.Name;
            return name;
        }

        public ActionResult Index()
        {
            string User_Name = KiemTraTaiKhoan();
            // An empty identity name marks an unauthenticated request, which is sent to
            // Admin/Login instead of seeing the page.
            if (User_Name == "")
            {
                return RedirectToAction("Login", "Admin");
            }
            else
            {
                return View();
            }
        }

        public ActionResult TinTuc()
        {
            string str = "";
            // Each news item becomes a thumbnail cell and a title link to its Details page; the
            // image path and title are HTML-encoded, the numeric ID is inserted as is.
            List<Tin_Tuc_Noi_Bo> listtintin = _DBContext.Tin_Tuc_Noi_Bos.Select(i => i).ToList();
            foreach (var item in listtintin)
            {
                str = str + " <tr> ";

                str = str + " <td><a href=\"#\"  class=\"lightbox\">";

                str = str + " <img src=\"/" + HttpUtility.HtmlAttributeEncode(item.Anh_Dai_Dien) + "\" width=\"37\" height=\"36\">";

                str = str + " </a></td>";

                str = str + " <td><a href=\"/Tin_Tuc_Noi_Bo/Details/" + item.ID_Tin_Tuc_Noi_Bo + "\">";

                str = str + HttpUtility.HtmlEncode(item.Tieu_De_Tin_Tuc);

                str = str + " </a></td>";
            }
            // The view must write this string without encoding, because it already holds markup.
            ViewBag.TINTUC = str;
            return PartialView("Home/_Partial_TinTuc");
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
