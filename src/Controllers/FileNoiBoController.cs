/*
 * Renders the Index view without a model; KiemTraTaiKhoan returns the signed-in user's name as
 * read from the current request's identity.
 */
using CMSCustomer.Models;
using System;
using System.Web;
using System.Web.Mvc;

namespace CMSCustomer.Controllers
{
    public class FileNoiBoController : Controller
    {
        private string KiemTraTaiKhoan()
        {
            string name = HttpContext.User.Identity.Name;
            return name;
        }

        public ActionResult Index(int? page)
        {
            return View();
        }
  


    }
}
