/*
 * Saves, loads and checks TB_DinhKhoan records through NHibernate, and runs integrity checks over
 * TB_ChungTu vouchers. Each save first looks the key up with Get. If the session finds a stored
 * row, the item is merged into it; otherwise it is saved as new. Reads use the normal session and
 * fall back to the stateless one only when the normal session is null. SaveAll, SaveDinhKhoan and
 * Save with the flag commit their own transaction, while the other writers run without one of
 * their own. The last three queries are raw SQL whose rows are mapped back to TB_ChungTu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using Daldadex.Common.Entity;
using NHibernate.Linq;

namespace Daldadex.DAL
{
    public class TB_DinhKhoanDao : AbstractNHibernateDao<TB_DinhKhoan, Guid>
    {

        /// <summary>
        /// Kept here as well as in the base class so every method can query and write through the
        /// same stateful session.
        /// </summary>
        private ISession normalSession;
        private IStatelessSession statelessSession;

        public TB_DinhKhoanDao(ISession sessionConfig, IStatelessSession _statelessSession)
            : base(sessionConfig, _statelessSession)
        {
            normalSession = sessionConfig;
            statelessSession = _statelessSession;
        }

        /// <summary>
        /// All items share one transaction, so either the whole batch commits or none does. The
        /// returned list holds the caller's objects in input order, not the copies Merge returns.
        /// An empty input commits nothing and returns an empty list.
        /// </summary>
        public IList<TB_DinhKhoan> SaveAll(IList<TB_DinhKhoan> items)
        {
            IList<TB_DinhKhoan> re = new List<TB_DinhKhoan>();
            using (ITransaction transaction = this.normalSession.BeginTransaction())
            {
                foreach (TB_DinhKhoan item in items)
                {
                    // Get loads any stored row into the session. Merge then copies the item's
                    // state onto that loaded instance instead of attaching a second object with
                    // the same key.
                    if (normalSession.Get<TB_DinhKhoan>(item.IDDinhKhoan) != null)
                    {
                        normalSession.Merge(item);
                    }
                    else
                    {
                        normalSession.SaveOrUpdate(item);
                    }
                    re.Add(item);
                }
                transaction.Commit();
            }

            return re;
        }

        /// <summary>
        /// Single-item form of SaveAll, committed at once. A null item throws when IDDinhKhoan is
        /// read.
        /// </summary>
        public void SaveDinhKhoan(TB_DinhKhoan item)
        {
            using (ITransaction transaction = this.normalSession.BeginTransaction())
            {
                if (normalSession.Get<TB_DinhKhoan>(item.IDDinhKhoan) != null)
                {
                    normalSession.Merge(item);
                }
                else
                {
                    normalSession.SaveOrUpdate(item);
                }
                transaction.Commit();
            }

        }

        /// <summary>
        /// Each item sends one HQL bulk delete keyed by its IDDinhKhoan, and it reaches the
        /// database at once. Such deletes skip cascades and leave already-loaded entities in the
        /// session.
        /// </summary>
        public void Delete(IList<CO_DinhKhoan> ll)
        {
            foreach (CO_DinhKhoan item in ll)
            {
                String HQL = "delete TB_DinhKhoan ar where ar.IDDinhKhoan = :idNhom";
                this.normalSession.CreateQuery(HQL).SetGuid("idNhom", item.IDDinhKhoan).ExecuteUpdate();
            }        
        }

        public List<TB_DinhKhoan> HGetByID(Guid IDNhom)
        {
            if (this.normalSession != null)
            {
                // Returns every entry whose voucher has the given IDChungTu. An unknown ID gives
                // an empty list.
                return normalSession.Query<TB_DinhKhoan>().Where(t => t.TB_ChungTu.IDChungTu == IDNhom).ToList();
            }

            return statelessSession.Query<TB_DinhKhoan>().Where(t => t.TB_ChungTu.IDChungTu == IDNhom).ToList();
        }

        public IList<TB_DinhKhoan> GetDinhKhoanDVIDTKHeSo(Guid idTaiKhoan, int HeSo)
        {
            return normalSession.Query<TB_DinhKhoan>().Where(d => d.DM_TaiKhoan.IDTaiKhoan == idTaiKhoan && d.HeSo == HeSo).ToList();
        }

        public decimal LoadTongTienMax(string Ma, int HeSo)
        {
            // The cast to decimal? makes Max over no matching rows yield null rather than throw.
            // The ?? then turns that into 0, so an account code with no entries for that HeSo
            // returns 0.
            return normalSession.Query<TB_DinhKhoan>().
                Where(d => d.DM_TaiKhoan.Ma == Ma && d.HeSo == HeSo).
                Select(d => (decimal?)d.SoTien).
                Max() ?? 0;
        }

        public IList<TB_DinhKhoan> ListReflect(string[] arr)
        {
            // Joins through DM_TaiKhoan so the filter is on the account code. The result has one
            // entry per row whose code is in arr.
            string hql = "select m from TB_DinhKhoan m inner join m.DM_TaiKhoan as ar where ar.Ma in (:dsMa)";
            return this.normalSession.CreateQuery(hql).SetParameterList("dsMa", arr).List<TB_DinhKhoan>();
        }

        /// <summary>
        /// Hàm lấy danh sách định khoản theo chứng từ.
        /// </summary>
        /// <param name="chungtu"></param>
        /// <returns></returns>
        public List<TB_DinhKhoan> HGetByID(TB_ChungTu chungtu)
        {
            if (this.normalSession != null)
            {
                return normalSession.Query<TB_DinhKhoan>().Where(t => t.TB_ChungTu.IDChungTu == chungtu.IDChungTu).ToList();
            }

            return statelessSession.Query<TB_DinhKhoan>().Where(t => t.TB_ChungTu.IDChungTu == chungtu.IDChungTu).ToList();
        }

        public void Delete(TB_ChungTu chungtu)
        {

            // Loads the voucher's entries and deletes them one by one through the session, so
            // mappings apply. Nothing is written until the caller flushes or commits.
            List<TB_DinhKhoan> ll = normalSession.Query<TB_DinhKhoan>().Where(c => c.TB_ChungTu.IDChungTu == chungtu.IDChungTu).ToList();
            foreach (TB_DinhKhoan item in ll)
            {
                normalSession.Delete(item);
            }
        }

        /// <summary>
        /// Lưu lại một định khoản
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public override TB_DinhKhoan Save(TB_DinhKhoan entity)
        {
            // Has no transaction of its own; the caller must commit. It returns the passed entity,
            // not the merged copy.
            if (normalSession.Get<TB_DinhKhoan>(entity.IDDinhKhoan) != null)
            {
                normalSession.Merge(entity);
            }
            else
            {
                normalSession.Save(entity);
            }
            return entity;
        }

        public override TB_DinhKhoan Save(TB_DinhKhoan entity, bool isAll)
        {
            // Same lookup as the other overload, wrapped in its own committed transaction. The
            // isAll argument is not read here.
            using (ITransaction transaction = this.normalSession.BeginTransaction())
            {
                if (normalSession.Get<TB_DinhKhoan>(entity.IDDinhKhoan) != null)
                {
                    normalSession.Merge(entity);
                }
                else
                {
                    normalSession.Save(entity);
                }
                transaction.Commit();
             
                return entity;
            }
        }

        /// <summary>
        /// Trả về chứng từ sai ngày
        /// </summary>
        /// <returns></returns>
        public IList<TB_ChungTu> ListVoucherDate()
        {
            // Vouchers whose NgayChungTu is later than their NgayGhiSo.
            return normalSession.Query<TB_ChungTu>().Where(t => t.NgayChungTu > t.NgayGhiSo).ToList();

        }

        /// <summary>
        /// Trả về chứng từ trùng số chứng từ
        /// </summary>
        /// <returns></returns>
        public IList<TB_ChungTu> ListDoubleVoucher()
        {
            // Every voucher whose SOCHUNGTU occurs more than once is returned, so two vouchers
            // sharing one number both come back.
            string s = "select b.* from TB_CHUNGTU b where b.SOCHUNGTU in (  ";
            s += " SELECT a.SOCHUNGTU FROM TB_CHUNGTU as a GROUP BY a.SOCHUNGTU";
            s += " HAVING COUNT(a.SOCHUNGTU) > 1)";
            return normalSession.CreateSQLQuery(s).AddEntity(typeof(TB_ChungTu)).List<TB_ChungTu>();
             
        }


        /// <summary>
        /// Trả về các chứng từ chưa cân bằng
        /// </summary>
        /// <returns></returns>
        public IList<TB_ChungTu> ListNotBalance()
        {
            // Only FLAG 'PS' vouchers are checked. Entries are grouped by voucher and DOIUNGORDER,
            // and a group fails when SUM(SOTIEN*HESO) is not zero. Rows 100×1 and 100×(−1) give 0
            // and pass, while 100×1 and 90×(−1) give 10 and return the voucher.
            string s = "select ct.* from TB_CHUNGTU ct where ct.FLAG='PS' and ct.IDCHUNGTU in (  ";
            s += " select d.IDCHUNGTU from TB_DINHKHOAN d where d.IDChungTu is not null group by d.IDCHUNGTU, d.DOIUNGORDER   ";
            s += " having SUM(d.SOTIEN*d.HESO)<>0)";
            return normalSession.CreateSQLQuery(s).AddEntity(typeof(TB_ChungTu)).List<TB_ChungTu>();
        }

        /// <summary>
        /// Trả về chứng từ có tồn tại trong chi tiết và chi tiết row
        /// 
        /// </summary>
        /// <returns></returns>
        public IList<TB_ChungTu> ListNotDetail()
        {
            // Returns each voucher once (DISTINCT) when at least one of its TB_CHITIETROW rows has
            // no matching TB_CHITIET row, found via the NOT IN subquery.
            string ss = "select DISTINCT ct.* from TB_CHUNGTU ct inner join TB_DINHKHOAN dk ";
            ss += " on ct.IDCHUNGTU=dk.IDCHUNGTU  inner join TB_CHITIETROW r   ";
            ss += "on r.IDDINHKHOAN=dk.IDDINHKHOAN    ";
            ss += "where r.IDCHITIETROW not in (select DISTINCT tr.IDCHITIETROW  from TB_CHUNGTU tct inner join TB_DINHKHOAN tdk ";
            ss += " on tct.IDCHUNGTU=tdk.IDCHUNGTU  inner join TB_CHITIETROW tr    ";
            ss += " on tr.IDDINHKHOAN=tdk.IDDINHKHOAN inner join TB_CHITIET c on c.IDCHITIETROW=tr.IDCHITIETROW)   ";
            return normalSession.CreateSQLQuery(ss).AddEntity(typeof(TB_ChungTu)).List<TB_ChungTu>();
        }
    }
}
