using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Cách tính báo cáo tài chính</summary>
    public class TBS_TCCachTinh
    {
        public virtual Guid ID { get; set; }
    }
}
