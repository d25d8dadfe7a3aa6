/*
 * Lets an admin list, look up and create permission records (Manager_Role_PQ) that tie a user to a
 * menu and a set of controls. Index pages the records, Create (GET) fills two dropdowns for the
 * form, and LayChucNang_TheoControl serves that form's control list as JSON for the menu the user
 * picks. Create (POST) saves one record, or logs the error and redraws the form. Every action uses
 * the one context that Dispose releases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Security.Cryptography;
using System.Web;
using System.Web.Mvc;
using System.Net.Mail;
using CMSCustomer.Models;
using System.Web.Security;
using PagedList;
using System.Data.Entity.Validation;
using System.Security.Principal;

namespace CMSCustomer.Controllers
{
    public class Manager_Role_PQController : Controller
    {
        //
        // GET: /Manager_Role_PQ/
        SystemDBContext _DBContext = new SystemDBContext();
        public ActionResult Index(int? page)
        {
            // Loads every row into memory before paging, so ToPagedList only slices a list: with
            // 23 rows, page 3 shows rows 21–23.
            List<Manager_Role_PQ> list = _DBContext.Manager_Roles_PQs.Select(i => i).ToList();
            int pageSize = 10;
            // A missing page parameter means the first page.
            int pageNumber = (page ?? 1);
            return View(list.ToPagedList(pageNumber, pageSize));
        }

        /// <summary>
        /// Lists the CONTROL values of the controls under menu Id, with CONTROL as both text and
        /// value of each option.
        /// </summary>
        public JsonResult LayChucNang_TheoControl(string Id)
        {
            var manager_role = _DBContext.Manager_Roles.Find(Id);
            if (manager_role == null)
            {
                // An unknown Id gives an empty list rather than an error, so the client can still
                // clear its dropdown.
                return Json(new SelectList(new Manager_Role_Control[0], "CONTROL", "CONTROL"), JsonRequestBehavior.AllowGet);
            }
            var lstmanagerrole_control = _DBContext.Manager_Roles_Controls.Where(m => m.MENU_ID == manager_role.ID).ToArray();
            // AllowGet is needed because MVC refuses JSON results to GET requests by default.
            return Json(new SelectList(lstmanagerrole_control, "CONTROL", "CONTROL"), JsonRequestBehavior.AllowGet);
        }

        //
        // GET: /Manager_Role_PQ/Create
        public ActionResult Create()
        {
            var lst_manager_role = _DBContext.Manager_Roles.Select(i => i);
            List<SelectListItem> select_lst_manager_role = new List<SelectListItem>();
            // Placeholder entry with value "0", selected first; a post that leaves it in place
            // sends 0 or "0".
            select_lst_manager_role.Add(new SelectListItem { Text = "-- Chọn Menu --", Value = "0", Selected = true });
            foreach (var lstitem in lst_manager_role)
            {
                select_lst_manager_role.Add(new SelectListItem { Text = lstitem.Mo_Ta, Value = lstitem.ID.ToString() });
            }
            ViewBag.Select_List_manager_role_pq = select_lst_manager_role;


            var list_user = _DBContext.Users.Select(i => i);
            List<SelectListItem> select_lst_user = new List<SelectListItem>();
            select_lst_user.Add(new SelectListItem { Text = "-- Chọn Thành Viên --", Value = "0", Selected = true });
            foreach (var lstitem in list_user)
            {
                select_lst_user.Add(new SelectListItem { Text = lstitem.Name_User, Value = lstitem.ID_User.ToString() });
            }
            ViewBag.Select_List_user = select_lst_user;
            return View();
        }

        //
        // POST: /Manager_Role_PQ/Create

        [HttpPost]
        [ValidateInput(false)]
        public ActionResult Create(Manager_Role_PQ manager_role_pq, int ID_User_PQ, string ID, bool Is_Active, FormCollection collection)
        {
            try
            {
                manager_role_pq.ID_User_PQ = ID_User_PQ;
                manager_role_pq.Menu_Role = ID;
                // The control choice comes straight from the raw form field txtquyen, not from
                // model binding.
                manager_role_pq.Chuc_Nang = collection["txtquyen"];
                manager_role_pq.Is_Active = Is_Active;

                _DBContext.Manager_Roles_PQs.Add(manager_role_pq);
                _DBContext.SaveChanges();
                return RedirectToAction("Index");
            }
            catch (Exception e)
            {
                // Appends a timestamp, the message and the inner exception to a log file under the
                // site's base folder.
                String filepath = AppDomain.CurrentDomain.BaseDirectory + "Content\\log\\logErrors.txt";
                StreamWriter sw = new StreamWriter(filepath, true);
                sw.WriteLine(DateTime.Now.ToString() + " " + e.Message + " " + e.InnerException);
                sw.Close();
                ModelState.AddModelError("", "Lưu dữ liệu không thành công");
            }
            // Calls the GET Create so the dropdown ViewBag lists are rebuilt; the model error
            // added above is still shown in the form.
            return Create();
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
