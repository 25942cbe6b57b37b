/*
 * Queries and writes the TBS_TCReportCols, TBS_TCReportColValues, TBS_TCReportDefinitions,
 * TBS_TCCachTinh and TBS_NCTColValue tables through the one ISession kept from the constructor.
 * Reads filter with LINQ or Criteria on MaReport, IDCol, IDChiTieu or IDRow and return lists, or
 * the first match (null if none) for single-record lookups. Saves follow one pattern: begin a
 * transaction, Get by key, Merge if a row exists or Save if not, then Commit. Deletes instead run
 * an HQL delete by key through the session without beginning a transaction of their own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Linq;
using Daldadex.Common.Entity;

namespace Daldadex.DAL
{
    public class TBS_TCReportColDao : AbstractNHibernateDao<TBS_TCReportCols, Guid>
    {
        private ISession normalSession;

        public TBS_TCReportColDao(ISession sessionConfig, IStatelessSession statelessSession)
            : base(sessionConfig, statelessSession)
        {
            normalSession = sessionConfig;
        }
        //lay thong cot theo mareport
        public IList<TBS_TCReportCols> GetReportReportCol(string MaReport)
        {
            // Criteria lookup by the property name string "MaReport"; unlike the LINQ queries, a
            // renamed property would only fail here at run time.
            ICriteria query = normalSession.CreateCriteria(typeof(TBS_TCReportCols)).Add(NHibernate.Criterion.Restrictions.Eq("MaReport", MaReport));
            return query.List<TBS_TCReportCols>();
        }
        //lay thong cot theo ten co id
        public IList<TBS_TCReportCols> GetReportReportColDVIDCol(int IDCol)
        {
            return normalSession.Query<TBS_TCReportCols>().Where(c => c.IDCol == IDCol).ToList();
        }
        //lay thoe nhom gia tri
        public List<TBS_TCReportColValues> ReportChiTieuGroup(int IDChiTieu)
        {
            return normalSession.Query<TBS_TCReportColValues>().Where(c => c.IDChiTieu == IDChiTieu).ToList();

        }
        public IList<TBS_TCReportColValues> GetallTBS_TCReportColValues()
        {
          
            return normalSession.Query<TBS_TCReportColValues>().ToList();
        }
       
        #region TBS_TCReportDefinitions
        //lay tat ca
        public IList<TBS_TCReportDefinitions> GetallTBS_TCReportDefinitions()
        {
            return normalSession.Query<TBS_TCReportDefinitions>().ToList();
        }
        //lay bang ghi
        public TBS_TCReportDefinitions GetallTBS_TCReportDefinition(Guid IDD)
        {
            // Returns null when no definition has this IDD.
            return normalSession.Query<TBS_TCReportDefinitions>().Where(c=>c.IDD==IDD).FirstOrDefault();
        }
        //lay bang ghi
        public IList<TBS_TCReportDefinitions> GetallTBS_TCReportDefinitions(int IDChiTieu, int IDCol,string Mareport)
        {
            return normalSession.Query<TBS_TCReportDefinitions>().Where(c => c.IDChiTieu == IDChiTieu && c.IDCol == IDCol && c.MaReport == Mareport).ToList();
        }
        // lay thong tin cach tinh
        public IList<TBS_TCCachTinh> GetDaTa()
        {
            return normalSession.Query<TBS_TCCachTinh>().ToList();
        }
        #endregion
        //lay nhom contiue
        public List<TBS_NCTColValue> GetDaTaNctColVaLue(Guid IDRow)
        {
            return normalSession.Query<TBS_NCTColValue>().Where(c => c.IDRow == IDRow).ToList();
        }
        //lay cot theo bao cao , chitieu,idcol
        public TBS_TCReportColValues GetTBS_TCReportColValuedvColRepCT(int IDCol, int IDChiTieu, string MaReport)
        {

          // If several value rows share this IDCol, IDChiTieu and MaReport, only the first one
          // returned is used, and null when none match.
          return normalSession.Query<TBS_TCReportColValues>().Where(c => c.IDCol == IDCol && c.IDChiTieu == IDChiTieu && c.MaReport==MaReport).FirstOrDefault();
        }
        //Xoa nhom gia tri
        public void DeLeTeTBS_TCReportColValue(TBS_TCReportColValues cvl)
        {
            // The bulk HQL delete goes straight to the database, so an instance of this row
            // already loaded in the session is not removed from it.
            string query = "delete from TBS_TCReportColValues ar where ar.IDVL = :idNhom";
            normalSession.CreateQuery(query).SetGuid("idNhom", cvl.IDVL).ExecuteUpdate(); 
        }
        //sua nhom gia tri
        public void SaveTBS_TCReportColValue(TBS_TCReportColValues cvl)
        {
            using (ITransaction _transaction = normalSession.BeginTransaction())
            {
                if (normalSession.Get<TBS_TCReportColValues>(cvl.IDVL) != null)
                    normalSession.Merge(cvl);
                else
                    normalSession.Save(cvl);
                _transaction.Commit();
            }
        }
        public void SaveRowTion(TBS_TCReportDefinitions item)
        {
            // A null item is ignored without opening a transaction.
            if (item != null)
            {
                using (ITransaction _transaction = normalSession.BeginTransaction())
                {
                    if (normalSession.Get<TBS_TCReportDefinitions>(item.IDD) != null)
                        normalSession.Merge(item);
                    else
                        normalSession.Save(item);
                    _transaction.Commit();
                }

            }

        }
        //luu cot theo dong nct
        public void Savelistrow(List<TBS_NCTColValue> list)
        {
            // An empty list returns early, so no transaction is begun.
            if (list.Count == 0)
                return;
            // All rows are written under one transaction and committed together at the end.
            using (ITransaction _transaction = normalSession.BeginTransaction())
            {
                foreach (TBS_NCTColValue conct in list)
                { 
                    // Each row is checked by ID: one already stored is merged, a new one is
                    // inserted.
                    if (normalSession.Get<TBS_NCTColValue>(conct.ID) != null)
                        normalSession.Merge(conct);
                    else
                        normalSession.Save(conct);
                }
                _transaction.Commit();
            }

        }
        public void DeleteNCTColValue(TBS_NCTColValue nctcol)
        {
            string query = "delete from TBS_NCTColValue ar where ar.ID = :idNhom";
            normalSession.CreateQuery(query).SetGuid("idNhom", nctcol.ID).ExecuteUpdate();
        }
        public void DeleteTBS_TCReportDefinition(TBS_TCReportDefinitions nctcol)
        {
            // Deletes by IDD only; the other fields of the passed object are not used.
            string query = "delete from TBS_TCReportDefinitions ar where ar.IDD = :idNhom";
            normalSession.CreateQuery(query).SetGuid("idNhom", nctcol.IDD).ExecuteUpdate();

        }

    }
}
