/*
 * Detail group record that belongs to one DMS_NhomType and lists its DM_ChiTiet entries, each of
 * which refers back to it through its own DMS_NhomChiTiet reference; Cha and IDNhom are plain
 * Guids, not entity references.
 */
using System;
using System.Collections.Generic;

namespace Daldadex.Common.Entity
{
    /// <summary>Nhóm chi tiết (phân loại danh mục)</summary>
    public class DMS_NhomChiTiet
    {
        public virtual Guid ID { get; set; }
        public virtual string Ma { get; set; }
        public virtual string MaAo { get; set; }
        public virtual Guid Cha { get; set; }
        public virtual bool TrangThaiCha { get; set; }
        public virtual bool IsDelete { get; set; }
        public virtual int STT { get; set; }
        public virtual Guid IDNhom { get; set; }
        public virtual DMS_NhomType DMS_NhomType { get; set; }
        public virtual IList<DM_ChiTiet> DM_ChiTiets { get; set; }

        /// <summary>Dòng chỉ được lưu khi có mã.</summary>
        public virtual bool Validate()
        {
            // IsNullOrEmpty rejects null and "", but a Ma of " " still passes.
            return !string.IsNullOrEmpty(Ma);
        }
    }
}
