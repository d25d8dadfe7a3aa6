/*
 * Maps one customer category with an id, a name and a thumbnail to the "TypeCustomers" table.
 */
using System.Web;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace CMSCustomer.Models
{
    [Table("TypeCustomers")]
    public class TypeCustomer
    {
        private int id;
        private string name, thumbnail;
        /// <summary>
        /// The int key is generated by the database, and Name is capped at 255 characters.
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
