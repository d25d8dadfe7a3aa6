/*
 * Maps a Members row that holds a person's name, birth date, contact fields and an int Sexual
 * value; User rows point here through ID_Member_User.
 */
using System;
using System.Web;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace CMSCustomer.Models
{
    [Table("Members")]
    public class Member
    {


        /// <summary>
        /// [Key] is needed because ID_Member fits neither the Id nor the MemberId key convention of
        /// Entity Framework.
        /// </summary>
        [Display(Name = "ID"), Key]
        public int ID_Member { get; set; }


        [Display(Name = "Thumbnail")]
        public String Thumbnail { get; set; }


        [Display(Name = "First Name"), MaxLength(255)]
        public String FirstName { get; set; }


        [Display(Name = "Last Name"), MaxLength(255)]
        public String LastName { get; set; }


        /// <summary>
        /// Editors show only the day, month and four-digit year, so any time of day is not
        /// displayed.
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:dd/MM/yyyy}", ApplyFormatInEditMode = true)]
        [DataType(DataType.DateTime), Display(Name = "Birth")]
        public Nullable<System.DateTime> Birth { get; set; }



        [Display(Name = "Sexual")]
        public int Sexual { get; set; }


        [Display(Name = "Address"), MaxLength(255)]
        public String Address { get; set; }


        [Display(Name = "Phone"), MaxLength(255)]
        public String Phone { get; set; }


        [Display(Name = "Email"), MaxLength(255)]
        public String Email { get; set; }
    }
}
