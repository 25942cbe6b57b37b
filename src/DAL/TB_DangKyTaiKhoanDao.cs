using System;
using System.Collections.Generic;
using System.Linq;
using Daldadex.Common.Entity;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;
 

namespace Daldadex.DAL
{
    public class TB_DangKyTaiKhoanDao : AbstractNHibernateDao<TB_DangKyTaiKhoan, Guid>
    {
        private ISession normalSession;
        #region IHType Members


        public TB_DangKyTaiKhoanDao(ISession sessionConfig, IStatelessSession statelessSession)
            : base(sessionConfig, statelessSession) 
        {
            normalSession = sessionConfig;
        }

        public IList<TB_DangKyTaiKhoan> GetByIDTaiKhoan(DM_TaiKhoan taiKhoan)
        {
            return normalSession.Query<TB_DangKyTaiKhoan>().Where(t => taiKhoan.Ma.StartsWith(t.DM_TaiKhoan.Ma)).ToList();
        }

        public void SaveDangKyTaiKhoan(List<TB_DangKyTaiKhoan> item)
        {
            using (ITransaction tran = normalSession.BeginTransaction())
            {
                foreach (TB_DangKyTaiKhoan tTB_DangKyTaiKhoan in item)
                {
                    if (item != null)
                    {
                        if (tTB_DangKyTaiKhoan.DM_TaiKhoan != null)
                        {
                            tTB_DangKyTaiKhoan.DM_TaiKhoan = normalSession.Load<DM_TaiKhoan>(tTB_DangKyTaiKhoan.DM_TaiKhoan.IDTaiKhoan);
                        }
                        if (normalSession.Get<TB_DangKyTaiKhoan>(tTB_DangKyTaiKhoan.ID) != null)
                        {
                            normalSession.Merge(tTB_DangKyTaiKhoan);
                        }
                        else
                        {
                            normalSession.SaveOrUpdate(tTB_DangKyTaiKhoan);
                        }
                    }
                }
                tran.Commit();
            }
        }

        public IList<TB_DangKyTaiKhoan> GetDangKyTK(DM_TaiKhoan tk)
        {
            return normalSession.Query<TB_DangKyTaiKhoan>().Where(t => t.DM_TaiKhoan.IDTaiKhoan == tk.IDTaiKhoan && t.Flag != "NHOM" && t.Flag != "NO_TP" && t.Flag != "NHOMPS"&& t.Flag != "NO_TSKH") .ToList();
        }
        public void SaveSelectDangKyTaiKhoan(IList<TB_DangKyTaiKhoan> item)
        {
            using (ITransaction tran = normalSession.BeginTransaction())
            {
                foreach (TB_DangKyTaiKhoan tTB_DangKyTaiKhoan in item)
                {
                    if (item != null)
                    {
                        if (tTB_DangKyTaiKhoan.DM_TaiKhoan != null)
                        {
                            tTB_DangKyTaiKhoan.DM_TaiKhoan = normalSession.Load<DM_TaiKhoan>(tTB_DangKyTaiKhoan.DM_TaiKhoan.IDTaiKhoan);
                        }
                        if (normalSession.Get<TB_DangKyTaiKhoan>(tTB_DangKyTaiKhoan.ID) != null)
                        {
                            normalSession.Merge(tTB_DangKyTaiKhoan);
                        }
                        else
                        {
                            normalSession.SaveOrUpdate(tTB_DangKyTaiKhoan);
                        }
                    }
                }
                tran.Commit();
            }
        }
        #endregion
    }
}
