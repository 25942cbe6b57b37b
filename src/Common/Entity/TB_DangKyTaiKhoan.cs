using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Đăng ký tính chất tài khoản</summary>
    public class TB_DangKyTaiKhoan
    {
        public virtual Guid ID { get; set; }
        /// <summary>
        /// Flag is a plain string; this class checks none of its values.
        /// </summary>
        public virtual string Flag { get; set; }
        public virtual DM_TaiKhoan DM_TaiKhoan { get; set; }
    }
}
