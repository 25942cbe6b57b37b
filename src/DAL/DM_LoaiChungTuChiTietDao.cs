/*
 * Reads, saves and deletes DM_LoaiChungTuChiTiet rows through the NHibernate session kept from the
 * constructor, and also lists DMS_NhomChiTiet entries. Saving runs in an explicit transaction,
 * while both deletes are HQL bulk statements that go straight to the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldadex.Common.Entity;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;
using System.Collections;

namespace Daldadex.DAL
{
    public class DM_LoaiChungTuChiTietDao : AbstractNHibernateDao<DM_LoaiChungTuChiTiet, Guid>
    {
        private ISession normalSession;
        public DM_LoaiChungTuChiTietDao(ISession sessionConfig, IStatelessSession statelessSession)
            : base(sessionConfig, statelessSession) 
        {
            normalSession = sessionConfig;
        }
        public List<DMS_NhomChiTiet> ListDM_ChiTiet()
        {
            return normalSession.Query<DMS_NhomChiTiet>().Where(t => t.TrangThaiCha == false).OrderBy(t => t.Cha).ToList();
        }
        public IList<DM_LoaiChungTuChiTiet> GetListCTChitet(DM_LoaiChungTu lct)
        {
            return normalSession.Query<DM_LoaiChungTuChiTiet>().Where(t => t.DM_LoaiChungTu.ID == lct.ID).ToList();
        }

        public void SaveAll(IList<DM_LoaiChungTuChiTiet> list)
        {
            using (ITransaction tran = normalSession.BeginTransaction())
            {
                foreach (DM_LoaiChungTuChiTiet item in list)
                {
                    // Get loads any stored row with the same ID into the session; if one is found,
                    // Merge copies the item's state onto it, otherwise Save inserts the item as
                    // new.
                    if (normalSession.Get<DM_LoaiChungTuChiTiet>(item.ID) != null)
                        normalSession.Merge(item);
                    else normalSession.Save(item);
                }
                tran.Commit();
            }
        }


        public void DeleteByIdDMChiTiet(Guid ID)
        {
            // A bulk HQL delete runs at once in the database and does not update entities already
            // loaded in the session.
            string hql = "delete DM_LoaiChungTuChiTiet ar  where ar.ID = :id";
            normalSession.CreateQuery(hql)
            .SetGuid("id", ID)
            .ExecuteUpdate();
        }
        public void DeleteChungTuChiTiet(Guid ID)
        {
            // Removes every row whose DMS_NhomChiTiet has the given ID, not the row that has this
            // ID itself.
            string hql = "delete DM_LoaiChungTuChiTiet ar  where ar.DMS_NhomChiTiet.ID = :id";
            normalSession.CreateQuery(hql)
            .SetGuid("id", ID)
            .ExecuteUpdate();
        }

   
    }
}
