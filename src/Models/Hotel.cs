/*
 * Entity for the Hotels table, holding contact, bank, room and price details. The room and price
 * fields are free strings rather than numbers, while Rating and Area_ID are integers. Only ID_User
 * is a declared foreign key, resolved through the User navigation property; Area_ID has no such
 * link.
 */
using System;
using System.Web;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace CMSCustomer.Models
{
    /// <summary>
    /// A hotel; Code_Provider names its folder under File/Manager.
    /// </summary>
    [Table("Hotels")]
    public class Hotel
    {
        [Display(Name = "ID"), Key]
        public int ID { get; set; }

        [MaxLength(255), Display(Name = "Mã")]
        public string Code_Provider { get; set; }

        [MaxLength(255), Display(Name = "Slug")]
        public string Slug_Provider { get; set; }

        [MaxLength(255), Display(Name = "Name")]
        public string Name { get; set; }

        [MaxLength(255), Display(Name = "Director")]
        public string Director { get; set; }

        [Display(Name = "Thumbnail")]
        public string Thumbnail { get; set; }

        [Display(Name = "Logo")]
        public string Logo_Hotel { get; set; }

        [MaxLength(255), Display(Name = "Address")]
        public string Address { get; set; }

        [MaxLength(255), Display(Name = "Phone")]
        public string Phone { get; set; }

        [MaxLength(255), Display(Name = "Email")]
        public string Email { get; set; }

        [MaxLength(255), Display(Name = "Fax")]
        public string Fax { get; set; }

        [MaxLength(255), Display(Name = "Key Person")]
        public string KeyPerson { get; set; }

        [MaxLength(255), Display(Name = "Mobile")]
        public string Mobile { get; set; }

        /// <summary>
        /// Number_VAT and the bank and room fields have no MaxLength, unlike the contact fields
        /// above.
        /// </summary>
        [Display(Name = "VAT")]
        public string Number_VAT { get; set; }

        [Display(Name = "Loại Ngân Hàng")]
        public string Type_Bank { get; set; }

        [Display(Name = "Tên Tài Khoản")]
        public string Name_Bank { get; set; }

        [Display(Name = "Số Tài Khoản")]
        public string Username_Bank { get; set; }

        [Display(Name = "General Room")]
        public string General_Room { get; set; }

        [Display(Name = "Single Room")]
        public string Room_Single { get; set; }

        [Display(Name = "Twin Room")]
        public string Room_Twin { get; set; }

        [Display(Name = "Double Room")]
        public string Room_Double { get; set; }

        /// <summary>
        /// Best_Price and Lowest_Price are strings, so comparing them orders by text: "900" sorts
        /// after "1000".
        /// </summary>
        [Display(Name = "Giá Cao Nhất")]
        public string Best_Price { get; set; }

        [Display(Name = "Giá Thấp Nhất")]
        public string Lowest_Price { get; set; }

        /// <summary>
        /// No Range attribute limits Rating, so any integer passes model validation.
        /// </summary>
        [Display(Name = "Rating")]
        public int Rating { get; set; }

        [Display(Name = "Content")]
        public string Content_Provider { get; set; }

        [Display(Name = "Area ID")]
        public int Area_ID { get; set; }

        /// <summary>
        /// The ForeignKey attribute pairs ID_User with the User property below. Because ID_User is
        /// a non-nullable int, every hotel needs a user.
        /// </summary>
        [Display(Name = "ForeignKey User"), ForeignKey("User")]
        public int ID_User { get; set; }
        public virtual User User { get; set; }
    }
}
