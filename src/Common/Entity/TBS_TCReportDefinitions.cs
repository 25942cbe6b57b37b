using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Định nghĩa ô báo cáo tài chính</summary>
    public class TBS_TCReportDefinitions
    {
        public virtual Guid IDD { get; set; }
        public virtual int IDChiTieu { get; set; }
        public virtual int IDCol { get; set; }
        public virtual string MaReport { get; set; }
    }
}
