/*
 * Describes one provider record, which Entity Framework maps to the "Providers" table. Each
 * property reads and writes a private backing field, and the data annotations set the primary key,
 * column lengths and display labels. Three int foreign keys, for area, provider type and user,
 * each pair with a virtual navigation property. Because those keys are non-nullable ints, every
 * saved Provider must reference an existing Area, TypeProvider and User row.
 */
using System;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Web;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace CMSCustomer.Models
{
    [Table("Providers")]
    public class Provider
    {
        private int _providerId;
        private string _codeProvider;
        private string _slugProvider;
        private string _name;
        private string _thumbnail;
        private string _address;
        private string _phone;
        private string _email;
        private string _fax;
        private string _keyPerson;
        private string _mobile;
        private int _rating;
        private string _contentProvider;
        private int _areaId;
        private Area _area;
        private int _typeProviderId;
        private TypeProvider _typeProvider;

        private int _userId;
        private User _user;

        /// <summary>
        /// Key makes ID the primary key, and as an int key Entity Framework by convention has the
        /// database generate it on insert.
        /// </summary>
        [Display(Name = "ID"), Key]
        public int ID{ get { return _providerId; } set{ _providerId = value; } }

        /// <summary>
        /// MaxLength(255) bounds the column length and is checked by DbContext validation on
        /// SaveChanges, so longer text makes the save fail.
        /// </summary>
        [MaxLength(255), Display(Name = "Mã")]
        public string Code_Provider{ get { return _codeProvider; } set { _codeProvider = value; } }

        [MaxLength(255), Display(Name = "Slug")]
        public string Slug_Provider{ get { return _slugProvider; } set { _slugProvider = value; } }

        [MaxLength(255), Display(Name = "Name")]
        public string Name { get { return _name; } set { _name = value; } }

        /// <summary>
        /// Without MaxLength this string maps to an unbounded column.
        /// </summary>
        [Display(Name = "Thumbnail")]
        public string Thumbnail { get { return _thumbnail; } set { _thumbnail = value; } }

        [MaxLength(255), Display(Name = "Address")]
        public string Address { get { return _address; } set { _address = value; } }

        [MaxLength(255), Display(Name = "Phone")]
        public string Phone { get { return _phone; } set { _phone = value; } }

        [MaxLength(255), Display(Name = "Email")]
        public string Email { get { return _email; } set { _email = value; } }

        [MaxLength(255), Display(Name = "Fax")]
        public string Fax { get { return _fax; } set { _fax = value; } }

        [MaxLength(255), Display(Name = "Key Person")]
        public string KeyPerson { get { return _keyPerson; } set { _keyPerson = value; } }

        [MaxLength(255), Display(Name = "Mobile")]
        public string Mobile { get { return _mobile; } set { _mobile = value; } }

        /// <summary>
        /// No range attribute applies, so any int is stored, and it is 0 when never set.
        /// </summary>
        [Display(Name = "Rating")]
        public int Rating { get { return _rating; } set { _rating = value; } }

        [Display(Name = "Content")]
        public string Content_Provider { get { return _contentProvider; } set { _contentProvider = value; } }

        /// <summary>
        /// ForeignKey("Area") names the navigation property below that this key backs.
        /// </summary>
        [Display(Name = "Area ID")]
        [ForeignKey("Area")]
        public int Area_ID { get { return _areaId; } set { _areaId = value; } }
        /// <summary>
        /// Being virtual lets Entity Framework proxies load the Area on first access instead of
        /// with the Provider.
        /// </summary>
        public virtual Area Area { get { return _area; } set { _area = value; } }

        [Display(Name = "Type Provider")]
        [ForeignKey("TypeProvider")]
        public int TypeProvider_ID { get { return _typeProviderId; } set { _typeProviderId = value; } }
        /// <summary>
        /// TypeProvider_ID and this property describe the same link, so setting either one is
        /// enough before saving.
        /// </summary>
        public virtual TypeProvider TypeProvider { get { return _typeProvider; } set { _typeProvider = value; } }

        /// <summary>
        /// ID_User points at User, so it must hold a User key.
        /// </summary>
        [Display(Name = "ForeignKey User")]
        [ForeignKey("User")]
        public int ID_User { get { return _userId; } set { _userId = value; } }
        /// <summary>
        /// This is loaded through ID_User in the same way as Area and TypeProvider.
        /// </summary>
        public virtual User User { get { return _user; } set { _user = value; } }
    }
}
