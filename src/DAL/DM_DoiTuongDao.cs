/*
 * Data-access classes for three entity types, each built on AbstractNHibernateDao. Each keeps its
 * own reference to the same ISession, because the base keeps its session private. Reads mix LINQ,
 * HQL and raw SQL text. Saves follow one pattern: open a transaction, Get the entity, Merge when a
 * stored copy exists or Save otherwise, then commit, which flushes. All methods of one DAO share
 * one session, so the Clear calls discard every tracked entity, including unflushed changes from
 * earlier calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldadex.Common.Entity;
using NHibernate;
using NHibernate.Linq;
using NHibernate.Transform;

namespace Daldadex.DAL
{
    /// <summary>
    /// The base is closed over DM_ChiTietVatTu, so inherited methods such as GetAll work on that
    /// type, while the methods here read and delete DM_DoiTuong rows.
    /// </summary>
    public class DM_DoiTuongDao : AbstractNHibernateDao<DM_ChiTietVatTu, System.Guid>
    {
        ISession normalSession;

        public DM_DoiTuongDao(ISession sessionConfig, IStatelessSession statelessSession)
            : base(sessionConfig, statelessSession)
        {
            normalSession = sessionConfig;
        }


        public IList<DM_DoiTuong> List()
        {
            // AliasToBean fills only the DM_DoiTuong properties named like the aliases HoTen and
            // DiaChi, and distinct collapses repeated name and address pairs.
            return normalSession.CreateSQLQuery("select distinct HoTen,DiaChi from TB_CHUNGTU").SetResultTransformer(Transformers.AliasToBean(typeof(DM_DoiTuong))).List<DM_DoiTuong>();
        }
        public void Del(DM_DoiTuong dt)
        {
           normalSession.CreateSQLQuery("delete from DM_DOITUONG where IDDOITUONG=CHAR_TO_UUID('" + dt.IdDoiTuong.ToFireBird() + "')").ExecuteUpdate();
        }
    }


    public class DM_ChiTietTaiSanDao : AbstractNHibernateDao<DM_ChiTietTaiSan, System.Guid>
    {
        ISession normalSession;

        public DM_ChiTietTaiSanDao(ISession sessionConfig, IStatelessSession statelessSession)
            : base(sessionConfig, statelessSession)
        {
            normalSession = sessionConfig;
        }


        public IList<DM_ChiTietTaiSan> getDMChiTaiSan(DMS_NhomChiTiet nhomChiTiet)
        {
            // Clear runs first so the query returns freshly loaded instances. Ordering by MaAo
            // puts a parent path such as "01" ahead of "01^03".
            normalSession.Clear();
           return normalSession.Query<DM_ChiTietTaiSan>().Where(t => t.DM_ChiTiet.DMS_NhomChiTiet.ID == nhomChiTiet.ID).OrderBy(t => t.MaAo).ToList();

        }
        public IList<DM_ChiTietTaiSan> getDMChiTietTaiSanByID(DM_ChiTietTaiSan ctts)
        {
             var dm=(from c in normalSession.Query<DM_ChiTietTaiSan>()
                     where c.ID==ctts.ID
                     select c).ToList();

            return dm;
        }

        /// <summary>
        /// Returns null when no record has this ID, or when its group type's TypeID is not 4.
        /// </summary>
        public DM_ChiTietTaiSan getDMChiTietTaiSanByTypeID(Guid ID)
        {
            var dm = (from c in normalSession.Query<DM_ChiTietTaiSan>()
                      where c.DM_ChiTiet.DMS_NhomChiTiet.DMS_NhomType.TypeID==4 && c.ID == ID
                      select c).FirstOrDefault();

            return dm;
        }

        public IList<DM_ChiTietTaiSan> getDMChiTietTaiSanByIDChiTiet(Guid ID)
        {
            normalSession.Clear();
            var dm = (from c in normalSession.Query<DM_ChiTietTaiSan>()
                      where c.ID == ID
                      select c).ToList();

            return dm;
          
        }


        /// <summary>
        /// Returns other records in group MaNhom already using code Ma, excluding the record with
        /// ID itself; an empty list means the code is free for that record.
        /// </summary>
        public IList<DM_ChiTietTaiSan> getDMCTTaiSanByMa(string Ma, Guid MaNhom,Guid ID)
        {
             var dm=(from c in normalSession.Query<DM_ChiTietTaiSan>()
                    where c.Ma==Ma && c.IDNhom==MaNhom && c.ID!=ID
                    select c).ToList();

             return dm;
        }

        public IList<DM_ChiTietTaiSan> getDMCTTaiSanByKacID(System.Guid ID, DMS_NhomChiTiet nhomChiTiet)
        {
            var dm = (from c in normalSession.Query<DM_ChiTietTaiSan>()
                      where c.ID != ID && c.DM_ChiTiet.DMS_NhomChiTiet.ID == nhomChiTiet.ID
                      select c).ToList();

            return dm;
        }


        /// <summary>
        /// MaAo is a path whose levels are joined by '^'. The query returns the node equal to MaAo
        /// plus every descendant starting with MaAo followed by '^'. For "01" it matches "01" and
        /// "01^03^02" but not "010". Appending "" turns null into an empty string, and Trim applies
        /// only to the prefix test.
        /// </summary>
        public IList<DM_ChiTietTaiSan> GetDMCayThuMucTaiSan(string MaAo, DMS_NhomChiTiet nhomChiTiet)
        {
            var coll= (from c in normalSession.Query<DM_ChiTietTaiSan>().OrderBy(t => t.MaAo)
                       where c.DM_ChiTiet.DMS_NhomChiTiet == nhomChiTiet && (c.MaAo.StartsWith((MaAo + "").Trim() + "^") || c.MaAo == MaAo + "")
                      select c).ToList();

           return coll;
        }

         /// <summary>
         /// Returns the record and its direct children only (Cha equal to its ID), one level deep.
         /// </summary>
         public IList<DM_ChiTietTaiSan> GetDMChitiettaisanDVMaAo(DM_ChiTietTaiSan ts)
        {
             var coll = (from c in normalSession.Query<DM_ChiTietTaiSan>()
                       where c.Cha==ts.ID || c.ID == ts.ID
                       select c).ToList();

           return coll;
        }


         /// <summary>
         /// An HQL bulk delete goes straight to the database, so loaded instances are not updated
         /// and mapped cascades do not run; a null argument does nothing.
         /// </summary>
         public void DeleteDMChiTietTaiSan(DM_ChiTietTaiSan ctts)
         {
             string strQuery = "delete from DM_ChiTietTaiSan ar where ar.ID=:idNhom";
             if (ctts != null)
                 normalSession.CreateQuery(strQuery).SetGuid("idNhom", ctts.ID).ExecuteUpdate();
         }

         public void SaveRowChiTietTaiSan(DM_ChiTietTaiSan item)
         {
            
             if (item != null)
             {
                 // Get brings any stored copy into the session, and Merge then copies item's state
                 // onto it. Attaching a second instance with the same ID would raise
                 // NonUniqueObjectException.
                 using (ITransaction tran = normalSession.BeginTransaction())
                 {
                     if (normalSession.Get<DM_ChiTietTaiSan>(item.ID) != null)
                         normalSession.Merge<DM_ChiTietTaiSan>(item);
                     else
                         normalSession.SaveOrUpdate(item);
                     tran.Commit();
                 }
             }
         }

         public void SaveListChiTietTaiSan(List<DM_ChiTietTaiSan> lstts)
         {
             // All items share one transaction, so an exception before Commit leaves it
             // uncommitted and disposing it rolls back the whole batch.
             using (ITransaction tran = normalSession.BeginTransaction())
             {
                 foreach (DM_ChiTietTaiSan item in lstts)
                 {
                     if (normalSession.Get<DM_ChiTietTaiSan>(item.ID) != null)
                         normalSession.Merge<DM_ChiTietTaiSan>(item);
                     else
                         normalSession.Save(item);
                 }
                 tran.Commit();
             }
         }
         public void SaveCT(DM_ChiTiet ct)
         {
             using (ITransaction tran = normalSession.BeginTransaction())
             {
                 if (normalSession.Get<DM_ChiTiet>(ct.ID) != null)
                     normalSession.Merge<DM_ChiTiet>(ct);
                 else
                     normalSession.Save(ct);
                 tran.Commit();
             }
         }
         public void SaveCauHinh(IList<DM_TaiSanCauHinh> ll)
         {
             using (ITransaction tran = normalSession.BeginTransaction())
             {
                 foreach (DM_TaiSanCauHinh item in ll)
                 {
                     // References are swapped for Load proxies, so each row points at its related
                     // rows by key without fetching them or attaching the caller's instances. Save
                     // then inserts every item as new.
                     if (item.DM_ChiTiet != null)
                         item.DM_ChiTiet = normalSession.Load<DM_ChiTiet>(item.DM_ChiTiet.ID);
                     if (item.DM_TaiSanKhauHao != null)
                         item.DM_TaiSanKhauHao = normalSession.Load<DM_TaiSanKhauHao>(item.DM_TaiSanKhauHao.IdKhauHao);

                     normalSession.Save(item);
                 }
                 tran.Commit();
             }
         }
         /// <summary>
         /// This has the same signature as the inherited Delete(T) but no override, so it hides it.
         /// Through a DM_ChiTietTaiSanDao reference it removes DM_TAISANKHAUHAO rows for this ID
         /// with KyTinh 0; through the base type the entity itself is deleted.
         /// </summary>
         public void Delete(DM_ChiTietTaiSan ts)
         {
             normalSession.CreateSQLQuery("delete from DM_TAISANKHAUHAO where ID=CHAR_TO_UUID('" + ts.ID.ToFireBird() + "') and KyTinh=0").ExecuteUpdate();
         }

         public IList<DM_ChiTietTaiSan> ListTaiSanPS(string TKQL,Guid IdNhom)
         {

             string strSql = "select dm.* from TB_DinhKhoan dk ";
             strSql += " inner join TB_CHITIETROW r on r.IDDINHKHOAN=DK.IDDINHKHOAN";
             strSql += " inner join DM_TAIKHOAN tk on tk.IDTAIKHOAN=dk.IDTAIKHOAN";
             strSql += " inner join TB_CHITIET ct on ct.IDCHITIETROW=r.IDCHITIETROW";
             strSql += " inner join DM_CHITIETTAISAN dm on dm.ID=ct.ID";
             strSql += " where dm.IDNHOM=CHAR_TO_UUID('" + IdNhom.ToFireBird() + "') and tk.MA like :tkql and dk.HeSo=1";
             // The account code is bound with '%' appended, so TKQL "211" matches accounts "211"
             // and "2111". A record joined to several matching entries appears once per entry.
             return normalSession.CreateSQLQuery(strSql).AddEntity(typeof(DM_ChiTietTaiSan)).SetString("tkql", TKQL + "%").List<DM_ChiTietTaiSan>();
         }

         public void Delete(int ky, int thang)
         {
             // Besides the rows for the given ky and thang, every row with KyTinh 13 and Thang 13
             // is deleted on each call.
             normalSession.CreateSQLQuery("delete from DM_TAISANKHAUHAO where (KyTinh=" + ky + " and Thang =" + thang + ") or (KyTinh=13 and Thang=13)").ExecuteUpdate();
         }

         public void SaveKhaoHao(IList<DM_TaiSanKhauHao> ll)
         {
             using (ITransaction tran = normalSession.BeginTransaction())
             {
                 foreach (DM_TaiSanKhauHao item in ll)
                 {
                     // The asset reference is replaced by a Load proxy keyed on its ID before Save
                     // inserts the row.
                     if (item.DM_ChiTietTaiSan != null)
                         item.DM_ChiTietTaiSan = normalSession.Load<DM_ChiTietTaiSan>(item.DM_ChiTietTaiSan.ID);
                     normalSession.Save(item);
                 }
                 tran.Commit();
             }
         }

        public void DeleteCH(DM_ChiTietTaiSan ts)
         {
             normalSession.CreateSQLQuery("delete from DM_TAISANCAUHINH where ID=CHAR_TO_UUID('" + ts.ID.ToFireBird() + "')").ExecuteUpdate();
         }

        public IList<DM_TaiSanCauHinh> GetTaiSanCauHinh(string Loai)
        {
         var coll=(from a in normalSession.Query<DM_TaiSanCauHinh>()
                   where a.Loai==Loai
                   select a).ToList();

         return coll;
        }
    }

    public class DMS_KhauHaoDao : AbstractNHibernateDao<DMS_KhauHao, System.Guid>
    {
        ISession normalSession;

        public DMS_KhauHaoDao(ISession sessionConfig, IStatelessSession statelessSession)
            : base(sessionConfig, statelessSession)
        {
            normalSession = sessionConfig;
        }
        #region BỔSUNG CÁC THUÂT TOÁN


        public IList<DMS_KhauHao> GetListKhauHao()
        {
            return (from c in normalSession.Query<DMS_KhauHao>() select c).ToList();
        }

        #endregion
    }
}
