/*
 * Business operation with a name Ten, tied to one document type.
 */
using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Nghiệp vụ</summary>
    public class TB_NghiepVu
    {
        public virtual Guid IDNghiepVu { get; set; }
        public virtual string Ten { get; set; }
        public virtual DM_LoaiChungTu DM_LoaiChungTu { get; set; }
    }
}
