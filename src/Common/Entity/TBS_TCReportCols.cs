/*
 * Financial report column with a Guid key, a MaReport string and an integer IDCol.
 */
using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Cột báo cáo tài chính</summary>
    public class TBS_TCReportCols
    {
        public virtual Guid ID { get; set; }
        public virtual string MaReport { get; set; }
        public virtual int IDCol { get; set; }
    }
}
