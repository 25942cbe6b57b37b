using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Thứ tự sắp xếp lưới</summary>
    public class DMS_SapXep
    {
        public virtual Guid ID { get; set; }
        public virtual string NAME_GRID { get; set; }
        public virtual int STT { get; set; }

        /// <summary>Dòng chỉ được lưu khi có tên lưới.</summary>
        public virtual bool Validate()
        {
            // Null and empty names both fail; a name of only spaces still passes.
            return !string.IsNullOrEmpty(NAME_GRID);
        }
    }
}
