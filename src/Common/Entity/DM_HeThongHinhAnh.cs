/*
 * Image system record with a Guid key, MA and MALOAI strings, and a CHA Guid, all virtual.
 */
using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Hệ thống hình ảnh</summary>
    public class DM_HeThongHinhAnh
    {
        public virtual Guid ID { get; set; }
        public virtual string MA { get; set; }
        public virtual string MALOAI { get; set; }
        public virtual Guid CHA { get; set; }
    }
}
