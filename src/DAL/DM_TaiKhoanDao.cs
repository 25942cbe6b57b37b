/*
 * Reads and writes account records (DM_TaiKhoan) and the link tables that point at them through
 * NHibernate. Every member works on the single ISession handed to the constructor, so all calls
 * share its first-level cache and any transaction open on it. Reads use LINQ, Criteria, HQL and
 * one raw SQL query. Saves check whether the row already exists and then merge or save inside a
 * transaction. The HQL deletes run straight against the database through the same session.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;
using Daldadex.Common.Entity;
using NHibernate.Util;
using System.Data;
using Microsoft.Win32;
using System.Linq;
using NHibernate.Linq;

namespace Daldadex.DAL
{
    /// <summary>
    /// Account DAO keyed by Guid that overrides GetAll and Save from AbstractNHibernateDao.
    /// </summary>
    public class DM_TaiKhoanDao:AbstractNHibernateDao<DM_TaiKhoan,Guid>
    {
        /// <summary>
        /// Same session object that is passed to the base class, kept here so every query in this
        /// class goes through it.
        /// </summary>
        private ISession normalSession;
        public DM_TaiKhoanDao(ISession sessionConfig, IStatelessSession statelessSession)
            : base(sessionConfig, statelessSession)
        {
            normalSession = sessionConfig;
        }
        /// <summary>
        /// Exact match on Ma. Returns null when no row matches, and an unspecified one of them when
        /// several match, because there is no ordering.
        /// </summary>
        public DM_TaiKhoan GetDM_TaiKhoanTheoMa(string  Ma)
        {
            return normalSession.Query<DM_TaiKhoan>().Where(c=> c.Ma == Ma).FirstOrDefault();
        }

        public DM_TaiKhoan GetDM_TaiKhoanTheoID(Guid ID)
        {
            return normalSession.Query<DM_TaiKhoan>().Where(c => c.IDTaiKhoan==ID).FirstOrDefault();
        }
        public IList<DM_TaiKhoanChiTiet> GetTaiKhoanChiTiet()
        {
            return normalSession.Query<DM_TaiKhoanChiTiet>().ToList();
        }

        /// <summary>
        /// Sorted by MaAo, not by Ma. GetAllAccount below does the same query sorted by Ma.
        /// </summary>
        public override List<DM_TaiKhoan> GetAll()
        {
            ICriteria crit = normalSession.CreateCriteria(typeof(DM_TaiKhoan));
            crit.AddOrder(Order.Asc("MaAo"));
            return crit.List<DM_TaiKhoan>() as List<DM_TaiKhoan>;
        }

        public IList<DM_TaiKhoan> GetAllTaiKhoan()
        {
            // Clear detaches every entity in the shared session, so the list is loaded fresh.
            // Unflushed changes are dropped, and instances that callers still hold become
            // detached.
            normalSession.Clear();
            return normalSession.Query<DM_TaiKhoan>().ToList();
        }
        /// <summary>
        /// Finds other accounts that use code Ma. Passing the edited record's own ID keeps it from
        /// matching itself. For a new record, any unused Guid excludes nothing.
        /// </summary>
        public IList<DM_TaiKhoan> getTaiKhoanByMa(string Ma, Guid IDTaiKhoan)
        {
            return normalSession.Query<DM_TaiKhoan>().Where(c => (c.Ma == Ma) && (c.IDTaiKhoan != IDTaiKhoan)).ToList();
        }
        public IList<DM_TaiKhoan> ListBiAccount()
        {
            // Filters only on FlagSoDu being the strings "3" or "4".
            return normalSession.Query<DM_TaiKhoan>().Where(c => c.FlagSoDu == "3" || c.FlagSoDu=="4").ToList();
        }
        /// <summary>
        /// Returns the accounts linked to document type lct with coefficient heSo through
        /// DM_LoaiChungTuTK, ordered by Ma. The read runs inside a transaction that is committed
        /// before returning.
        /// </summary>
        public IList<DM_TaiKhoan> ListKind(DM_LoaiChungTu lct, int heSo)
        {
            using (ITransaction tx = normalSession.BeginTransaction())
            {
                List<DM_TaiKhoan> ltk = normalSession.Query<DM_LoaiChungTuTK>().Where(t => t.DM_LoaiChungTu.ID == lct.ID && t.HeSo == heSo).Select(t => t.DM_TaiKhoan).OrderBy(a => a.Ma).ToList();
                tx.Commit();
                return ltk;
            }
        }
        public IList<DM_TaiKhoan> ListTSPS()
        {
            // Returns accounts used in TB_DinhKhoan, leaving out rows whose Flag is "SD" with
            // SoTien 0. Distinct lists each account once.
            return normalSession.Query<TB_DinhKhoan>().Where(t => !(t.Flag == "SD" && t.SoTien == 0)).Select(tt => tt.DM_TaiKhoan).Distinct().ToList();
        }
        public IList<DM_TaiKhoan> ListAccountReord()
        {
            using (ITransaction tx = normalSession.BeginTransaction())
            {
                // Same as ListTSPS with no filter: every distinct account referenced by any
                // TB_DinhKhoan row.
                List<DM_TaiKhoan> ltk =normalSession.Query<TB_DinhKhoan>().Select(c => c.DM_TaiKhoan).Distinct().ToList();
                tx.Commit();
                return ltk;
            }
        }
        public IList<DM_ChiTiet> ListChiTiet(string ss)
        {
            // Native SQL. It returns DM_ChiTiet rows whose IDNhom is among the detail ids of
            // accounts registered in TB_DANGKYTAIKHOAN whose Flag occurs inside ss. The parameter
            // is on the left of LIKE, so ss "IsVatTu,IsHangHoa" matches both of those flags.
            string sql = "select * from DM_ChiTiet where IDNhom";
            sql += " in";
            sql += " (";
            sql += " select ct.IDCHITIET from TB_DANGKYTAIKHOAN dk";
            sql += " inner join DM_TAIKHOAN tk on tk.IDTAIKHOAN=dk.IDTAIKHOAN";
            sql += " inner join DM_TAIKHOANCHITIET ct on ct.IDTAIKHOAN=tk.IDTAIKHOAN";
            sql += " where :ss like ('%' ||  dk.Flag || '%'))";
            // AddEntity maps the select * columns onto DM_ChiTiet, and ss is bound as a parameter
            // rather than concatenated.
            return normalSession.CreateSQLQuery(sql).AddEntity(typeof(DM_ChiTiet)).SetString("ss", ss).List<DM_ChiTiet>();
        }
        /// <summary>
        /// Returns null without touching the session when item is null. Otherwise it returns item
        /// itself: after a Merge the persistent instance is a different object, and item stays
        /// detached.
        /// </summary>
        public DM_TaiKhoan saveRow(DM_TaiKhoan item)
        {
            if (item != null)
            {
                using (ITransaction tx = normalSession.BeginTransaction())
                {
                    // Get loads any existing row into the session. Merge then copies item onto
                    // that instance instead of attaching a second object with the same id, which
                    // would make NHibernate throw NonUniqueObjectException.
                    if (normalSession.Get<DM_TaiKhoan>(item.IDTaiKhoan) != null)
                        normalSession.Merge<DM_TaiKhoan>(item);
                    else
                        normalSession.SaveOrUpdate(item);
                    tx.Commit();
                }
            }
            return item;
        }
        public void savelistRow(List<DM_TaiKhoan> lsttk)
        {
            // An empty list returns without opening a transaction. A null list throws here.
            if (lsttk.Count == 0) return;
            // All items share one transaction. If any item throws before Commit, disposing the
            // transaction rolls back the whole batch.
            using (ITransaction tx = normalSession.BeginTransaction())
            {
                foreach (DM_TaiKhoan item in lsttk)
                {
                    if (normalSession.Get<DM_TaiKhoan>(item.IDTaiKhoan) != null)
                        normalSession.Merge<DM_TaiKhoan>(item);
                    else
                        normalSession.SaveOrUpdate(item);
                }
                tx.Commit();
            }
        }

        public List<DM_TaiKhoanChiTiet> listTKCT(DM_TaiKhoan tk)
        {
            // Returns all detail links of tk, matched by its ID.
            return normalSession.Query<DM_TaiKhoanChiTiet>().Where(t => t.DM_TaiKhoan.IDTaiKhoan == tk.IDTaiKhoan).ToList();           
        }

        public List<DM_LoaiChungTuTK> listChungTuTK(DM_TaiKhoan tk)
        {
            return normalSession.Query<DM_LoaiChungTuTK>().Where(t => t.DM_TaiKhoan.IDTaiKhoan == tk.IDTaiKhoan).ToList();
        }

        public IList<DM_TaiKhoan> ListAccount()
        {
            return normalSession.Query<DM_TaiKhoan>().OrderBy(c => c.Ma).ToList();
        }
        public IList<DM_TaiKhoan> ListAccount(string ss)
        {
            // Contains is a substring test on ss. With ss "111,112", accounts "111" and "112" are
            // excluded, and so are "11" and "1" because they also occur inside ss.
            return normalSession.Query<DM_TaiKhoan>().Where(c => (!ss.Contains(c.Ma))).OrderBy(c => c.Ma).ToList();
        }
        public IList<DM_TaiKhoan> ListReload(String[] arr)
        {
            // HQL IN with a bound list, so each code in arr becomes its own parameter.
            string sql = "select m from DM_TaiKhoan as m where m.Ma in (:arr)";
            return normalSession.CreateQuery(sql).SetParameterList("arr", arr).List<DM_TaiKhoan>();
        }
        public IList<DM_TaiKhoan> ListDetail()
        {
            // Returns accounts that have at least one detail link whose group has IsDelete false,
            // each listed once.
            return normalSession.Query<DM_TaiKhoanChiTiet>().Where(tt => tt.DMS_NhomChiTiet.IsDelete==false).Select(cc => cc.DM_TaiKhoan).Distinct().ToList();
        }
           public IList<DM_TaiKhoan> ListAccountDetail()
           {            
               // Pairs each account-detail link with each registration row of the same account.
               // The next line keeps only the registrations flagged "IsVatTu" or "IsHangHoa".
               var tk = from a in normalSession.Query<DM_TaiKhoanChiTiet>()
                        join b in normalSession.Query<TB_DangKyTaiKhoan>()
                        on a.DM_TaiKhoan equals b.DM_TaiKhoan
                        select new { a, b };
               return tk.Where(h => (h.b.Flag == "IsVatTu") || (h.b.Flag == "IsHangHoa")).OrderBy(h => h.a.DM_TaiKhoan.Ma).Select(h => h.a.DM_TaiKhoan).Distinct().ToList();
        }
        public IList<DM_TaiKhoan> ListChild(DM_TaiKhoan tk)
        {
            // Prefix match on Ma. For tk.Ma "111" it returns "111", "1111", "1112" and so on,
            // including tk itself.
            return normalSession.Query<DM_TaiKhoan>().Where(tt => tt.Ma.StartsWith(tk.Ma)).ToList();
        }
        //Lấy danh sách tất cả tài khoản
        public IList<DM_TaiKhoan> GetAll1(IList<DM_TaiKhoan> tk, IList<DM_TaiKhoan> tktc)
        {
            // Loads all accounts, then drops each one whose ID matches an entry in tk. That
            // filtering pass repeats once per element of tktc, so an empty tktc returns the full
            // list unfiltered.
            IList<DM_TaiKhoan> ltk = normalSession.Query<DM_TaiKhoan>().ToList();
            foreach (DM_TaiKhoan item in tktc)
            {
                foreach (DM_TaiKhoan tc in tk)
                {
                     ltk = ltk.Where(t => t.IDTaiKhoan != tc.IDTaiKhoan).ToList();
                }
            }
            return ltk;
        }
        //Lấy danh sách tài khoản
            public IList<DM_TaiKhoan> GetList(List<Guid> listID)
            {
                // Clears the session first, then returns accounts whose IDs are not in listID,
                // ordered by Ma.
                normalSession.Clear();
                return normalSession.Query<DM_TaiKhoan>().OrderBy(t=>t.Ma).Where(t => !listID.Contains(t.IDTaiKhoan)).ToList();
            }
        public IList<DM_TaiKhoan> GetTKdbdtaiKhoan(IList<DM_TaiKhoan> listtk)
        {
            // Reloads from the database those accounts that appear in listtk, ordered by Ma.
            return normalSession.Query<DM_TaiKhoan>().OrderBy(t=>t.Ma).Where(t => listtk.Contains(t)).ToList();
        }
        public IList<DM_TaiKhoan> getTaiKhoanByTen(string Ten, Guid IDTaiKhoan)
        {
            // Name duplicate check that works the same way as getTaiKhoanByMa, but compares Ten.
            return normalSession.Query<DM_TaiKhoan>().Where(c => (c.Ten == Ten) && (c.IDTaiKhoan != IDTaiKhoan)).ToList();
        }
        public List<DM_TaiKhoan> GetByIDTaiKhoan(DMS_NhomChiTiet nct)
        {
            // Returns the accounts linked to group nct. There is no Distinct, so an account linked
            // twice to the group appears twice.
            return normalSession.Query<DM_TaiKhoanChiTiet>().Where(t => t.DMS_NhomChiTiet.ID == nct.ID).Select(a => a.DM_TaiKhoan).ToList();
        }
        public List<DMS_NhomChiTiet> GetByIDNhomCT(DMS_NhomChiTiet nct)
        {
            return normalSession.Query<DMS_NhomChiTiet>().Where(t => t.ID == nct.ID).ToList();
        }
        public IList<DM_TaiKhoanChiTiet> GetByIDTaiKhoanCT(DMS_NhomChiTiet nct, DM_TaiKhoan tk)
        {
            return normalSession.Query<DM_TaiKhoanChiTiet>().Where(t => t.DMS_NhomChiTiet.ID == nct.ID && t.DM_TaiKhoan.IDTaiKhoan == tk.IDTaiKhoan).ToList();
        }

        public void DeleteByIdTaiKhoan(Guid ID)
        {
            // An HQL bulk delete goes straight to the database. An instance of this account
            // already loaded in the session stays there, and no cascades run.
            string sql = "delete DM_TaiKhoan ar " +" where ar.IDTaiKhoan = :idTaiKhoan";
            normalSession.CreateQuery(sql).SetGuid("idTaiKhoan", ID).ExecuteUpdate();
        }
        public IList<DM_TaiKhoan> ListAccountByOption(string flag)
        {
            var t = normalSession.Query<TB_DangKyTaiKhoan>().Where(tt => tt.Flag == flag);
            return t.Select(aa => aa.DM_TaiKhoan).ToList();
        }

        /// <summary>
        /// Removes only the DM_TaiKhoanChiTiet rows that reference tk, not the account itself. The
        /// following Delete* helpers do the same for their own tables.
        /// </summary>
        public void DeleteTK(DM_TaiKhoan tk)
        {
            string sql = "delete from DM_TaiKhoanChiTiet ar where ar.DM_TaiKhoan.IDTaiKhoan=:idTaiKhoan";
            normalSession.CreateQuery(sql).SetGuid("idTaiKhoan", tk.IDTaiKhoan).ExecuteUpdate();
        }
        public void DeleteTB_NghiepVu(DM_TaiKhoan tk)
        {
            string sql = "delete from TB_NghiepVuDinhKhoan ar where ar.DM_TaiKhoan.IDTaiKhoan=:idTaiKhoan";
            normalSession.CreateQuery(sql).SetGuid("idTaiKhoan", tk.IDTaiKhoan).ExecuteUpdate();
        }

        public void DeleteDangKyTK(DM_TaiKhoan tk)
        {
            string sql = "delete from TB_DangKyTaiKhoan ar where ar.DM_TaiKhoan.IDTaiKhoan=:idTaiKhoan";
            normalSession.CreateQuery(sql).SetGuid("idTaiKhoan", tk.IDTaiKhoan).ExecuteUpdate();
        }
        public void DeleteLoaiCTTK(DM_TaiKhoan tk)
        {
            string sql = "delete from DM_LoaiChungTuTK ar where ar.DM_TaiKhoan.IDTaiKhoan=:idTaiKhoan";
            normalSession.CreateQuery(sql).SetGuid("idTaiKhoan", tk.IDTaiKhoan).ExecuteUpdate();
        }

        /// <summary>
        /// Deletes tk's TB_DinhKhoan rows, limited by the extra condition on TB_ChungTu.IDChungTu.
        /// </summary>
        public void DeleteDinhKhoan(DM_TaiKhoan tk)
        {
            string sql = "delete from TB_DinhKhoan ar where ar.DM_TaiKhoan.IDTaiKhoan=:idTaiKhoan and ar.TB_ChungTu.IDChungTu=null";

            normalSession.CreateQuery(sql).SetGuid("idTaiKhoan", tk.IDTaiKhoan).ExecuteUpdate();
        }
        public int CountLoaiChungTuTK(DM_TaiKhoan tk)
        {
            // Counts DM_LoaiChungTuTK rows for tk. The inner join with DM_TaiKhoan keeps only rows
            // whose account row exists.
            var ltk = (from c in (from c in normalSession.Query<DM_LoaiChungTuTK>()
                                  join t in normalSession.Query<DM_TaiKhoan>() on c.DM_TaiKhoan.IDTaiKhoan equals t.IDTaiKhoan
                                  select new { c, t })
                       where c.c.DM_TaiKhoan == tk select c.c).Count();
            return ltk;
        }

        public void DeleteByID(string idNhom)
        {
            // new Guid(idNhom) throws FormatException for a malformed string and
            // ArgumentNullException for null, before any delete runs.
            string strSQL = "delete from DMS_TuyChon ar where ar.IDNhom=:idNhom";

            normalSession.CreateQuery(strSQL)
                .SetGuid("idNhom", new Guid(idNhom))
                .ExecuteUpdate();
        }
        public void DeleteTC(DMS_NhomChiTiet nct)
        {
            // Removes every account-detail link belonging to group nct, for all accounts.
            string strSQL = "delete from DM_TaiKhoanChiTiet ar where ar.DMS_NhomChiTiet.ID = :idNhom";

            normalSession.CreateQuery(strSQL)
                .SetGuid("idNhom", nct.ID)
                .ExecuteUpdate();
        }
        public IList<DM_TaiKhoanChiTiet> GetTKChiTietDVIdChiTiet(Guid IDChiTiet)
        {
            return normalSession.Query<DM_TaiKhoanChiTiet>().Where(t => t.DMS_NhomChiTiet.ID == IDChiTiet).ToList();
        }
        //override hàm save
        public override DM_TaiKhoan Save(DM_TaiKhoan entity, bool isAll)
        {
            // Works like saveRow, but a new row goes through Save instead of SaveOrUpdate, and a
            // null entity throws instead of being returned.
            using (ITransaction tx = normalSession.BeginTransaction())
            {
                if (normalSession.Get<DM_TaiKhoan>(entity.IDTaiKhoan) != null)
                    normalSession.Merge<DM_TaiKhoan>(entity);
                else
                    normalSession.Save(entity);
                tx.Commit();
                return entity;
            }
        }
        //Lấy danh sách các ketoan cha của 1 ketoan con
        public List<DM_TaiKhoan> ListChaAccount(DM_TaiKhoan taiKhoan)
        {
            // Codes longer than three characters look up the account whose Ma is the first three
            // characters, so "1111" finds "111". Codes of three characters or fewer return null,
            // not an empty list.
            if (taiKhoan.Ma.Length > 3)
            {
                return normalSession.Query<DM_TaiKhoan>().Where(tt => tt.Ma == taiKhoan.Ma.Substring(0, 3)).ToList();
            }
            return null;
        }

        
        //Hàm lấy all tài khoản
        public List<DM_TaiKhoan> GetAllAccount()
        {
            ICriteria crit = normalSession.CreateCriteria(typeof(DM_TaiKhoan));
            // Same Criteria query as GetAll, but sorted by Ma instead of MaAo.
            crit.AddOrder(Order.Asc("Ma"));
            return crit.List<DM_TaiKhoan>() as List<DM_TaiKhoan>;
        }
        public int IExistGenerate(DM_TaiKhoan tk)
        {
            // Counts postings whose account MaAo equals tk.MaAo after trimming, or starts with it
            // plus "^". For "111", it counts "111" and "111^2" but not "1112". Any nonzero result
            // means such postings exist.
            return normalSession.Query<TB_DinhKhoan>().Where(tt => (tt.DM_TaiKhoan.MaAo.StartsWith(tk.MaAo.Trim() + "^") || tt.DM_TaiKhoan.MaAo.Trim() == tk.MaAo.Trim()) && tt.IDDinhKhoan != null).Count();
        }
        //lay danh sách tài khoản dựa vào mã theo trạng thái
        public List<DM_TaiKhoan> GetAccountByMa(string tctk)
        {
            // Filters on TB_DangKyTaiKhoan.Flag equal to tctk, not on an account code, and returns
            // those accounts ordered by Ma.
            var ct = normalSession.Query<TB_DangKyTaiKhoan>().Where(c => c.Flag == tctk);
            return (ct.OrderBy(c => c.DM_TaiKhoan.Ma)).Select(c => c.DM_TaiKhoan).ToList();
        }
        public List<DM_TaiKhoan> GetAccountByLCT(string lct, int heso)
        {
            // Looks up the document type by its Ma string, where ListKind uses the entity's ID.
            var ct = normalSession.Query<DM_LoaiChungTuTK>().Where(c => c.DM_LoaiChungTu.Ma == lct && c.HeSo == heso);
            return (ct.OrderBy(c => c.DM_TaiKhoan.Ma)).Select(c => c.DM_TaiKhoan).ToList();
        }

        public virtual DM_TaiKhoan GetTaiKhoanTheoMa(string Ma)
        {
            // Matches MaAo, unlike GetDM_TaiKhoanTheoMa, which matches Ma. It is virtual, so a
            // subclass can change the lookup.
            return normalSession.Query<DM_TaiKhoan>().Where(c => c.MaAo == Ma).FirstOrDefault();
        }
        public IList<DM_TaiKhoan> getTaiKhoanDuaVaoID(Guid ID)
        {
            // Clears the session so the matching row, at most one because ID is the key, is read
            // fresh.
            normalSession.Clear();
            return normalSession.Query<DM_TaiKhoan>().Where(c => c.IDTaiKhoan == ID).ToList();
        }
        public IList<DM_TaiKhoan> GetListTaiKhoanNotID(Guid ID)
        {
            return normalSession.Query<DM_TaiKhoan>().Where(t => t.IDTaiKhoan != ID).ToList();
        }

        public IList<DM_TaiKhoan> SaveAll(IList<DM_TaiKhoan> items)
        {
            // Returns the same instances passed in, in input order, and not the persistent copies
            // that Merge produces.
            IList<DM_TaiKhoan> ltk = new List<DM_TaiKhoan>();
            using (ITransaction tx = normalSession.BeginTransaction())
            {
                foreach (DM_TaiKhoan item in items)
                {
                    if (normalSession.Get<DM_TaiKhoan>(item.IDTaiKhoan) != null)
                        normalSession.Merge<DM_TaiKhoan>(item);
                    else
                        normalSession.SaveOrUpdate(item);
                    ltk.Add(item);
                }
                tx.Commit();
            }
            return ltk;
        }
    }
}
