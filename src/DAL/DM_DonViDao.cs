/*
 * Looks up and saves DM_DonVi units through LINQ queries on the session passed to the constructor.
 * The lookups return the units with one Ma, all units, or the first unit found, and SaveRow
 * inserts or updates a single unit.
 */
using Daldadex.Common.Entity;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Daldadex.DAL
{
    public class DM_DonViDao : AbstractNHibernateDao<DM_DonVi, Guid>
    {
        private ISession normalSession;

        public DM_DonViDao(ISession sessionConfig, IStatelessSession statelessSession)
            : base(sessionConfig, statelessSession)
        {
            this.normalSession = sessionConfig;
        }

        public IList<DM_DonVi> GetDonViDuaVaoMa(string Ma)
        {
            // Returns every unit with this Ma, or an empty list when none match.
            return (from c in normalSession.Query<DM_DonVi>() where c.Ma == Ma select c).ToList();
        }

        public IList<DM_DonVi> GetDonViAll()
        {
            return (from c in normalSession.Query<DM_DonVi>() select c).ToList();
        }

        public void SaveRow(DM_DonVi item)
        {
            if (item != null)
            {
                using (var trans = normalSession.BeginTransaction())
                {
                    // A unit whose ID is already stored is merged, and any other is inserted; each
                    // call commits its own transaction.
                    if (normalSession.Get<DM_DonVi>(item.ID) != null)
                        normalSession.Merge(item);
                    else
                        normalSession.Save(item);
                    trans.Commit();
                }
            }
        }

        /// <summary>
        /// Hàm lấy danh sách tất cả đơn vị
        /// </summary>
        /// <returns></returns>
        public List<DM_DonVi> GetDonViByMa()
        {
            // No filter is applied despite the name, so this returns the same rows as GetDonViAll.
            return (from c in normalSession.Query<DM_DonVi>() select c).ToList();
        }

        /// <summary>
        /// Hàm lấy ra đơn vị đầu tiên
        /// </summary>
        /// <returns></returns>
        public DM_DonVi getdonvi()
        {
            // No ordering is applied, so the database decides which unit comes first; the result
            // is null when the table is empty.
            return (from c in normalSession.Query<DM_DonVi>() select c).FirstOrDefault();
        }
    }
}
