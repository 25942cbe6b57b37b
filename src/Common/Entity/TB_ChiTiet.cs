using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Chi tiết của dòng chi tiết</summary>
    public class TB_ChiTiet
    {
        public virtual Guid IDChiTiet { get; set; }
        public virtual TB_ChiTietRow TB_ChiTietRow { get; set; }
        public virtual DM_ChiTiet DM_ChiTiet { get; set; }
    }
}
