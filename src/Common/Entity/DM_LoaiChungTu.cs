/*
 * Document type record referenced by TB_ChungTu, TB_NghiepVu and several link tables; the example
 * saves one with Ma "PT", IsView true and STT 1.
 */
using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Loại chứng từ</summary>
    public class DM_LoaiChungTu
    {
        public virtual Guid ID { get; set; }
        public virtual string Ma { get; set; }
        public virtual bool IsView { get; set; }
        public virtual Guid Cha { get; set; }
        public virtual int STT { get; set; }
        public virtual bool IsDelete { get; set; }
        public virtual bool IsSystem { get; set; }
    }
}
