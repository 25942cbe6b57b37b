/*
 * Reads and writes DM_LoaiChungTu rows and the rows linked to them through one stateful NHibernate
 * session, using LINQ queries for lookups and HQL for bulk deletes. Lookups compare by ID, Ma,
 * Cha, IsView or linked entity, and return null, an empty list or a count when nothing matches.
 * Save methods each open their own transaction, call Get to check whether the ID already exists,
 * Merge when it does and SaveOrUpdate when it doesn't, then commit once. The Delete methods each
 * remove rows tied to a given ID with ExecuteUpdate and open no transaction themselves.
 */
#region Using

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Linq;
using Daldadex.Common.Entity;

#endregion

namespace Daldadex.DAL
{
    /// <summary>
    /// Data access for DM_LoaiChungTu keyed by Guid; every query here goes through normalSession
    /// rather than helpers inherited from the base DAO.
    /// </summary>
    public class DM_LoaiChungTuDao : AbstractNHibernateDao<DM_LoaiChungTu, System.Guid>
    {
        #region Properties
        /// <summary>
        /// The stateful session given to the constructor; the stateless session is only handed to
        /// the base class.
        /// </summary>
        private ISession normalSession;
        #endregion

        #region Constructor
        public DM_LoaiChungTuDao(ISession sessionConfig, IStatelessSession statelessSession)
            : base(sessionConfig, statelessSession)
        {
            normalSession = sessionConfig;
        }
        #endregion
        /// <summary>
        /// Walks the DM_LoaiChungTuReport link rows for this type and returns the linked reports
        /// whose LOAI is 0; only lct.ID is read, so a detached instance with its ID set is enough.
        /// </summary>
        public IList<DMS_ChungTuReport> ListDMSChungTuReport(DM_LoaiChungTu lct)
        {
            List<DMS_ChungTuReport> lstTK =  (from c in normalSession.Query<DM_LoaiChungTuReport>()
                                                  where c.DM_LoaiChungTu.ID == lct.ID && c.DMS_ChungTuReport.LOAI == 0
                                                  select c.DMS_ChungTuReport).ToList();
            return lstTK;
        }
        /// <summary>
        /// Distinct keeps a row from appearing twice even if the Guid list repeats an ID.
        /// </summary>
        public List<DM_LoaiChungTu> GetLoaiChungTuDVCheck(List<Guid> lstGuid)
        {
            List<DM_LoaiChungTu> lstDVCheck = (from c in normalSession.Query<DM_LoaiChungTu>()
                                               where lstGuid.Contains(c.ID)
                                               select c).Distinct().ToList();
            return lstDVCheck;
        }
        /// <summary>
        /// Returns null when no row has this ID.
        /// </summary>
        public DM_LoaiChungTu GetLoaiChungTuDVID(Guid id)
        {
            DM_LoaiChungTu Loai = (from c in normalSession.Query<DM_LoaiChungTu>()
                                   where c.ID == id
                                   select c).FirstOrDefault();
            return Loai;
        }
        public IList<DM_LoaiChungTu> GetLoaiChungTuTheoCha(Guid Cha)
        {
            List<DM_LoaiChungTu> lstDVCheck = (from c in normalSession.Query<DM_LoaiChungTu>()
                                               where c.Cha == Cha
                                               select c).ToList();
            return lstDVCheck;
        }
        /// <summary>
        /// Matches any Ma in the list; results come back with the highest STT first.
        /// </summary>
        public IList<DM_LoaiChungTu> GetLoaiChungTuTheoDSMa(List<string> lstxau)
        {
            List<DM_LoaiChungTu> lstDVCheck = (from c in normalSession.Query<DM_LoaiChungTu>()
                                               where lstxau.Contains(c.Ma)
                                               select c).OrderByDescending(c => c.STT).Distinct().ToList() ;
            

            return lstDVCheck;
        }
        /// <summary>
        /// Returns the first row whose Ma is in the list and whose IsView equals view, or null;
        /// with no ordering, which of several matches comes back is not fixed here.
        /// </summary>
        public DM_LoaiChungTu GetLoaiChungTuTheoDSMa_isview(List<string> lstxau, bool view)
        {
            DM_LoaiChungTu lct = (from c in normalSession.Query<DM_LoaiChungTu>()
                                  where lstxau.Contains(c.Ma) && c.IsView == view
                                  select c).FirstOrDefault();


            return lct;
        }
        public IList<DM_LoaiChungTu> GetAllLoaiChungTu()
        {
            List<DM_LoaiChungTu> lstGroup = (from c in normalSession.Query<DM_LoaiChungTu>()
                                               select c).ToList();
            return lstGroup;
        }

        public DM_LoaiChungTu GetLoaiChungTuTheoMa(string Ma)
        {
            var nhom = (from c in normalSession.Query<DM_LoaiChungTu>()
                        where c.Ma == Ma
                        select c).FirstOrDefault();
            return nhom;
        }

        #region IGenerateDao Members

        /// <summary>
        /// Counts TB_ChungTu rows of this type that have a non-null IDChungTu; a result of 0 means
        /// no such rows exist.
        /// </summary>
        public int IExistGenerate(DM_LoaiChungTu tk)
        {
            return (from tt in normalSession.Query<TB_ChungTu>() where (tt.DM_LoaiChungTu.ID == tk.ID && tt.IDChungTu!=null) select tt).Count<TB_ChungTu>();
        }

        /// <summary>
        /// Looks up the single row with the fixed Ma shown in the query, or null if it is absent.
        /// </summary>
        public DM_LoaiChungTu GetLoaiChungTuDVMaTongHop()
        {
            return normalSession.Query<DM_LoaiChungTu>().Where(c => c.Ma == "ACRKT").FirstOrDefault();
        }

        public List<DM_LoaiChungTuReport> listChungTuReport(DM_LoaiChungTu tk)
        {
            return (from t in normalSession.Query<DM_LoaiChungTuReport>() where (t.DM_LoaiChungTu.ID == tk.ID) select t).ToList();
        }
        public List<DM_LoaiChungTuChiTiet> listChungTuChitiet(DM_LoaiChungTu tk)
        {
            return (from t in normalSession.Query<DM_LoaiChungTuChiTiet>() where (t.DM_LoaiChungTu.ID == tk.ID) select t).ToList();
        }
        public List<DM_LoaiChungTuTK> listChungTuTK(DM_LoaiChungTu tk)
        {
            return (from t in normalSession.Query<DM_LoaiChungTuTK>() where (t.DM_LoaiChungTu.ID == tk.ID) select t).ToList();
        }
        /// <summary>
        /// Single throws when no TB_ChungTu, or more than one, has this IDChungTu.
        /// </summary>
        public DM_LoaiChungTu GetByCT(TB_ChungTu ct)
        {
            return (from tt in normalSession.Query<TB_ChungTu>() where (tt.IDChungTu == ct.IDChungTu) select tt.DM_LoaiChungTu).Single();
        }
        /// <summary>
        /// Sorted by Cha first, then by STT within each Cha.
        /// </summary>
        public List<DM_LoaiChungTu> GetAllTypeVourcher()
        {
            return (from t in normalSession.Query<DM_LoaiChungTu>()
                    orderby t.Cha, t.STT
                    select t).ToList();
        }
        /// <summary>
        /// Leaves out rows flagged IsDelete and sorts the rest by STT.
        /// </summary>
        public List<DM_LoaiChungTu> GetSortTypeVourcher()
        {
            List<DM_LoaiChungTu> lisChungTu = (from c in normalSession.Query<DM_LoaiChungTu>()
                                  where c.IsDelete == false
                                  orderby c.STT
                                  select c).ToList();
            return lisChungTu;
        }
        public List<DM_LoaiChungTu> GetAllCha()
        {
            return (from t in normalSession.Query<DM_LoaiChungTu>()
                    orderby t.STT
                    select t).ToList();
        }
        /// <summary>
        /// A null item is returned as null without touching the session.
        /// </summary>
        public DM_LoaiChungTu SaveRow(DM_LoaiChungTu item)
        {
            if (item != null)
            {

                using (var trans = normalSession.BeginTransaction())
                {

                    // Get pulls any existing row into the session; Merge then copies item's state
                    // onto that loaded instance, because attaching a second object with the same
                    // ID to the session would fail. The caller keeps its own item, not the merged
                    // copy.
                    if (normalSession.Get<DM_LoaiChungTu>(item.ID) != null)
                    {
                        normalSession.Merge(item);
                    }

                    else
                    {
                        normalSession.SaveOrUpdate(item);
                    }
                    trans.Commit();
                }
            }
            return item;
        }


        /// <summary>
        /// Matches link rows whose type is one of the given entities, whose report has this LOAI
        /// and whose AN is 0.
        /// </summary>
        public IList<DMS_ChungTuReport> ListReport(IList<DM_LoaiChungTu> lct, int loai)
        {
            return (from c in normalSession.Query<DM_LoaiChungTuReport>() where (c.DMS_ChungTuReport.LOAI == loai && lct.Contains(c.DM_LoaiChungTu) && c.DMS_ChungTuReport.AN==0)
                    orderby c.DMS_ChungTuReport.LOAI descending
                       select c.DMS_ChungTuReport).ToList();
        }
        public IList<DMS_ChungTuReport> ListReport(DM_LoaiChungTu lct, int loai)
        {
            return (from c in normalSession.Query<DM_LoaiChungTuReport>()
                    where (c.DMS_ChungTuReport.LOAI == loai && c.DM_LoaiChungTu.ID == lct.ID && c.DMS_ChungTuReport.AN == 0)
                    orderby c.DMS_ChungTuReport.LOAI descending
                    select c.DMS_ChungTuReport).ToList();
        }
        /// <summary>
        /// Case-insensitive match on Ma, excluding the row with ID; e.g. Ma "abc" finds a row
        /// stored as "ABC" under a different ID, so a non-empty result means the code is already
        /// taken.
        /// </summary>
        public IList<DM_LoaiChungTu> getTaiKhoanByMa(string Ma, Guid ID)
        {
            List<DM_LoaiChungTu> acc = (from c in normalSession.Query<DM_LoaiChungTu>()
                                       where c.Ma.ToUpper() == Ma.ToUpper() && c.ID != ID
                                       select c).ToList();
            return acc;
        }
        public List<DM_LoaiChungTu> GetLoaiCTByMa(string Ma)
        {
            return (from t in normalSession.Query<DM_LoaiChungTu>() where (t.Ma == Ma) select t).ToList();
        }
        
        /// <summary>
        /// HQL bulk delete goes straight to the database, so instances already loaded in the
        /// session are not removed from it.
        /// </summary>
        public void DeleteDMLoaiChungTu(Guid ID)
        {

            string hql = "delete from DM_LoaiChungTu ar where ar.ID= :id";

            normalSession.CreateQuery(hql)

                .SetGuid("id", ID)

                .ExecuteUpdate();
        }
        /// <summary>
        /// Joins TB_ChungTu to its type, then keeps the rows whose type equals lct and counts them.
        /// </summary>
        public int CountTBChungTu(DM_LoaiChungTu lct)
        {
            var q = from c in normalSession.Query<TB_ChungTu>()
                    join t in normalSession.Query<DM_LoaiChungTu>() on c.DM_LoaiChungTu.ID equals t.ID
                    select new { c, t };
            return q.Where(h => h.c.DM_LoaiChungTu == lct).Select(h => h.c).Count<TB_ChungTu>();
        }
        /// <summary>
        /// Returns 1 when lct is flagged IsSystem and 0 otherwise, since at most one row matches a
        /// given entity.
        /// </summary>
        public int GetIsSystem(DM_LoaiChungTu lct)
        {
           return (from t in normalSession.Query<DM_LoaiChungTu>() where t.IsSystem == true && t == lct select t).Count<DM_LoaiChungTu>();
        }
        /// <summary>
        /// Removes every TB_NghiepVu row that points at this type's ID; the next four methods do
        /// the same for DM_LoaiChungTuTK, DM_LoaiChungTuReport, DMS_DinhKhoanMau and
        /// DM_LoaiChungTuChiTiet.
        /// </summary>
        public void DeleteCT_NghiepVu(DM_LoaiChungTu ct)
        {

            string hql = "delete from TB_NghiepVu ar where ar.DM_LoaiChungTu.ID=:idChungTu";

            normalSession.CreateQuery(hql)

                .SetGuid("idChungTu", ct.ID)

                .ExecuteUpdate();
        }
        public void DeleteCT_LCTTaiKhoan(DM_LoaiChungTu ct)
        {

            string hql = "delete from DM_LoaiChungTuTK ar where ar.DM_LoaiChungTu.ID=:idChungTu";

            normalSession.CreateQuery(hql)

                .SetGuid("idChungTu", ct.ID)

                .ExecuteUpdate();
        }
        public void DeleteCT_LCTReport(DM_LoaiChungTu ct)
        {

            string hql = "delete from DM_LoaiChungTuReport ar where ar.DM_LoaiChungTu.ID=:idChungTu";

            normalSession.CreateQuery(hql)

                .SetGuid("idChungTu", ct.ID)

                .ExecuteUpdate();
        }
        public void DeleteCT_DinhKhoanMau(DM_LoaiChungTu ct)
        {

            string hql = "delete from DMS_DinhKhoanMau ar where ar.DM_LoaiChungTu.ID=:idChungTu";

            normalSession.CreateQuery(hql)

                .SetGuid("idChungTu", ct.ID)

                .ExecuteUpdate();
        }
        public void DeleteChungTuChiTiet(DM_LoaiChungTu ct)
        {

            string hql = "delete from DM_LoaiChungTuChiTiet ar where ar.DM_LoaiChungTu.ID=:id";

            normalSession.CreateQuery(hql)

                .SetGuid("id", ct.ID)

                .ExecuteUpdate();

        }
    
    /// <summary>
    /// Gives back a list holding the matching row, or an empty list when the ID is unknown.
    /// </summary>
    public List<DM_LoaiChungTu> GetLoaiChungTuByID(Guid ID)
    {
        return (from c in normalSession.Query<DM_LoaiChungTu>()
                where c.ID == ID
                select c ).ToList();
    }

    #endregion


        public IList<DM_LoaiChungTu> GetLoaiChungTu()
        {
            List<DM_LoaiChungTu> lstGroup = (from c in normalSession.Query<DM_LoaiChungTu>()
                                             select c).ToList();
            return lstGroup;
        }

        /// <summary>
        /// Deletes only the account links of this type whose HeSo equals heso, leaving links with
        /// other HeSo values in place.
        /// </summary>
        public void DeleteChungTuTKByLCT(DM_LoaiChungTu lct, int heso)
        {
            string hql = "delete from DM_LoaiChungTuTK ar where ar.DM_LoaiChungTu.ID=:id and ar.HeSo=:heso";

            normalSession.CreateQuery(hql)

                .SetGuid("id", lct.ID)
                .SetInt32("heso", heso)

                .ExecuteUpdate();

        }
        /// <summary>
        /// Saves all links in one transaction that commits once after the loop.
        /// </summary>
        public void SaveLoaiCTTK(List<DM_LoaiChungTuTK> items)
        {
            using (var trans = normalSession.BeginTransaction())
            {
                foreach (var dmchungtutk in items)
                {
                    if (items != null)
                    {
                        // Load swaps the account for a session-owned reference by IDTaiKhoan, so
                        // the link points at an instance this session tracks.
                        if (dmchungtutk.DM_TaiKhoan != null)
                            dmchungtutk.DM_TaiKhoan = normalSession.Load<DM_TaiKhoan>(dmchungtutk.DM_TaiKhoan.IDTaiKhoan);

                        // Same Get/Merge or SaveOrUpdate choice as SaveRow, applied to each link.
                        if (normalSession.Get<DM_LoaiChungTuTK>(dmchungtutk.ID) != null)
                        {
                            normalSession.Merge(dmchungtutk);
                        }
                        else
                        {
                            normalSession.SaveOrUpdate(dmchungtutk);
                        }
                    }
                }

                trans.Commit();

            }

            

        }
        /// <summary>
        /// Saves every item in one transaction and returns a new list holding the same input
        /// objects in input order.
        /// </summary>
        public IList<DM_LoaiChungTu> SaveAll(IList<DM_LoaiChungTu> items)
        {
            IList<DM_LoaiChungTu> lstRe = new List<DM_LoaiChungTu>();
            using (var trans = normalSession.BeginTransaction())
            {
                foreach (DM_LoaiChungTu itemLoai in items)
                {
                    if (normalSession.Get<DM_LoaiChungTu>(itemLoai.ID) != null)
                    {
                        normalSession.Merge(itemLoai);
                    }
                    else
                    {
                        normalSession.SaveOrUpdate(itemLoai);
                    }
                    lstRe.Add(itemLoai);
                }
                trans.Commit();
            }
            return lstRe;
        }
        /// <summary>
        /// Returns every type-to-account link for this account, matched by IDTaiKhoan.
        /// </summary>
        public List<DM_LoaiChungTuTK> ListDetailAccount(DM_TaiKhoan tk)
        {
            return (from t in normalSession.Query<DM_LoaiChungTuTK>() where (t.DM_TaiKhoan.IDTaiKhoan == tk.IDTaiKhoan) select t).ToList();
        }
        public List<DM_LoaiChungTuTK> ListDetailChungTu(DM_LoaiChungTu lct)
        {
            return (from t in normalSession.Query<DM_LoaiChungTuTK>() where (t.DM_LoaiChungTu.ID == lct.ID) select t).ToList();
        }
        /// <summary>
        /// Deletes one DM_LoaiChungTuTK row by its own ID, not by type.
        /// </summary>
        public void DelAll(Guid ID)
        {

            string hql = "delete from DM_LoaiChungTuTK ar where ar.ID=:id";

            normalSession.CreateQuery(hql)

                .SetGuid("id", ID)

                .ExecuteUpdate();


        }
        /// <summary>
        /// Returns rows with IsView set, sorted by Ma.
        /// </summary>
        public List<DM_LoaiChungTu> GetCha()
        {
            return (from t in normalSession.Query<DM_LoaiChungTu>() where (t.IsView == true) orderby t.Ma select t).ToList();
        }
    }
}
