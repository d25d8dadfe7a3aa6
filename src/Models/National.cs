/*
 * Maps a Nationals row with a name, a thumbnail, a required Continent link and delete fields.
 */
using System;
using System.Web;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace CMSCustomer.Models
{
    [Table("Nationals")]
    public class National
    {
        [Display(Name = "ID"), Key]
        public int ID { get; set; }

        [Display(Name = "Name")]
        public String Name { get; set; }

        [Display(Name = "Thumbnail")]
        public String Thumbnail { get; set; }

        /// <summary>
        /// This is non-nullable, so each National must reference an existing Continent key.
        /// </summary>
        [Display(Name = "Continent ID"), ForeignKey("Continent")]
        public int Continent_ID { get; set; }

        public virtual Continent Continent { get; set; }

        /// <summary>
        /// This is non-nullable, so it defaults to false on a new instance, while Delete_Date may
        /// stay NULL.
        /// </summary>
        [Display(Name = "Delete")]
        public bool Delete_Bit { get; set; }

        [Display(Name = "Delete User")]
        public string Delete_User { get; set; }

        [Display(Name = "Delete Date")]
        public Nullable<System.DateTime> Delete_Date { get; set; }
    }
}
