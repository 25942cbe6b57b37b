using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Dòng chi tiết tạm</summary>
    public class TB_ChiTietRow_TMP
    {
        public virtual Guid IDChiTietRow { get; set; }
    }
}
