/*
 * Manages Continent records, each with a name and thumbnail, through one Entity Framework context
 * per controller instance. Listing pages through all continents, and creating and editing read the
 * name and thumbnail from raw form fields. Deleting shows a confirm page followed by a POST.
 * Failed validation sends the request back to the GET action so its view shows again.
 */
using CMSCustomer.Models;
using PagedList;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace CMSCustomer.Controllers
{
    public class ContinentController : Controller
    {
        private SystemDBContext _DBContext = new SystemDBContext();

        public ActionResult Index(int? page)
        {
            // All continents are loaded before paging. A null page becomes 1, and each page holds
            // 10 rows.
            List<Continent> source = _DBContext.Continents.Select(i => i).ToList();
            int pageSize = 10;
            int pageNumber = (page ?? 1);
            return View(source.ToPagedList(pageNumber, pageSize));
        }

        public ActionResult Create()
        {
            return View();
        }

        [HttpPost]
        [ValidateInput(false)]
        public ActionResult Create(Continent continent, FormCollection collection)
        {
            try
            {
                // Name must be non-empty and at most 225 characters. The thumbnail is taken as
                // posted, even when empty.
                if (string.IsNullOrEmpty(collection["Name_Input"]))
                {
                    ModelState.AddModelError("Name", "Chưa nhập châu lục");
                }
                if (!string.IsNullOrEmpty(collection["Name_Input"]) && collection["Name_Input"].Length > 225)
                {
                    ModelState.AddModelError("Name", "Nhập quá giới hạn ký tự 225");
                }
                if (ModelState.IsValid)
                {
                    continent.Name = collection["Name_Input"];
                    continent.Thumbnail = collection["Thumbnail_Input"];
                    _DBContext.Continents.Add(continent);
                    _DBContext.SaveChanges();
                    return RedirectToAction("Index");
                }
            }
            catch (Exception ex)
            {
                // Failures are appended to a log file under the base directory and reported as a
                // form-wide error before the form is redrawn.
                string path = AppDomain.CurrentDomain.BaseDirectory+ "Content\\log\\logErrors.txt";
                StreamWriter streamWriter = new StreamWriter(path, append: true);
                streamWriter.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " " + ex.InnerException);
                streamWriter.Close();
                ModelState.AddModelError("", "Lưu dữ liệu không thành công");
            }
            return Create();
        }

        public ActionResult Edit(int id = 0)
        {
            Continent continent = _DBContext.Continents.Find(id);
            if (continent == null)
            {
                return HttpNotFound();
            }
            return View(continent);
        }

        [HttpPost]
        [ValidateInput(false)]
        public ActionResult Edit(Continent continent, string textarea_main_content, FormCollection collection)
        {
            if (ModelState.IsValid)
            {
                // Attaching as Modified and then overwriting Name and Thumbnail from the form
                // means SaveChanges writes these form values along with the other bound
                // properties.
                _DBContext.Entry(continent).State = System.Data.Entity.EntityState.Modified;
                continent.Name = collection["Name_Input"];
                continent.Thumbnail = collection["Thumbnail_Input"];
                _DBContext.SaveChanges();
                return RedirectToAction("Index");
            }
            // With an invalid state, the stored continent is reloaded by ID for the edit view.
            return Edit(continent.ID);
        }

        public ActionResult Delete(int id = 0)
        {
            Continent continent = _DBContext.Continents.Find(id);
            if (continent == null)
            {
                return HttpNotFound();
            }
            return View(continent);
        }

        [HttpPost]
        [ActionName("Delete")]
        public ActionResult DeleteConfirmed(int id)
        {
            if (ModelState.IsValid)
            {
                Continent entity = _DBContext.Continents.Find(id);
                if (entity == null)
                {
                    return HttpNotFound();
                }
                _DBContext.Continents.Remove(entity);
                _DBContext.SaveChanges();
                return RedirectToAction("Index");
            }
            return Delete(id);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Releases the shared context when the controller is disposed.
                _DBContext.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
