/*
 * Maps a Tours row: two strings, three nullable dates, three int counts, two double prices and a
 * required User link.
 */
using System;
using System.Web;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace CMSCustomer.Models
{
    [Table("Tours")]
    public class Tour
    {

        /// <summary>
        /// [Key] is needed because ID_Tour fits neither the Id nor the TourId convention; as a
        /// single int key it is generated by the database by default.
        /// </summary>
        [Display(Name = "ID_Tour"), Key]
        public int ID_Tour { get; set; }

        public string Ten_Tour { get; set; }

        public string NoiDung_Tour { get; set; }


        /// <summary>
        /// The three dates share a date-only display format that also applies in edit fields.
        /// </summary>
        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:dd/MM/yyyy}", ApplyFormatInEditMode = true)]
        public Nullable<System.DateTime> ThoiGian_DI { get; set; }


        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:dd/MM/yyyy}", ApplyFormatInEditMode = true)]
        public Nullable<System.DateTime> ThoiGian_Ve { get; set; }


        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:dd/MM/yyyy}", ApplyFormatInEditMode = true)]
        public Nullable<System.DateTime> Ngay_DatCoc { get; set; }


        /// <summary>
        /// The counts and prices are non-nullable, so their columns are NOT NULL and new instances
        /// start at 0.
        /// </summary>
        public int Tong_Khach { get; set; }


        public int Tong_Ngay { get; set; }


        public int Tong_Dem { get; set; }



        public double Gia_TrenDauNguoi { get; set; }


        public double Gia_TongTour { get; set; }

        [Display(Name = "ForeignKey User"), ForeignKey("User")]
        public int ID_User { get; set; }

        public virtual User User { get; set; }
    }
}
