/*
 * Stores and reads DMS_ThuVienAnh entities through the NHibernate ISession passed to the
 * constructor. Saving and deleting each open their own transaction on that session and commit it,
 * while reads query the session directly. SaveAll decides per item between Merge and Save,
 * depending on whether a row with that ID is already stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;
using NHibernate.Transform;
using Daldadex.Common.Entity;
namespace Daldadex.DAL
{
   public class DMS_ThuVienHinhAnhDao : AbstractNHibernateDao<DMS_ThuVienAnh, Guid>
    {
        ISession normalSession;

        public DMS_ThuVienHinhAnhDao(ISession sessionConfig, IStatelessSession statelessSession)
            : base(sessionConfig, statelessSession) 
        {
            this.normalSession = sessionConfig;

        } 
        public void SaveAll(IList<DMS_ThuVienAnh> items)
        {
            using (ITransaction transaction = normalSession.BeginTransaction())
            {

                foreach (DMS_ThuVienAnh item in items)
                {
                    // Get returns the instance already in the session or loads it by ID. Merge
                    // then copies item's state onto that persistent instance instead of attaching
                    // item itself.
                    if (normalSession.Get<DMS_ThuVienAnh>(item.ID) != null)
                    {
                        normalSession.Merge(item);
                    }
                    else
                    {
                        normalSession.Save(item);
                    }
                }
                transaction.Commit();

            }
        }
        public IList<DMS_ThuVienAnh> GetThuVienAnh()
        {

            return normalSession.Query<DMS_ThuVienAnh>().ToList();
        }
        public List<DMS_ThuVienAnh> SelectItem(Guid ID)
        {
            return normalSession.Query<DMS_ThuVienAnh>().Where(t => t.ID == ID).ToList();
        }
        public DMS_ThuVienAnh GetThuVienAnhDVID(Guid id)
        {
            // Returns null when no entity has that ID, while SelectItem returns an empty list.
            return normalSession.Query<DMS_ThuVienAnh>().Where(cc => cc.ID == id).FirstOrDefault();
        }
        public void DeleteById(Guid ID)
        {
            using (ITransaction transaction = normalSession.BeginTransaction())
            {
                normalSession.Delete(normalSession.Get<DMS_ThuVienAnh>(ID));
                transaction.Commit();
            }
        }
    }
}
