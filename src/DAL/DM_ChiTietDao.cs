/*
 * Data access for catalogue detail rows (DM_ChiTiet) and a generic entity T keyed by Guid, built
 * on NHibernate. Reads use HQL, Criteria and LINQ, all through the one ISession held in
 * normalSession. Writes go through the base Save, through Merge/Save pairs, or through HQL bulk
 * deletes. Tree lookups depend on MaAo path codes separated by "^", and UpdateMaAoDanhMuc rewrites
 * older "_" separators into that form. Some reads clear or flush the session first, and only the
 * bulk-save and update methods open their own transactions.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Criterion;
using System;
using Daldadex.Common.Entity;
using NHibernate.Linq;

namespace Daldadex.DAL
{
    /// <summary>
    /// Although the class is generic, most methods query DM_ChiTiet directly whatever T is. Only
    /// the Criteria-based methods and the save helpers use T.
    /// </summary>
    public class DM_ChiTietDao<T> : AbstractNHibernateDao<T, Guid>
    {
        /// <summary>
        /// This is the same session handed to the base class, kept here so the methods below can
        /// query it directly.
        /// </summary>
        ISession normalSession;
        public DM_ChiTietDao(ISession sessionConfig, IStatelessSession statelessSession)
            : base(sessionConfig, statelessSession)
        {
            this.normalSession = sessionConfig;
        }

        /// <summary>
        /// Inner-joins each detail to its group and keeps the rows whose group ID equals IDNhom.
        /// </summary>
        public List<T> HGetByIDNhom(Guid IDNhom)
        {
            string hql = "select m from DM_ChiTiet m inner join m.DMS_NhomChiTiet as ar where ar.ID = :idNhom";
            IQuery query = normalSession.CreateQuery(hql).SetGuid("idNhom", IDNhom);
            return (query.List<T>() as List<T>);
        }

        /// <summary>
        /// Filters by the group's STT number, even though the bound parameter is named idNhom.
        /// </summary>
        public List<T> HGetTU(int stt)
        {
            string hql = "select m from DM_ChiTiet m inner join m.DMS_NhomChiTiet as ar where ar.STT = :idNhom";
            IQuery query = normalSession.CreateQuery(hql).SetInt32("idNhom", stt);
            return (query.List<T>() as List<T>);
        }

        /// <summary>
        /// Thay doi cau truc ma ao cua entity
        /// Replace ky tu "_" thanh "^"
        /// </summary>
        public void UpdateMaAoDanhMuc()
        {
            // Every set is loaded into a list before the transaction opens, so the loops below
            // iterate over fixed lists while Merge runs.
            List<DM_ChiTiet> lstDanhMucChiTiet = (from c in normalSession.Query<DM_ChiTiet>() select c).ToList();
            List<DM_ChiTietCongNo> lstDanhMucChiTietCongNo = (from c in normalSession.Query<DM_ChiTietCongNo>() select c).ToList();
            List<DM_ChiTietVatTu> lstDanhMucChiTietVatTu = (from c in normalSession.Query<DM_ChiTietVatTu>() select c).ToList();
            List<DM_ChiTietTaiSan> lstDanhMucChiTietTaiSan = (from c in normalSession.Query<DM_ChiTietTaiSan>() select c).ToList();
            List<DM_ChiTietHopDong> lstDanhMucChiTietHopDong = (from c in normalSession.Query<DM_ChiTietHopDong>() select c).ToList();
            List<DM_ChiTietLai> lstDanhMucChiTietLai = (from c in normalSession.Query<DM_ChiTietLai>() select c).ToList();

            // All six entity types are rewritten in one transaction, so nothing is committed
            // unless every loop finishes.
            using (ITransaction transaction = normalSession.BeginTransaction())
            {
                foreach (DM_ChiTiet danhMuc in lstDanhMucChiTiet)
                {
                    // Example: "01_02_03" becomes "01^02^03". Every row needs a non-null MaAo, or
                    // Replace throws before Commit is reached.
                    danhMuc.MaAo = danhMuc.MaAo.Replace("_", "^");
                    normalSession.Merge(danhMuc);
                }

                foreach (DM_ChiTietCongNo danhMuc in lstDanhMucChiTietCongNo)
                {
                    danhMuc.MaAo = danhMuc.MaAo.Replace("_", "^");
                    normalSession.Merge(danhMuc);
                }

                foreach (DM_ChiTietVatTu danhMuc in lstDanhMucChiTietVatTu)
                {
                    danhMuc.MaAo = danhMuc.MaAo.Replace("_", "^");
                    normalSession.Merge(danhMuc);
                }

                foreach (DM_ChiTietTaiSan danhMuc in lstDanhMucChiTietTaiSan)
                {
                    danhMuc.MaAo = danhMuc.MaAo.Replace("_", "^");
                    normalSession.Merge(danhMuc);
                }

                foreach (DM_ChiTietHopDong danhMuc in lstDanhMucChiTietHopDong)
                {
                    danhMuc.MaAo = danhMuc.MaAo.Replace("_", "^");
                    normalSession.Merge(danhMuc);
                }

                foreach (DM_ChiTietLai danhMuc in lstDanhMucChiTietLai)
                {
                    danhMuc.MaAo = danhMuc.MaAo.Replace("_", "^");
                    normalSession.Merge(danhMuc);
                }

                transaction.Commit();
            }
        }
        /// <summary>
        /// Returns null when no DM_ChiTiet has this ID.
        /// </summary>
        public DM_ChiTiet getDanhMucTheoID(Guid id)
        {
            var r = (from c in normalSession.Query<DM_ChiTiet>()
                     where c.ID == id
                     select c).FirstOrDefault();
            return r;

        }

        #region Entity Danh Muc Chi Tiet
        public IList<DM_ChiTiet> getDanhMucChiTiet()
        {
            var ct = (from c in normalSession.Query<DM_ChiTiet>()
                      select c).ToList();
            return ct;

        }

        /// <summary>
        /// Bulk HQL delete runs straight against the database. Instances already loaded in the
        /// session are not removed from it.
        /// </summary>
        public void HDelete(Guid ID)
        {
            string hql = "delete DM_ChiTiet ar  where ar.ID = :idNhom";
            normalSession.CreateQuery(hql).SetGuid("idNhom", ID).ExecuteUpdate();

        }

        public IList<DM_ChiTiet> ListDetail()
        {
            var r = (from c in normalSession.Query<DM_ChiTiet>()
                     orderby c.Ma
                     select c).ToList();
            return r;
        }
        #region Phuc
        /// <summary>
        /// Criteria on the property "IDNhom" of T, so T's mapping must contain that property.
        /// </summary>
        public List<T> GetByIDNhom(object IDNhom)
        {

            return (normalSession.CreateCriteria(typeof(T))
                .Add(Restrictions.Eq("IDNhom", IDNhom))).List<T>() as List<T>;
        }
        #endregion
        /// <summary>
        /// Calls the base Save once per item with no transaction opened here, and returns the
        /// results in input order.
        /// </summary>
        public IList<T> SaveAll(IList<T> items)
        {
            IList<T> result = new List<T>();
            foreach (T item in items)
            {
                result.Add(Save(item));
            }
            return result;
        }

        /// <summary>
        /// Same as SaveAll, but all saves share one transaction that is committed after the last
        /// item.
        /// </summary>
        public IList<T> SaveList(IList<T> items)
        {
            IList<T> result = new List<T>();

            using (var transaction = normalSession.BeginTransaction())
            {
                foreach (T item in items)
                {
                    result.Add(Save(item));
                }
                transaction.Commit();
            }
            return result;
        }
        /// <summary>
        /// UniqueResult gives the default value when nothing matches and throws when more than one
        /// row matches.
        /// </summary>
        public T GetObjectByID(Guid idType)
        {

            ICriteria criteria = normalSession.CreateCriteria(typeof(T))
                                      .Add(Restrictions.Eq("ID", idType));
            return criteria.UniqueResult<T>();
        }
        /// <summary>
        /// The Contains filter lets LINQ translate the ID list into a set-membership condition in
        /// the query.
        /// </summary>
        public IList<DM_ChiTiet> GetList(List<Guid> listID)
        {
            var lst = (from c in normalSession.Query<DM_ChiTiet>()
                       where listID.Contains(c.ID)
                       select c).ToList();
            return lst;

        }

        #endregion

        #region Entity Danh Muc
        /// <summary>
        /// Clear empties the first-level cache so rows are read fresh. It also detaches every
        /// previously loaded entity and drops any unflushed changes.
        /// </summary>
        public IList<DM_ChiTiet> getDanhMucByIDNhom(DMS_NhomChiTiet nhomChiTiet)
        {
            normalSession.Clear();
            var retVal = (from c in normalSession.Query<DM_ChiTiet>()
                          where c.DMS_NhomChiTiet.ID == nhomChiTiet.ID
                          orderby c.MaAo
                          select c).ToList();

            return retVal;
        }

        public IList<DM_ChiTiet> getDanhMucByID(DM_ChiTiet ct)
        {
            var retVal = (from c in normalSession.Query<DM_ChiTiet>()
                          where c.ID == ct.ID
                          select c).ToList();
            return retVal;
        }

        public IList<DM_ChiTiet> getDanhMucDuaVaoID(Guid ID)
        {
            // Clears the session for the same fresh-read reason as getDanhMucByIDNhom, with the
            // same detaching effect.
            normalSession.Clear();
            var retVal = (from c in normalSession.Query<DM_ChiTiet>()
                          where c.ID == ID
                          select c).ToList();
            return retVal;
        }

        /// <summary>
        /// Finds other rows in the same group that share the code Ma, excluding the row ID itself.
        /// The result is empty when the code is unique within the group.
        /// </summary>
        public IList<DM_ChiTiet> getDanhMucByMa(string Ma, Guid MaNhom, Guid ID)
        {
            var retVal = (from c in normalSession.Query<DM_ChiTiet>()
                          where (c.Ma == Ma &&
                          c.DMS_NhomChiTiet.ID == MaNhom
                          && c.ID != ID)
                          select c).ToList();

            return retVal;
        }

        /// <summary>
        /// Returns every detail row except the one with this ID, across all groups.
        /// </summary>
        public IList<DM_ChiTiet> getNoDeDMChiTietByID(Guid ID)
        {
            var retVal = (from c in normalSession.Query<DM_ChiTiet>()
                          where c.ID != ID
                          select c).ToList();
            return retVal;
        }

        public IList<DM_ChiTiet> getNoDeDMChiTiet(Guid IDNhom)
        {
            var retVal = (from c in normalSession.Query<DM_ChiTiet>()
                          where c.DMS_NhomChiTiet.ID == IDNhom
                          select c).ToList();
            return retVal;
        }

        /// <summary>
        /// Cha holds the parent's ID, so this returns the parent of ct, or an empty list when ct
        /// has no matching parent.
        /// </summary>
        public IList<DM_ChiTiet> GetDMCTByID_MaCha(DM_ChiTiet ct)
        {
            var r = (from c in normalSession.Query<DM_ChiTiet>()
                     where c.ID == ct.Cha
                     select c).ToList();
            return r;
        }



        public IList<DM_ChiTiet> LoadCayDMChiTiet(DM_ChiTiet ct, DMS_NhomChiTiet nhomChiTiet)
        {
            // Flush pushes pending changes to the database so the query sees them.
            normalSession.Flush();
            // Returns the subtree rooted at ct in the given group. With MaAo "01" it matches "01",
            // "01^05" and "01^05^02" but not "010". Ordering by MaAo puts a parent before its
            // descendants, because a prefix sorts first. A null ct.MaAo becomes "", which matches
            // empty codes and codes starting with "^".
            var retval = (from c in normalSession.Query<DM_ChiTiet>()
                          orderby c.MaAo
                          where (c.DMS_NhomChiTiet == nhomChiTiet && (c.MaAo == ("" + ct.MaAo) || c.MaAo.StartsWith((ct.MaAo + "").Trim() + "^")))
                          select c).ToList();
            return retval;
        }

        /// <summary>
        /// Lists every row in the group except ID, for example as parent candidates.
        /// </summary>
        public IList<DM_ChiTiet> getDanhMucByMaCha(Guid ID, DMS_NhomChiTiet nhomChiTiet)
        {
            var retVal = (from c in normalSession.Query<DM_ChiTiet>()
                          where (c.ID != ID &&
                          c.DMS_NhomChiTiet.ID == nhomChiTiet.ID)
                          select c).ToList();
            return retVal;
        }

        /// <summary>
        /// Returns ct itself together with its direct children, the rows whose Cha is ct.ID.
        /// Grandchildren are not included.
        /// </summary>
        public IList<DM_ChiTiet> GetDMChitietDVMaAo(DM_ChiTiet ct)
        {
            var retVal = (from c in normalSession.Query<DM_ChiTiet>()
                          where (c.Cha == ct.ID || c.ID == ct.ID)
                          select c).ToList();
            return retVal;
        }

        /// <summary>
        /// A null ct does nothing. Otherwise the row is removed by bulk HQL delete, like HDelete.
        /// </summary>
        public void DeleteDanhMuc(DM_ChiTiet ct)
        {
            string hql = "delete from DM_ChiTiet ar where ar.ID = :idNhom";
            if (ct != null)
            {
                normalSession.CreateQuery(hql).SetGuid("idNhom", ct.ID).ExecuteUpdate();
            }

        }
        #endregion
        /// <summary>
        /// A null item is ignored. Get loads the stored row by ID: when it exists, Merge copies
        /// item's state onto that persistent instance, which avoids attaching a second instance
        /// with the same ID; otherwise Save inserts item.
        /// </summary>
        public void SaveRow(DM_ChiTiet item)
        {
            if (item != null)
            {
                using (var transaction = normalSession.BeginTransaction())
                {
                    //if tuong ung voi 1 d/m trong database => merge
                    //if khac voi d/m trong database => save

                    if (normalSession.Get<DM_ChiTiet>(item.ID) != null)
                    {
                        normalSession.Merge(item);
                    }
                    else
                    {
                        normalSession.Save(item);
                    }
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Applies the same Get-then-Merge-or-Save rule to each item, all inside one transaction
        /// committed after the loop.
        /// </summary>
        public void SavelistDMCT(IList<DM_ChiTiet> lstct)
        {
            using (var transaction = normalSession.BeginTransaction())
            {
                foreach (DM_ChiTiet item in lstct)
                {
                    //if tuong ung voi 1 d/m trong database => merge
                    //if khac voi d/m trong database => save
                    if (normalSession.Get<DM_ChiTiet>(item.ID) != null)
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
    }
}
