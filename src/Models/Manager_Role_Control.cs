/*
 * Maps a Manager_Role_Controls row that ties a CONTROL string to a Manager_Role through a string
 * foreign key.
 */
using System.Web;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace CMSCustomer.Models
{
    [Table("Manager_Role_Controls")]
    public class Manager_Role_Control
    {
        [Display(Name = "ID")]
        [Key]
        public int ID { get; set; }

        /// <summary>
        /// Entity Framework requires this string to match the type of Manager_Role's key.
        /// </summary>
        [ForeignKey("Manager_Role"), Display(Name = "Menu")]
        public virtual string MENU_ID { get; set; }
        public virtual Manager_Role Manager_Role { get; set; }

        [Display(Name = "Control")]
        public string CONTROL { get; set; }
    }
}
