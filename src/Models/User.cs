/*
 * Maps a Users row with a name, a password string, a bool status and a required link to one
 * Member.
 */
using System.Web;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;


namespace CMSCustomer.Models
{
    [Table("Users")]
    public class User
    {

        [Display(Name = "ID"), Key]
        public int ID_User { get; set; }

        [MaxLength(255), Display(Name = "Name")]
        public string Name_User { get; set; }


        [Display(Name = "Password")] 
        public string Password_User { get; set; }


        [Display(Name = "Status")]
        public bool Status_User { get; set; }

        /// <summary>
        /// This is non-nullable, so every User must reference an existing Member; Tour and
        /// Manager_Role_PQ rows in turn point at ID_User.
        /// </summary>
        [Display(Name = "Member_User"), ForeignKey("Member")]
        public int ID_Member_User { get; set; }
        public virtual Member Member { get; set; }
    }


}
