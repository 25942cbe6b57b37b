using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Giá trị cột báo cáo tài chính</summary>
    public class TBS_TCReportColValues
    {
        public virtual Guid IDVL { get; set; }
        public virtual int IDChiTieu { get; set; }
        public virtual int IDCol { get; set; }
        public virtual string MaReport { get; set; }
    }
}
