using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Định khoản rút gọn, chỉ mang khóa, dùng để xóa định khoản</summary>
    public class CO_DinhKhoan
    {
        public Guid IDDinhKhoan { get; set; }
    }
}
