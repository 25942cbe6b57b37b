/*
 * User account keyed by IDUser with name, full name and an IsSystem flag; DATEONLINE is nullable,
 * so a user may have none.
 */
using System;

namespace Daldadex.Common.Entity
{
    /// <summary>Người dùng</summary>
    public class TB_User
    {
        public virtual Guid IDUser { get; set; }
        public virtual string UserName { get; set; }
        public virtual string UserFullName { get; set; }
        public virtual string Password { get; set; }
        public virtual bool IsSystem { get; set; }
        public virtual DateTime? DATEONLINE { get; set; }
    }
}
