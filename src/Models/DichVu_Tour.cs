/*
 * Entity for the DichVu_Tours table. ID_ForeignKey_DVTour and ID_ForeignKey_Hotel are plain
 * integers, since no ForeignKey attribute or navigation property ties them to other rows.
 */
using System;
using System.Web;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace CMSCustomer.Models
{
    /// <summary>
    /// One day's hotel service of a tour.
    /// </summary>
    [Table("DichVu_Tours")]
    public class DichVu_Tour
    {
        [Display(Name = "ID"), Key]
        public int ID { get; set; }

        [Display(Name = "ID Tour")]
        public int ID_ForeignKey_DVTour { get; set; }

        [Display(Name = "ID Hotel")]
        public int ID_ForeignKey_Hotel { get; set; }

        [Display(Name = "Nội Dung")]
        public string NoiDung_DV { get; set; }
    }
}
