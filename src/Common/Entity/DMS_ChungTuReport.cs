/*
 * Persistent document report template record; every member is virtual so NHibernate can proxy it,
 * and NHOM holds a plain Guid.
 */
using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Mẫu báo cáo chứng từ</summary>
    public class DMS_ChungTuReport
    {
        public virtual Guid ID { get; set; }
        public virtual string MA { get; set; }
        public virtual int AN { get; set; }
        public virtual int LOAI { get; set; }
        public virtual int STT { get; set; }
        public virtual Guid NHOM { get; set; }
    }
}
