using NHibernate;
using Daldadex.Common.Entity;
using Daldadex.Common.Util;

namespace Daldadex.DAL
{
    public abstract class BaseDataAccess
    {
        public void BeginTransaction()
        {
        }
        public void CommitTransaction()
        {
        }
        public void RollbackTransaction()
        {
        }
    }
}
