/*
 * Group type keyed by a string ID, not a Guid; HNhomType projects its two fields.
 */
using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Kiểu nhóm chi tiết</summary>
    public class DMS_NhomType
    {
        public virtual string ID { get; set; }
        public virtual int TypeID { get; set; }
    }
}
