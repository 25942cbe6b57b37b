/*
 * Asset configuration row tying a DM_ChiTiet entry to a DM_TaiSanKhauHao record, with a string
 * Loai.
 */
using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Cấu hình tài sản</summary>
    public class DM_TaiSanCauHinh
    {
        public virtual Guid IDCauHinh { get; set; }
        public virtual string Loai { get; set; }
        public virtual DM_ChiTiet DM_ChiTiet { get; set; }
        public virtual DM_TaiSanKhauHao DM_TaiSanKhauHao { get; set; }
    }
}
