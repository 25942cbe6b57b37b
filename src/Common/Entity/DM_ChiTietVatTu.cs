/*
 * Material detail entry shaped like DM_ChiTiet, with Ma, MaAo, Cha and IDNhom, but it points to a
 * DM_ChiTiet instead of a group.
 */
using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Danh mục chi tiết vật tư</summary>
    public class DM_ChiTietVatTu
    {
        public virtual Guid ID { get; set; }
        public virtual string Ma { get; set; }
        public virtual string MaAo { get; set; }
        public virtual Guid Cha { get; set; }
        public virtual Guid IDNhom { get; set; }
        public virtual DM_ChiTiet DM_ChiTiet { get; set; }
    }
}
