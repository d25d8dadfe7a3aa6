/*
 * Lets an admin list, add and edit members. Both POST actions take their values from named raw
 * form fields rather than from the bound Member, and save only when the model state is valid. Edit
 * (GET) turns the stored sex code into "checked" flags for the form's radio buttons. One context
 * per controller instance serves every action and is released in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Web;
using System.Web.Mvc;
using System.Net.Mail;
using CMSCustomer.Models;
using System.Web.Security;
using PagedList;
using System.Data.Entity.Validation;

namespace CMSCustomer.Controllers
{
    public class MemberController : Controller
    {
        //
        // GET: /Member/
        SystemDBContext _DBContext = new SystemDBContext();
        public ActionResult Index(int? page)
        {
            // Reads all members into memory; paging then takes 10 per page, starting at page 1
            // when none is given.
            List<Member> list = _DBContext.Members.Select(i => i).ToList();
            int pageSize = 10;
            int pageNumber = (page ?? 1);
            return View(list.ToPagedList(pageNumber, pageSize));
        }

        public ActionResult Create()
        {
            return View();
        }

        [HttpPost]
        [ValidateInput(false)]
        public ActionResult Create(Member member, DateTime Birth_Datetime, FormCollection collection)
        {
            if (ModelState.IsValid)
            {
                // These form fields overwrite whatever model binding put into the same properties.
                member.Thumbnail = collection["Thumbnail_Input"];
                member.FirstName = collection["FirstName_Input"];
                member.LastName = collection["LastName_Input"];
                member.Birth = Birth_Datetime;
                // A missing field gives 0; a value that is not a number throws FormatException,
                // which is not caught here.
                member.Sexual =  Convert.ToInt32(collection["Sexual_Radio"]);
                member.Address = collection["Address_Input"];
                member.Phone = collection["Phone_Input"];
                member.Email = collection["Email_Input"];

                _DBContext.Members.Add(member);
                _DBContext.SaveChanges();
                return RedirectToAction("Index");
            }

            return Create();
        }

        /// <summary>
        /// With no id in the route, id is 0 and Find looks up key 0.
        /// </summary>
        public ActionResult Edit(int id = 0)
        {
            var member = _DBContext.Members.Find(id);
            if (member == null)
            {
                return HttpNotFound();
            }
            string Check_Sexual_Male_ID = "checked";
            string Check_Sexual_Female_ID = "checked";
            // Only 1 marks the first radio and only 2 the second; any other code leaves both
            // unchecked.
            if (member.Sexual == 1)
            {
                ViewBag.CHECKMALE = (Check_Sexual_Male_ID);
            }
            else
            {
                ViewBag.CHECKMALE = ("");
            }
            if (member.Sexual == 2)
            {
                ViewBag.CHECKFEMALE = (Check_Sexual_Female_ID);
            }
            else
            {
                ViewBag.CHECKFEMALE = ("");
            }
            return View(member);
        }

        [HttpPost]
        [ValidateInput(false)]
        public ActionResult Edit(Member member, DateTime Birth_Datetime, FormCollection collection)
        {
            if (ModelState.IsValid)
            {
                // Attaches the posted member as Modified, so SaveChanges writes every column with
                // the values set below, not only the changed ones.
                _DBContext.Entry(member).State = System.Data.Entity.EntityState.Modified;
                member.Thumbnail = collection["Thumbnail_Input"];
                member.FirstName = collection["FirstName_Input"];
                member.LastName = collection["LastName_Input"];
                // Parses the raw form text in exactly dd/MM/yyyy form, e.g. "05/03/1990" gives 5
                // March 1990; any other layout throws FormatException. The bound Birth_Datetime
                // parameter is not used in this action.
                var Birth = DateTime.ParseExact(collection["Birth_Datetime"],"dd/MM/yyyy",null);
                member.Birth = Birth;
                member.Sexual = Convert.ToInt32(collection["Sexual_Radio"]);
                member.Address = collection["Address_Input"];
                member.Phone = collection["Phone_Input"];
                member.Email = collection["Email_Input"];


                _DBContext.SaveChanges();
                return RedirectToAction("Index");
            }
            // On invalid input the form is redrawn from the stored record, so the values just
            // typed are not shown again.
            return Edit(member.ID_Member);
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
