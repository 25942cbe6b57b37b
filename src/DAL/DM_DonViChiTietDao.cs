/*
 * Looks up and saves DM_DonViChiTiet rows through LINQ queries on the session given to the
 * constructor. Lookups either filter by Ma or return every row, and SaveRowDonViChiTiet inserts or
 * updates a single row.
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
    public class DM_DonViChiTietDao : AbstractNHibernateDao<DM_DonViChiTiet, Guid>
    {
        private ISession normalSession;

        public DM_DonViChiTietDao(ISession sessionConfig, IStatelessSession statelessSession)
            : base(sessionConfig, statelessSession)
        {
            this.normalSession = sessionConfig;
        }

        /// <summary>
        /// Despite its name, this filters by Ma and returns every match, or an empty list when none
        /// match.
        /// </summary>
        public IList<DM_DonViChiTiet> GetDonViChiTietDuaVaoID(string Ma)
        {
            return (from c in normalSession.Query<DM_DonViChiTiet>() where c.Ma == Ma select c).ToList();
        }

        public DM_DonViChiTiet GetDonViChiTietDuaVaoMa(string Ma)
        {
            // Returns the first row with this Ma, or null when none exists.
            return (from c in normalSession.Query<DM_DonViChiTiet>() where c.Ma == Ma select c).FirstOrDefault();
        }

        public IList<DM_DonViChiTiet> GetDonViChiTietAll()
        {
            return (from c in normalSession.Query<DM_DonViChiTiet>() select c).ToList();
        }

        /// <summary>
        /// Hàm lưu đơn vị chi tiết
        /// </summary>
        /// <param name="item"></param>
        public void SaveRowDonViChiTiet(DM_DonViChiTiet item)
        {
            // A null item is ignored. Otherwise an existing ID is merged and a new one is
            // inserted, committed in a transaction of its own.
            if (item != null)
            {
                using (var trans = normalSession.BeginTransaction())
                {
                    if (normalSession.Get<DM_DonViChiTiet>(item.ID) != null)
                        normalSession.Merge(item);
                    else
                        normalSession.Save(item);
                    trans.Commit();
                }
            }
        }
    }
}
