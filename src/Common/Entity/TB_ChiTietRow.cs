/*
 * Detail row attached to one TB_DinhKhoan, with a decimal SOLUONG and an integer HESO; TB_ChiTiet
 * and TB_ExtRow point back to it.
 */
using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Dòng chi tiết của định khoản</summary>
    public class TB_ChiTietRow
    {
        public virtual Guid IDChiTietRow { get; set; }
        public virtual decimal SOLUONG { get; set; }
        public virtual int HESO { get; set; }
        public virtual TB_DinhKhoan TB_DinhKhoan { get; set; }
    }
}
