/*
 * Reads and deletes records through the NHibernate session handed to the constructor: one read
 * returns all DMS_TinhChatTaiKhoan rows sorted by STT, another filters them by Ma, and two HQL
 * bulk deletes remove TB_DangKyTaiKhoan rows, either those whose Flag matches a given entity's Ma
 * or a single row by ID.
 */
using System.Collections.Generic;
using NHibernate;
using Daldadex.Common.Entity;
using NHibernate.Linq;
using System.Linq;
using NHibernate.Criterion;

namespace Daldadex.DAL
{
    public class DMS_TinhChatTaiKhoanDao : AbstractNHibernateDao<DMS_TinhChatTaiKhoan, System.Guid>
    {
        
        private ISession normalSession;
        public DMS_TinhChatTaiKhoanDao(ISession sessionConfig, IStatelessSession statelessSession) : base(sessionConfig, statelessSession) { normalSession = sessionConfig; }
        public List<DMS_TinhChatTaiKhoan> GetAllTCTaiKhoan()
        {
            ICriteria c = normalSession.CreateCriteria(typeof(DMS_TinhChatTaiKhoan));
            c.AddOrder(Order.Asc("STT"));
            return c.List<DMS_TinhChatTaiKhoan>() as List<DMS_TinhChatTaiKhoan>;
        }
        public List<DMS_TinhChatTaiKhoan> listTCTKByMa(string ma)
        {
            return normalSession.Query<DMS_TinhChatTaiKhoan>().Where(t => t.Ma == ma).ToList();
        }
        public void DeleteDangKyByTinhChat(DMS_TinhChatTaiKhoan tctk)
        {
            // Only tctk.Ma is used, and the bulk delete runs straight against the database, so
            // objects already loaded in the session are not updated.
            string str = "delete from TB_DangKyTaiKhoan ar where ar.Flag=:Ma";
            normalSession.CreateQuery(str).SetString("Ma", tctk.Ma).ExecuteUpdate();
        }
        public void DeleteByIDDangKy(System.Guid ID)
        {
            string str = "delete TB_DangKyTaiKhoan ar  where ar.ID = :id";
            normalSession.CreateQuery(str).SetGuid("id", ID).ExecuteUpdate();

        }
    }
}
