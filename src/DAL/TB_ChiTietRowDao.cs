/*
 * Persists and removes TB_ChiTietRow entities, plus a few related ones, through the NHibernate
 * session kept from the constructor. The save methods share one pattern: inside a transaction,
 * each item is looked up by its key with Get, merged onto the stored copy when one is found or
 * passed to SaveOrUpdate when not, and then collected into the returned list. Reads filter rows
 * through their TB_DinhKhoan and its account. Deletes come as session deletes, HQL bulk deletes by
 * key, and one native SQL delete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldadex.Common.Entity;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;

namespace Daldadex.DAL
{
    public class TB_ChiTietRowDao : AbstractNHibernateDao<TB_ChiTietRow, Guid>
    {
        private ISession normalSession;
        private IStatelessSession statelessSession;
        public TB_ChiTietRowDao(ISession sessionConfig, IStatelessSession _statelessSession)
            : base(sessionConfig, _statelessSession) 
        {
            normalSession = sessionConfig;
            statelessSession = _statelessSession;
        }

        public IList<TB_ChiTietRow> SaveAll(IList<TB_ChiTietRow> items)
        {
            // The returned list holds the caller's objects in input order, not the persistent
            // instances that Merge attaches to the session.
            IList<TB_ChiTietRow> returnValue = new List<TB_ChiTietRow>();
            using (ITransaction tran = normalSession.BeginTransaction())
            {
                foreach (TB_ChiTietRow item in items)
                {
                    if (normalSession.Get<TB_ChiTietRow>(item.IDChiTietRow) != null)
                    {
                        normalSession.Merge(item);
                    }
                    else
                    {
                        normalSession.SaveOrUpdate(item);
                    }
                    returnValue.Add(item);
                }
                // Commit flushes the merges and inserts; if a step throws first, disposing the
                // uncommitted transaction rolls it back.
                tran.Commit();
            }
            return returnValue;
        }

        public IList<TB_ChiTietRow> SaveAll(IList<TB_ChiTietRow> items,Boolean isLoad)
        {
            IList<TB_ChiTietRow> returnValue = new List<TB_ChiTietRow>();
            using (ITransaction tran = normalSession.BeginTransaction())
            {
                foreach (TB_ChiTietRow item in items)
                {
                    //Kiem tra sua
                    if (isLoad && item.TB_DinhKhoan != null)
                    {
                        item.TB_DinhKhoan = (TB_DinhKhoan)normalSession.Load(typeof(TB_DinhKhoan), item.TB_DinhKhoan.IDDinhKhoan);
                    }
                    if (normalSession.Get<TB_ChiTietRow>(item.IDChiTietRow) != null)
                    {
                        normalSession.Merge(item);
                    }
                    else
                    {
                        normalSession.SaveOrUpdate(item);
                    }
                    returnValue.Add(item);
                }
                tran.Commit();
            }
            return returnValue;
        }
        public List<TB_ChiTietRow> HGetByID(TB_DinhKhoan dinhkhoan)
        {
            return normalSession.Query<TB_ChiTietRow>().Where(t => t.TB_DinhKhoan.IDDinhKhoan == dinhkhoan.IDDinhKhoan).ToList();
        }
        //xoa chung tu
        public void Delete(TB_ChungTu chungtu)
        {
            // Collects every row whose TB_DinhKhoan belongs to the given voucher and marks each
            // one for deletion; the deletes are sent when the session flushes.
            var rows = normalSession.Query<TB_ChiTietRow>().Where(c => c.TB_DinhKhoan.TB_ChungTu.IDChungTu == chungtu.IDChungTu).ToList();
            foreach (var item in rows)
            {
                normalSession.Delete(item);
            }
        }


        //get danh sách chi tiết có TK DV(PV)
        public IList<TB_ChiTietRow> GetAllTB_ChiTietRowDVMaTK(string MaTaiKhoan)
        {
            return normalSession.Query<TB_ChiTietRow>().Where(t => t.TB_DinhKhoan.DM_TaiKhoan.Ma == MaTaiKhoan).ToList();
        }

        //get danh sách chi tiết có tk(pv)

        public IList<TB_ChiTietRow> GetAllTB_ChiTietRowDVIDTK(Guid ID)
        {
            return normalSession.Query<TB_ChiTietRow>().Where(t => t.TB_DinhKhoan.DM_TaiKhoan.IDTaiKhoan == ID).ToList();
        }


        #region //Tham số hêt khẩu hao

        #region Quản lý tài khoản khẩu hao
        public void SaveTKQuanLyKhauHao(TBS_TaiKhoanQuanLyKhauHao qlkh)
        {
            using (ITransaction tran = normalSession.BeginTransaction())
            {
                // Uses the same lookup as the row saves: an existing ID leads to Merge, otherwise
                // SaveOrUpdate, committed in its own transaction.
                if (normalSession.Get<TBS_TaiKhoanQuanLyKhauHao>(qlkh.ID) != null)
                {
                    normalSession.Merge(qlkh);
                }
                else
                {
                    normalSession.SaveOrUpdate(qlkh);
                }
                tran.Commit();
            }
        }

        public IList<TB_ChiTiet> GetTb_ChiTietDVIdRow(Guid IDrow)
        {
            return normalSession.Query<TB_ChiTiet>().Where(t => t.TB_ChiTietRow.IDChiTietRow == IDrow).ToList();
        }
        public IList<TB_ChiTietRow> GetTB_ChiTietRow(Guid IDTaiKhoanQuanLy)
        {
            // Rows without a TB_DinhKhoan are left out; the rest are matched on their account's
            // IDTaiKhoan.
            return normalSession.Query<TB_ChiTietRow>().Where(t => t.TB_DinhKhoan!=null && t.TB_DinhKhoan.DM_TaiKhoan.IDTaiKhoan == IDTaiKhoanQuanLy).ToList();
        }
        #endregion


        #endregion
        public void DeleteList(IList<TB_ChiTietRow> ll)
        {
            using (ITransaction tran = normalSession.BeginTransaction())
            {
                foreach (TB_ChiTietRow item in ll)
                {
                    normalSession.Delete(item);
                }
                tran.Commit();
            }
        }

        public void HDelete<TEntity>(IList<TB_ChiTietRow> ll)
        {
            foreach (TB_ChiTietRow item in ll)
            {
                // The entity name is the full type name of TEntity. One bulk delete runs per row,
                // matched on IDChiTietRow and executed at once.
                string hql = string.Format("delete {0} where IDChiTietRow = :id", typeof(TEntity));
                normalSession.CreateQuery(hql)
                    .SetParameter("id", item.IDChiTietRow)
                    .ExecuteUpdate();
            }
        }

        public void DeleteCTRow(ArrayList ll)
        {
            foreach (object item in ll)
            {
                // Each element's string form must parse as a Guid; otherwise the Guid constructor
                // throws and the loop stops.
                Guid id = new Guid(item.ToString());
                // Native SQL: the Guid is passed as the string returned by ToFireBird and
                // converted to a UUID by Firebird's CHAR_TO_UUID.
                normalSession.CreateSQLQuery("delete from TB_ChiTietRow where IdChiTietRow=CHAR_TO_UUID(:id)")
                    .SetString("id", id.ToFireBird())
                    .ExecuteUpdate();
            }
        }

        public IList<TB_ChiTietRow> SaveRow(TB_ChiTietRow item)
        {
            IList<TB_ChiTietRow> returnValue = new List<TB_ChiTietRow>();
            // A null item skips the transaction and yields an empty list; otherwise the list holds
            // only the item, added after commit.
            if (item != null)
            {
                using (ITransaction tran = normalSession.BeginTransaction())
                {
                    if (normalSession.Get<TB_ChiTietRow>(item.IDChiTietRow) != null)
                    {
                        normalSession.Merge(item);
                    }
                    else
                    {
                        normalSession.SaveOrUpdate(item);
                    }
                    tran.Commit();
                    returnValue.Add(item);
                }
            }
            return returnValue;
        }

        public void DeleteByChiTietRow(Guid ID)
        {
            // Bulk HQL delete of the single row with this key, run immediately and bypassing
            // entities already in the session.
            string hql = "delete TB_ChiTietRow ar  where ar.IDChiTietRow = :id";
            normalSession.CreateQuery(hql)
            .SetGuid("id", ID)
            .ExecuteUpdate();
        }
    }
}
