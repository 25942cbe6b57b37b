/*
 * Unit of measure record with a Guid key and upper-case MA and TEN strings.
 */
using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Đơn vị tính</summary>
    public class DM_DVT
    {
        public virtual Guid ID { get; set; }
        public virtual string MA { get; set; }
        public virtual string TEN { get; set; }
    }
}
