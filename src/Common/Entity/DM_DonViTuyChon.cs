/*
 * Unit option record with a Guid key, a code Ma and a string Key, all virtual for NHibernate.
 */
using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Tùy chọn đơn vị</summary>
    public class DM_DonViTuyChon
    {
        public virtual Guid ID { get; set; }
        public virtual string Ma { get; set; }
        public virtual string Key { get; set; }
    }
}
