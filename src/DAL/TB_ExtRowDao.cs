/*
 * Reads and writes TB_ExtRow entities and related catalog, voucher and account data for the rest
 * of the DAL, all through the one ISession kept in normalSession. Saves open their own transaction
 * and commit it. Deletes and UpdateTax run immediately as bulk HQL or native SQL, without a
 * transaction of their own and without touching objects already loaded in the session. VoucherTax,
 * ListTaiKhoanVAT, listDinhKhoan and GetListChungTu share one pipeline: a flag selects registered
 * accounts, their MaAo codes are widened to descendant account codes, GetMaTKParameter
 * deduplicates them, and the result feeds the IN (:maTK) list of a native query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldadex.Common.Entity;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;

namespace Daldadex.DAL
{
    /// <summary>
    /// DAO keyed by Guid; besides TB_ExtRow it also serves queries and deletes on TB_ChiTiet,
    /// TB_ChiTietRow, TB_ChungTu, TB_DinhKhoan and account tables.
    /// </summary>
    public class TB_ExtRowDao:AbstractNHibernateDao<TB_ExtRow, Guid>
    {

        /// <summary>
        /// Stateful session used by every method here; the stateless session is only handed to the
        /// base class.
        /// </summary>
        ISession normalSession;
        public TB_ExtRowDao(ISession sessionConfig, IStatelessSession statelessSession)
            : base(sessionConfig, statelessSession)
        {
            normalSession = sessionConfig;
        }
        /// <summary>
        /// Saves all items in one transaction, so if any item throws before Commit, none of them
        /// are committed. The returned list holds the passed-in instances in input order, not the
        /// instances Merge returns.
        /// </summary>
        public IList<TB_ExtRow> SaveAll(IList<TB_ExtRow> items)
        {
            IList<TB_ExtRow> result = new List<TB_ExtRow>();
            using (ITransaction tx = normalSession.BeginTransaction())
            {
                foreach (TB_ExtRow item in items)
                {
                    // Get loads any stored row with this ID into the session. After that the
                    // detached item cannot be attached under the same ID, so the existing case
                    // must use Merge, which copies its state onto the loaded instance.
                    TB_ExtRow itemExisted = normalSession.Get<TB_ExtRow>(item.IDExtRow);
                    if (itemExisted != null)
                    {
                        normalSession.Merge(item);
                    }
                    else
                    {
                        normalSession.SaveOrUpdate(item);
                    }
                    result.Add(item);
                }
                tx.Commit();
            }
            return result;
        }

        /// <summary>
        /// Returns every TB_ExtRow with no filter or ordering, read through the stateful session.
        /// </summary>
        public override List<TB_ExtRow> GetAll()
        {
            ICriteria entity = normalSession.CreateCriteria(typeof(TB_ExtRow));
            return entity.List<TB_ExtRow>() as List<TB_ExtRow>;
        }

        /// <summary>
        /// Returns the ext rows linked to the given TB_ChiTietRow, sorted by their DM_ChiTiet code;
        /// only chiTietRow.IDChiTietRow is read.
        /// </summary>
        public List<TB_ExtRow> GetByID(TB_ChiTietRow chiTietRow)
        {
            return (normalSession.Query<TB_ExtRow>().OrderBy(t => t.DM_ChiTiet.Ma).Where(t => t.TB_ChiTietRow.IDChiTietRow == chiTietRow.IDChiTietRow).ToList());
        }

        /// <summary>
        /// Returns the DM_ChiTiet entries of the group whose Ma equals maNct, ordered by their own
        /// Ma; an unknown group code gives an empty list.
        /// </summary>
        public List<DM_ChiTiet> GetTaxByNhomCT(string maNct)
        {
            return (from nct in normalSession.Query<DMS_NhomChiTiet>()
                    join ct in normalSession.Query<DM_ChiTiet>() on nct.ID equals ct.DMS_NhomChiTiet.ID
                    where nct.Ma == maNct
                    orderby ct.Ma
                    select ct).ToList();
        }

        /// <summary>
        /// Ext rows not yet attached to any TB_ChiTietRow whose Flag equals the given flag or is
        /// null; rows with a null Flag are returned for every flag.
        /// </summary>
        public IList<TB_ExtRow> ListInput(string flag)
        {
            return normalSession.Query<TB_ExtRow>().Where(c => c.TB_ChiTietRow == null && (c.Flag == flag || c.Flag==null)).ToList();
        }
        public List<DM_ChiTietCongNo> ListObjects()
        {
            ICriteria entity = normalSession.CreateCriteria(typeof(DM_ChiTietCongNo));
            return entity.List<DM_ChiTietCongNo>() as List<DM_ChiTietCongNo>;
        }
        public List<DM_ChiTietVatTu> ListVatTu()
        {
            ICriteria entity = normalSession.CreateCriteria(typeof(DM_ChiTietVatTu));
            return entity.List<DM_ChiTietVatTu>() as List<DM_ChiTietVatTu>;
        }
        /// <summary>
        /// Accounts registered in TB_DangKyTaiKhoan under the flag. There is no Distinct, so an
        /// account with several matching registrations appears once per registration.
        /// </summary>
        public List<DM_TaiKhoan> ListTaiKhoan(string flag)
        {

            return (from t in normalSession.Query<DM_TaiKhoan>()
                    join tc in normalSession.Query<TB_DangKyTaiKhoan>() on t.IDTaiKhoan equals tc.DM_TaiKhoan.IDTaiKhoan where tc.Flag == flag select t).ToList();
        }
        /// <summary>
        /// Orders by the mapped property name SoChungTu, so renaming that property breaks this
        /// criteria query at run time.
        /// </summary>
        public List<TB_ChungTu> ListChungTu()
        {
            ICriteria entity = normalSession.CreateCriteria(typeof(TB_ChungTu));
            entity.AddOrder(Order.Asc("SoChungTu"));
            return entity.List<TB_ChungTu>() as List<TB_ChungTu>;
        }

        /// <summary>
        /// Filters on the month (1–12) and year of NgayGhiSo, then sorts by DM_ChiTiet code and,
        /// within one code, by NgayHoaDon. A month outside 1–12 matches nothing.
        /// </summary>
        public List<TB_ExtRow> GetExtByDateFlag(int month, int year, String flag)
        {
            return normalSession.Query<TB_ExtRow>().OrderBy(t => t.DM_ChiTiet.Ma).ThenBy(t => t.NgayHoaDon).Where(t => t.Flag == flag && t.NgayGhiSo.Month == month && t.NgayGhiSo.Year == year).ToList();
        }
        /// <summary>
        /// Bulk HQL delete that runs at once in the database; a TB_ExtRow with this ID already
        /// loaded in the session stays in memory.
        /// </summary>
        public void DeleteByIdExtRow(Guid ID)
        {
            string queryString = "delete TB_ExtRow ar  where ar.IDExtRow = :id";

            normalSession.CreateQuery(queryString)
                .SetGuid("id", ID)
                .ExecuteUpdate();
        }
        /// <summary>
        /// Deletes only the TB_ChiTiet link between this row and this DM_ChiTiet; the Guids go into
        /// the SQL text as ToFireBird strings wrapped in Firebird's CHAR_TO_UUID.
        /// </summary>
        public void DeleteTBChiTiet(TB_ChiTietRow row, DM_ChiTiet ct)
        {
            string queryString = "delete from TB_ChiTiet ar where  ar.IDChiTietRow=CHAR_TO_UUID('"+row.IDChiTietRow.ToFireBird()+"') and ar.ID=CHAR_TO_UUID('" + ct.ID.ToFireBird() + "') ";

            normalSession.CreateSQLQuery(queryString)
                .ExecuteUpdate();
        }

        /// <summary>
        /// Unlike DeleteTBChiTiet, removes every TB_ChiTiet entry of the row, whatever its
        /// DM_ChiTiet.
        /// </summary>
        public void DeleteTBChiTietNotThue(TB_ChiTietRow row)
        {
            string queryString = "delete from TB_ChiTiet ar where ar.IDChiTietRow=CHAR_TO_UUID('" + row.IDChiTietRow.ToFireBird() + "')";

            normalSession.CreateSQLQuery(queryString)
                .ExecuteUpdate();
        }

        public void DeleteTBChiTietRow(TB_ChiTietRow row)
        {
            string queryString = "delete from TB_ChiTietRow ar where  ar.IDChiTietRow=CHAR_TO_UUID('" + row.IDChiTietRow.ToFireBird() + "')  ";

            normalSession.CreateSQLQuery(queryString)
                .ExecuteUpdate();
        }
        /// <summary>
        /// Counts TB_ChiTiet links between ct and row; 0 means none exist, and more than 1 means
        /// duplicates.
        /// </summary>
        public int IExistGenerate(DM_ChiTiet ct, TB_ChiTietRow row)
        {
            return normalSession.Query<TB_ChiTiet>().Where(t => t.DM_ChiTiet.ID == ct.ID && t.TB_ChiTietRow.IDChiTietRow == row.IDChiTietRow).Count();
        }
        /// <summary>
        /// Single-item form of SaveAll. A null item returns an empty list without opening a
        /// transaction; otherwise the list holds just the item, added after Commit succeeds.
        /// </summary>
        public IList<TB_ExtRow> SaveRow(TB_ExtRow item)
        {
            IList<TB_ExtRow> result = new List<TB_ExtRow>();

            if (item != null)
            {
                using (ITransaction tx = normalSession.BeginTransaction())
                {
                    TB_ExtRow itemExisted = normalSession.Get<TB_ExtRow>(item.IDExtRow);
                    if (itemExisted != null)
                    {
                        normalSession.Merge(item);
                    }
                    else
                    {
                        normalSession.SaveOrUpdate(item);
                    }
                    tx.Commit();
                    result.Add(item);
                }
            }


            return result;
        }


        /// <summary>
        /// Finds vouchers with FLAG 'PS' that have a posting line on one of the flag's accounts or
        /// their descendants, where that posting line is not yet referenced by a TB_CHITIETROW that
        /// has a TB_EXTROW.
        /// </summary>
        public IList<TB_ChungTu> VoucherTax(string flag)
        {
            List<string> ListMaTK = (from a in normalSession.Query<DM_TaiKhoan>()
                                     join c in normalSession.Query<TB_DangKyTaiKhoan>() on a.IDTaiKhoan equals c.DM_TaiKhoan.IDTaiKhoan where c.Flag == flag select a.MaAo).Distinct().ToList();
            List<string> listNhomTK = new List<string>();
            foreach (var i in ListMaTK)
            {
                // Matches an account whose MaAo is i itself or starts with i followed by '^'. For
                // i = "111": "111^2" matches, because "111^2^" starts with "111^", but "1112" does
                // not, because "1112^" does not.
                var query = (from a in normalSession.Query<DM_TaiKhoan>()
                             where (a.MaAo + "^").StartsWith(i + "^")
                             select a.Ma).Distinct().ToList();
                foreach (var j in query)
                {
                    listNhomTK.Add(j);
                }
            }

            List<string> maTK = GetMaTKParameter(listNhomTK);
            String query1 = "select DISTINCT CT.* from TB_CHUNGTU ct inner join TB_DINHKHOAN dk";
            query1 += " on ct.IDChungtu=dk.IDChungtu inner join DM_TAIKHOAN tk ";
            query1 += "  on tk.IDTAIKHOAN=dk.IDTAIKHOAN ";
            query1 += "   where tK.MA in (:maTK)";
            query1 += "  and ct.FLAG='PS' and dk.IDDINHKHOAN not in (select r.IDDINHKHOAN from TB_CHITIETROW r inner join TB_EXTROW ex ";
            query1 += "    on r.IDCHITIETROW=ex.IDCHITIETROW)";
            return normalSession.CreateSQLQuery(query1).AddEntity(typeof(TB_ChungTu)).SetParameterList("maTK", maTK).List<TB_ChungTu>();
        }

        /// <summary>
        /// Same account expansion as VoucherTax, then returns the TB_ChiTietRow rows under matching
        /// posting lines of the 'PS' voucher whose SoChungTu is soCT. A null soCT is bound as "" so
        /// the parameter is always set.
        /// </summary>
        public IList<TB_ChiTietRow> ListTaiKhoanVAT(string soCT, string flag)
        {

            List<string> ListMaTK = (from a in normalSession.Query<DM_TaiKhoan>()
                                     join c in normalSession.Query<TB_DangKyTaiKhoan>() on a.IDTaiKhoan equals c.DM_TaiKhoan.IDTaiKhoan where c.Flag == flag select a.MaAo).Distinct().ToList();
            List<string> listNhomTK = new List<string>();
            foreach (var i in ListMaTK)
            {
                var query = (from a in normalSession.Query<DM_TaiKhoan>()
                             where (a.MaAo + "^").StartsWith(i + "^")
                             select a.Ma).Distinct().ToList();
                foreach (var j in query)
                {
                    listNhomTK.Add(j);
                }
            }

            List<string> maTK = GetMaTKParameter(listNhomTK);
            String query1 = "select DISTINCT rct.* from TB_CHUNGTU ct inner join TB_DINHKHOAN dk";
            query1 += " on ct.IDChungtu=dk.IDChungtu inner join DM_TAIKHOAN tk ";
            query1 += "  on tk.IDTAIKHOAN=dk.IDTAIKHOAN inner join TB_CHITIETROW RCT ";
            query1 += " on dk.IDDINHKHOAN=rct.IDDINHKHOAN";
            query1 += "   where tK.MA in (:maTK)";
            query1 += "  and ct.FLAG='PS' and ct.SoChungTu=:soCT";
            return normalSession.CreateSQLQuery(query1).AddEntity(typeof(TB_ChiTietRow)).SetParameterList("maTK", maTK).SetString("soCT", soCT ?? "").List<TB_ChiTietRow>();
        }

        /// <summary>
        /// Same filter as ListTaiKhoanVAT, but returns the matching TB_DinhKhoan posting lines
        /// themselves rather than their detail rows.
        /// </summary>
        public IList<TB_DinhKhoan> listDinhKhoan(string soCT, string flag)
        {

            List<string> ListMaTK = (from a in normalSession.Query<DM_TaiKhoan>()
                                     join c in normalSession.Query<TB_DangKyTaiKhoan>() on a.IDTaiKhoan equals c.DM_TaiKhoan.IDTaiKhoan where c.Flag == flag select a.MaAo).Distinct().ToList();
            List<string> listNhomTK = new List<string>();
            foreach (var i in ListMaTK)
            {
                var query = (from a in normalSession.Query<DM_TaiKhoan>()
                             where (a.MaAo + "^").StartsWith(i + "^")
                             select a.Ma).Distinct().ToList();
                foreach (var j in query)
                {
                    listNhomTK.Add(j);
                }
            }

            List<string> maTK = GetMaTKParameter(listNhomTK);
            String query1 = "select DISTINCT dk.* from TB_CHUNGTU ct inner join TB_DINHKHOAN dk";
            query1 += " on ct.IDChungtu=dk.IDChungtu inner join DM_TAIKHOAN tk ";
            query1 += "  on tk.IDTAIKHOAN=dk.IDTAIKHOAN ";
            query1 += "   where tK.MA in  (:maTK)";
            query1 += "  and ct.FLAG='PS' and ct.SoChungTu=:soCT";
            return normalSession.CreateSQLQuery(query1).AddEntity(typeof(TB_DinhKhoan)).SetParameterList("maTK", maTK).SetString("soCT", soCT ?? "").List<TB_DinhKhoan>();
        }

        /// <summary>
        /// Unlike VoucherTax, skips Distinct here, relying on GetMaTKParameter to deduplicate, and
        /// applies neither the 'PS' flag filter nor the exclusion of already-linked posting lines.
        /// </summary>
        public IList<TB_ChungTu> GetListChungTu(string flag)
        {
            List<string> ListMaTK = (from a in normalSession.Query<DM_TaiKhoan>()
                                     join c in normalSession.Query<TB_DangKyTaiKhoan>() on a.IDTaiKhoan equals c.DM_TaiKhoan.IDTaiKhoan where c.Flag == flag select a.MaAo).ToList();
            List<string> listNhomTK = new List<string>();
            foreach (var i in ListMaTK)
            {
                var query = (from a in normalSession.Query<DM_TaiKhoan>()
                             where (a.MaAo + "^").StartsWith(i + "^")
                             select a.Ma).ToList();
                foreach (var j in query)
                {
                    listNhomTK.Add(j);
                }
            }

            List<string> maTK = GetMaTKParameter(listNhomTK);
            String query1 = "select DISTINCT CT.* from TB_CHUNGTU ct inner join TB_DINHKHOAN dk";
            query1 += " on ct.IDChungtu=dk.IDChungtu inner join DM_TAIKHOAN tk ";
            query1 += "  on tk.IDTAIKHOAN=dk.IDTAIKHOAN ";
            query1 += "  where tK.MA in (:maTK)";
            return normalSession.CreateSQLQuery(query1).AddEntity(typeof(TB_ChungTu)).SetParameterList("maTK", maTK).List<TB_ChungTu>();
        }
        /// <summary>
        /// For every TB_EXTROW whose IDCHITIETROW has TB_CHITIET entries under this voucher, sets
        /// IDCHITIET to the TB_CHITIET.ID of that row whose DM_CHITIET group has MA 'TT60' or
        /// 'TT28'.
        /// </summary>
        public void UpdateTax(Guid IDChungTu)
        {

            String query1 = "update TB_EXTROW v set v.IDCHITIET= ";
            query1 += " (";
            // Scalar subquery per ext row: if no entry of that row is in those groups, IDCHITIET
            // becomes null, and if several are, the statement fails.
            query1 += " select c.ID from TB_CHITIET c";
            query1 += " inner join DM_CHITIET dct on c.ID=dct.ID";
            query1 += " inner join DMS_NHOMCHITIET nct on nct.ID=dct.IDNHOM";
            query1 += " inner join TB_CHITIETROW r on r.IDCHITIETROW=c.IDCHITIETROW";
            query1 += " inner join TB_DINHKHOAN d on d.IDDINHKHOAN=r.IDDINHKHOAN";
            query1 += " inner join TB_CHUNGTU ct on ct.IDCHUNGTU=d.IDCHUNGTU";
            query1 += " where (nct.MA='TT60' or nct.MA='TT28') and ct.IDCHUNGTU=CHAR_TO_UUID('" + IDChungTu.ToFireBird() + "')";
            query1 += " and c.IDCHITIETROW=v.IDCHITIETROW";
            query1 += " )";
            query1 += " where v.IDCHITIETROW in";
            query1 += " (";
            query1 += " select c.IDCHITIETROW from TB_CHITIET c";
            query1 += " inner join TB_CHITIETROW r on r.IDCHITIETROW=c.IDCHITIETROW";
            query1 += " inner join TB_DINHKHOAN d on d.IDDINHKHOAN=r.IDDINHKHOAN";
            query1 += " where d.IDCHUNGTU=";
            query1 += " CHAR_TO_UUID('" + IDChungTu.ToFireBird() + "')";
            query1 += " )";

            normalSession.CreateSQLQuery(query1).ExecuteUpdate();
        }
        /// <summary>
        /// Exact match on account code Ma; returns a list because nothing here enforces that codes
        /// are unique.
        /// </summary>
        public List<DM_TaiKhoan> GetListTaiKhoan(String Ma)
        {

            return normalSession.Query<DM_TaiKhoan>().Where(t => t.Ma == Ma).ToList();

        }

        /// <summary>
        /// Deduplicates the expanded codes. When none were found it adds a single empty string, so
        /// the IN (:maTK) list is never empty; the queries then match only accounts whose MA is the
        /// empty string.
        /// </summary>
        private static List<string> GetMaTKParameter(List<string> listNhomTK)
        {
            List<string> values = listNhomTK.Distinct().ToList();
            if (values.Count == 0)
                values.Add("");
            return values;
        }
    }
}
