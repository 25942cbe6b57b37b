using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Nhóm chi tiết của loại chứng từ</summary>
    public class DM_LoaiChungTuChiTiet
    {
        public virtual Guid ID { get; set; }
        public virtual DM_LoaiChungTu DM_LoaiChungTu { get; set; }
        public virtual DMS_NhomChiTiet DMS_NhomChiTiet { get; set; }
    }
}
