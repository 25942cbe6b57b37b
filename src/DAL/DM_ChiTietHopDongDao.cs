/*
 * Reads and writes DM_ChiTietHopDong rows through NHibernate, using the session handed to the
 * constructor. Queries filter by group, ID, code or parent. Some queries call Clear first, so the
 * rows are reloaded from the database instead of being taken from the session cache.
 * GetDMCayThuMucHopDong treats MaAo as a tree path whose levels are joined by '^': a node matches
 * itself and every code that begins with its trimmed MaAo plus '^'. Saves check whether the row
 * already exists, then merge it or insert it, and commit inside a transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate.Linq;
using Daldadex.Common;
using Daldadex.Common.Entity;
using Daldadex.DAL;
using NHibernate.Transform;
using NHibernate;
using NHibernate.Criterion;

namespace Daldadex.DAL
{
    public class DM_ChiTietHopDongDao : AbstractNHibernateDao<DM_ChiTietHopDong, Guid>
    {
        /// <summary>
        /// The same session passed to the base class. Clear calls here detach every entity loaded
        /// through it, including those held by other callers.
        /// </summary>
        ISession normalSession = null;
        public DM_ChiTietHopDongDao(ISession sessionConfig, IStatelessSession statelessSession)
            : base(sessionConfig, statelessSession) {
                this.normalSession = sessionConfig;
        }

        /// <summary>
        /// Danh sách hợp đồng theo nhóm
        /// </summary>
        /// <param name="nhomChiTiet"></param>
        /// <returns></returns>
        public IList<DM_ChiTietHopDong> getDMChiTietHopDong(DMS_NhomChiTiet nhomChiTiet)
        {
            // Clear evicts all tracked entities, so the results are read fresh and sorted by MaAo;
            // any pending unflushed changes in the session are dropped.
            normalSession.Clear();
            return normalSession.Query<DM_ChiTietHopDong>().Where(t => t.DM_ChiTiet.DMS_NhomChiTiet.ID == nhomChiTiet.ID).OrderBy(t => t.MaAo).ToList();
        }

        public IList<DM_ChiTietHopDong> getDMChiTietHopDongByID(DM_ChiTietHopDong cthd)
        {
            return normalSession.Query<DM_ChiTietHopDong>().Where(c => c.ID == cthd.ID).ToList();
        }

        /// <summary>
        /// Hàm lấy danh sách Chi tiêt theo ID
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public IList<DM_ChiTietHopDong> getDMChiTietHopDongByIDChiTiet(Guid ID)
        {
            normalSession.Clear();
            return normalSession.Query<DM_ChiTietHopDong>().Where(c => c.ID == ID).ToList();
        }

        public IList<DM_ChiTietHopDong> getDMCTHopDongByMa(string Ma, Guid MaNhom, Guid ID)
        {
            // Returns rows of group MaNhom that carry code Ma, excluding row ID, so an empty
            // result means no other row shares that code.
            return normalSession.Query<DM_ChiTietHopDong>().Where(c => c.Ma == Ma && c.IDNhom == MaNhom && c.ID != ID).ToList(); 
        }

        public IList<DM_ChiTietHopDong> getDMCTHopDongByKacID(Guid ID, DMS_NhomChiTiet nhomChiTiet)
        {
            // Returns every row of the group except the one with this ID.
            return normalSession.Query<DM_ChiTietHopDong>().Where(c => c.ID != ID && c.DM_ChiTiet.DMS_NhomChiTiet.ID == nhomChiTiet.ID).ToList(); 
        }

        // Danh sach Danh Muc Hop Dong theo cấu trúc cây thư mục (MaAo)
        public IList<DM_ChiTietHopDong> GetDMCayThuMucHopDong(string MaAo, DMS_NhomChiTiet nhomChiTiet)
        {   
            // Tìm kiếm trên trường MaAo thay vì Ma.
            return normalSession.Query<DM_ChiTietHopDong>()
                .OrderBy(c=>c.MaAo)
                .Where(c => c.DM_ChiTiet.DMS_NhomChiTiet == nhomChiTiet && (c.MaAo.StartsWith((MaAo + "").Trim() + "^") || c.MaAo == (MaAo + "").Trim() )).ToList();
        }

        //Danh sách Danh Muc Hop Dong theo ID cha
        public IList<DM_ChiTietHopDong> GetDMChitiethopdongDVMaAo(DM_ChiTietHopDong hd)
        {
            // Returns the node and its direct children (Cha equal to its ID) only, not
            // grandchildren.
            return normalSession.Query<DM_ChiTietHopDong>().Where(c => c.Cha == hd.ID || c.ID == hd.ID).ToList();
        }

        public void DeleteDMChiTietHopDong(DM_ChiTietHopDong cthd)
        {
            // The HQL delete runs straight against the database, so copies of the row already
            // loaded in the session stay in memory.
            string hql = "delete from DM_ChiTietHopDong ar where ar.ID=:idNhom";

            if (cthd != null)
            {
                normalSession.CreateQuery(hql).SetGuid("idNhom", cthd.ID).ExecuteUpdate();
            }
        }

        public void SaveRowChiTietHopDong(DM_ChiTietHopDong item)
        {
            if (item != null)
            {
                using (ITransaction transaction = normalSession.BeginTransaction())
                {
                    // Merge copies item's state onto the instance Get loaded, avoiding a second
                    // instance with the same ID in the session.
                    if (normalSession.Get<DM_ChiTietHopDong>(item.ID) != null)
                    {
                        normalSession.Merge<DM_ChiTietHopDong>(item);
                    }
                    else
                    {
                        normalSession.SaveOrUpdate(item);
                    }
                    transaction.Commit();
                }
            }
        }

        public void SaveListChiTietHopDong(List<DM_ChiTietHopDong> lsthd)
        {
            using (ITransaction transaction = normalSession.BeginTransaction())
            {
                // Everything runs in one transaction; if any Save or Merge throws, disposing the
                // uncommitted transaction rolls back the whole list.
                foreach (DM_ChiTietHopDong item in lsthd)
                {
                    if (normalSession.Get<DM_ChiTietHopDong>(item.ID) != null)
                    {
                        normalSession.Merge<DM_ChiTietHopDong>(item);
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
