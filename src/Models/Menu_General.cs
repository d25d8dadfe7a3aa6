/*
 * Maps a Menu_Generals row with a name, a description and an icon string.
 */
using System;
using System.Web;
using System.Runtime.Versioning;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace CMSCustomer.Models
{
    [Table("Menu_Generals")]
    public class Menu_General
    {
        [Display(Name = "ID_Menu_General"), Key]
        public int ID { get; set; }

        /// <summary>
        /// MaxLength caps Name at 255 characters in the column and in validation; the other strings
        /// have no cap.
        /// </summary>
        [MaxLength(255), Display(Name = "Name")]
        public String Name { get; set; }

        [Display(Name = "Mô Tả")]
        public String Mo_Ta { get; set; }

        [Display(Name = "Icon")]
        public String Thumb_Menu { get; set; }

    }

}
