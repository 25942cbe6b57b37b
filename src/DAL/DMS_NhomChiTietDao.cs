using System;
using System.Collections.Generic;
using System.Linq;
using Daldadex.Common.Entity;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;
using NHibernate.Type;

namespace Daldadex.DAL
{
    public class DMS_NhomChiTietDao:AbstractNHibernateDao<DMS_NhomChiTiet,Guid>
    {
        /// <summary>
        /// Every query in this class runs on this stateful session.
        /// </summary>
        private ISession normalSession;
        public DMS_NhomChiTietDao(ISession sessionConfig, IStatelessSession statelessSession)
            : base(sessionConfig, statelessSession)
        {
            normalSession = sessionConfig;
        }

        /// <summary>
        /// Tim danh sach danh muc theo tai khoan
        /// </summary>
        /// <param name="tk"></param>
        /// <returns></returns>
        public IList<DMS_NhomChiTiet> GetListDetail(DM_TaiKhoan tk)
        {
            // Matches links of tk's own account and of every account whose MaAo is a "^"-separated
            // prefix of tk's MaAo, so ancestors count. For example, tk "a^b^c" matches "a", "a^b"
            // and "a^b^c". The "^" keeps "a" from matching "ab". Groups of type 128 are left out
            // here and returned only by GetListKho.
            var ct = normalSession.Query<DM_TaiKhoanChiTiet>().Where(t => (tk.MaAo.StartsWith(t.DM_TaiKhoan.MaAo.Trim() + "^") || t.DM_TaiKhoan.MaAo == tk.MaAo) && t.DMS_NhomChiTiet.DMS_NhomType.TypeID != 128);

            // No Distinct, so a group linked through several matching accounts appears once per
            // link.
            return ct.Select(a => a.DMS_NhomChiTiet).ToList();
        }

        /// <summary>
        /// Tim danh muc kho theo tai khoan
        /// </summary>
        /// <param name="tk"></param>
        /// <returns></returns>
        public IList<DMS_NhomChiTiet> GetListKho(DM_TaiKhoan tk)
        {
            // Reverse of GetListDetail: tk is the prefix here, so tk's account and its descendants
            // match. For example, tk "a" matches "a", "a^b" and "a^b^c". Only type 128 groups are
            // returned.
            var ct = normalSession.Query<DM_TaiKhoanChiTiet>().Where(t => (t.DM_TaiKhoan.MaAo.StartsWith(tk.MaAo.Trim() + "^") || t.DM_TaiKhoan.MaAo == tk.MaAo) && t.DMS_NhomChiTiet.DMS_NhomType.TypeID == 128);

            return ct.Select(a => a.DMS_NhomChiTiet).ToList();
        }

        public void SaveRow(DMS_NhomChiTiet item)
        {
            // Same rule as SaveRowList for a single item: update when the ID already exists,
            // insert otherwise.
            using (ITransaction transaction = normalSession.BeginTransaction())
            {
                if (item != null && normalSession.Get<DMS_NhomChiTiet>(item.ID) != null)
                {
                    normalSession.Merge(item);
                }
                else
                {
                    normalSession.Save(item);
                }

                transaction.Commit();
            }
        }

        /// <summary>
        /// Load danh sách nhóm con theo cha
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public IList<DMS_NhomChiTiet> LoadNhomDVCha(Guid ID)
        {
            return normalSession.Query<DMS_NhomChiTiet>().Where(n => n.Cha == ID).ToList();
        }

        /// <summary>
        /// Load nhóm chi tiết theo ID
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public DMS_NhomChiTiet LoadDMS_NhomCT(Guid ID)
        {
            return normalSession.Query<DMS_NhomChiTiet>().Where(n => n.ID == ID).FirstOrDefault();
        }

        /// <summary>
        /// Lưu danh sách nhóm chi tiết
        /// </summary>
        /// <param name="list"></param>
        public void SaveRowList(List<DMS_NhomChiTiet> list)
        {
            using (ITransaction transaction = normalSession.BeginTransaction())
            {
                
                    foreach (DMS_NhomChiTiet item in list)
                    {
                        // Get loads any existing row into the session, and Merge then copies the
                        // item's state onto it. Rows not found are inserted with Save.
                        if (normalSession.Get<DMS_NhomChiTiet>(item.ID) != null)
                        {
                            normalSession.Merge(item);
                        }
                        else
                        {
                            normalSession.Save(item);
                        }
                    }
                    // Commit happens once after the whole list, so all items are stored together
                    // or none are if an exception leaves the transaction uncommitted.
                    transaction.Commit();                
            }
        }

        public IList<DMS_NhomChiTiet> ListFetchAll()
        {
            return normalSession.Query<DMS_NhomChiTiet>().ToList();
        }

        /// <summary>
        /// Load các nhóm con theo cha từ chuỗi mã ảo
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public IList<DMS_NhomChiTiet> LoadNhomTheoCha(Guid ID)
        {
            // Guid concatenation uses the default hyphenated lowercase format, so MaAo must store
            // the parent ID in that exact form for the prefix to match.
            return normalSession.Query<DMS_NhomChiTiet>().Where(n => n.MaAo.StartsWith(ID + "^")).ToList();
        }

        /// <summary>
        /// Load nhóm theo mã NC5
        /// </summary>
        /// <returns></returns>
        public DMS_NhomChiTiet LoadNhomTheoMaNC5()
        {
            
            // Returns null when no group has code "NC5". If several do, which one comes back is
            // not fixed, since no order is set.
            return normalSession.Query<DMS_NhomChiTiet>().FirstOrDefault(n => n.Ma=="NC5");
        }

        /// <summary>
        /// Load các nhóm chi tiết chưa dv danh mục
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public DMS_NhomChiTiet LoadNhomDVDanhMucCon(Guid ID)
        {
            // Returns the group whose DM_ChiTiets contains the given detail ID, or null if there
            // is none.
            return normalSession.Query<DMS_NhomChiTiet>().Where(n => n.DM_ChiTiets.Any(c => c.ID == ID)).FirstOrDefault();
        }


      
        /// <summary>
        /// LẤY DANH SÁCH CÁC NHÓM PHÂN LOẠI THEO 1 NHÓM PHÂN LOẠI TỔNG
        /// </summary>
        public List<DMS_NhomChiTiet> GetOptionById(Guid idType)
        {
            return normalSession.CreateCriteria(typeof(DMS_NhomChiTiet)).Add(Restrictions.Eq("IDNhom", idType)).List<DMS_NhomChiTiet>() as List<DMS_NhomChiTiet>;
        }


      /// <summary>
      /// LẤY DANH SÁCH CÁC NHÓM PHÂN LOẠI CHI TIẾT KHÁC ID
      /// </summary>
      /// <param name="id"></param>
      /// <returns></returns>
        public IList<DMS_NhomChiTiet> GetNhomCTKhacID(Guid id)
        {
            // Writes pending session changes first, so the query sees unsaved edits made in this
            // session.
            normalSession.Flush();
            return normalSession.Query<DMS_NhomChiTiet>().Where(n => n.ID!=id).ToList();
        }

        public DMS_NhomChiTiet GetNhomCTTheoID(Guid id)
        {
            return normalSession.Query<DMS_NhomChiTiet>().Where(n => n.ID ==id).FirstOrDefault();
        }

       
        public IList<DMS_NhomChiTiet> GetCha(Guid ID)
        {
            return normalSession.Query<DMS_NhomChiTiet>().Where(n => n.ID ==ID).ToList();
        }

        public IList<DMS_NhomChiTiet> GetNhomChaTheotrangThai()
        {
            return normalSession.Query<DMS_NhomChiTiet>().Where(n => n.TrangThaiCha==true).ToList();
        }
        public int LoadSTTMax()
        {
           // The cast to int? makes Max return null on an empty table instead of throwing, so an
           // empty table yields 0.
           return normalSession.Query<DMS_NhomChiTiet>().Select(d => (int?)d.STT).Max().GetValueOrDefault();
        }

        /// <summary>
        /// lấy nhóm theo id
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public DMS_NhomChiTiet GetNhomChiTietDVID(Guid ID)
        {
            return normalSession.Query<DMS_NhomChiTiet>().Where(d1 => d1.ID == ID).FirstOrDefault();
        }


        /// <summary>
        /// Save a list
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public IList<DMS_NhomChiTiet> SaveAll(IList<DMS_NhomChiTiet> items)
        {
            IList<DMS_NhomChiTiet> d = new List<DMS_NhomChiTiet>();
            foreach (DMS_NhomChiTiet item in items)
            {
                // Items failing Validate are skipped without notice, so the returned list can be
                // shorter than the input.
                if (item.Validate())
                {
                    d.Add(this.Save(item));
                }
            }
              return d;
        }

        /// <summary>
        /// Hàm lấy danh sách nhóm chi tiết
        /// </summary>
        /// <returns></returns>
        public List<DMS_NhomChiTiet> GetAll11()
        {
            var c = normalSession.CreateCriteria(typeof(DMS_NhomChiTiet));
            c.AddOrder(Order.Asc("STT"));
            return c.List<DMS_NhomChiTiet>() as List<DMS_NhomChiTiet>;
        }

        public void DeleteAll(List<Guid> items)
        {
            foreach (Guid item in items)
            {
                this.Delete(item);
            }
        }
        /// <summary>
        /// Xóa phân loại 
        /// </summary>
        /// <param name="ID"></param>
        public void DeleteById(Guid ID)
        {
            string hql = "delete DMS_NhomChiTiet ar " +
                        " where ar.ID = :idNhom";

            // A bulk HQL delete runs straight against the database. It skips cascades, and
            // instances already loaded in the session are not updated.
            normalSession.CreateQuery(hql)
                .SetGuid("idNhom", ID)
                .ExecuteUpdate();
        }

        public DMS_NhomChiTiet GetNhomChiTietById(String idType)
        {
            string hql = "select m from DMS_NhomChiTiet m where m.ID = :idNhom";
            // new Guid throws on a null or badly formatted string. UniqueResult returns null when
            // no row matches.
            IQuery query = normalSession.CreateQuery(hql).SetGuid("idNhom", new Guid(idType));
            return query.UniqueResult<DMS_NhomChiTiet>();
        }


        public IList<DMS_NhomChiTiet> ListDetailByAccount(DM_TaiKhoan tk)
        {
            // Exact account match only. Unlike GetListDetail, no MaAo hierarchy is followed and no
            // type filter is applied.
            return normalSession.Query<DM_TaiKhoanChiTiet>().Where(t => t.DM_TaiKhoan.IDTaiKhoan ==tk.IDTaiKhoan).Select(a => a.DMS_NhomChiTiet).ToList();
        }

        /// <summary>
        /// ListType
        /// </summary>
        /// <param name="kieu"></param>
        /// <returns></returns>
        public IList<DMS_NhomChiTiet> ListType(int kieu)
        {
            return normalSession.Query<DMS_NhomChiTiet>().Where(tt => tt.DMS_NhomType.TypeID == kieu).ToList();
        }

        /// <summary>
        /// ListDetailByList
        /// </summary>
        /// <param name="ll"></param>
        /// <returns></returns>
        public IList<DMS_NhomChiTiet> ListDetailByList(IList<DM_TaiKhoan> ll)
        {
            // Matches link rows whose account is any entity in ll.
            return normalSession.Query<DM_TaiKhoanChiTiet>().Where(t => ll.Contains(t.DM_TaiKhoan)).Select(a => a.DMS_NhomChiTiet).ToList();
        }

        /// <summary>
        /// ListTax
        /// </summary>
        /// <param name="ns"></param>
        /// <returns></returns>
        public IList<DMS_NhomChiTiet> ListTax(string ns)
        {
            return normalSession.Query<DMS_NhomChiTiet>().Where(t => t.Ma == ns).ToList();
        }

        public IList<DM_ChiTiet> ListObjectByGroup(DMS_NhomChiTiet nct)
        {
            return normalSession.Query<DM_ChiTiet>().Where(t => t.DMS_NhomChiTiet.ID == nct.ID).ToList();
        }
        /// <summary>
        /// ListObject
        /// </summary>
        /// <returns></returns>
        public IList<DM_ChiTiet> ListObject()
        {
            // Only details whose group has type 4.
            return normalSession.Query<DM_ChiTiet>().Where(t => t.DMS_NhomChiTiet.DMS_NhomType.TypeID == 4).ToList();
        }

        /// <summary>
        /// Lấy danh sách nhóm chi tiết để gán người dùng
        /// </summary>
        /// <param name="tk"></param>
        /// <returns></returns>
        public List<DMS_NhomChiTiet> GetNhomCTByIDTaiKhoan(DM_TaiKhoan tk)
        {
            return normalSession.Query<DM_TaiKhoanChiTiet>().Where(t => t.DM_TaiKhoan.IDTaiKhoan == tk.IDTaiKhoan).Select(a => a.DMS_NhomChiTiet).ToList();            
        }

       
        /// <summary>
        /// Lấy danh sách nhóm chi tiết hiển thị theo xử lý hay lịch sử
        /// </summary>
        /// <returns></returns>
        public IList<DMS_NhomChiTiet> SelectAll()
        {
            var c1 = normalSession.CreateCriteria(typeof(DMS_NhomChiTiet));           
            // Excludes parent groups and groups flagged as deleted, ordered by STT.
            c1.Add(Restrictions.Eq("TrangThaiCha", false));
            c1.Add(Restrictions.Eq("IsDelete", false));
            c1.AddOrder(Order.Asc("STT"));
            return c1.List<DMS_NhomChiTiet>() as List<DMS_NhomChiTiet>;
        }

        /// <summary>
        /// Read add account byl nhom id
        /// </summary>
        /// <param name="idNhom"></param>
        /// <returns></returns>
        public List<DM_TaiKhoan> GetListTaiKhoanByID(string idNhom)
        {
            string hql = "select n from DM_TaiKhoanChiTiet m inner join m.DM_TaiKhoan n inner join m.DMS_NhomChiTiet ct" +
                        " where ct.ID = :idNhom";
            // Same parsing rule as GetNhomChiTietById: idNhom must be a valid Guid string.
            IQuery query = normalSession.CreateQuery(hql).SetGuid("idNhom", new Guid(idNhom));
            return query.List<DM_TaiKhoan>() as List<DM_TaiKhoan>;
        }
    }
}
