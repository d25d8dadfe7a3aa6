/*
 * Records an uploaded file against a hotel in the "Upload_Images" table. It keeps the file's
 * content or path, name, type and size as strings, and it links to Hotel through a required int
 * foreign key.
 */
using System.Web;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace CMSCustomer.Models
{
    [Table("Upload_Images")]
    public class Upload_Image
    {
        private int _uploadImageId, _memberId, _hotelId;
        private Hotel _hotel;
        private string _fileUpload;
        private string _fileName, _typeFile, _sizeFile;

        [Display(Name = "ID_Upload_Files"), Key]
        public int ID_Upload_File { get { return _uploadImageId; } set { _uploadImageId = value; } }

        /// <summary>
        /// There is no navigation property here, so the model keeps this as a plain int column with
        /// no relationship.
        /// </summary>
        [Display(Name = "Member Upload")]
        public int Member_Upload { get { return _memberId; } set { _memberId = value; } }


        /// <summary>
        /// Because the key is a non-nullable int, each upload must point at an existing Hotel.
        /// </summary>
        [Display(Name = "ID Hotel"), ForeignKey("Hotel")]
        public int ID_ForeignKey_Hotel { get { return _hotelId; } set { _hotelId = value; } }
        public virtual Hotel Hotel { get { return _hotel; } set { _hotel = value; } }

        [Display(Name = "All File")]
        public string All_File{ get { return _fileUpload; } set { _fileUpload = value; } }

        /// <summary>
        /// NAME, TYPE and SIZE have no length limit, and SIZE is stored as text rather than a
        /// number.
        /// </summary>
        public string NAME { get { return _fileName; } set { _fileName = value; } }

        public string TYPE { get { return _typeFile; } set { _typeFile = value; } }

        public string SIZE { get { return _sizeFile; } set { _sizeFile = value; } }
    }
}
