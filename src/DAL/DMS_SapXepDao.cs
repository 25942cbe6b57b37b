/*
 * Reads, deletes and saves DMS_SapXep rows through the NHibernate session passed to the
 * constructor. GetByGrid returns the rows of one NAME_GRID ordered by STT, DeleteById removes a
 * single row by its Guid, and SaveAll hands each valid item to the base class Save.
 */
namespace Daldadex.DAL
{
    using Daldadex.Common.Entity;
    using NHibernate;
    using System;
    using System.Collections.Generic;

    public class DMS_SapXepDao : AbstractNHibernateDao<DMS_SapXep, string>
    {
        private ISession normalSession;

        public DMS_SapXepDao(ISession sessionConfig, IStatelessSession statelessSession)
            : base(sessionConfig, statelessSession)
        {
            this.normalSession = sessionConfig;
        }

        /// <summary>
        /// Hàm lấy danh sách DMS_SapXep theo NAME_GRID
        /// </summary>
        /// <param name="nameGrid"></param>
        /// <returns></returns>
        public List<DMS_SapXep> GetByGrid(Object nameGrid)
        {
            // The parameter is named idNhom but carries the grid name; nameGrid must not be null,
            // since ToString is called on it.
            string query = "select m from DMS_SapXep m where m.NAME_GRID = :idNhom order by STT";
            IQuery iQuery = normalSession.CreateQuery(query).SetString("idNhom", nameGrid.ToString());
            return iQuery.List<DMS_SapXep>() as List<DMS_SapXep>;
        }

        /// <summary>
        /// Hàm xóa DMS_SapXep theo ID
        /// </summary>
        /// <param name="idNhom"></param>
        /// <returns></returns>
        public int DeleteById(Guid idNhom)
        {
            string query = "delete DMS_SapXep m where m.ID = :idNhom";
            // The bulk HQL delete runs directly in the database and returns the number of rows
            // removed, 0 when no ID matches.
            return normalSession.CreateQuery(query).SetGuid("idNhom", idNhom).ExecuteUpdate();
        }
        /// <summary>
        /// Saves the specified items.
        /// </summary>
        /// <param name="items">The items.</param>
        public IList<DMS_SapXep> SaveAll(IList<DMS_SapXep> items)
        {
            IList<DMS_SapXep> list = new List<DMS_SapXep>();
            foreach (var item in items)
            {
                // Items whose Validate returns false are skipped, so the returned list can be
                // shorter than the input.
                if (item.Validate())
                {
                    list.Add(Save(item));
                }
            }
            return list;
        }
    }
}
