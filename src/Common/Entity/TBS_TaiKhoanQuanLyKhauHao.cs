using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Tài khoản quản lý khấu hao</summary>
    public class TBS_TaiKhoanQuanLyKhauHao
    {
        public virtual Guid ID { get; set; }
    }
}
