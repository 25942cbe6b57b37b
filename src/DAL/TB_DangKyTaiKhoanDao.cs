/*
 * Reads and saves TB_DangKyTaiKhoan registrations linked to DM_TaiKhoan accounts through the
 * NHibernate session kept from the constructor. The two save methods share one body: in a single
 * transaction, each registration's account is replaced by a session-bound reference, and the
 * registration is then merged onto its stored copy or saved as new.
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
            // Matches registrations whose account code is a prefix of the given account's code;
            // for the code "1121" this returns registrations on "1", "11", "112" and "1121".
            return normalSession.Query<TB_DangKyTaiKhoan>().Where(t => taiKhoan.Ma.StartsWith(t.DM_TaiKhoan.Ma)).ToList();
        }

        public void SaveDangKyTaiKhoan(List<TB_DangKyTaiKhoan> items)
        {
            using (ITransaction tran = normalSession.BeginTransaction())
            {
                foreach (TB_DangKyTaiKhoan dangKy in items)
                {
                    if (items != null)
                    {
                        if (dangKy.DM_TaiKhoan != null)
                        {
                            // Load returns a reference tied to this session, usually a proxy
                            // obtained without a select, so the registration points at a session
                            // instance rather than the caller's account object.
                            dangKy.DM_TaiKhoan = normalSession.Load<DM_TaiKhoan>(dangKy.DM_TaiKhoan.IDTaiKhoan);
                        }
                        // If the ID is already stored, Merge copies the item's state onto the
                        // loaded copy; otherwise SaveOrUpdate inserts it.
                        if (normalSession.Get<TB_DangKyTaiKhoan>(dangKy.ID) != null)
                        {
                            normalSession.Merge(dangKy);
                        }
                        else
                        {
                            normalSession.SaveOrUpdate(dangKy);
                        }
                    }
                }
                tran.Commit();
            }
        }

        public IList<TB_DangKyTaiKhoan> GetDangKyTK(DM_TaiKhoan tk)
        {
            // Keeps only registrations on this exact account whose Flag is none of the four listed
            // values.
            return normalSession.Query<TB_DangKyTaiKhoan>().Where(t => t.DM_TaiKhoan.IDTaiKhoan == tk.IDTaiKhoan && t.Flag != "NHOM" && t.Flag != "NO_TP" && t.Flag != "NHOMPS"&& t.Flag != "NO_TSKH") .ToList();
        }
        public void SaveSelectDangKyTaiKhoan(IList<TB_DangKyTaiKhoan> items)
        {
            using (ITransaction tran = normalSession.BeginTransaction())
            {
                foreach (TB_DangKyTaiKhoan dangKy in items)
                {
                    if (items != null)
                    {
                        if (dangKy.DM_TaiKhoan != null)
                        {
                            dangKy.DM_TaiKhoan = normalSession.Load<DM_TaiKhoan>(dangKy.DM_TaiKhoan.IDTaiKhoan);
                        }
                        // Same steps as SaveDangKyTaiKhoan, but this method accepts any IList
                        // rather than only a List.
                        if (normalSession.Get<TB_DangKyTaiKhoan>(dangKy.ID) != null)
                        {
                            normalSession.Merge(dangKy);
                        }
                        else
                        {
                            normalSession.SaveOrUpdate(dangKy);
                        }
                    }
                }
                tran.Commit();
            }
        }
        #endregion
    }
}
