/*
 * Screen record with a Guid key and an MA code, virtual for NHibernate proxies.
 */
using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Màn hình</summary>
    public class DMS_Forms
    {
        public virtual Guid ID { get; set; }
        public virtual string MA { get; set; }
    }
}
