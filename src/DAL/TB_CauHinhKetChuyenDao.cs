/*
 * Stores TB_CauHinhKetChuyen records through the session given to the constructor, with a full
 * read, a single-row save inside its own transaction and an HQL bulk delete by IDKetChuyen.
 */
using System.Collections;
using System.Collections.Generic;
using NHibernate;
using Daldadex.Common.Entity;
using NHibernate.Linq;
using System.Linq;

namespace Daldadex.DAL
{
  public  class TB_CauHinhKetChuyenDao : AbstractNHibernateDao<TB_CauHinhKetChuyen, System.Guid>
    {

        private ISession normalSession;
        public TB_CauHinhKetChuyenDao(ISession sessionConfig, IStatelessSession statelessSession) : base(sessionConfig, statelessSession) { normalSession = sessionConfig; }
        //lay ra toan bo cau hinh ket chuyen
        public IList<TB_CauHinhKetChuyen> GetAllKetChuyen()
        {
            return normalSession.Query<TB_CauHinhKetChuyen>().ToList<TB_CauHinhKetChuyen>();
        }
        //luu mot cau hinh ket chuyen 
        public IList<TB_CauHinhKetChuyen> SaveRow(TB_CauHinhKetChuyen item)
        {
            IList<TB_CauHinhKetChuyen> lstResult = new List<TB_CauHinhKetChuyen>();
            // A null item skips the transaction and yields an empty list.
            if (item != null)
            {

                using (ITransaction transaction = normalSession.BeginTransaction())
                {

                    // Get loads any stored row with the same IDKetChuyen into the session, so
                    // Merge copies item's state onto that loaded instance instead of attaching a
                    // second object with the same identifier.
                    if (normalSession.Get<TB_CauHinhKetChuyen>(item.IDKetChuyen) != null)
                        normalSession.Merge(item);
                    else
                        normalSession.SaveOrUpdate(item);
                    transaction.Commit();
                    // The returned list holds the caller's own item, which after a Merge is not
                    // the instance the session tracks.
                    lstResult.Add(item);
                }
            }
            return lstResult;
        }
        //xoa mot cau hinh ket chuyen
        public void DeleteKetChuyen(System.Guid ID)
        {
            string str = "delete TB_CauHinhKetChuyen ar  where ar.IDKetChuyen = :id";
            normalSession.CreateQuery(str).SetGuid("id", ID).ExecuteUpdate();
        }
    }
}
