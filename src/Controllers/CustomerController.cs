/*
 * Manages Customer records whose location is picked through a continent, national and area chain,
 * and whose type comes from TypeCustomers. Create GET fills ViewBag with the continent and
 * customer-type dropdowns and is reused by the other actions whenever those lists are needed. Two
 * JSON actions return the nationals of a continent and the areas of a national by ID. POST actions
 * copy most fields from raw form inputs onto the bound customer, take area, type and total from
 * bound parameters, save through the shared context and redirect to Index.
 */
using CMSCustomer.Models;
using PagedList;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace CMSCustomer.Controllers
{
    public partial class CustomerController : Controller
    {
        private SystemDBContext _DBContext = new SystemDBContext();

        public ActionResult Index(int? page)
        {
            // Loads every customer, then pages in memory ten per page, starting at page 1 when
            // none is given.
            var source = _DBContext.Customers.Select(i => i).ToList();
            int pageSize = 10;
            int pageNumber = (page ?? 1);
            return View(source.ToPagedList(pageNumber, pageSize));
        }

        /// <summary>
        /// An unknown continent ID gives an empty list rather than an error. Otherwise, nationals
        /// whose Continent_ID equals the continent's ID are returned as a SelectList with ID as
        /// value and Name as text.
        /// </summary>
        public JsonResult LayNation_TheoContient(int Id)
        {
            var continent = _DBContext.Continents.Find(Id);
            if (continent == null)
            {
                return Json(new SelectList(new National[0], "ID", "Name"), JsonRequestBehavior.AllowGet);
            }
            var source = _DBContext.Nationals.Where(q => continent.ID == Id 
            && continent.ID == q.Continent_ID);
            // AllowGet is required because MVC refuses JSON responses to GET requests by default.
            return Json(new SelectList(source.ToArray(), "ID", "Name"), JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Same pattern one level down: areas whose National_ID matches the found national, or an
        /// empty list when the ID is unknown.
        /// </summary>
        public JsonResult LayKhuVuc_TheoQuocGia(int Id)
        {
            National quocgia = _DBContext.Nationals.Find(Id);
            if (quocgia == null)
            {
                return Json(new SelectList(new Area[0], "ID", "Name"), JsonRequestBehavior.AllowGet);
            }
            var source = _DBContext.Areas.Where(k => quocgia.ID == Id 
            && quocgia.ID == k.National_ID);
            return Json(new SelectList(source.ToArray(), "ID", "Name"), JsonRequestBehavior.AllowGet);
        }

        public ActionResult Create()
        {
            var source = from i in _DBContext.Continents
                         select i;
            List<SelectListItem> list = new List<SelectListItem>();
            // Both dropdowns start with a preselected placeholder whose value is "0".
            list.Add(new SelectListItem
            {
                Text = "-- Chọn châu lục --",
                Value = "0",
                Selected = true
            });
            foreach (Continent item in source)
            {
                list.Add(new SelectListItem
                {
                    Text = item.Name,
                    Value = item.ID.ToString()
                });
            }
            ViewBag.Select_Contient = list;
            var typeCustomers = from i in _DBContext.TypeCustomers
                                select i;
            List<SelectListItem> list_typecustomer = new List<SelectListItem>();
            list_typecustomer.Add(new SelectListItem
            {
                Text = "-- Chọn Loại Khách Hàng --",
                Value = "0",
                Selected = true
            });
            foreach (TypeCustomer typeCustomer in typeCustomers)
            {
                list_typecustomer.Add(new SelectListItem
                {
                    Text = typeCustomer.Name,
                    Value = typeCustomer.ID.ToString()
                });
            }
            ViewBag.Select_TypeCustomer = list_typecustomer;
            return View();
        }

        [HttpPost]
        [ValidateInput(false)]
        public ActionResult Create(Customer customer,
            DateTime Birth_Datetime,
            int Area_ID,
            int Type_Customer,
            double Total_Money,
            FormCollection collection)
        {
            if (ModelState.IsValid)
            {
                customer.Thumbnail = collection["Thumbnail_Input"];
                customer.FirstName = collection["FirstName_Input"];
                customer.LastName = collection["LastName_Input"];
                customer.Birth = Birth_Datetime;
                // Convert.ToInt32 turns a missing radio value into 0 and throws on non-numeric
                // text.
                customer.Sexual = Convert.ToInt32(collection["Sexual_Radio"]);
                customer.Address = collection["Address_Input"];
                customer.Phone = collection["Phone_Input"];
                customer.Email = collection["Email_Input"];
                customer.Hobbies = collection["Hobbies_Input"];
                customer.Area_ID = Area_ID;
                customer.Type_Customer = Type_Customer;
                customer.Total_Money = Total_Money;
                _DBContext.Customers.Add(customer);
                _DBContext.SaveChanges();
                return RedirectToAction("Index");
            }
            // Rebuilds both dropdowns and returns the empty create view, with ModelState still
            // carrying its errors.
            return Create();
        }

        public ActionResult Edit(int id = 0)
        {
            Customer customer = _DBContext.Customers.Find(id);
            if (customer == null)
            {
                return HttpNotFound();
            }
            // Called only to fill both ViewBag dropdowns for the edit view; its returned result is
            // ignored.
            Create();
            return View(customer);
        }

        [HttpPost]
        [ValidateInput(false)]
        public ActionResult Edit(
            Customer customer,
            DateTime Birth_Datetime,
            int Area_ID,
            int Type_Customer,
            double Total_Money,
            FormCollection collection)
        {
            if (ModelState.IsValid)
            {
                // Marked Modified before the form values are copied, so SaveChanges writes every
                // mapped column of the posted customer.
                _DBContext.Entry(customer).State = System.Data.Entity.EntityState.Modified;
                customer.Thumbnail = collection["Thumbnail_Input"];
                customer.FirstName = collection["FirstName_Input"];
                customer.LastName = collection["LastName_Input"];
                // The birth date is parsed from the raw form text in day/month/year order. For
                // example, "05/03/1990" becomes 5 March 1990, and any other format throws
                // FormatException.
                customer.Birth = DateTime.ParseExact(collection["Birth_Datetime"], "dd/MM/yyyy", null);
                customer.Sexual = Convert.ToInt32(collection["Sexual_Radio"]);
                customer.Address = collection["Address_Input"];
                customer.Phone = collection["Phone_Input"];
                customer.Email = collection["Email_Input"];
                customer.Hobbies = collection["Hobbies_Input"];
                customer.Area_ID = Area_ID;
                customer.Type_Customer = Type_Customer;
                customer.Total_Money = Total_Money;
                _DBContext.SaveChanges();
                return RedirectToAction("Index");
            }
            // Invalid input reloads the stored customer by ID along with the dropdowns.
            return Edit(customer.ID);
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
