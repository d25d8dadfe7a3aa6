/*
 * Entity for the Hop_Dong_Khach_Sans table. The plain integer ID_ForeignKey_Hotel ties a record to
 * a hotel, and Nhan_Vien_Tao ties it to its creator; neither has a navigation property.
 * Tinh_Trang_Ky is a non-nullable bool, while the three dates are nullable and shown as
 * day/month/year.
 */
using System;
using System.Web;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace CMSCustomer.Models
{
    [Table("Hop_Dong_Khach_Sans")]
    public class Hop_Dong_Khach_San
    {
        [Display(Name = "ID"), Key]
        public int ID { get; set; }

        [Display(Name = "Tên Hợp Đồng")]
        public string Name { get; set; }

        [Display(Name = "Mã Số Hợp Đồng")]
        public string Ma_So_Hop_Dong { get; set; }

        [Display(Name = "Nội Dung")]
        public string Noi_Dung_Hop_Dong { get; set; }

        [Display(Name = "Tập Tin")]
        public string Tap_Tin_Hop_Dong { get; set; }

        [Display(Name = "Tình Trạng Ký")]
        public bool Tinh_Trang_Ky { get; set; }

        /// <summary>
        /// These three dates carry no Display name, so MVC labels fall back to the property names,
        /// such as Ngay_Ky.
        /// </summary>
        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:dd/MM/yyyy}", ApplyFormatInEditMode = true)]
        public Nullable<System.DateTime> Ngay_Ky { get; set; }

        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:dd/MM/yyyy}", ApplyFormatInEditMode = true)]
        public Nullable<System.DateTime> Ngay_Hieu_Luc { get; set; }

        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:dd/MM/yyyy}", ApplyFormatInEditMode = true)]
        public Nullable<System.DateTime> Ngay_Het_Hieu_Luc { get; set; }

        [Display(Name = "ID Hotel")]
        public int ID_ForeignKey_Hotel { get; set; }

        [Display(Name = "Nhân Viên Tạo")]
        public int Nhan_Vien_Tao { get; set; }
    }
}
