/*
 * Option record keyed by a string ID, with a Guid IDNhom.
 */
using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Tùy chọn</summary>
    public class DMS_TuyChon
    {
        public virtual string ID { get; set; }
        public virtual Guid IDNhom { get; set; }
    }
}
