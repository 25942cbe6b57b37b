/*
 * Reads and writes DM_HeThongHinhAnh records through the NHibernate ISession given to the
 * constructor, which is kept in normalSession and shared by every method here. SaveAll inserts or
 * merges one record inside its own transaction. The query methods filter by MALOAI, CHA or MA, and
 * GetAllImage reads DMS_ThuVienAnh rows through the same session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldadex.Common.Entity;
using NHibernate;
using NHibernate.Linq;
namespace Daldadex.DAL
{
    public class DM_HeThongHinhAnhDao : AbstractNHibernateDao<DM_HeThongHinhAnh, Guid>
    {
        ISession normalSession;
        public DM_HeThongHinhAnhDao(ISession sessionConfig, IStatelessSession statelessSession)
            : base(sessionConfig, statelessSession)
        {
            normalSession = sessionConfig;

        }
        public void SaveAll(DM_HeThongHinhAnh item)
        {
            using (ITransaction tran = normalSession.BeginTransaction())
            {
                // Get loads any existing row with this ID into the session, so Merge copies the
                // item's state onto that loaded instance; when no row exists, the item is saved as
                // new.
                if (normalSession.Get<DM_HeThongHinhAnh>(item.ID) != null)
                {
                    normalSession.Merge(item);
                }
                else
                {
                    normalSession.Save(item);
                }
                tran.Commit();
            }
        }

        public IList<DM_HeThongHinhAnh> GetAll()
        {
            return normalSession.Query<DM_HeThongHinhAnh>().ToList();
        }
        //Lấy tất cả các đối tượng có trong HeThongHinhAnh theo MaLoai
        public IList<DM_HeThongHinhAnh> GetHeThongAnhTheoMaLoai(string MaLoai)
        {
            // Clear evicts every entity from the shared session, so the query returns newly loaded
            // objects, and any unflushed changes pending in that session are discarded.
            normalSession.Clear();
            return (from cc in normalSession.Query<DM_HeThongHinhAnh>()
                    where (cc.MALOAI == MaLoai)
                    select cc).ToList();
        }
        //Lay tat ca các đối tượng có trong HeThongHinhAnh theo CHA
        public IList<DM_HeThongHinhAnh> GetHeThongTheoCha(Guid CHA)
        {
            return normalSession.Query<DM_HeThongHinhAnh>().Where(cc => cc.CHA == CHA).ToList();
        }

        //Lay đối tượng DM_HeThongHinhAnh theo MA
        public DM_HeThongHinhAnh GetHeThongTheoMa(string Ma)
        {
            return normalSession.Query<DM_HeThongHinhAnh>().Where(cc => cc.MA == Ma).FirstOrDefault();
        }


        //trả về tất cả các đối tượng trong ThuVienAnh
        public IList<DMS_ThuVienAnh> GetAllImage()
        {
            return normalSession.Query<DMS_ThuVienAnh>().ToList();
        }
    }
}
