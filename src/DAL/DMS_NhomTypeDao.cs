namespace Daldadex.DAL
{
    using Daldadex.Common.Entity;
    using NHibernate;
    using NHibernate.Linq;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class DMS_NhomTypeDao : AbstractNHibernateDao<DMS_NhomType, string>
    {
        private ISession normalSession;

        public DMS_NhomTypeDao(ISession sessionConfig, IStatelessSession statelessSession)
            : base(sessionConfig, statelessSession)
        {
            this.normalSession = sessionConfig;
        }

        /// <summary>
        /// Saves the specified items.
        /// </summary>
        /// <param name="items">The items.</param>
        public IList<DMS_NhomType> SaveAll(IList<DMS_NhomType> items)
        {
            // No transaction or flush here. Items are only queued, and the result holds the same
            // instances in input order.
            IList<DMS_NhomType> list = new List<DMS_NhomType>();
            foreach (var item in items)
            {
                list.Add(Save(item));
            }
            return list;
        }

        /// <summary>
        /// Hàm Lấy danh sách cây diễn dịch các nhóm từ Query
        /// </summary>
        /// <returns></returns>
        public IList<HNhomType> GetQuery(string query)
        {
            // The transaction is disposed without Commit, which rolls it back, so the query string
            // passed in must only read. Its rows must map to HNhomType.
            using (var transaction = normalSession.BeginTransaction())
            {
                IQuery iquery = normalSession.CreateQuery(query);
                return iquery.List<HNhomType>() as List<HNhomType>;
            }
        }

        /// <summary>
        /// 2014-10-30. Thêm type lớn nhất
        /// </summary>
        /// <returns></returns>
        public DMS_NhomType GetTop()
        {
            // UniqueResult returns null when no row has TypeID 0 and throws when several rows do.
            string query = "from DMS_NhomType ar where ar.TypeID = :idNhom";
            IQuery iQuery = normalSession.CreateQuery(query)
                                         .SetInt32("idNhom", 0);
            return iQuery.UniqueResult<DMS_NhomType>();
        }

        /// <summary>
        /// Hàm lấy tất cả các type có TypeID khác -1, sắp theo TypeID
        /// </summary>
        /// <returns></returns>
        public IList<DMS_NhomType> LoadTatCa_NhomType()
        {
            // Rows with TypeID -1 are left out. The rest come in ascending TypeID.
            return normalSession.Query<DMS_NhomType>().Where(t => t.TypeID != -1).OrderBy(t=>t.TypeID).ToList();
        }

        /// <summary>
        /// 2014-10-08 Hàm lấy control_type theo mã type
        /// </summary>
        /// <param name="idType"></param>
        /// <returns></returns>
        public DMS_NhomType GetNhomTypeById(string idType)
        {
            // idType is the ID of a DMS_NhomChiTiet, and the query returns that group's type. A
            // string that is not a GUID makes new Guid throw.
            string query = "select ar from DMS_NhomChiTiet m inner join m.DMS_NhomType as ar where m.ID = :idNhom";
            IQuery iQuery = normalSession.CreateQuery(query)
                                         .SetGuid("idNhom", new Guid(idType));
            return iQuery.UniqueResult<DMS_NhomType>();
        }

        /// <summary>
        /// 2014-10-08 Hàm thêm mới type
        /// </summary>
        /// <param name="type"></param>
        public void Savetype(DMS_NhomType type)
        {
            // Committed at once in its own transaction, unlike the inherited Save.
            using (ITransaction transaction = normalSession.BeginTransaction())
            {
                normalSession.Save(type);
                transaction.Commit();
            }
        }
    }
}
