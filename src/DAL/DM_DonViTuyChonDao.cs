/*
 * Gives access to DM_DonViTuyChon rows through the session passed to the constructor. It can
 * filter by Ma, by Key, or by both, and it can also return every row. Each query runs at once
 * through ToList. Saving a row follows the same pattern: load it by ID, then merge it or call
 * SaveOrUpdate, and commit.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;
using Daldadex.Common;
using Daldadex.Common.Entity;
using System.Collections;
using NHibernate.Transform;
using Daldadex.DAL;
using NHibernate.Linq;

namespace Daldadex.DAL
{
    public class DM_DonViTuyChonDao : AbstractNHibernateDao<DM_DonViTuyChon, Guid>
    {
        private ISession normalSession;

        public DM_DonViTuyChonDao(ISession sessionConfig, IStatelessSession statelessSession)
            : base(sessionConfig, statelessSession)
        {
            normalSession = sessionConfig;
        }


        /// <summary>
        /// This filters on Ma, not on ID, and runs the same query as GetDonViTuyChonDVMaDV.
        /// </summary>
        public IList<DM_DonViTuyChon> GetDonViTuyChonDuaVaoID(String Ma)
        {
            return normalSession.Query<DM_DonViTuyChon>().Where(c => c.Ma == Ma).ToList();

        }

        public IList<DM_DonViTuyChon> GetDonViTuyChonDuaVaoKey(String Ma, String key)
        {
            // Both Ma and Key must match exactly.
            return normalSession.Query<DM_DonViTuyChon>().Where(c => c.Ma == Ma && c.Key == key).ToList();

        }

        public IList<DM_DonViTuyChon> GetDonViTuyChonAll()
        {
            // The rows come back with no order applied.
            return normalSession.Query<DM_DonViTuyChon>().ToList();

        }

        public IList<DM_DonViTuyChon> GetDonViTuyChonDVKey(String key)
        {
            return normalSession.Query<DM_DonViTuyChon>().Where(c => c.Key == key).ToList();

        }

        public IList<DM_DonViTuyChon> GetDonViTuyChonDVMaDV(String Ma)
        {
            return normalSession.Query<DM_DonViTuyChon>().Where(c => c.Ma == Ma).ToList();

        }

        public void SaveRowDonViTuyChon(DM_DonViTuyChon item)
        {
            // A null item is ignored silently, the fields are not validated, and nothing is
            // returned to say whether the row was saved.
            if (item != null)
            {
                using (var tr = normalSession.BeginTransaction())
                {
                    var kt = normalSession.Get<DM_DonViTuyChon>(item.ID);

                    // Because Get has already loaded the persistent row into the session, Merge
                    // copies the values onto it instead of attaching a second instance.
                    if (kt != null)
                    {
                        normalSession.Merge(item);

                    }
                    else
                    {
                        normalSession.SaveOrUpdate(item);
                    }
                    tr.Commit();
                }
            }
        }

    }
}
