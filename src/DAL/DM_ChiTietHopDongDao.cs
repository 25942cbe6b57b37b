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
            normalSession.Clear();
            return normalSession.Query<DM_ChiTietHopDong>().Where(t => t.DM_ChiTiet.DMS_NhomChiTiet.ID == nhomChiTiet.ID).OrderBy(t => t.MaAo).ToList();
        }

        public IList<DM_ChiTietHopDong> getDMChiTietHopDongByID(Daldadex.Common.Entity.DM_ChiTietHopDong cthd)
        {
            List<DM_ChiTietHopDong> rtn = normalSession.Query<DM_ChiTietHopDong>().Where(c => c.ID == cthd.ID).ToList();
            return rtn;
        }

        /// <summary>
        /// Hàm lấy danh sách Chi tiêt theo ID
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public IList<DM_ChiTietHopDong> getDMChiTietHopDongByIDChiTiet(Guid ID)
        {
            normalSession.Clear();
            List<DM_ChiTietHopDong> hdong = normalSession.Query<DM_ChiTietHopDong>().Where(c => c.ID == ID).ToList();
            return hdong;
        }

        public IList<DM_ChiTietHopDong> getDMCTHopDongByMa(string Ma, Guid MaNhom, Guid ID)
        {
            List<DM_ChiTietHopDong> hdong = normalSession.Query<DM_ChiTietHopDong>().Where(c => c.Ma == Ma && c.IDNhom == MaNhom && c.ID != ID).ToList();
            return hdong; 
        }

        public IList<DM_ChiTietHopDong> getDMCTHopDongByKacID(Guid ID, DMS_NhomChiTiet nhomChiTiet)
        {
            List<DM_ChiTietHopDong> hdong = normalSession.Query<DM_ChiTietHopDong>().Where(c => c.ID != ID && c.DM_ChiTiet.DMS_NhomChiTiet.ID == nhomChiTiet.ID).ToList();
            return hdong; 
        }

        // Danh sach Danh Muc Hop Dong theo cấu trúc cây thư mục (MaAo)
        public IList<DM_ChiTietHopDong> GetDMCayThuMucHopDong(string MaAo, DMS_NhomChiTiet nhomChiTiet)
        {   
            // Tìm kiếm trên trường MaAo thay vì Ma.
            List<DM_ChiTietHopDong> rtn = null;
            rtn = normalSession.Query<DM_ChiTietHopDong>()
                .OrderBy(c=>c.MaAo)
                .Where(c => c.DM_ChiTiet.DMS_NhomChiTiet == nhomChiTiet && (c.MaAo.StartsWith((MaAo + "").Trim() + "^") || c.MaAo == (MaAo + "").Trim() )).ToList();

            return rtn;
        }

        //Danh sách Danh Muc Hop Dong theo ID cha
        public IList<DM_ChiTietHopDong> GetDMChitiethopdongDVMaAo(DM_ChiTietHopDong hd)
        {
            List<DM_ChiTietHopDong> rtn = null;
            rtn = normalSession.Query<DM_ChiTietHopDong>().Where(c => c.Cha == hd.ID || c.ID == hd.ID).ToList();
            return rtn;
        }

        public void DeleteDMChiTietHopDong(DM_ChiTietHopDong cthd)
        {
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
