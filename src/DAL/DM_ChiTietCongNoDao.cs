using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using Daldadex.Common.Entity;
using NHibernate.Criterion;
using NHibernate.Transform;
using NHibernate.Linq;

namespace Daldadex.DAL
{
    public class DM_ChiTietCongNoDao : AbstractNHibernateDao<DM_ChiTietCongNo, System.Guid>
    {
        ISession normalSession;

        public DM_ChiTietCongNoDao(ISession sessionConfig, IStatelessSession statelessSession)
            : base(sessionConfig, statelessSession)
        {
            normalSession = sessionConfig;
        }

        /// <summary>
        /// Hàm dùng để lấy chi tiết công nợ
        /// </summary>
        /// <param name="nhomChiTiet"></param>
        /// <returns></returns>
        public IList<DM_ChiTietCongNo> getDMCongNo(DMS_NhomChiTiet nhomChiTiet)
        {
            // Clear detaches every entity and drops unflushed changes in this session, so the list
            // is read fresh from the database.
            normalSession.Clear();
            // Ordering by MaAo puts a parent before its children, because a child's MaAo begins
            // with the parent's.
            return normalSession.Query<DM_ChiTietCongNo>().Where(t => t.DM_ChiTiet.DMS_NhomChiTiet.ID == nhomChiTiet.ID).OrderBy(t => t.MaAo).ToList();
        }

        /// <summary>
        /// Hàm lấy theo ID  chi tiêt công nợ
        /// </summary>
        /// <param name="ctcn"></param>
        /// <returns></returns>
        public IList<DM_ChiTietCongNo> getDMChiTietCongNoByID(DM_ChiTietCongNo ctcn)
        {
            return normalSession.Query<DM_ChiTietCongNo>().Where(c => c.ID == ctcn.ID).ToList();
        }

        /// <summary>
        /// Hàm lấy theo ID đơn vị ma ào
        /// </summary>
        /// <param name="ctcn"></param>
        /// <returns></returns>
        public IList<DM_ChiTietCongNo> GetDMChitietcongnoDVMaAo(DM_ChiTietCongNo ctcn)
        {
            // Returns the row itself plus its direct children by Cha, not deeper descendants.
            return normalSession.Query<DM_ChiTietCongNo>().Where(c =>  c.Cha ==ctcn.ID || c.ID == ctcn.ID).ToList();
        }

        /// <summary>
        /// Hàm lấy chi tiết công nợ theo ID chi tiêt
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public IList<DM_ChiTietCongNo> getDMChiTietCongNoByIDChiTiet(Guid ID)
        {
            // Flush writes pending changes so the query sees them.
            normalSession.Flush();
            return normalSession.Query<DM_ChiTietCongNo>().Where(c => c.ID == ID).ToList();
        }

        /// <summary>
        /// hàm lấy danh sách chi tiêt nguồn theo mã
        /// </summary>
        /// <param name="Ma"></param>
        /// <returns></returns>
        public IList<DM_ChiTietCongNo> getDMCTCongNoByMa(string Ma, Guid MaNhom, Guid ID)
        {
            // A non-empty result means another row in the same group, other than ID, already uses
            // this Ma.
            return normalSession.Query<DM_ChiTietCongNo>().Where(c => c.Ma == Ma && c.IDNhom == MaNhom && c.ID != ID).ToList();
        }

        /// <summary>
        /// Đếm số chi tiết nguồn trên kho.
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="nhomChiTiet"></param>
        /// <returns></returns>
        public IList<DM_ChiTietCongNo> getDMCTCongNoByKacID(Guid ID, DMS_NhomChiTiet nhomChiTiet)
        {
            // Every row of the group except the one with ID.
            return normalSession.Query<DM_ChiTietCongNo>().Where(c => c.ID != ID && c.DM_ChiTiet.DMS_NhomChiTiet.ID == nhomChiTiet.ID).ToList();
        }

        /// <summary>
        /// Vẽ cây theo mã ảo
        /// </summary>
        /// <param name="MaAo"></param>
        /// <param name="nhomChiTiet"></param>
        /// <returns></returns>
        public IList<DM_ChiTietCongNo> GetDMCayThuMucCongNo(string MaAo, DMS_NhomChiTiet nhomChiTiet)
        {
            // The "^" keeps sibling codes apart. For MaAo "01" this matches "01" and "01^03" but
            // not "010".
            string ss = MaAo + "^";
            // The association is compared with the nhomChiTiet entity, which matches by its
            // identifier.
            return normalSession.Query<DM_ChiTietCongNo>().OrderBy(c => c.MaAo).Where(c => c.DM_ChiTiet.DMS_NhomChiTiet == nhomChiTiet && (c.MaAo == MaAo || c.MaAo.StartsWith(ss))).ToList();
        }

        public void DeleteDMChiTietCN(DM_ChiTietCongNo ctcn)
        {
            // Bulk HQL delete bypasses the session and cascades and opens no transaction. A null
            // ctcn does nothing.
            String HQL = "delete from DM_ChiTietCongNo ar where ar.ID = :idNhom";
            if (ctcn != null)
            {
                normalSession.CreateQuery(HQL).SetGuid("idNhom", ctcn.ID).ExecuteUpdate();
            }
        }

        /// <summary>
        /// Hàm chỉ lưu một chi tiêt nguồn
        /// </summary>
        /// <param name="item"></param>
        public void SaveRowChiTietCongNo(DM_ChiTietCongNo item)
        {
            // A null item is ignored. Otherwise the row is upserted and committed in its own
            // transaction.
            if (item != null)
            {
                using (ITransaction transaction = this.normalSession.BeginTransaction())
                {

                    // Get loads any stored row first, so Merge copies onto it instead of attaching
                    // a duplicate instance.
                    if (normalSession.Get<DM_ChiTietCongNo>(item.ID) != null)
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
        }


        /// <summary>
        ///  Hàm chỉ lưu danh sách một chi tiêt nguồn
        /// </summary>
        /// <param name="listcn"></param>
        public void SaveRowListCN(IList<DM_ChiTietCongNo> listcn)
        {
            // One transaction for the whole list. If any item fails, disposing rolls back all of
            // them.
            using (ITransaction transaction = this.normalSession.BeginTransaction())
            {
                foreach (DM_ChiTietCongNo item in listcn)
                {

                    if (normalSession.Get<DM_ChiTietCongNo>(item.ID) != null)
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
