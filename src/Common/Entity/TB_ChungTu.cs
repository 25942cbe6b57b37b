/*
 * Accounting document header that TB_DinhKhoan rows point to; the example sets NgayGhiSo and
 * NgayChungTu to the same date, Flag to "PS" and SoChungTu to "PT0001".
 */
using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Chứng từ</summary>
    public class TB_ChungTu
    {
        public virtual Guid IDChungTu { get; set; }
        public virtual DateTime NgayGhiSo { get; set; }
        public virtual DateTime NgayChungTu { get; set; }
        public virtual string SoChungTu { get; set; }
        public virtual string Flag { get; set; }
        public virtual string HoTen { get; set; }
        public virtual string DiaChi { get; set; }
        public virtual DM_LoaiChungTu DM_LoaiChungTu { get; set; }
    }
}
