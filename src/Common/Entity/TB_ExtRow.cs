/*
 * VAT row attached to a detail row and a DM_ChiTiet entry, keeping NgayHoaDon separate from
 * NgayGhiSo, both non-nullable DateTime values.
 */
using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Dòng thuế GTGT</summary>
    public class TB_ExtRow
    {
        public virtual Guid IDExtRow { get; set; }
        public virtual string Flag { get; set; }
        public virtual DateTime NgayHoaDon { get; set; }
        public virtual DateTime NgayGhiSo { get; set; }
        public virtual TB_ChiTietRow TB_ChiTietRow { get; set; }
        public virtual DM_ChiTiet DM_ChiTiet { get; set; }
    }
}
