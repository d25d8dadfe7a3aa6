/*
 * Lists, shows, creates and edits Tin_Tuc_Noi_Bo records held in SystemDBContext, with an optional
 * image upload on create and edit. Both POST actions follow the same path. They make sure a
 * per-day folder under ~/File/Manager/Tin_Tuc exists, save each accepted upload there under a
 * generated name and put the last saved file's relative path in Anh_Dai_Dien. They then copy title
 * and content from raw form keys, save, and redirect to Index. Any exception on that path is
 * appended to a text log and the matching GET view is rendered again. One context instance serves
 * every action of a controller instance and is released in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CMSCustomer.Models;
using PagedList;
using PagedList.Mvc;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace CMSCustomer.Controllers
{
    public class Tin_Tuc_Noi_BoController : Controller
    {
        /// <summary>
        /// Tracks entities for the life of this controller; Edit POST relies on this, because the
        /// entity it finds is the one SaveChanges writes back.
        /// </summary>
        private SystemDBContext _DBContext = new SystemDBContext();
        Lib tv = new Lib();
        /// <summary>
        /// Returns the name of the request's current identity; Create matches it against
        /// Users.Name_User to choose the record's ID_User.
        /// </summary>
        private string KiemTraTaiKhoan()
        {
            string name = HttpContext.User.Identity.Name;
            return name;
        }

        // GET: /Tin_Tuc_Noi_Bo/
        public ActionResult Index(int? page)
        {
            // Loads every row into memory before paging, so paging happens in the application
            // rather than in the database query.
            var list = _DBContext.Tin_Tuc_Noi_Bos.Select(i => i).ToList();
            int pageSize = 10;
            // A missing page parameter means the first page; each page holds 10 items.
            int pageNumber = (page ?? 1);
            return View(list.ToPagedList(pageNumber, pageSize));
        }

        // GET: /Tin_Tuc_Noi_Bo/Details/5
        public ActionResult Details(int id)
        {
            // Find checks entities already tracked by the context before querying; an unknown id
            // yields a 404 response.
            Tin_Tuc_Noi_Bo tin_tuc_noi_bo = _DBContext.Tin_Tuc_Noi_Bos.Find(id);
            if (tin_tuc_noi_bo == null)
            {
                return HttpNotFound();
            }
            return View(tin_tuc_noi_bo);
        }

        // GET: /Tin_Tuc_Noi_Bo/Create
        public ActionResult Create()
        {
            return View();
        }

        // POST: /Tin_Tuc_Noi_Bo/Create
        [HttpPost]
        [ValidateInput(false)]
        public ActionResult Create(Tin_Tuc_Noi_Bo tin_tuc_noi_bo, IEnumerable<HttpPostedFileBase> Browser_Thumbnail, FormCollection collection)
        {
            // ValidateInput(false) lets HTML in the posted content pass request validation. Title
            // and content are read from the form keys Tieu_De_Tin_Tuc_Input and
            // Content_Tin_Tuc_Input, while Browser_Thumbnail binds every posted file input of that
            // name.
            try
            {
                #region Class
                // Captures the current user name once, so the author lookup further down uses it.
                var global = new { user_add = KiemTraTaiKhoan() };
                Lib lib = new Lib();
                #endregion

                #region Lưu hình ảnh
                // The format yields year, month and day segments, so each day's uploads land in
                // their own nested folder; "/" in a custom format string is the culture's date
                // separator.
                string strDate = DateTime.Now.ToString("yyyy/MM/dd");

                string path = Server.MapPath("~/File/Manager/Tin_Tuc/" + strDate + @"/");

                // Both branches save files the same way. Only this one creates the folder and, on
                // Windows, grants the current process identity Modify rights on it before any file
                // is written.
                if (!Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                    if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    {
                        // WindowsIdentity.GetCurrent gives the account the worker process runs as;
                        // its SID is translated to an NTAccount so an allow rule can be added to
                        // the folder's ACL.
                        SecurityIdentifier sid = System.Security.Principal.WindowsIdentity.GetCurrent().User;
                        IdentityReference identity = sid.Translate(typeof(NTAccount));
                        DirectoryInfo dInfo = new DirectoryInfo(path);
                        DirectorySecurity dSecurity = dInfo.GetAccessControl();
                        dSecurity.AddAccessRule(new FileSystemAccessRule(identity, FileSystemRights.Modify, AccessControlType.Allow));
                        dInfo.SetAccessControl(dSecurity);
                    }
                    System.IO.Directory.CreateDirectory(path);
                    // Files are handled in posted order and each accepted one overwrites
                    // Anh_Dai_Dien. With several images all are written to disk, but only the last
                    // saved one stays on the record.
                    foreach (HttpPostedFileBase thumbnail in Browser_Thumbnail)
                    {
                        // Empty file inputs arrive as null or zero-length entries and are skipped.
                        if (thumbnail != null && thumbnail.ContentLength > 0)
                        {
                            string dbPath = Server.MapPath("~/File/Manager/Tin_Tuc/" + strDate + @"/");
                            string fileName_n = "";
                            fileName_n = Path.GetFileNameWithoutExtension(thumbnail.FileName);
                            var fileSize = 0.0;
                            fileSize += thumbnail.ContentLength;
                            string fileName = null;
                            var datetime_create = DateTime.Now.ToString("ddMMyyyyHHmmss");
                            var ticks = DateTime.Now.Ticks.ToString();
                            var extension = Path.GetExtension(thumbnail.FileName);
                            // Files rejected by Lib.LaTepAnh are skipped without error, leaving
                            // Anh_Dai_Dien as bound from the form.
                            if (!Lib.LaTepAnh(thumbnail.FileName))
                            {
                                continue;
                            }
                            // The name is the timestamp, fileName (null, so that slot stays
                            // blank), the size, the original base name, the ticks and the
                            // extension. For example, photo.jpg of 2048 bytes becomes
                            // {ddMMyyyyHHmmss}__2048_photo_{ticks}.jpg. The ticks value makes a
                            // clash between uploads in the same second less likely.
                            string serverPath = Server.MapPath("~/File/Manager/Tin_Tuc/" + strDate + @"/" + datetime_create + "_" + fileName + "_" + fileSize + "_" + fileName_n + "_" + ticks + extension);
                            string urlPath = "";
                            // serverPath is already absolute, so Path.Combine returns it unchanged
                            // and the file is saved there.
                            urlPath =Path.Combine(dbPath, serverPath);
                            thumbnail.SaveAs(urlPath);
                            string Thumbnail;
                            // The stored value is the same name relative to the site root, with
                            // forward slashes and no leading slash.
                            Thumbnail = "File/Manager/Tin_Tuc/" + strDate + @"/" + datetime_create + "_" + fileName + "_" + fileSize + "_" + fileName_n + "_" + ticks + extension;
                            tin_tuc_noi_bo.Anh_Dai_Dien = Thumbnail;
                        }
                    }
                }
                else
                {
                    // Same steps as the branch above, for a folder that already exists.
                    foreach (HttpPostedFileBase thumbnail in Browser_Thumbnail)
                    {
                        if (thumbnail != null && thumbnail.ContentLength > 0)
                        {
                            string dbPath = Server.MapPath("~/File/Manager/Tin_Tuc/" + strDate + @"/");
                            string fileName_n = "";
                            fileName_n = Path.GetFileNameWithoutExtension(thumbnail.FileName);
                            var fileSize = 0.0;
                            fileSize += thumbnail.ContentLength;
                            string fileName = null;
                            var datetime_create = DateTime.Now.ToString("ddMMyyyyHHmmss");
                            var ticks = DateTime.Now.Ticks.ToString();
                            var extension = Path.GetExtension(thumbnail.FileName);
                            if (!Lib.LaTepAnh(thumbnail.FileName))
                            {
                                continue;
                            }
                            string serverPath = Server.MapPath("~/File/Manager/Tin_Tuc/" + strDate + @"/" + datetime_create + "_" + fileName + "_" + fileSize + "_" + fileName_n + "_" + ticks + extension);
                            string urlPath = "";
                            urlPath = Path.Combine(dbPath, serverPath);
                            thumbnail.SaveAs(urlPath);
                            string Thumbnail;
                            Thumbnail = "File/Manager/Tin_Tuc/" + strDate + @"/" + datetime_create + "_" + fileName + "_" + fileSize + "_" + fileName_n + "_" + ticks + extension;
                            tin_tuc_noi_bo.Anh_Dai_Dien = Thumbnail;
                        }
                    }
                }
                #endregion

                #region Tin_Tuc
                // Title and content always come from these form keys and replace whatever was
                // bound to the model; the post date is taken from the server clock.
                tin_tuc_noi_bo.Tieu_De_Tin_Tuc = collection["Tieu_De_Tin_Tuc_Input"];
                tin_tuc_noi_bo.Ngay_Dang_Tin_Tuc = DateTime.Now;
                tin_tuc_noi_bo.Noi_Dung_Tin_Tuc = collection["Content_Tin_Tuc_Input"];
                // First throws when no Users row has this name. The catch below then logs the
                // error and no record is saved, though any images written above stay on disk.
                var user_add = _DBContext.Users.First(o => o.Name_User == global.user_add);
                tin_tuc_noi_bo.ID_User = user_add.ID_User;

                _DBContext.Tin_Tuc_Noi_Bos.Add(tin_tuc_noi_bo);
                _DBContext.SaveChanges();

                return RedirectToAction("Index");
                #endregion
            }
            catch (Exception ex)
            {
                // Appends the time, message and inner exception to Content\log\logErrors.txt under
                // the application base directory; StreamWriter in append mode creates the file but
                // not the folder.
                string file_path = AppDomain.CurrentDomain.BaseDirectory + "Content\\log\\logErrors.txt";
                StreamWriter sw = new StreamWriter(file_path, true);
                sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " " + ex.InnerException);
                sw.Close();
                // The message is shown on the create form, which is rendered by calling the GET
                // action within the same request so this ModelState carries over.
                ModelState.AddModelError("", "Lưu dữ liệu không thành công");
            }
            return Create();
        }

        // GET: /Tin_Tuc_Noi_Bo/Edit/5
        public ActionResult Edit(int id = 0)
        {
            // id defaults to 0 when the route gives none, which finds no row and returns 404.
            Tin_Tuc_Noi_Bo tin_tuc_noi_bo = _DBContext.Tin_Tuc_Noi_Bos.Find(id);
            if (tin_tuc_noi_bo == null)
            {
                return HttpNotFound();
            }
            return View(tin_tuc_noi_bo);
        }

        // POST: /Tin_Tuc_Noi_Bo/Edit/5
        [HttpPost]
        [ValidateInput(false)]
        public ActionResult Edit(int id, IEnumerable<HttpPostedFileBase> Browser_Thumbnail, FormCollection collection)
        {
            // Loads the tracked entity first so form values are applied to the stored row; an
            // unknown id returns 404 before any file is written.
            Tin_Tuc_Noi_Bo tin_tuc_noi_bo = _DBContext.Tin_Tuc_Noi_Bos.Find(id);
            if (tin_tuc_noi_bo == null)
            {
                return HttpNotFound();
            }
            try
            {
                #region Lưu hình ảnh
                Lib lib = new Lib();
                string strDate = DateTime.Now.ToString("yyyy/MM/dd");
                string path = Server.MapPath("~/File/Manager/Tin_Tuc/" + strDate + @"/");

                if (!Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                    if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    {
                        SecurityIdentifier sid = System.Security.Principal.WindowsIdentity.GetCurrent().User;
                        IdentityReference identity = sid.Translate(typeof(NTAccount));
                        DirectoryInfo dInfo = new DirectoryInfo(path);
                        DirectorySecurity dSecurity = dInfo.GetAccessControl();
                        dSecurity.AddAccessRule(new FileSystemAccessRule(identity, FileSystemRights.Modify, AccessControlType.Allow));
                        dInfo.SetAccessControl(dSecurity);
                    }
                    System.IO.Directory.CreateDirectory(path);
                    foreach (HttpPostedFileBase thumbnail in Browser_Thumbnail)
                    {
                        if (thumbnail != null && thumbnail.ContentLength > 0)
                        {
                            string dbPath = Server.MapPath("~/File/Manager/Tin_Tuc/" + strDate + @"/");
                            string fileName_n = "";
                            fileName_n = Path.GetFileNameWithoutExtension(thumbnail.FileName);
                            var fileSize = 0.0;
                            fileSize += thumbnail.ContentLength;
                            string fileName = null;
                            var datetime_create = DateTime.Now.ToString("ddMMyyyyHHmmss");
                            var ticks = DateTime.Now.Ticks.ToString();
                            var extension = Path.GetExtension(thumbnail.FileName);
                            if (!Lib.LaTepAnh(thumbnail.FileName))
                            {
                                continue;
                            }
                            string serverPath = Server.MapPath("~/File/Manager/Tin_Tuc/" + strDate + @"/" + datetime_create + "_" + fileName + "_" + fileSize + "_" + fileName_n + "_" + ticks + extension);
                            string urlPath = "";
                            urlPath = Path.Combine(dbPath, serverPath);
                            thumbnail.SaveAs(urlPath);
                            string Thumbnail;
                            Thumbnail = "File/Manager/Tin_Tuc/" + strDate + @"/" + datetime_create + "_" + fileName + "_" + fileSize + "_" + fileName_n + "_" + ticks + extension;
                            tin_tuc_noi_bo.Anh_Dai_Dien = Thumbnail;
                        }
                    }
                }
                else
                {
                    foreach (HttpPostedFileBase thumbnail in Browser_Thumbnail)
                    {
                        if (thumbnail != null && thumbnail.ContentLength > 0)
                        {
                            string dbPath = Server.MapPath("~/File/Manager/Tin_Tuc/" + strDate + @"/");
                            string fileName_n = "";
                            fileName_n = Path.GetFileNameWithoutExtension(thumbnail.FileName);
                            var fileSize = 0.0;
                            fileSize += thumbnail.ContentLength;
                            string fileName = null;
                            var datetime_create = DateTime.Now.ToString("ddMMyyyyHHmmss");
                            var ticks = DateTime.Now.Ticks.ToString();
                            var extension = Path.GetExtension(thumbnail.FileName);
                            if (!Lib.LaTepAnh(thumbnail.FileName))
                            {
                                continue;
                            }
                            string serverPath = Server.MapPath("~/File/Manager/Tin_Tuc/" + strDate + @"/" + datetime_create + "_" + fileName + "_" + fileSize + "_" + fileName_n + "_" + ticks + extension);
                            string urlPath = "";
                            urlPath = Path.Combine(dbPath, serverPath);
                            thumbnail.SaveAs(urlPath);
                            string Thumbnail;
                            Thumbnail = "File/Manager/Tin_Tuc/" + strDate + @"/" + datetime_create + "_" + fileName + "_" + fileSize + "_" + fileName_n + "_" + ticks + extension;
                            tin_tuc_noi_bo.Anh_Dai_Dien = Thumbnail;
                        }
                    }
                }
                // These are assigned before UpdateModel, which then binds posted values by
                // property name onto the same entity, so a form field named like a property
                // overrides what was set here. UpdateModel throws when binding fails validation,
                // which lands in the catch below.
                tin_tuc_noi_bo.Tieu_De_Tin_Tuc = collection["Tieu_De_Tin_Tuc_Input"];
                tin_tuc_noi_bo.Noi_Dung_Tin_Tuc = collection["Content_Tin_Tuc_Input"];
                UpdateModel(tin_tuc_noi_bo);
                // Saves the image path, title, content and bound values in one call.
                _DBContext.SaveChanges();
                return RedirectToAction("Index");
                #endregion
            }
            catch (Exception ex)
            {
                // Same logging as in Create; this action adds no model error.
                string file_path = AppDomain.CurrentDomain.BaseDirectory + "Content\\log\\logErrors.txt";
                StreamWriter sw = new StreamWriter(file_path, true);
                sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " " + ex.InnerException);
                sw.Close();
            }
            // Re-renders the edit form through the GET action with the same id. Find returns the
            // tracked, already-modified entity from this context, so the form shows the unsaved
            // values.
            return Edit(tin_tuc_noi_bo.ID_Tin_Tuc_Noi_Bo);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposes the shared context when the controller itself is disposed.
                _DBContext.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
