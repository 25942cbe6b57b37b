/*
 * Unit record holding a Guid key and a Ma code.
 */
using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Đơn vị</summary>
    public class DM_DonVi
    {
        public virtual Guid ID { get; set; }
        public virtual string Ma { get; set; }
    }
}
