/*
 * Maps a Tin_Tuc_Noi_Bos row: three strings, a nullable date and an int ID_User.
 */
using System;
using System.Web;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace CMSCustomer.Models
{
    [Table("Tin_Tuc_Noi_Bos")]
    public class Tin_Tuc_Noi_Bo
    {
        /// <summary>
        /// [Key] is required because this name fits no key naming convention.
        /// </summary>
        [Key]
        public int ID_Tin_Tuc_Noi_Bo { get; set; }

        public String Anh_Dai_Dien { get; set; }


        public string Tieu_De_Tin_Tuc { get; set; }

        public string Noi_Dung_Tin_Tuc { get; set; }


        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:dd/MM/yyyy}", ApplyFormatInEditMode = true)]
        public Nullable<System.DateTime> Ngay_Dang_Tin_Tuc { get; set; }

        /// <summary>
        /// It has no ForeignKey attribute or navigation property here, so the model declares no
        /// link to User.
        /// </summary>
        public int ID_User { get; set; }


    }
}
