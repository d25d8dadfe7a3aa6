/*
 * Handles create, edit, list and delete for National records, backed by one Entity Framework
 * context per controller instance. Create and Edit offer a continent drop-down built from all
 * Continent rows. Create checks the raw form fields before it inserts a row. The list shows only
 * rows not flagged as deleted. Delete has two forms: a confirmed POST that removes the row, and a
 * JSON endpoint that only sets the delete flag and stamps who deleted it and when.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CMSCustomer.Models;
using System.ComponentModel.DataAnnotations;
using System.IO;
using PagedList;

namespace CMSCustomer.Controllers
{
    public class NationalController : Controller
    {
        /// <summary>
        /// Every action in this instance uses this one context, and Dispose releases it when the
        /// controller is disposed.
        /// </summary>
        private SystemDBContext _DBContext = new SystemDBContext();

        /// <summary>
        /// Returns the signed-in user's name; DeleteNational treats an empty string as no user.
        /// </summary>
        private string KiemTraTaiKhoan()
        {

            var taikhoan = HttpContext.User.Identity.Name;

            return taikhoan;
        }


        #region CRUD National default

        //
        // GET: /National/

        public ActionResult Index(int? page)
        {

            // Soft-deleted rows are filtered out here, and the whole remaining list is loaded into
            // memory before ToPagedList cuts out one page.
            List<National> national = _DBContext.Nationals.Where(i => i.Delete_Bit == false).ToList();

            int pageSize = 10;
            // A missing page means page 1; for example page 3 with pageSize 10 shows items 21 to
            // 30.
            int pageNumber = (page ?? 1);

            return View(national.ToPagedList(pageNumber, pageSize));
        }

        //
        // GET: /National/Create

        public ActionResult Create()
        {


            var Continent = _DBContext.Continents.Select(i => i).ToList();

            List<SelectListItem> Continent_List = new List<SelectListItem>();

            // The placeholder has value "0", so if the user posts it unchanged, the POST check
            // Continent_ID <= 0 fails and adds an error.
            Continent_List.Add(new SelectListItem { Text = "-- Select Continent --", Value = "0", Selected = true });

            foreach (Continent item in Continent)
            {
                Continent_List.Add(new SelectListItem { Text = item.Name, Value = item.ID.ToString() });
            }
            ViewBag.Select_Continent = Continent_List;

            return View();
        }

        //
        // POST: /National/Create

        [ValidateInput(false)]
        [HttpPost]
        public ActionResult Create(National national, int Continent_ID, FormCollection collection)
        {


            try
            {



                // Validation reads the raw Name_Input form field, not the bound national.Name, and
                // files its errors under the "Name" key.
                if (String.IsNullOrEmpty(collection["Name_Input"]) == true)
                {
                    ModelState.AddModelError("Name", "Chưa nhập quốc gia");
                }


                if (String.IsNullOrEmpty(collection["Name_Input"]) == false)
                {
                    // Up to 225 characters is accepted; 226 or more adds an error.
                    if (collection["Name_Input"].Length > 225)
                    {
                        ModelState.AddModelError("Name", "Nhập quá giới hạn ký tự 225");
                    }
                }
                if (Continent_ID <= 0)
                {
                    ModelState.AddModelError("Continent_ID", "Chưa chọn châu lục");
                }

            }
            catch (Exception ex)
            {
                // Any exception from the checks is appended, with a timestamp, to a log file under
                // the application's base directory, and the action then goes on to the ModelState
                // check.
                var f = AppDomain.CurrentDomain.BaseDirectory + "Content\\log\\logErrors.txt";
                StreamWriter sw = new StreamWriter(f, true);
                sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " " + ex.InnerException);
                sw.Close();
            }




            // When validation fails, the GET Create is called to rebuild the continent list and
            // show the form again.
            if (ModelState.IsValid)
            {

                // The form values and the chosen continent are copied onto the bound entity just
                // before it is inserted.
                national.Name = collection["Name_Input"];
                national.Thumbnail = collection["Thumbnail_Input"];
                national.Continent_ID = Continent_ID;


                _DBContext.Nationals.Add(national);
                _DBContext.SaveChanges();
                return RedirectToAction("Index");
            }
            else
                return Create();
        }

        //
        // GET: /National/Edit/5

        public ActionResult Edit(int id = 0)
        {



            National national = _DBContext.Nationals.Find(id);
            if (national == null)
            {
                return HttpNotFound();
            }


            var Continent = _DBContext.Continents.Select(i => i).ToList();

            List<SelectListItem> Continent_List = new List<SelectListItem>();

            // The placeholder is selected only when the record has no loaded continent with a
            // positive ID.
            Continent_List.Add(new SelectListItem { Text = "--Vui lòng chọn--", Value = "0", Selected = national.Continent != null && national.Continent.ID > 0 ? false : true });

            foreach (Continent item in Continent)
            {
                // Selects the entry whose ID matches the record's current continent, if it has
                // one.
                Continent_List.Add(new SelectListItem { Text = item.Name, Value = item.ID.ToString(), Selected = national.Continent != null && national.Continent.ID == item.ID });

            }
            ViewBag.Select_Continent = Continent_List;


            return View(national);
        }

        //
        // POST: /National/Edit/5

        [ValidateInput(false)]
        [HttpPost]
        public ActionResult Edit(National national, string textarea_main_content, FormCollection collection)
        {




            if (ModelState.IsValid)
            {

                // Marking the posted entity Modified makes SaveChanges update it; Name and
                // Thumbnail are then overwritten from the form fields before the save.
                _DBContext.Entry(national).State = System.Data.Entity.EntityState.Modified;

                national.Name = collection["Name_Input"];
                national.Thumbnail = collection["Thumbnail_Input"];



                _DBContext.SaveChanges();
                return RedirectToAction("Index");
            }
            else
                return Edit(national.ID);
        }

        //
        // GET: /National/Delete/5

        public ActionResult Delete(int id = 0)
        {
            // Find looks up the primary key, and id falls back to 0 when the route gives none; no
            // match returns 404.
            National national = _DBContext.Nationals.Find(id);
            if (national == null)
            {
                return HttpNotFound();
            }
            return View(national);
        }

        //
        // POST: /National/Delete/5

        [HttpPost, ActionName("Delete")]
        public ActionResult DeleteConfirmed(int id)
        {

            if (ModelState.IsValid)
            {
                National national = _DBContext.Nationals.Find(id);
                if (national == null)
                {
                    return HttpNotFound();
                }
                // This deletes the row for good, unlike DeleteNational, which keeps the row and
                // only flags it.
                _DBContext.Nationals.Remove(national);
                _DBContext.SaveChanges();
                return RedirectToAction("Index");
            }
            else
                return Delete(id);
        }

        #endregion CRUD National default




        [HttpPost]
        public JsonResult DeleteNational(int id)
        {



            var taikhoan = KiemTraTaiKhoan();


            // With no user name, a JSON object is returned holding the home URL and loged_in set
            // to true, and nothing is deleted.
            if (taikhoan == "")
            {
                return Json(new { url = Url.Action("Index", "Home", new { layout = "_Layout_Index" }), loged_in = true });
            }
            else
            {
                try
                {
                    // First throws when no row has this ID; the catch below logs the error, and
                    // the caller gets the failure message.
                    var national = _DBContext.Nationals.Where(o => o.ID == id).First();

                    if (ModelState.IsValid)
                    {


                        // This is a soft delete: the row stays, but Index hides it from now on
                        // because Delete_Bit is true.
                        national.Delete_Bit = true;
                        national.Delete_User = taikhoan;
                        national.Delete_Date = DateTime.Now;

                        _DBContext.SaveChanges();
                        UpdateModel(national);


                        return Json(new { url = Url.Action("Index", "Home", new { layout = "_Layout_Index" }), loged_in = false });
                    }

                }
                catch (Exception ex)
                {
                    var f = AppDomain.CurrentDomain.BaseDirectory + @"Content\log\logErrors.txt";
                    StreamWriter sw = new StreamWriter(f, true);
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " " + ex.InnerException);
                    sw.Close();
                }



                // Reached after an exception or an invalid ModelState, and returns a plain JSON
                // string rather than an object with url and loged_in.
                return Json("Xoá dữ liệu không thành công!");
            }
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
