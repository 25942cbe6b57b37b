/*
 * Tax return record with a Guid key and integer Thang and Nam.
 */
using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Tờ khai thuế</summary>
    public class TB_TKThue
    {
        public virtual Guid ID { get; set; }
        public virtual int Thang { get; set; }
        public virtual int Nam { get; set; }
    }
}
