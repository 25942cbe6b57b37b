/*
 * Abstract base for data-access classes, offering begin, commit and rollback transaction methods
 * with empty bodies.
 */
using NHibernate;
using Daldadex.Common.Entity;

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
