using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Chỉ tiêu báo cáo tài chính</summary>
    public class TBS_TCReportChiTieus
    {
        public virtual Guid IDCT { get; set; }
        public virtual string MaReport { get; set; }
        public virtual int STT { get; set; }
    }
}
