/*
 * Unit detail record with the same Guid-plus-Ma shape as DM_DonVi.
 */
using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Chi tiết đơn vị</summary>
    public class DM_DonViChiTiet
    {
        public virtual Guid ID { get; set; }
        public virtual string Ma { get; set; }
    }
}
