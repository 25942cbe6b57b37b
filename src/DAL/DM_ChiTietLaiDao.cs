using System;
using System.Collections.Generic;
using NHibernate;
using Daldadex.Common.Entity;
using System.Linq;
using NHibernate.Linq;

namespace Daldadex.DAL
{
    /// <summary>
    /// Data access for DM_ChiTietLai rows. Every method uses the stateful session passed to the
    /// constructor, not the stateless one.
    /// </summary>
    public class DM_ChiTietLaiDao : AbstractNHibernateDao<DM_ChiTietLai, Guid>
    {
        #region <<DM_ChiTietLai>>
        private ISession normalSession;
        public DM_ChiTietLaiDao(ISession sessionConfig, IStatelessSession statelessSession)
            : base(sessionConfig, statelessSession)
        {
            normalSession = sessionConfig;
        }
        /// <summary>
        /// Get DM Chi tiết lãi
        /// </summary>
        public IList<DM_ChiTietLai> getDMChiTietLai(DMS_NhomChiTiet nhomChiTiet)
        {

            // Clear evicts everything the shared session tracks, including unflushed changes made
            // through other DAOs on it, so the list is read from the database and not from the
            // session cache.
            normalSession.Clear();
            return normalSession.Query<DM_ChiTietLai>().Where(t => t.DM_ChiTiet.DMS_NhomChiTiet.ID == nhomChiTiet.ID).OrderBy(t => t.MaAo).ToList();
        }

        /// <summary>
        /// Lấy thông tin dòng chi tiết lãi theo ID
        /// </summary>
        public IList<DM_ChiTietLai> getDMChiTietLaiByID(DM_ChiTietLai ctl)
        {
            return normalSession.Query<DM_ChiTietLai>().Where(c => c.ID == ctl.ID).ToList();
        }

        public IList<DM_ChiTietLai> getDMChiTietLaiByIDChiTiet(Guid ID)
        {
            // Flush writes pending changes first, so the query sees rows saved but not yet
            // committed in this session.
            normalSession.Flush();
            return normalSession.Query<DM_ChiTietLai>().Where(c => c.ID== ID).ToList();
        }

        /// <summary>
        /// Lấy lãi theo Mã để kiểm tra buildtree
        /// </summary>
        public IList<DM_ChiTietLai> getDMCTLaiByMa(string Ma, Guid MaNhom, Guid ID)
        {
            // Same Ma in the same group, excluding the row itself. An empty list means no other
            // row in that group has this code.
            return normalSession.Query<DM_ChiTietLai>().Where(c => c.Ma == Ma && c.IDNhom == MaNhom && c.ID != ID).ToList();
        }
        /// <summary>
        /// Lấy thông tin theo lãi đó có lãi cha hay không
        /// </summary>
        public IList<DM_ChiTietLai> getDMCTLaiByKacID(Guid ID, DMS_NhomChiTiet nhomChiTiet)
        {
            return normalSession.Query<DM_ChiTietLai>().Where(c => c.ID != ID && c.DM_ChiTiet.DMS_NhomChiTiet.ID == nhomChiTiet.ID).ToList();
        }

        /// <summary>
        /// Lấy giá trị cây mục lãi cần điều chỉnh
        /// </summary>
        public IList<DM_ChiTietLai> GetDMCayThuMucLai(string MaAo, DMS_NhomChiTiet nhomChiTiet)
        {
            // Matches the node itself and every descendant whose MaAo starts with the node's MaAo
            // plus "^". For example, "01" matches "01" and "01^03" but not "010". Adding "" turns
            // a null MaAo into an empty string.
            List<DM_ChiTietLai> lstquery = normalSession.Query<DM_ChiTietLai>()
                .OrderBy(c => c.MaAo)
                .Where(c => c.DM_ChiTiet.DMS_NhomChiTiet == nhomChiTiet && (c.MaAo == MaAo + "" || c.MaAo.StartsWith(MaAo + "" + "^"))).ToList();
            return lstquery;
        }

        /// <summary>
        /// Lấy mục lãi và các mục lãi con trực tiếp
        /// </summary>
        public IList<DM_ChiTietLai> GetDMChitietLaiDVMaAo(DM_ChiTietLai lai)
        {
            // Only the row and its direct children (Cha equal to its ID). Deeper descendants are
            // not returned.
            List<DM_ChiTietLai> lstquery = normalSession.Query<DM_ChiTietLai>()
                    .Where(c => c.Cha == lai.ID || c.ID == lai.ID).ToList();
            return lstquery;
        }
        /// <summary>
        /// Xóa dòng chi tiết lãi
        /// </summary>
        public void DeleteDMChiTietLai(DM_ChiTietLai ctl)
        {
            // A bulk HQL delete does not cascade and does not evict an instance already loaded in
            // the session.
            string hql = @"delete from DM_ChiTietLai ar where ar.ID=:idNhom";
            if (ctl != null)
            {
                normalSession.CreateQuery(hql)
                       .SetGuid("idNhom", ctl.ID).ExecuteUpdate();
            }

        }
        #endregion

        #region <<DM_ChiTietLai>>

        /// <summary>
        /// Lưu theo hàng chi tiết lãi (Hàm Save từ Direct)
        /// </summary>
        public void SaveRowChiTietLai(DM_ChiTietLai item)
        {
            if (item != null)
            {
                using (ITransaction tran = normalSession.BeginTransaction())
                {
                    // Get puts any existing row into the session. Merge then copies the detached
                    // item onto that instance instead of attaching a second object with the same
                    // ID. The item passed in stays detached.
                    if (normalSession.Get<DM_ChiTietLai>(item.ID) != null)
                        normalSession.Merge(item);
                    else
                    {
                        normalSession.SaveOrUpdate(item);
                    }
                    tran.Commit();
                }
            }

        }

        /// <summary>
        /// Lưu danh sách chi tiết lãi
        /// </summary>
        public void SaveListChiTietLai(List<DM_ChiTietLai> lstlai)
        {
            // All rows are saved in one transaction. An empty list commits nothing, and a null
            // list throws at the foreach.
            using (ITransaction tran = normalSession.BeginTransaction())
            {
                foreach (DM_ChiTietLai lai in lstlai)
                {
                    if (normalSession.Get<DM_ChiTietLai>(lai.ID) != null)
                        normalSession.Merge(lai);
                    else
                    {
                        normalSession.SaveOrUpdate(lai);
                    }

                }
                tran.Commit();
            }
        }
        #endregion
    }
}
