/*
 * Image library record holding only a Guid key, virtual for NHibernate.
 */
using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Thư viện ảnh</summary>
    public class DMS_ThuVienAnh
    {
        public virtual Guid ID { get; set; }
    }
}
