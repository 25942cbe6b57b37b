/*
 * Account property record with a Guid key, a code Ma and an integer STT, all virtual for
 * NHibernate.
 */
using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Tính chất tài khoản</summary>
    public class DMS_TinhChatTaiKhoan
    {
        public virtual Guid ID { get; set; }
        public virtual string Ma { get; set; }
        public virtual int STT { get; set; }
    }
}
