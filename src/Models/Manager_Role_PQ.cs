/*
 * Maps a Manager_Role_PQs row that links a User to a Manager_Role menu, with a Chuc_Nang string,
 * an Is_Active flag and created, updated and deleted user and date fields. Both links are foreign
 * keys with navigation properties that Entity Framework can load.
 */
using System;
using System.Web;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace CMSCustomer.Models
{
    [Table("Manager_Role_PQs")]
    public class Manager_Role_PQ
    {
        [Key]
        [Display(Name = "ID")]
        public int ID { get; set; }

        /// <summary>
        /// This is a non-nullable int, so the User link is required and each row needs an existing
        /// User key.
        /// </summary>
        [Display(Name = "Người Dùng"), ForeignKey("User")]
        public virtual int ID_User_PQ { get; set; }

        public virtual User User { get; set; }

        [ForeignKey("Manager_Role"),Display(Name="Menu")]
        public virtual string Menu_Role { get; set; }

        public virtual Manager_Role Manager_Role { get; set; }


        [Display(Name = "Quyền Hạn ")]
        public string Chuc_Nang { get; set; }

        [Display(Name = "Người Tạo")]
        public string Create_User { get; set; }


        /// <summary>
        /// All the audit dates are nullable and stay NULL until code sets them.
        /// </summary>
        [Display(Name = "Ngày Tạo")]
        public Nullable<System.DateTime> Create_Date { get; set; }


        [Display(Name = "Người Sửa")]
        public string Update_User { get; set; }


        [Display(Name = "Ngày Sửa")]
        public Nullable<System.DateTime> Update_Date { get; set; }


        [Display(Name = "Người Xoá")]
        public string Delete_User { get; set; }


        [Display(Name = "Ngày Xoá")]
        public Nullable<System.DateTime> Delete_Date { get; set; }


        [Display(Name = "Xoá")]
        public string Delete_Bit { get; set; }


        [Display(Name = "Kích Hoạt")]
        public Boolean Is_Active { get; set; }

    }
}
