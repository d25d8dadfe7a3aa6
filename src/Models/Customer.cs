/*
 * Entity for the Customers table. Birth is nullable and is shown as day/month/year. Sexual,
 * Area_ID and Type_Customer are plain integers with no ForeignKey attribute or navigation
 * property, so nothing in this class links them to other entities. Total_Money is a double.
 */
using System;
using System.Web;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace CMSCustomer.Models
{
    [Table("Customers")]
    public class Customer
    {
        [Display(Name = "ID"), Key]
        public int ID { get; set; }

        [Display(Name = "Thumbnail")]
        public String Thumbnail { get; set; }

        [Display(Name = "First Name"), MaxLength(255)]
        public String FirstName { get; set; }

        [Display(Name = "Last Name"), MaxLength(255)]
        public String LastName { get; set; }

        /// <summary>
        /// The dd/MM/yyyy format also applies in edit mode, so an edit form shows 25/12/1990 rather
        /// than a culture-dependent date.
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

        [Display(Name = "Hobbies")]
        public String Hobbies { get; set; }

        [Display(Name = "Area ID")]
        public int Area_ID { get; set; }

        [Display(Name = "Type Customer")]
        public int Type_Customer { get; set; }

        [Display(Name = "Total Money")]
        public double Total_Money { get; set; }
    }
}
