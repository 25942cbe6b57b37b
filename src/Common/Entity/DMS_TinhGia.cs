/*
 * Pricing method record with a Guid key and a boolean An.
 */
using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Phương pháp tính giá</summary>
    public class DMS_TinhGia
    {
        public virtual Guid ID { get; set; }
        public virtual bool An { get; set; }
    }
}
