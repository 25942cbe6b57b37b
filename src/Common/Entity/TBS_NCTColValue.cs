using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Giá trị cột theo dòng nhóm chi tiết</summary>
    public class TBS_NCTColValue
    {
        public virtual Guid ID { get; set; }
        public virtual Guid IDRow { get; set; }
    }
}
