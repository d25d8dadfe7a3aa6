/*
 * Manages supplier records through an MVC controller: a paged list, JSON lookups that feed
 * cascading continent → country → area dropdowns, and create/edit actions that save uploaded
 * images and copy form fields onto a Provider entity. One context instance, created with the
 * controller, serves every action and is released in Dispose. Both POST actions build a folder
 * under ~/File/Manager/ and check it with IsInsideFolder before writing files. Edit GET calls
 * Create GET to fill the same ViewBag dropdowns. The failure paths in the POST actions also
 * re-enter the GET actions to redisplay the form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using PagedList;
using CMSCustomer.Models;
using System.IO;

namespace CMSCustomer.Controllers
{
    public partial class ProviderController : Controller
    {
        //
        // GET: /Provider/

        private SystemDBContext _DBContext = new SystemDBContext();
        //Phương thức danh sách chi tiết
        public ActionResult Index(int? page)
        {
            // Every provider is loaded into memory with ToList, and paging then runs over that
            // list, so each request reads the whole table.
            var query = from i in _DBContext.Providers select i;
            List<CMSCustomer.Models.Provider> listItem = query.ToList();
            int pageSize = 10; //Số nhà cung cấp hiển thị trên 1 trang
            // A missing page parameter means page 1; with pageSize 10, page 3 shows items 21–30.
            int pageNumber = (page ?? 1);
            return View(listItem.ToPagedList(pageNumber, pageSize));
        }
        //Hàm lấy quốc gia theo châu lục
        public JsonResult LayNation_TheoContient(int Id)
        {
            // Find returns null for an unknown continent id, and the client then receives an empty
            // option list instead of an error.
            var chauluc = _DBContext.Continents.Find(Id);
            if (chauluc == null)
            {
                return Json(new SelectList(new National[0], "ID", "Name"), JsonRequestBehavior.AllowGet);
            }
            // Only the comparison with q.Continent_ID filters rows, because the continent was
            // already found by Id.
            IQueryable<National> quocgia = from q in _DBContext.Nationals where chauluc.ID == Id && chauluc.ID == q.Continent_ID select q;
            // AllowGet is required because MVC refuses to serialise JSON for GET requests without
            // it, and the dropdowns fetch these lists by GET.
            return Json(new SelectList(quocgia.ToArray(), "ID", "Name"), JsonRequestBehavior.AllowGet);
        }
        //Hàm lấy khu khu vực theo quốc gia
        public JsonResult LayKhuVuc_TheoQuocGia(int Id)
        {
            // Mirrors the continent lookup one level down: an unknown country yields an empty
            // list, otherwise its areas.
            var quocgia = _DBContext.Nationals.Find(Id);
            if (quocgia == null)
            {
                return Json(new SelectList(new Area[0], "ID", "Name"), JsonRequestBehavior.AllowGet);
            }
            IQueryable<Area> khuvuc = from k in _DBContext.Areas where quocgia.ID == Id && quocgia.ID == k.National_ID select k;
            return Json(new SelectList(khuvuc.ToArray(), "ID", "Name"), JsonRequestBehavior.AllowGet);
        }
        //Phương thức thêm mới
        public ActionResult Create()
        {
            //Chọn châu lục
            var continents = from i in _DBContext.Continents select i;
            //Tạo mảng
            var listsp = new List<SelectListItem>();
            //Thêm item Select rỗng
            listsp.Add(new SelectListItem
            {
                Text = "-- Chọn Châu Lục --",
                Value = "0",
                Selected = true
            });
            //Lặp vòng lặp đưa vào ViewBag []
            foreach (Continent item in continents)
            {
                // Each option's value is the continent ID as text, so the view posts the numeric
                // id back.
                listsp.Add(new SelectListItem
                {
                    Text = item.Name,
                    Value = item.ID.ToString()
                });
            }
            //Đưa vào ViewBag để hiển thị ra View
            //Select_Contient xuất hiện ở Folder Partial với Id của thẻ Select
            ViewBag.Select_Contient = listsp;
            //Chọn loại nhà cung cấp
            var Provider_types = from t in _DBContext.TypeProviders select t;
            // Built like the continent list, with a "0" placeholder selected first so no real type
            // is picked by default.
            var listtypeprovider = new List<SelectListItem>();
            //Thêm item Select rỗng
            listtypeprovider.Add(new SelectListItem
            {
                Text = "-- Chọn Loại Nhà Cung Cấp --",
                Value = "0",
                Selected = true
            });
            //Lặp vòng lặp đưa vào ViewBag []
            foreach (TypeProvider item in Provider_types)
            {
                listtypeprovider.Add(new SelectListItem
                {
                    Text = item.Name,
                    Value = item.ID.ToString()
                });
            }
            //Đưa vào ViewBag để hiển thị ra View
            //Select_TypeProvider xuất hiện ở Folder Partial với Id của thẻ Select
            ViewBag.Select_TypeProvider = listtypeprovider;
            // Edit GET calls this method only for the ViewBag side effect and discards the
            // returned view.
            return View();
        }
        //Phương thức trả dữ liệu
        [ValidateInput(false)]
        [HttpPost]
        public ActionResult Create(CMSCustomer.Models.Provider provider, IEnumerable<HttpPostedFileBase> Browser_Thumbnail, int Rating, int TypeProvider_ID, int Area_ID, FormCollection collection)
        {
            // On invalid input nothing is written to disk or the database.
            if (ModelState.IsValid)
            {

                //Thư viện
                Lib function_core = new Lib();

                //Tạo 1 mã mới và đưa vào đường dẫn mới
                string IDFloderGut = function_core.ConvertVNtoEN(collection["Name_Input"]) + Guid.NewGuid().ToString("N");
                //Tạo đường dẫn thư mục chứa file
                string targetFolder = Server.MapPath("~/File/Manager/" + IDFloderGut + "/");
                // The folder name comes from user-typed text, so the resolved path is checked to
                // still sit under File/Manager before anything is created.
                if (!IsInsideFolder(Server.MapPath("~/File/Manager/"), targetFolder))
                {
                    ModelState.AddModelError("Name_Input", "Tên thư mục không hợp lệ.");
                    // Calling the GET action refills the dropdowns, and the view is still resolved
                    // by the route's action name, Create.
                    return Create();
                }

                // A fresh GUID is appended to the name, so the folder is normally new and the
                // upload block runs; images are saved only inside this branch.
                if (!Directory.Exists(targetFolder))
                {
                    Directory.CreateDirectory(targetFolder);
                    // Access rules are only applied on Windows NT, where the process identity's
                    // SID can be translated to an account name.
                    if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    {
                        //Thiết lập quyền sửa đổi cho tài khoản hiện tại vào thư mục
                        var sid = System.Security.Principal.WindowsIdentity.GetCurrent().User;
                        var account = sid.Translate(typeof(System.Security.Principal.NTAccount));
    
                        DirectoryInfo dInfo = new DirectoryInfo(targetFolder);
                        var dSecurity = dInfo.GetAccessControl();
                        // Grants Modify to the account the site runs under, so it can later write
                        // and replace files in the folder.
                        dSecurity.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(account, System.Security.AccessControl.FileSystemRights.Modify, System.Security.AccessControl.AccessControlType.Allow));
                        dInfo.SetAccessControl(dSecurity);
                    }
                    //Tạo thư mục nếu nó chưa tồn tại
                    System.IO.Directory.CreateDirectory(targetFolder);
                    foreach (var file_source in Browser_Thumbnail)
                    {
                        // Empty upload slots arrive as null or zero length and are skipped, as are
                        // names that Lib.LaTepAnh rejects.
                        if (file_source != null && file_source.ContentLength > 0 && Lib.LaTepAnh(file_source.FileName))
                        {
                            string targetFolder_Input = Server.MapPath("~/File/Manager/" + IDFloderGut + "/");

                            string file2 = "";
                            file2 = Path.GetFileNameWithoutExtension(file_source.FileName);
                            double sizebyte = 0;
                            sizebyte += file_source.ContentLength;
                            // Token is always null, and a null int? concatenates as an empty
                            // string, which leaves two adjacent underscores in the name.
                            var token = (int?)null;
                            string datetime = String.Format("{0:ddMMyyyyHHmmss}", DateTime.Now);
                            string madinhdanh = DateTime.Now.Ticks.ToString();
                            string ext = Path.GetExtension(file_source.FileName);
                            // Name layout is ddMMyyyyHHmmss_ _size_originalName_ticks.ext; a
                            // 12345-byte "logo.png" becomes "<timestamp>__12345_logo_<ticks>.png".
                            // The timestamp and ticks keep names from colliding.
                            var filesource = Server.MapPath("~/File/Manager/" +IDFloderGut + "/" +
                                datetime + "_" + token + "_" + sizebyte + "_" + file2 + "_" + madinhdanh + ext);

                            var target_input = "";
                            // MapPath already returned a rooted path, and Path.Combine returns its
                            // second argument unchanged when that argument is rooted.
                            target_input = Path.Combine(targetFolder_Input, filesource);
                            //Lưu tệp tin
                            file_source.SaveAs(target_input);
                            string fileTull = "File/Manager/" + IDFloderGut + "/" + datetime + "_" + token + "_" + sizebyte + "_" + file2 + "_" + madinhdanh + ext;
                            // Each saved image overwrites Thumbnail, so with several uploads the
                            // last valid one becomes the thumbnail.
                            provider.Thumbnail = fileTull;
                        }
                    }
                }
                // The form's *_Input fields replace whatever model binding placed on these
                // properties.
                provider.Name = collection["Name_Input"];
                provider.Slug_Provider = function_core.ConvertVNtoEN(collection["Name_Input"]);
                provider.Address = collection["Adress_Input"];
                provider.Phone = collection["Phone_Input"];
                provider.Email = collection["Email_Input"];
                provider.Fax = collection["Fax_Input"];
                provider.KeyPerson = collection["KeyPerson_Input"];
                provider.Mobile = collection["Mobile_Input"];
                provider.Rating = Rating;
                provider.Area_ID = Area_ID;
                provider.TypeProvider_ID = TypeProvider_ID;
                provider.Content_Provider = collection["Content_Provider_Input"];
                // The folder name is stored as the provider code, and Edit receives it back
                // through Floder_Input to reuse the same folder.
                provider.Code_Provider = IDFloderGut;
                _DBContext.Providers.Add(provider);
                _DBContext.SaveChanges();
                return RedirectToAction("Index");
            }
            else
            {
                return Create();
            }
        }
        //Phương thức sửa
        public ActionResult Edit(int id = 0)
        {
            var provider = _DBContext.Providers.Find(id);
            if (provider == null)
            {
                return HttpNotFound();
            }
            // Fills the same ViewBag dropdowns the create form uses before the edit view is
            // rendered.
            Create();
            return View(provider);
        }
        //Phương thức cập nhật dữ liệu
        [HttpPost]
        [ValidateInput(false)]
        public ActionResult Edit(CMSCustomer.Models.Provider provider, IEnumerable<HttpPostedFileBase> Browser_Thumbnail, int Rating, int TypeProvider_ID, int Area_ID, FormCollection collection)
        {
            if (ModelState.IsValid)
            {
                // Marking the posted entity as Modified attaches it and makes SaveChanges update
                // every column by its ID, with no prior read.
                _DBContext.Entry(provider).State = System.Data.Entity.EntityState.Modified;
                //Thư viện
                Lib function_core = new Lib();
                //Lấy mã thư mục hiện có từ form
                string IDFloderGut = collection["Floder_Input"];
                //Tạo đường dẫn thư mục chứa file
                string targetFolder = Server.MapPath("~/File/Manager/" + IDFloderGut + "/");
                if (!IsInsideFolder(Server.MapPath("~/File/Manager/"), targetFolder))
                {
                    ModelState.AddModelError("Floder_Input", "Tên thư mục không hợp lệ.");
                    // Redisplays through the GET action. That action reloads the stored provider
                    // by ID, so the posted values are not shown again.
                    return Edit(provider.ID);
                }
                // Unlike Create, this does not create the folder; it relies on it existing from
                // when the provider was created.
                foreach (var file_source in Browser_Thumbnail)
                {
                    if (file_source != null && file_source.ContentLength > 0 && Lib.LaTepAnh(file_source.FileName))
                    {
                        string targetFolder_Input = Server.MapPath("~/File/Manager/" + IDFloderGut + "/");
                        string file2 = "";
                        file2 = Path.GetFileNameWithoutExtension(file_source.FileName);
                        double sizebyte = 0;
                        sizebyte += file_source.ContentLength;
                        var token = (int?)null;
                        string datetime = String.Format("{0:ddMMyyyyHHmmss}", DateTime.Now);
                        string madinhdanh = DateTime.Now.Ticks.ToString();
                        string ext = Path.GetExtension(file_source.FileName);
                        var filesource = Server.MapPath("~/File/Manager/" + IDFloderGut + "/" + datetime + "_" + token + "_" + sizebyte + "_" + file2 + "_" + madinhdanh + ext);

                        var target_input = "";
                        target_input = Path.Combine(targetFolder_Input, filesource);
                        //Lưu tệp tin
                        file_source.SaveAs(target_input);
                        string fileTull = "File/Manager/" + IDFloderGut + "/" + datetime + "_" + token + "_" + sizebyte + "_" + file2 + "_" + madinhdanh + ext;
                        // With no valid new upload, Thumbnail keeps the value bound from the
                        // posted model.
                        provider.Thumbnail = fileTull;
                    }
                }
                provider.Slug_Provider = function_core.ConvertVNtoEN(collection["Name_Input"]);
                provider.Code_Provider = collection["Floder_Input"];
                provider.Name = collection["Name_Input"];
                provider.Address = collection["Adress_Input"];
                provider.Phone = collection["Phone_Input"];
                provider.Email = collection["Email_Input"];
                provider.Fax = collection["Fax_Input"];
                provider.KeyPerson = collection["KeyPerson_Input"];
                provider.Mobile = collection["Mobile_Input"];
                provider.Rating = Rating;
                provider.Area_ID = Area_ID;
                provider.TypeProvider_ID = TypeProvider_ID;
                provider.Content_Provider = collection["Content_Provider_Input"];
                // A single SaveChanges writes the entity state set above together with the form
                // values assigned after it.
                _DBContext.SaveChanges();
                return RedirectToAction("Index");
            }
            else
            {
                return Edit(provider.ID);
            }
        }
        //Kiểm tra đường dẫn nằm trong thư mục gốc
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            // Both paths are normalised by GetFullPath, which resolves ".." segments. They are
            // then given exactly one trailing separator.
            string fullBase = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // The trailing separator stops a sibling such as "Manager2\" from matching "Manager\".
            // The case-insensitive comparison matches Windows path rules.
            return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }
        

        /// <summary>
        /// The controller owns the context it created, so it disposes it when MVC disposes the
        /// controller.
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
