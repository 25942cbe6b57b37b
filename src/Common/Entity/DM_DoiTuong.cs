using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Đối tượng (họ tên, địa chỉ)</summary>
    public class DM_DoiTuong
    {
        public virtual Guid IdDoiTuong { get; set; }
        public virtual string HoTen { get; set; }
        public virtual string DiaChi { get; set; }
    }
}
