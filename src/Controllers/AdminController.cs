/*
 * Handles sign-in and sign-out for the admin area and builds small HTML fragments for the
 * signed-in user's sidebar and avatar. A login post is checked field by field, then matched
 * against Users using the password run through Lib.EncryptText. On success it sets a Forms
 * authentication cookie holding only the account name. Each later action reads that name back
 * through KiemTraTaiKhoan and sends the caller to Login when it is empty. The DanhMuc actions each
 * select the user's active Manager_Role_PQ rows for one Code_Menu value and join them into an HTML
 * list in ViewBag for a partial view. All actions share one SystemDBContext, which Dispose
 * releases.
 */
using CMSCustomer.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;

namespace CMSCustomer.Controllers
{
    public class AdminController : Controller
    {
        /// <summary>
        /// One context per controller instance, used by every action and released in Dispose, so
        /// nothing taken from it should be used after the controller is disposed.
        /// </summary>
        SystemDBContext _DBContext = new SystemDBContext();
        /// <summary>
        /// Used only for EncryptText(text, true) on passwords; both password checks in the login
        /// post use the same flag, so input and stored values are compared in the same form.
        /// </summary>
        Lib tv = new Lib();
        /// <summary>
        /// Callers treat an empty name as not signed in.
        /// </summary>
        private string KiemTraTaiKhoan()
        {
            string taikhoan = HttpContext.User.Identity.Name;
            return taikhoan;
        }
        #region Login
        public ActionResult Logout()
        {
            FormsAuthentication.SignOut();
            return RedirectToAction("Login", "Admin");
        }
	    /// <summary>
	    /// A visitor who is already signed in goes to Home; otherwise thongbao is passed to the
	    /// view through ViewBag.THONGBAO.
	    /// </summary>
	    public ActionResult Login(string thongbao)
        {
            string taikhoan = KiemTraTaiKhoan();
            if (taikhoan != "")
            {
                return RedirectToAction("Index", "Home");
            }
            ViewBag.THONGBAO = thongbao;
            return View();
        }
        /// <summary>
        /// remember2 is passed to SetAuthCookie and decides whether the cookie is persistent.
        /// </summary>
        [HttpPost]
        [ValidateInput(false)]
        public ActionResult Login(bool remember2, FormCollection collection)
        {
            // Each missing field adds its own ModelState error under its own key, so the view can
            // show both at once.
            if (string.IsNullOrEmpty(collection["txttaikhoan"]))
            {
                ModelState.AddModelError("Name_User", "Nhap us");
            }
            if (string.IsNullOrEmpty(collection["txtmatkhau"]))
            {
                ModelState.AddModelError("Password_User", "Nhap pass");
            }
            // The lookup runs only when both fields are present and requires the name and the
            // encrypted password to match on the same row.
            if (!string.IsNullOrEmpty(collection["txttaikhoan"]) && !string.IsNullOrEmpty(collection["txtmatkhau"]))
            {
                var tk = collection["txttaikhoan"]; var pw = tv.EncryptText(collection["txtmatkhau"], true);
                List<User> os = _DBContext.Users.Where(i => i.Name_User == tk && i.Password_User == pw).ToList();
                if (os.Count <= 0)
                { 
                    ModelState.AddModelError("Password_User", "tai khoan khong ton tai");
                }
            }
            // Besides matching name and password, sign-in needs Status_User to be true. A user
            // whose password is right but whose status is false passes the check above, fails
            // here, and falls through to Login("") with no error message added.
            if (ModelState.IsValid)
            {
                var taikhoan = collection["txttaikhoan"].ToString();var matkhau = collection["txtmatkhau"].ToString();
                List<User> os = _DBContext.Users.Where(i => i.Name_User == taikhoan && i.Status_User ==true).ToList();
                if(os.Count > 0)
                {                    
                    // First cannot fail here, because os.Count > 0 means a row with this name
                    // exists.
                    User os2 = _DBContext.Users.Where(o => o.Name_User == taikhoan).First();
                    if (os2.Password_User == tv.EncryptText(matkhau, true))
                    {
                        // Later actions get the signed-in name from this cookie; nothing else
                        // about the user is stored in it.
                        FormsAuthentication.SetAuthCookie(taikhoan, remember2);
                        return RedirectToAction("Index", "Home");
                    }
                    
                }
            }
            // Calls the GET action directly, so the login view comes back with the ModelState
            // errors still attached and an empty message. The identity has not changed during this
            // request, so the view is shown instead of a redirect to Home.
            return Login("");
        }
        #endregion
        #region Manager
        /// <summary>
        /// Five more actions below use the same steps with a different Code_Menu value, ViewBag key
        /// and partial view.
        /// </summary>
        public ActionResult DanhMucCon()
        {
            string taikhoan = KiemTraTaiKhoan();
            if (taikhoan == "")
            {
                return RedirectToAction("Login", "Admin");
            }
            // First throws InvalidOperationException if the name in the cookie has no Users row.
            User os = (_DBContext.Users.Where(o => o.Name_User == taikhoan).First());
            string MENU = "";
            // The rows are counted first and loaded only if there are any, so with no rows
            // ViewBag.MENU_SUB is never set and the partial must cope with it missing.
            int nc = (_DBContext.Manager_Roles_PQs.Where(i => i.Is_Active == true && i.User.Name_User == taikhoan && i.Manager_Role.Code_Menu == 2).Count());
            if (nc > 0)
            {
                // Rows are sorted by Mo_Ta, and each becomes a link to "/" + role ID + "/" with
                // Mo_Ta as its text. For example, ID 12 with Mo_Ta "A" gives <li><a
                // href="/12/">A</a></li>.
                List<Manager_Role_PQ> nd = _DBContext.Manager_Roles_PQs.Where(i => i.Is_Active == true && i.User.Name_User== taikhoan && i.Manager_Role.Code_Menu == 2).OrderBy(i => i.Manager_Role.Mo_Ta).ToList();
                for(int i = 0;i < nd.Count; i++)
                {
                    MENU += "<li><a href=\"/" + nd[i].Manager_Role.ID + "/\">" + nd[i].Manager_Role.Mo_Ta + "</a></li>";
                }
                ViewBag.MENU_SUB = MENU;
            }
            return PartialView("Catalog/_Partial_SubMenu");
        }
        #endregion
        /// <summary>
        /// Same steps as DanhMucCon with Code_Menu 3, filling ViewBag.Sub_Menu_Customer.
        /// </summary>
        public ActionResult DanhMucKhachHang()
        {
            string taikhoan = KiemTraTaiKhoan();
            if (taikhoan == "")
            {
                return RedirectToAction("Login", "Admin");
            }
            User os = (_DBContext.Users.Where(o => o.Name_User == taikhoan).First());
            string MENU = "";
            int nc = (_DBContext.Manager_Roles_PQs.Where(i => i.Is_Active == true && i.User.Name_User == taikhoan && i.Manager_Role.Code_Menu == 3).Count());
            if (nc > 0)
            {
                List<Manager_Role_PQ> nd = _DBContext.Manager_Roles_PQs.Where(i => i.Is_Active == true && i.User.Name_User== taikhoan && i.Manager_Role.Code_Menu == 3).OrderBy(i => i.Manager_Role.Mo_Ta).ToList();
                for (int i = 0; i < nd.Count; i++)
                {
                    MENU += "<li><a href=\"/" + nd[i].Manager_Role.ID + "/\">" + nd[i].Manager_Role.Mo_Ta + "</a></li>";
                }
                ViewBag.Sub_Menu_Customer = MENU;
            }
            return PartialView("Customer/_Partial_SubMenu");
        }
        /// <summary>
        /// Same steps as DanhMucCon with Code_Menu 4, filling ViewBag.Sub_Menu_Member.
        /// </summary>
        public ActionResult DanhMucThanhVien()
        {
            string taikhoan = KiemTraTaiKhoan();
            if (taikhoan == "")
            {
                return RedirectToAction("Login", "Admin");
            }
            User os = (_DBContext.Users.Where(o => o.Name_User == taikhoan).First());
            string MENU = "";
            int nc = (_DBContext.Manager_Roles_PQs.Where(i => i.Is_Active == true && i.User.Name_User == taikhoan && i.Manager_Role.Code_Menu == 4).Count());
            if (nc > 0)
            {
                List<Manager_Role_PQ> nd = _DBContext.Manager_Roles_PQs.Where(i => i.Is_Active == true && i.User.Name_User== taikhoan && i.Manager_Role.Code_Menu == 4).OrderBy(i => i.Manager_Role.Mo_Ta).ToList();
                for (int i = 0; i < nd.Count; i++)
                {
                    MENU += "<li><a href=\"/" + nd[i].Manager_Role.ID + "/\">" + nd[i].Manager_Role.Mo_Ta + "</a></li>";
                }
                ViewBag.Sub_Menu_Member = MENU;
            }
            return PartialView("Member/_Partial_SubMenu");
        }
        /// <summary>
        /// Same steps as DanhMucCon with Code_Menu 5, filling ViewBag.Sub_Menu_Provider.
        /// </summary>
        public ActionResult DanhMucNhaCungCap()
        {
            string taikhoan = KiemTraTaiKhoan();
            if (taikhoan == "")
            {
                return RedirectToAction("Login", "Admin");
            }
            User os = (_DBContext.Users.Where(o => o.Name_User == taikhoan).First());
            string MENU = "";
            int nc = (_DBContext.Manager_Roles_PQs.Where(i => i.Is_Active == true && i.User.Name_User == taikhoan && i.Manager_Role.Code_Menu == 5).Count());
            if (nc > 0)
            {
                List<Manager_Role_PQ> nd = _DBContext.Manager_Roles_PQs.Where(i => i.Is_Active == true && i.User.Name_User == taikhoan && i.Manager_Role.Code_Menu == 5).OrderBy(i => i.Manager_Role.Mo_Ta).ToList();
                for (int i = 0; i < nd.Count; i++)
                {
                    MENU += "<li><a href=\"/" + nd[i].Manager_Role.ID + "/\">" + nd[i].Manager_Role.Mo_Ta + "</a></li>";
                }
                ViewBag.Sub_Menu_Provider = MENU;
            }
            return PartialView("Provider/_Partial_SubMenu");
        }
        /// <summary>
        /// Same steps as DanhMucCon with Code_Menu 6, filling ViewBag.Sub_Menu_Hotel.
        /// </summary>
        public ActionResult DanhMucHotel()
        {
            string taikhoan = KiemTraTaiKhoan();
            if (taikhoan == "")
            {
                return RedirectToAction("Login", "Admin");
            }
            User os = (_DBContext.Users.Where(o => o.Name_User == taikhoan).First());
            string MENU = "";
            int nc = (_DBContext.Manager_Roles_PQs.Where(i => i.Is_Active == true && i.User.Name_User == taikhoan && i.Manager_Role.Code_Menu == 6).Count());
            if (nc > 0)
            {
                List<Manager_Role_PQ> nd = _DBContext.Manager_Roles_PQs.Where(i => i.Is_Active == true && i.User.Name_User == taikhoan && i.Manager_Role.Code_Menu == 6).OrderBy(i => i.Manager_Role.Mo_Ta).ToList();
                for (int i = 0; i < nd.Count; i++)
                {
                    MENU += "<li><a href=\"/" + nd[i].Manager_Role.ID + "/\">" + nd[i].Manager_Role.Mo_Ta + "</a></li>";
                }
                ViewBag.Sub_Menu_Hotel = MENU;
            }
            return PartialView("Hotel/_Partial_SubMenu");
        }
        /// <summary>
        /// Same steps as DanhMucCon with Code_Menu 7, filling ViewBag.Sub_Menu_Tour.
        /// </summary>
        public ActionResult DanhMucTour()
        {
            string taikhoan = KiemTraTaiKhoan();
            if (taikhoan == "")
            {
                return RedirectToAction("Login", "Admin");
            }
            User os = (_DBContext.Users.Where(o => o.Name_User == taikhoan).First());
            string MENU = "";
            int nc = (_DBContext.Manager_Roles_PQs.Where(i => i.Is_Active == true && i.User.Name_User == taikhoan && i.Manager_Role.Code_Menu == 7).Count());
            if (nc > 0)
            {
                List<Manager_Role_PQ> nd = _DBContext.Manager_Roles_PQs.Where(i => i.Is_Active == true && i.User.Name_User == taikhoan && i.Manager_Role.Code_Menu == 7).OrderBy(i => i.Manager_Role.Mo_Ta).ToList();
                for (int i = 0; i < nd.Count; i++)
                {
                    MENU += "<li><a href=\"/" + nd[i].Manager_Role.ID + "/\">" + nd[i].Manager_Role.Mo_Ta + "</a></li>";
                }
                ViewBag.Sub_Menu_Tour = MENU;
            }
            
            return PartialView("Tour/_Partial_SubMenu");
        }
        /// <summary>
        /// Builds the avatar fragment from the Member row linked to the signed-in user through
        /// ID_Member_User.
        /// </summary>
        public ActionResult Profile_User_Small()
        {
            string taikhoan = KiemTraTaiKhoan();
            if (taikhoan == "")
            {
                return RedirectToAction("Login", "Admin");
            }
            // Like the menu actions, this throws if the user row is missing, while a missing
            // member record below is allowed.
            User tk = _DBContext.Users.Where(o => o.Name_User == taikhoan).First();
            string html = "";
            CMSCustomer.Models.Member m = _DBContext.Members.Where(i => i.ID_Member == tk.ID_Member_User).FirstOrDefault();
            // The thumbnail path and the names are encoded because they come from stored member
            // data and are written into raw HTML. A user with no member record gets no avatar.
            if (m != null)
            {
                html += " <img src=\"" + HttpUtility.HtmlAttributeEncode(m.Thumbnail) + "\">";
                html += " <span>" + HttpUtility.HtmlEncode(m.FirstName) + " " + HttpUtility.HtmlEncode(m.LastName) + "</span>";
            }
            // Set on every path, so it is an empty string when the user has no member record.
            ViewBag.Avatar = html;
            return PartialView("Admin/_Partial_Avatar");
        }

        /// <summary>
        /// Releases the shared context only on an explicit dispose, before the base controller's
        /// own cleanup.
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
