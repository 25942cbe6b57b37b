using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Nhóm chi tiết được quản lý theo tài khoản</summary>
    public class DM_TaiKhoanChiTiet
    {
        public virtual Guid ID { get; set; }
        public virtual bool DuNo { get; set; }
        public virtual bool SoDu { get; set; }
        public virtual bool DuCo { get; set; }
        public virtual DM_TaiKhoan DM_TaiKhoan { get; set; }
        public virtual DMS_NhomChiTiet DMS_NhomChiTiet { get; set; }
    }
}
