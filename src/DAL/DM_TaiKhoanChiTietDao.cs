namespace Daldadex.DAL
{
    using Daldadex.Common.Entity;
    using NHibernate;
    using NHibernate.Linq;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Data access for DM_TaiKhoanChiTiet rows, each linking one DM_TaiKhoan to one
    /// DMS_NhomChiTiet. Every query here runs on the session passed in as sessionConfig.
    /// </summary>
    public class DM_TaiKhoanChiTietDao : AbstractNHibernateDao<DM_TaiKhoanChiTiet, Guid>
    {
         private ISession normalSession;

         public DM_TaiKhoanChiTietDao(ISession sessionConfig, IStatelessSession statelessSession)
            : base(sessionConfig, statelessSession)
        {
            this.normalSession = sessionConfig;
        }

        public void SaveListTK(IList<DM_TaiKhoanChiTiet> items)
        {
            using (var trans = normalSession.BeginTransaction())
            {
                foreach (var ctTaiKhoan in items)
                {
                    if (items != null)
                    {
                        // Get loads any stored row into the session first. Merge then copies the
                        // passed item onto that loaded instance, which avoids holding two
                        // instances with the same ID in one session.
                        if (normalSession.Get<DM_TaiKhoanChiTiet>(ctTaiKhoan.ID) != null)
                            normalSession.Merge(ctTaiKhoan);
                        else
                            normalSession.SaveOrUpdate(ctTaiKhoan);
                    }
                }
                // A single commit after the loop, so all items are written together. An exception
                // before this point leaves the transaction uncommitted when it is disposed.
                trans.Commit();
            }
        }

        /// <summary>
        /// Lay danh sach tai khoan theo o nhom
        /// </summary>
        /// <param name="taiKhoan"></param>
        /// <returns></returns>
        public List<DMS_NhomChiTiet> GetByAccount(DM_TaiKhoan taiKhoan)
        {
            var query = (from t in normalSession.Query<DM_TaiKhoanChiTiet>()
                        where t.DM_TaiKhoan.IDTaiKhoan == taiKhoan.IDTaiKhoan
                        select t.DMS_NhomChiTiet).ToList();
            return query;
        }

        /// <summary>
        /// Tìm tất cả các dòng trong gói tin tương ứng với tài khoản được phân quyền
        /// </summary>
        /// <param name="taiKhoan"></param>
        /// <returns></returns>
        public List<DMS_NhomChiTiet> ListLikeAccount(DM_TaiKhoan taiKhoan)
        {
            string where = null;
            var length = taiKhoan.Ma.Length;
            // Adds one equality for each prefix of Ma, starting at three characters. For Ma "1311"
            // this gives "tk.Ma = :ma3 or tk.Ma = :ma4", bound to "131" and "1311", so groups
            // linked to the account or to any of its shorter parent codes are returned.
            for (var i = 3; i <= length; i++)
            {
                if (where == null)
                {
                    @where = @"tk.Ma = :ma" + i;
                }
                else
                {
                    @where += @" or tk.Ma = :ma" + i;
                }
            }
                // Groups with IsDelete equal to 1 are left out.
                string query = "select ar from DM_TaiKhoanChiTiet m inner join m.DMS_NhomChiTiet as ar " +
                           "inner join m.DM_TaiKhoan as tk where ar.IsDelete<>1 and (" + where + ")";
                IQuery iQuery = normalSession.CreateQuery(query);
                // Parameter names must match the ones built in the loop above, so both loops share
                // the same bounds.
                for (var i = 3; i <= length; i++)
                {
                    iQuery.SetString("ma" + i, taiKhoan.Ma.Substring(0, i));
                }
                return iQuery.List<DMS_NhomChiTiet>() as List<DMS_NhomChiTiet>;
        }

        /// <summary>
        /// Lay danh sach tai khoan theo o nhom nhom chi tiet
        /// </summary>
        /// <param name="nhomCT"></param>
        /// <returns></returns>
        public IList<DM_TaiKhoan> GetByGroup(DMS_NhomChiTiet nhomCT)
        {
            return ( from cc in normalSession.Query<DM_TaiKhoanChiTiet>() where cc.DMS_NhomChiTiet.ID == nhomCT.ID select cc.DM_TaiKhoan ).ToList();
        }

        /// <summary>
        /// Hàm lưu nhiều dòng
        /// </summary>
		/// <param name="list"></param>
        public void SaveAll(IList<DM_TaiKhoanChiTiet> list)
        {
            try
            {
                using (var transaction = normalSession.BeginTransaction())
                {
                    foreach (var item in list)
                    {
                        // Unlike SaveListTK, a new item goes through Save, which always inserts.
                        if (normalSession.Get<DM_TaiKhoanChiTiet>(item.ID) != null)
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
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
                // Rethrows with the original stack after writing the message.
                throw;
            }
        }

        /// <summary>
        /// Hàm lấy danh sách tài khoản chi tiết theo tài khoản
        /// </summary>
        /// <param name="tk"></param>
        public List<DM_TaiKhoanChiTiet> ListDetailAccount(DM_TaiKhoan tk)
        {
            var query = normalSession.Query<DM_TaiKhoanChiTiet>().Where(t => t.DM_TaiKhoan.IDTaiKhoan == tk.IDTaiKhoan);
            return query.ToList();
        }

        /// <summary>
        /// Hàm lấy danh sách tài khoản chi tiết theo nhóm chi tiết
        /// </summary>
        /// <param name="nct"></param>
        public IList<DM_TaiKhoanChiTiet> ListDetailAccount(DMS_NhomChiTiet nct)
        {
            // Clears the session, even when nct is null, so rows are re-read from the database.
            // Pending unflushed changes in this session are discarded. A null nct returns null,
            // not an empty list.
            normalSession.Clear();
            if (nct == null)
                return null;
            var query = normalSession.Query<DM_TaiKhoanChiTiet>().Where(tt => tt.DMS_NhomChiTiet.ID == nct.ID);
            return query.ToList();
        }

        /// <summary>
        /// Hàm xóa các dòng chi tiết không quản lý dư nợ, số dư, dư có.
        /// </summary>
        public void DelAll()
        {
            // This bulk delete runs directly in the database and does not update entities already
            // loaded in the session. A row is kept if any one of its three flags is true.
            var query = @"delete from DM_TaiKhoanChiTiet ar where ar.DuNo=false and ar.SoDu=false and ar.DuCo=false";
            IQuery iQuery = normalSession.CreateQuery(query);
            iQuery.ExecuteUpdate();
        }

        /// <summary>
        /// Hàm lấy các tài khoản có quản lý chi tiết từ tài khoản được chọn
        /// </summary>
        /// <param name="tk"></param>
        /// <returns></returns>
        public List<DM_TaiKhoan> ListGroupAccount(DM_TaiKhoan tk)
        {
            // A code longer than three characters returns only its three-character parent, so
            // "1311" gives "131". Otherwise it returns every account starting with those three
            // characters, so "131" gives "131", "1311" and so on.
            if (tk.Ma.Length > 3)
            {
                var query = normalSession.Query<DM_TaiKhoan>().Where(t => t.Ma == tk.Ma.Substring(0, 3));
                return query.ToList();
            }
            var query1 = normalSession.Query<DM_TaiKhoan>().Where( t => t.Ma.StartsWith(tk.Ma.Substring(0, 3)));
            return query1.ToList();
        }
    }
}
