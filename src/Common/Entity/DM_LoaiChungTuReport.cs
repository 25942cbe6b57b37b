/*
 * Link row joining a document type to one DMS_ChungTuReport template, keyed by its own Guid.
 */
using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Báo cáo của loại chứng từ</summary>
    public class DM_LoaiChungTuReport
    {
        public virtual Guid ID { get; set; }
        public virtual DM_LoaiChungTu DM_LoaiChungTu { get; set; }
        public virtual DMS_ChungTuReport DMS_ChungTuReport { get; set; }
    }
}
