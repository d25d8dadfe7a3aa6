/*
 * Entity for the Continents table: an ID key, a name of at most 255 characters, and a thumbnail
 * string with no length limit.
 */
using System;
using System.Web;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace CMSCustomer.Models
{
    [Table("Continents")]
    public class Continent
    {
        [Display(Name = "ID"), Key]
        public int ID { get; set; }

        [MaxLength(255), Display(Name = "Name")]
        public String Name { get; set; }

        [Display(Name = "Thumbnail")]
        public String Thumbnail { get; set; }
    }
}
