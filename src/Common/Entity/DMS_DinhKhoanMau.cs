using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Định khoản mẫu của loại chứng từ</summary>
    public class DMS_DinhKhoanMau
    {
        public virtual Guid ID { get; set; }
        public virtual DM_LoaiChungTu DM_LoaiChungTu { get; set; }
    }
}
