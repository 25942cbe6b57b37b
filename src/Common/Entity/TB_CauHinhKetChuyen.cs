using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Cấu hình kết chuyển</summary>
    public class TB_CauHinhKetChuyen
    {
        public virtual Guid IDKetChuyen { get; set; }
    }
}
