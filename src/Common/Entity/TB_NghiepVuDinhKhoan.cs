using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Định khoản của nghiệp vụ</summary>
    public class TB_NghiepVuDinhKhoan
    {
        public virtual Guid ID { get; set; }
        public virtual DM_TaiKhoan DM_TaiKhoan { get; set; }
    }
}
