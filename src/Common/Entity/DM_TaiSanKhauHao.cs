/*
 * Per-period depreciation record referencing a DM_ChiTietTaiSan; IDCHUNGTU is a nullable Guid, so
 * a row can exist with no document id.
 */
using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Khấu hao tài sản theo kỳ</summary>
    public class DM_TaiSanKhauHao
    {
        public virtual Guid IdKhauHao { get; set; }
        public virtual int KYTINH { get; set; }
        public virtual int THANG { get; set; }
        public virtual Guid? IDCHUNGTU { get; set; }
        public virtual DM_ChiTietTaiSan DM_ChiTietTaiSan { get; set; }
    }
}
