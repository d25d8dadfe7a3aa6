/*
 * Maps one provider category to the "TypeProviders" table, and Provider refers to these rows
 * through TypeProvider_ID.
 */
using System.Web;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace CMSCustomer.Models
{
    [Table("TypeProviders")]
    public class TypeProvider
    {
        private int id;
        private string name, thumbnail;
        /// <summary>
        /// The int key is generated by the database, while Thumbnail has no length limit.
        /// </summary>
        [Display(Name = "ID")]
        [Key]
        public int ID { get { return id; } set { id = value; } }
        [Display(Name = "Name")]
        [MaxLength(255)]
        public string Name { get { return name; } set { name = value; } }
        [Display(Name = "Thumbnail")]
        public string Thumbnail { get { return thumbnail; } set { thumbnail = value; } }
    }
}
