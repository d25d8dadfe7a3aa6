/*
 * Entity for the Areas table: a named area that belongs to one National through National_ID, which
 * the National navigation property resolves.
 */
using System;
using System.Web;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace CMSCustomer.Models
{
    [Table("Areas")]
    public class Area
    {
        [Display(Name = "ID"), Key]
        public int ID { get; set; }

        [MaxLength(255), Display(Name = "Name")]
        public String Name { get; set; }

        [Display(Name = "National ID"), ForeignKey("National")]
        public int National_ID { get; set; }

        public virtual National National { get; set; }
    }
}
