/*
 * Ledger account keyed by IDTaiKhoan; the example sets Ma and MaAo to the same code, such as
 * "111", and leaves FlagSoDu null.
 */
using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Tài khoản kế toán</summary>
    public class DM_TaiKhoan
    {
        public virtual Guid IDTaiKhoan { get; set; }
        public virtual string Ma { get; set; }
        public virtual string MaAo { get; set; }
        public virtual string Ten { get; set; }
        public virtual string FlagSoDu { get; set; }
    }
}
