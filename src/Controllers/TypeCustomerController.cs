/*
 * Runs list, create, edit and delete pages for TypeCustomer rows through one SystemDBContext
 * field, which is disposed with the controller. Create and Edit take Name and Thumbnail from raw
 * form fields rather than the bound model.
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
    public class TypeCustomerController : Controller
    {
        //
        // GET: /TypeCustomer/
        SystemDBContext _DBContext = new SystemDBContext();
        public ActionResult Index(int? page)
        {

            // Every row is loaded into memory before paging; with pageSize 10, page 3 shows items
            // 21 to 30.
            var result = _DBContext.TypeCustomers.Select(i => i).ToList();
            int pageSize = 10; // display 10 items each page
            int pageNumber = (page ?? 1); // if the parameter "page" hasn't specified the value than pageNumber = 1

            return View(result.ToPagedList(pageNumber, pageSize));
        }

        public ActionResult Create()
        {
            return View();
        }
        [HttpPost]
        [ValidateInput(false)]
        public ActionResult Create(TypeCustomer typecustomer, FormCollection collection)
        {
            if (ModelState.IsValid)
            {
                // Name_Input and Thumbnail_Input override any bound values before the insert.
                typecustomer.Name = collection["Name_Input"];
                typecustomer.Thumbnail = collection["Thumbnail_Input"];
                _DBContext.TypeCustomers.Add(typecustomer);
                _DBContext.SaveChanges();
                return RedirectToAction("Index");

            }
            return Create();
        }

        public ActionResult Edit(int id = 0)
        {
            TypeCustomer typecustomer = _DBContext.TypeCustomers.Find(id);
            if (typecustomer == null)
            {
                return HttpNotFound();
            }
            return View(typecustomer);
        }
        [HttpPost]
        [ValidateInput(false)]
        public ActionResult Edit(TypeCustomer typecustomer, FormCollection collection)
        {
            if (ModelState.IsValid)
            {                
                // Attaching as Modified first still saves the two assignments below, because the
                // entity is already tracked; every column is written, not just the changed ones.
                _DBContext.Entry(typecustomer).State = System.Data.Entity.EntityState.Modified;
                typecustomer.Name = collection["Name_Input"];
                typecustomer.Thumbnail = collection["Thumbnail_Input"];
                _DBContext.SaveChanges();
                return RedirectToAction("Index");
            }
            // On invalid input the row is read again by ID, so the user's posted edits are not
            // shown.
            return Edit(typecustomer.ID);
        }

        public ActionResult Delete(int id = 0)
        {
            TypeCustomer typecustomer = _DBContext.TypeCustomers.Find(id);
            if (typecustomer == null)
            {
                return HttpNotFound();
            }
            return View(typecustomer);
        }
        /// <summary>
        /// ActionName maps a POST to Delete onto this method, because the GET and POST versions
        /// can't share one signature; the row is looked up again and a 404 is returned if it is
        /// already gone.
        /// </summary>
        [HttpPost, ActionName("Delete")]
        public ActionResult DeleteConfirmed(int id)
        {
            if (ModelState.IsValid)
            {                
                TypeCustomer typecustomer = _DBContext.TypeCustomers.Find(id);
                if (typecustomer == null)
                {
                    return HttpNotFound();
                }
                _DBContext.TypeCustomers.Remove(typecustomer);
                _DBContext.SaveChanges();
                return RedirectToAction("Index");
            }
            return Delete(id);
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
