using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Phương pháp khấu hao</summary>
    public class DMS_KhauHao
    {
        public virtual Guid ID { get; set; }
    }
}
