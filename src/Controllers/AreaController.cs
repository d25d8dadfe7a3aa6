/*
 * Manages Area records, each tied to a national picked from a dropdown, through one
 * SystemDBContext per controller instance that Dispose releases. GET actions load rows and fill
 * ViewBag lists. POST actions check raw form fields, save, and redirect to Index on success.
 * Otherwise they call the matching GET action, so the form is shown again with the ModelState
 * errors kept.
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
    public class AreaController : Controller
    {
        private SystemDBContext _DBContext = new SystemDBContext();

        public ActionResult Index(int? page)
        {
            // Every area is read into memory and paged there. A null page means page 1, so with 10
            // per page, page 3 shows the 21st to 30th areas.
            var source = _DBContext.Areas.Select(i => i).ToList();
            int pageSize = 10;
            int pageNumber = (page ?? 1);
            return View(source.ToPagedList(pageNumber, pageSize));
        }

        public ActionResult Create()
        {
            var source = from i in _DBContext.Nationals
                         select i;
            List<SelectListItem> list = new List<SelectListItem>();
            // The placeholder has value "0", which the POST rejects through its National_ID <= 0
            // check, so a real national must be picked.
            list.Add(new SelectListItem
            {
                Text = "-- Select National --",
                Value = "0",
                Selected = true
            });
            foreach (National item in source)
            {
                list.Add(new SelectListItem
                {
                    Text = item.Name,
                    Value = item.ID.ToString()
                });
            }
            ViewBag.Select_National = list;
            return View();
        }

        [HttpPost]
        [ValidateInput(false)]
        public ActionResult Create(Area area, int National_ID, FormCollection collection)
        {
            try
            {
                // The name is read from the raw "Name_Input" form field, not from the bound area.
                // It must be non-empty and at most 225 characters.
                if (string.IsNullOrEmpty(collection["Name_Input"]))
                {
                    ModelState.AddModelError("Name", "Chưa nhập khu vực");
                }
                if (!string.IsNullOrEmpty(collection["Name_Input"]) && collection["Name_Input"].Length > 225)
                {
                    ModelState.AddModelError("Name", "Nhập quá giới hạn ký tự 225");
                }
                if (National_ID <= 0)
                {
                    ModelState.AddModelError("National_ID", "Chưa chọn quốc gia");
                }
                if (ModelState.IsValid)
                {
                    area.Name = collection["Name_Input"];
                    area.National_ID = National_ID;
                    _DBContext.Areas.Add(area);
                    _DBContext.SaveChanges();
                    return RedirectToAction("Index");
                }
            }
            catch (Exception ex)
            {
                // Any failure appends the time, message and inner exception to a log file under
                // the application's base folder, then adds a form-wide error with an empty key.
                string path = AppDomain.CurrentDomain.BaseDirectory+ "Content\\log\\logErrors.txt";
                StreamWriter streamWriter = new StreamWriter(path, append: true);
                streamWriter.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " " + ex.InnerException);
                streamWriter.Close();
                ModelState.AddModelError("", "Lưu dữ liệu không thành công");
            }
            // Calling Create() rebuilds the national dropdown in ViewBag so the form can be
            // redisplayed with the errors added above.
            return Create();
        }

        public ActionResult Edit(int id = 0)
        {
            Area area = _DBContext.Areas.Find(id);
            if (area == null)
            {
                return HttpNotFound();
            }
            var source = from i in _DBContext.Nationals
                         select i;
            List<SelectListItem> list = new List<SelectListItem>();
            list.Add(new SelectListItem
            {
                Text = "--Vui lòng chọn--",
                Value = "0",
                Selected = ((area.National != null && area.National.ID > 0) ? false : true)
            });
            foreach (National item in source)
            {
                list.Add(new SelectListItem
                {
                    Text = item.Name,
                    Value = item.ID.ToString(),
                    Selected = area.National != null && area.National.ID == item.ID
                });
            }
            ViewBag.Select_National = list;
            return View(area);
        }

        [HttpPost]
        [ValidateInput(false)]
        public ActionResult Edit(Area area, string textarea_main_content, FormCollection collection)
        {
            if (ModelState.IsValid)
            {
                // Marking the bound area Modified makes SaveChanges write all its mapped columns,
                // including the bound National_ID. Name is replaced from "Name_Input" afterwards
                // and is still saved because the entity is already tracked as modified.
                _DBContext.Entry(area).State = System.Data.Entity.EntityState.Modified;
                area.Name = collection["Name_Input"];
                _DBContext.SaveChanges();
                return RedirectToAction("Index");
            }
            return Edit(area.ID);
        }

        public ActionResult Delete(int id = 0)
        {
            Area area = _DBContext.Areas.Find(id);
            if (area == null)
            {
                return HttpNotFound();
            }
            return View(area);
        }

        [HttpPost]
        [ActionName("Delete")]
        public ActionResult DeleteConfirmed(int id)
        {
            if (ModelState.IsValid)
            {
                Area entity = _DBContext.Areas.Find(id);
                if (entity == null)
                {
                    return HttpNotFound();
                }
                _DBContext.Areas.Remove(entity);
                _DBContext.SaveChanges();
                return RedirectToAction("Index");
            }
            // Falls back to the confirmation page for the same id.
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
