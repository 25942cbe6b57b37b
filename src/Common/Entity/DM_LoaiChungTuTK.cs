/*
 * Link row assigning one account to one document type, with an integer HeSo carried alongside the
 * pair.
 */
using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Tài khoản của loại chứng từ</summary>
    public class DM_LoaiChungTuTK
    {
        public virtual Guid ID { get; set; }
        public virtual int HeSo { get; set; }
        public virtual DM_LoaiChungTu DM_LoaiChungTu { get; set; }
        public virtual DM_TaiKhoan DM_TaiKhoan { get; set; }
    }
}
