using System;
using System.Web;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace CMSCustomer.Models
{
    /// <summary>
    /// A menu entry; its string ID is the name of the controller the menu links to.
    /// </summary>
    [Table("Manager_Roles")]
    public class Manager_Role
    {
        [Display(Name = "ID"), Key]
        public string ID { get; set; }

        [Display(Name = "Mô Tả")]
        public string Mo_Ta { get; set; }

        [Display(Name = "Code Menu")]
        public int Code_Menu { get; set; }
    }
}
