/*
 * Reads and writes TB_ChungTu documents through the ISession kept in normalSession. The save
 * methods load any existing row with Get, then call Merge or SaveOrUpdate inside their own
 * transaction. Reads use LINQ, TonKho and UpdateTSKhauHao run native SQL that turns GUID text into
 * IDs with CHAR_TO_UUID, and Delete uses HQL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate.Linq;
using Daldadex.Common.Entity;
using NHibernate;
using Daldadex.Common;
using NHibernate.Type;
using System.Data;

namespace Daldadex.DAL
{
    public class TB_ChungTuDao : AbstractNHibernateDao<TB_ChungTu, Guid>
    {

        ISession normalSession;
        IStatelessSession statelessSession;


        public TB_ChungTuDao(ISession sessionConfig, IStatelessSession _statelessSession)
            : base(sessionConfig, _statelessSession)
        {
            normalSession = sessionConfig;
            statelessSession = _statelessSession;


        }

        public IList<TB_ChungTu> SaveAll(IList<TB_ChungTu> items)
        {
            IList<TB_ChungTu> result = new List<TB_ChungTu>();
            using (ITransaction tran = normalSession.BeginTransaction())
            {
                foreach (TB_ChungTu item in items)
                {
                    // Replacing the type with a session Load by ID makes the document reference
                    // the session's instance for that DM_LoaiChungTu rather than the detached
                    // object the caller supplied.
                    if (item.DM_LoaiChungTu != null)
                    {
                        item.DM_LoaiChungTu = (DM_LoaiChungTu)normalSession.Load(typeof(DM_LoaiChungTu), item.DM_LoaiChungTu.ID);
                    }

                    if (normalSession.Get<TB_ChungTu>(item.IDChungTu) != null)
                    {
                        normalSession.Merge(item);
                    }
                    else
                    {
                        normalSession.SaveOrUpdate(item);
                    }
                    // result holds the caller's instances in input order, not the copies Merge
                    // returns; nothing is committed until every item has been processed.
                    result.Add(item);
                }
                tran.Commit();
            }
            return result;
        }
        public void SaveChungTu(TB_ChungTu item)
        {
            using (ITransaction tran = normalSession.BeginTransaction())
            {
                if (normalSession.Get<TB_ChungTu>(item.IDChungTu) != null)
                {
                    normalSession.Merge(item);
                }
                else
                {
                    normalSession.SaveOrUpdate(item);
                }
                tran.Commit();
            }
        }


        public decimal SoDuTK(DM_TaiKhoan tk)
        {
            // Casting to decimal? lets Sum yield null when the account has no TB_DinhKhoan rows,
            // and ?? turns that null into 0.
            return (from  aa in normalSession.Query<TB_DinhKhoan>()where aa.DM_TaiKhoan.IDTaiKhoan == tk.IDTaiKhoan select aa).Sum(tt => (decimal?)(tt.SoTien * tt.HeSo)) ?? 0;
        }
        public decimal TonKho(string kho, string hanghoa)
        {
            // Sums SOLUONG*HESO for rows whose detail matches hanghoa, limited to rows that also
            // have a detail matching kho; both arguments are GUID strings converted by
            // CHAR_TO_UUID.
            string sql = "select sum(r.SOLUONG * r.HESO) from TB_CHITIETROW r ";
            sql += " inner join TB_CHITIET ct on ct.IDCHITIETROW=r.IDCHITIETROW";
            sql += " where ct.ID=CHAR_TO_UUID(:hanghoa) and r.IDCHITIETROW IN";
            sql += " (";
            sql += " select ar.IDCHITIETROW from TB_CHITIETROW ar";
            sql += " inner join TB_CHITIET act on act.IDCHITIETROW=ar.IDCHITIETROW";
            sql += " where act.ID=CHAR_TO_UUID(:kho)";
            sql += " )";
            // With no kho, the warehouse subquery is dropped and the total covers the item across
            // all rows, so :kho is not bound.
            if (kho == null)
            {
                sql = "select sum(r.SOLUONG * r.HESO) from TB_CHITIETROW r ";
                sql += " inner join TB_CHITIET ct on ct.IDCHITIETROW=r.IDCHITIETROW";
                sql += " where ct.ID=CHAR_TO_UUID(:hanghoa)";
            }
            var query = normalSession.CreateSQLQuery(sql);
            query.SetString("hanghoa", hanghoa);
            if (kho != null)
            {
                query.SetString("kho", kho);
            }
            return query.UniqueResult<decimal>();
        }
        public void UpdateTSKhauHao(TB_ChungTu ct, int ky, int thang)
        {
            // The ID is inserted as text formatted by ToFireBird, and ky and thang as integer
            // literals; every DM_TAISANKHAUHAO row for that period is pointed at this document.
            string sqlquery = "Update DM_TAISANKHAUHAO set IDCHUNGTU=CHAR_TO_UUID('" + ct.IDChungTu.ToFireBird() + "') where KYTINH=" + ky + " and THANG=" + thang;

            normalSession.CreateSQLQuery(sqlquery).ExecuteUpdate();

        }

        public IList<TB_ChungTu> ListBy(DM_LoaiChungTu lct, int year)
        {
            // Keeps documents of the given type dated in year whose Flag is PS, contains KC or is
            // null, sorted by posting date and then by number.
            var OrderList = (from c in normalSession.Query<TB_ChungTu>()
                             where (c.NgayGhiSo.Year == year) && (c.DM_LoaiChungTu.ID == lct.ID) && (c.Flag == "PS"
                || c.Flag.Contains("KC") || c.Flag == null)
                             orderby c.NgayGhiSo, c.SoChungTu
                             select c).ToList<TB_ChungTu>();
            return OrderList;
        }


        public string HGetMaxCT(DM_LoaiChungTu loaiChungTu)
        {

            return normalSession.Query<TB_ChungTu>().Where(t => t.DM_LoaiChungTu.ID == loaiChungTu.ID).Max(m => m.SoChungTu);



        }


        public override void Delete(TB_ChungTu chungTu)
        {
            // The HQL delete removes the row by IDChungTu without loading chungTu into the
            // session.
            string hql = "delete TB_ChungTu ar  where ar.IDChungTu = :idNhom";   //Lenh HQL cua Hibernate

            normalSession.CreateQuery(hql).SetGuid("idNhom", chungTu.IDChungTu).ExecuteUpdate();

        }



        public int isExist(DM_LoaiChungTu lct, string Code, Guid idChungTu)
        {

            // Counts documents of the same type that use Code, excluding idChungTu itself so an
            // edited document does not match itself; 0 means the number is free.
            var group = (from tt in normalSession.Query<TB_ChungTu>()
                         where (tt.DM_LoaiChungTu.ID == lct.ID) && (tt.SoChungTu == Code && tt.IDChungTu != idChungTu)
                         select new
                         {
                             Name = tt.SoChungTu
                         }).Count();
            return group;
        }



        public DM_LoaiChungTu GetLoaiChungTuTheoMa(string Ma)
        {

            return normalSession.Query<DM_LoaiChungTu>().Where(c => c.Ma == Ma).FirstOrDefault();
        }


        public IList<TB_ChungTu> GetAllChungTu()
        {
            return normalSession.Query<TB_ChungTu>().OrderBy(t => t.NgayGhiSo).ToList();
        }


    }
}
