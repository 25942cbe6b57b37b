/*
 * Journal line linking a document to one account, with a decimal SoTien and an integer HeSo.
 */
using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Định khoản của chứng từ</summary>
    public class TB_DinhKhoan
    {
        public virtual Guid IDDinhKhoan { get; set; }
        public virtual decimal SoTien { get; set; }
        /// <summary>
        /// The example pairs 5000000 at HeSo 1 on account 111 with 5000000 at HeSo -1 on 511.
        /// </summary>
        public virtual int HeSo { get; set; }
        public virtual string Flag { get; set; }
        public virtual int DOIUNGORDER { get; set; }
        public virtual TB_ChungTu TB_ChungTu { get; set; }
        public virtual DM_TaiKhoan DM_TaiKhoan { get; set; }
    }
}
