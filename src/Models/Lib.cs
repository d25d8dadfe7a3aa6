using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace CMSCustomer.Models
{
    /// <summary>
    /// Shared helpers of the controllers: the password hash, the Vietnamese-to-ASCII conversion and
    /// the file types that uploads may keep.
    /// </summary>
    public class Lib
    {
        // Băm một chiều (SHA-256, hex); cùng chuỗi luôn cho cùng kết quả
        public string EncryptText(string text, bool useHashing)
        {
            if (!useHashing)
            {
                return text;
            }
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(text));
                return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
            }
        }

        // Bỏ dấu tiếng Việt (đ thành d), giữ nguyên các ký tự khác
        public string ConvertVNtoEN(string text)
        {
            if (text == null)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder();
            foreach (char c in text.Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                {
                    sb.Append(c);
                }
            }
            return sb.ToString().Normalize(NormalizationForm.FormC).Replace('đ', 'd').Replace('Đ', 'D');
        }

        // Tệp ảnh (theo phần mở rộng): ảnh tải lên chỉ được lưu khi là ảnh
        public static bool LaTepAnh(string fileName)
        {
            return System.Web.MimeMapping.GetMimeMapping(fileName).StartsWith("image/", StringComparison.OrdinalIgnoreCase);
        }

        // Tệp hợp đồng: ảnh hoặc tài liệu văn phòng, không lưu tệp mà máy chủ có thể chạy
        public static bool LaTepHopDong(string fileName)
        {
            string[] taiLieu = { ".pdf", ".doc", ".docx", ".xls", ".xlsx", ".odt", ".rtf", ".txt" };
            return LaTepAnh(fileName) || taiLieu.Contains(Path.GetExtension(fileName).ToLowerInvariant());
        }
    }
}
