/*
 * Detail catalog entry that points to its DMS_NhomChiTiet group, which lists entries back through
 * DM_ChiTiets; Cha and IDNhom stay plain Guids.
 */
using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Danh mục chi tiết</summary>
    public class DM_ChiTiet
    {
        public virtual Guid ID { get; set; }
        public virtual string Ma { get; set; }
        public virtual string MaAo { get; set; }
        public virtual Guid Cha { get; set; }
        public virtual Guid IDNhom { get; set; }
        public virtual DMS_NhomChiTiet DMS_NhomChiTiet { get; set; }
    }
}
