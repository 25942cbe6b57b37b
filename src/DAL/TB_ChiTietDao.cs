/*
 * Persists and queries TB_ChiTiet entities. Each entity links to a DM_ChiTiet and to a
 * TB_ChiTietRow, which in turn reaches TB_DinhKhoan and TB_ChungTu. Save methods open a
 * transaction on the ISession kept from the constructor. For each item they use Merge when its ID
 * is already stored and Save or SaveOrUpdate otherwise, then commit. Lookups use the ISession when
 * it is non-null and fall back to the IStatelessSession. Delete(TB_ChungTu) and HDelete open no
 * transaction of their own.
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
   public class TB_ChiTietDao : AbstractNHibernateDao<TB_ChiTiet,Guid>
    {
        ISession normalSession;
        /// <summary>
        /// Read by the query methods only when normalSession is null.
        /// </summary>
        IStatelessSession statelessSession;
        public TB_ChiTietDao(ISession sessionConfig, IStatelessSession _statelessSession)
            : base(sessionConfig, _statelessSession)
        { 
            this.normalSession=sessionConfig;
            this.statelessSession = _statelessSession;
        }
        /// <summary>
        /// Returns the same instances that were passed in, in input order. After Merge the session
        /// tracks a separate persistent copy, so a returned item whose ID already existed is not
        /// the attached instance.
        /// </summary>
        public IList<TB_ChiTiet> SaveAll(IList<TB_ChiTiet> items)
        {
            IList<TB_ChiTiet> result = new List<TB_ChiTiet>();
            // If an exception is thrown before Commit, disposing the uncommitted transaction rolls
            // back every item in the batch.
            using (ITransaction transaction = normalSession.BeginTransaction())
            {

                foreach (TB_ChiTiet item in items)
                {
                    if (normalSession.Get<TB_ChiTiet>(item.IDChiTiet) != null)
                    {
                        normalSession.Merge(item);
                    }
                    else
                    {
                        normalSession.Save(item);
                    }
                    result.Add(item);
                }
                transaction.Commit();

            }
            return result;
        }
        public TB_ChiTiet GetTB_ChiTietTheoIDDanhMuc(Guid id)
        {
            // Returns the first match or null. With no ordering, the row returned when several
            // details share the category is not fixed.
            return normalSession.Query<TB_ChiTiet>().Where(t=>t.DM_ChiTiet!=null && t.DM_ChiTiet.ID == id).FirstOrDefault();
        }
        /// <summary>
        /// Runs the same Merge-or-SaveOrUpdate loop as the two-argument SaveAll with isLoad false,
        /// but returns nothing.
        /// </summary>
        public void SaveAllTB_ChiTiet(IList<TB_ChiTiet> items)
        {
            using (ITransaction transaction = normalSession.BeginTransaction())
            {

                foreach (TB_ChiTiet item in items)
                {
                    if (normalSession.Get<TB_ChiTiet>(item.IDChiTiet) != null)
                    {
                        normalSession.Merge(item);
                    }
                    else
                    {
                        normalSession.SaveOrUpdate(item);
                    }
                }
                transaction.Commit();

            }
        } 
        public IList<TB_ChiTiet> SaveAll(IList<TB_ChiTiet> items,bool isLoad)
        {
            IList<TB_ChiTiet> result = new List<TB_ChiTiet>();
            using (ITransaction transaction = normalSession.BeginTransaction())
            {

                foreach (TB_ChiTiet item in items)
                {
                    // When isLoad is true, the row reference is replaced by a proxy from Load, so
                    // the item points at an instance owned by this session. Load does not query
                    // the database, and a missing row only fails when the proxy is first used.
                    if(isLoad && item.TB_ChiTietRow != null)
                        item.TB_ChiTietRow = normalSession.Load<TB_ChiTietRow>(item.TB_ChiTietRow.IDChiTietRow);
                    if (normalSession.Get<TB_ChiTiet>(item.IDChiTiet) != null)
                    {
                        normalSession.Merge(item);
                    }
                    else
                    {
                        normalSession.SaveOrUpdate(item);
                    }
                    result.Add(item);
                }
                transaction.Commit();

            }
            return result;
        }
        public IList<TB_ChiTiet> SaveRow(TB_ChiTiet item)
        {
            IList<TB_ChiTiet> list = new List<TB_ChiTiet>();
            // A null item skips the transaction and yields an empty list. Otherwise the list holds
            // just that item after the commit.
            if (item != null)
                using (ITransaction transaction = normalSession.BeginTransaction())
                {
                    if (normalSession.Get<TB_ChiTiet>(item.IDChiTiet) != null)
                    {
                        normalSession.Merge(item);
                    }
                    else
                    {
                        normalSession.SaveOrUpdate(item);
                    }
                    transaction.Commit();
                    list.Add(item);
                }
            return list;
        }
        public List<TB_ChiTiet> GetByID(TB_ChiTietRow chiTietRow)
        {
            // The stateless session is used only if normalSession is null, and its results are not
            // tracked for later changes.
            if (normalSession != null)
                return normalSession.Query<TB_ChiTiet>().Where(t => t.TB_ChiTietRow.IDChiTietRow == chiTietRow.IDChiTietRow).ToList();
            return statelessSession.Query<TB_ChiTiet>().Where(t => t.TB_ChiTietRow.IDChiTietRow == chiTietRow.IDChiTietRow).ToList();
        }
        public IList<TB_ChiTiet> GetByIDRow(DM_ChiTiet ct,TB_ChiTietRow row)
        {
            if (normalSession != null)
                return normalSession.Query<TB_ChiTiet>().Where(t => t.TB_ChiTietRow.IDChiTietRow == row.IDChiTietRow && t.DM_ChiTiet.ID==ct.ID).ToList();
            return statelessSession.Query<TB_ChiTiet>().Where(t => t.TB_ChiTietRow.IDChiTietRow == row.IDChiTietRow && t.DM_ChiTiet.ID == ct.ID).ToList();
        }
        /// <summary>
        /// Runs the same query as GetByID.
        /// </summary>
        public List<TB_ChiTiet> HGetByID(TB_ChiTietRow chitietrow)
        {
            if (normalSession != null)
                return normalSession.Query<TB_ChiTiet>().Where(t => t.TB_ChiTietRow.IDChiTietRow ==chitietrow.IDChiTietRow).ToList();
            return statelessSession.Query<TB_ChiTiet>().Where(t => t.TB_ChiTietRow.IDChiTietRow == chitietrow.IDChiTietRow).ToList();
        }

        /// <summary>
        /// Matches details whose row belongs to the given TB_DinhKhoan, by following two
        /// associations in the query.
        /// </summary>
        public IList<TB_ChiTiet> ListByAccount(TB_DinhKhoan dk)
        {
            if (normalSession != null)
                return normalSession.Query<TB_ChiTiet>().Where(t => t.TB_ChiTietRow.TB_DinhKhoan.IDDinhKhoan == dk.IDDinhKhoan).ToList();
            return statelessSession.Query<TB_ChiTiet>().Where(t => t.TB_ChiTietRow.TB_DinhKhoan.IDDinhKhoan == dk.IDDinhKhoan).ToList();
        }
        public IList<DM_ChiTiet> ListChiTiet()
        {
            // Projects each detail to its DM_ChiTiet and removes duplicates, so a category used by
            // three details appears once. Details without a category are excluded.
            return normalSession.Query<TB_ChiTiet>().Where(tt => tt.DM_ChiTiet != null).Select(a => a.DM_ChiTiet).Distinct().ToList();
        }

        public void Delete(TB_ChungTu chungtu)
        {
            // Loads every detail under the voucher's rows first, then marks each one for deletion.
            // The rows are only removed when the session is flushed or a surrounding transaction
            // commits.
            List<TB_ChiTiet> listchitiet = normalSession.Query<TB_ChiTiet>().Where(c => c.TB_ChiTietRow.TB_DinhKhoan.TB_ChungTu.IDChungTu == chungtu.IDChungTu).ToList();
            foreach (TB_ChiTiet item in listchitiet)
            {
                normalSession.Delete(item);
            }
        }

        public void DeleteList(IList<TB_ChiTiet> ll)
        {
            // All deletions commit together. An exception before Commit rolls back the whole list.
            using (ITransaction transaction = normalSession.BeginTransaction())
            {
                foreach (TB_ChiTiet item in ll)
                {
                    normalSession.Delete(item);
                }
                transaction.Commit();
            }
        }

        public void HDelete<TEntity>(IList<TB_ChiTiet> ll)
        {
            
            foreach(TB_ChiTiet row in ll)
            {
                // typeof(TEntity) formats as the full type name, which HQL accepts as an entity
                // name. Each ExecuteUpdate runs a bulk delete immediately, one statement per item,
                // and bypasses the session's cached state and cascades.
                string hql = string.Format("delete {0} where IDChiTiet = :id", typeof(TEntity));
                normalSession.CreateQuery(hql).SetParameter("id", row.IDChiTiet).ExecuteUpdate();
            } 
        }
    }
}
