/*
 * Reads and writes DM_DVT records through the NHibernate session given to the constructor. It can
 * list all rows ordered by MA, save one row or a batch of rows, find rows by MA (excluding a given
 * ID) or by exact TEN, and delete a row by ID. Both save paths first load the row by ID, then
 * merge it when it exists or call SaveOrUpdate when it does not, all inside a transaction that is
 * committed once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldadex.Common.Entity;
using NHibernate;
using NHibernate.Criterion;
using Daldadex.Common;
using NHibernate.Linq;
using System.Data;

namespace Daldadex.DAL
{
    public class DM_DVTDao : AbstractNHibernateDao<DM_DVT, Guid>
    {
        /// <summary>
        /// The same session is also passed to the base class, and every method here uses it.
        /// </summary>
        private ISession normalSession;

        public DM_DVTDao(ISession sessionConfig, IStatelessSession statelessSession)
            : base(sessionConfig, statelessSession)
        {
            normalSession = sessionConfig;
        }

        public List<DM_DVT> GetAllUnit()
        {
            ICriteria criteria = normalSession.CreateCriteria(typeof(DM_DVT));
            criteria.AddOrder(Order.Asc("MA"));
            return criteria.List<DM_DVT>() as List<DM_DVT>;            
        }

        public IList<DM_DVT> SaveRow(DM_DVT item)
        {
            IList < DM_DVT > lstCheck= new List<DM_DVT>();
            // A null MA or TEN still gets past this check, because only empty strings are
            // rejected; a rejected item leaves the returned list empty.
            if (item != null && item.MA != "" && item.TEN!="")
            {

                using (var tr = normalSession.BeginTransaction())
                {
                    // Get places any existing row in the session, so Merge is needed; calling
                    // SaveOrUpdate on a second instance with the same ID would conflict with the
                    // one already loaded.
                    var kt = normalSession.Get<DM_DVT>(item.ID);

                    if (kt != null)
                    {
                        normalSession.Merge(item);

                    }
                    else
                    {
                        normalSession.SaveOrUpdate(item);
                    }
                    tr.Commit();
                    // The caller gets a list with one item on success or an empty list when
                    // nothing was saved, so Count shows the outcome.
                    lstCheck.Add(item);
                }
            }

            return lstCheck;
        }

        public void SaveListDVT(List<DM_DVT> lstdvt)
        {
            // An empty list returns before a transaction is opened.
            if (lstdvt.Count == 0)
            {
                return;
            }
            using (var tr = normalSession.BeginTransaction())
            {
                foreach (DM_DVT item in lstdvt)
                {
                    var kt = normalSession.Get<DM_DVT>(item.ID);

                    if (kt != null)
                    {
                        normalSession.Merge(item);

                    }
                    else
                    {
                        normalSession.SaveOrUpdate(item);
                    }
                }
                // There is one commit for the whole batch, so the rows are written together.
                tr.Commit();
            }




        }

        public IList<DM_DVT> CountDVTByMa(String Ma, Guid ID)
        {
            // The MA comparison ignores case, and the row with this ID is left out; for example,
            // Ma "ab" matches a different row stored as "AB" but not the row itself.
            return normalSession.Query<DM_DVT>().Where(c => c.MA.ToUpper() == Ma.ToUpper() && c.ID != ID).ToList();

        }

        public void DeleteDVTById(Guid ID)
        {
            // This HQL bulk delete runs without loading the entity and opens no transaction of its
            // own.
            string hql = "delete DM_DVT ar  where ar.ID = :id";
            normalSession.CreateQuery(hql)
                    .SetGuid("id", ID)
                    .ExecuteUpdate();
        }

        public List<DM_DVT> GetDataByTen(string ten)
        {
            return normalSession.Query<DM_DVT>().Where(t => t.TEN == ten).ToList();
        }
    }
}
