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
            var q = normalSession.Query<DM_HeThongHinhAnh>();
            var ComboBoxList = (from cc in q select cc).ToList<DM_HeThongHinhAnh>();
            return ComboBoxList;
        }
        //Lấy tất cả các đối tượng có trong HeThongHinhAnh theo MaLoai
        public IList<DM_HeThongHinhAnh> GetHeThongAnhTheoMaLoai(string MaLoai)
        {
            var FormList = new List<DM_HeThongHinhAnh>();
            normalSession.Clear();
            FormList = (from cc in normalSession.Query<DM_HeThongHinhAnh>()
                        where (cc.MALOAI == MaLoai)
                        select cc).ToList();

            return FormList;
        }
        //Lay tat ca các đối tượng có trong HeThongHinhAnh theo CHA
        public IList<DM_HeThongHinhAnh> GetHeThongTheoCha(Guid CHA)
        {
            IList<DM_HeThongHinhAnh> ll = normalSession.Query<DM_HeThongHinhAnh>().Where(cc => cc.CHA == CHA).ToList();
            return ll;
        }

        //Lay đối tượng DM_HeThongHinhAnh theo MA
        public DM_HeThongHinhAnh GetHeThongTheoMa(string Ma)
        {
            DM_HeThongHinhAnh dm = null;
            dm = normalSession.Query<DM_HeThongHinhAnh>().Where(cc => cc.MA == Ma).FirstOrDefault();
            return dm;
        }


        //trả về tất cả các đối tượng trong ThuVienAnh
        public IList<DMS_ThuVienAnh> GetAllImage()
        {
            IList<DMS_ThuVienAnh> ll = normalSession.Query<DMS_ThuVienAnh>().ToList();
            return ll;
        }
    }
}
