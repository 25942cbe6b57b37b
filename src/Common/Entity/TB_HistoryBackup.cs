using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Lịch sử sao lưu, phục hồi</summary>
    public class TB_HistoryBackup
    {
        public virtual Guid ID { get; set; }
        public virtual bool Loai { get; set; }
    }
}
