/*
 * Saves, reads and deletes DMS_TuyChon options, which are grouped by the IDNhom Guid. SaveAll
 * inserts or updates a batch inside one transaction, GetOptionById fetches a group's options with
 * a criteria query, and DeleteById removes every option of a group with a bulk HQL delete.
 */
namespace Daldadex.DAL
{
    using Daldadex.Common.Entity;
    using NHibernate;
    using System;
    using System.Collections.Generic;
    using NHibernate.Criterion;

    public class DMS_TuyChonDao : AbstractNHibernateDao<DMS_TuyChon, string>
    {
        private ISession normalSession;

        public DMS_TuyChonDao(ISession sessionConfig, IStatelessSession statelessSession)
            : base(sessionConfig, statelessSession)
        {
            this.normalSession = sessionConfig;
        }

        /// <summary>
        /// Saves the specified items.
        /// </summary>
        /// <param name="items">The items.</param>
        public IList<DMS_TuyChon> SaveAll(IList<DMS_TuyChon> items)
        {
            IList<DMS_TuyChon> list = new List<DMS_TuyChon>();
            using (var transaction = normalSession.BeginTransaction())
            {
                foreach (var item in items)
                {
                    // An ID already stored is merged onto its persistent copy, and a new one is
                    // inserted. A single commit covers the whole batch, so an exception before it
                    // leaves none of the items saved.
                    if (normalSession.Get<DMS_TuyChon>(item.ID) != null)
                    {
                        normalSession.Merge(item);
                    }
                    else
                    {
                        normalSession.Save(item);
                    }
                    // The returned list holds the caller's own instances, not the copies Merge
                    // returns.
                    list.Add(item);
                }
                transaction.Commit();
            }
            return list;
        }

        /// <summary>
        /// Hàm lấy danh sách tuỳ chọn theo id
        /// </summary>
        /// <param name="idType"></param>
        /// <returns></returns>
        public List<DMS_TuyChon> GetOptionById(Guid idType)
        {
            return normalSession.CreateCriteria(typeof(DMS_TuyChon))
                .Add(Restrictions.Eq("IDNhom", idType)).List<DMS_TuyChon>() as List<DMS_TuyChon>;
        }

        /// <summary>
        /// Hàm xóa tuychon
        /// </summary>
        /// <param name="idNhom"></param>
        /// <returns></returns>
        public int DeleteById(String idNhom)
        {
            string query = "delete from DMS_TuyChon ar where ar.IDNhom = :idNhom";
            // idNhom must be a Guid string, because new Guid throws on null or malformed text. The
            // result is the number of rows deleted.
            return normalSession.CreateQuery(query).SetGuid("idNhom", new Guid(idNhom)).ExecuteUpdate();
        }
    }
}
