using System;
using System.Collections.Generic;
using System.Linq;
using Daldadex.Common.Entity;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;

namespace Daldadex.DAL
{
    /// <summary>
    /// Reads and writes report rows and their DM_LoaiChungTuReport link rows through the session
    /// passed to the constructor; the save methods each open their own transaction on it.
    /// </summary>
    public class DMS_ChungTuReportDao : AbstractNHibernateDao<DMS_ChungTuReport, Guid>
    {
        /// <summary>
        /// Holds the same session handed to the base class, and every query and write here goes
        /// through it rather than through the stateless session.
        /// </summary>
        ISession normalSession;
        public DMS_ChungTuReportDao(ISession sessionConfig, IStatelessSession statelessSession)
            : base(sessionConfig, statelessSession)
        {
            normalSession = sessionConfig;
        }
        /// <summary>
        /// Returns the first row whose MA equals Ma, or null when none matches; no order is
        /// applied, so if MA values repeat, which row comes back is not fixed.
        /// </summary>
        public DMS_ChungTuReport GetReportDVMa(string Ma)
        {
            return normalSession.Query<DMS_ChungTuReport>().Where(tt => tt.MA == Ma).FirstOrDefault();
        }
        public DMS_ChungTuReport GetChungTuDVID(Guid ID)
        {
            return normalSession.Query<DMS_ChungTuReport>().Where(tt => tt.ID == ID).FirstOrDefault();
        }

        public override List<DMS_ChungTuReport> GetAll()
        {
            ICriteria crit = normalSession.CreateCriteria(typeof(DMS_ChungTuReport));
            // Sorts by the STT property, ascending.
            crit.AddOrder(Order.Asc("STT"));
            return crit.List<DMS_ChungTuReport>() as List<DMS_ChungTuReport>;
        }
        public IList<DMS_ChungTuReport> GetChungTuDV_Loai_An()
        {
            // Keeps only rows where AN and LOAI are both zero, sorted by MA.
            return normalSession.Query<DMS_ChungTuReport>().Where(ct => ct.AN == 0 && ct.LOAI == 0).OrderBy(ct => ct.MA).ToList();
        }
        public IList<DM_LoaiChungTuReport> GetCTReport(DMS_ChungTuReport rpt)
        {
            // Matches link rows on the report's ID alone, so rpt must not be null.
            return normalSession.Query<DM_LoaiChungTuReport>().Where(t => t.DMS_ChungTuReport.ID == rpt.ID).ToList();
        }
        public List<DMS_ChungTuReport> GetAllChungTuReport()
        {
            return normalSession.Query<DMS_ChungTuReport>().Where(ct => ct.AN == 0).ToList();
        }

        public IList<DMS_ChungTuReport> ListReport()
        {
            return normalSession.Query<DMS_ChungTuReport>().Where(tt => tt.LOAI == 1).ToList();
        }
        public IList<DM_LoaiChungTuReport> GetDetailCTReport(DM_LoaiChungTu loaiCT)
        {
            return normalSession.Query<DM_LoaiChungTuReport>().Where(t => t.DM_LoaiChungTu.ID == loaiCT.ID).ToList();
        }

        /// <summary>
        /// All items go through one transaction: each ID is looked up first, and a row that exists
        /// is merged while a new one is inserted with Save. Commit runs only after the loop, so an
        /// exception on any item leaves the transaction uncommitted, and disposing it rolls back
        /// the whole batch.
        /// </summary>
        public void SaveAll(IList<DM_LoaiChungTuReport> list)
        {
            try
            {
                using (ITransaction tran = normalSession.BeginTransaction())
                {
                    foreach (DM_LoaiChungTuReport obj in list)
                    {
                        if (normalSession.Get<DM_LoaiChungTuReport>(obj.ID) != null)
                        {
                            normalSession.Merge(obj);
                        }
                        else
                        {
                            normalSession.Save(obj);
                        }
                    }
                    tran.Commit();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                // Rethrows the exception with its original stack trace after logging it.
                throw;
            }
        }
        /// <summary>
        /// Applies the same lookup, then merge or insert, as SaveAll to one report row in its own
        /// transaction.
        /// </summary>
        public void SaveRow(DMS_ChungTuReport item)
        {
            using (ITransaction tran = normalSession.BeginTransaction())
            {
                if (normalSession.Get<DMS_ChungTuReport>(item.ID) != null)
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
        public void DeleteByIdDMReport(Guid ID)
        {
            string hqlDelete = "delete DM_LoaiChungTuReport ar" + "  where ar.ID = :id";
            // This bulk HQL delete runs directly in the database and skips the session cache, so
            // an instance already loaded in normalSession stays in memory.
            normalSession.CreateQuery(hqlDelete).SetGuid("id", ID).ExecuteUpdate();
        }
        public IList<DM_LoaiChungTu> GetNhomReport()
        {
            // Joins each DM_LoaiChungTu to the reports whose NHOM holds its ID. Distinct folds a
            // type referenced by several reports into one entry.
            var mnuList = (from a in normalSession.Query<DM_LoaiChungTu>()
                           join b in normalSession.Query<DMS_ChungTuReport>() on a.ID equals b.NHOM
                           select new { a, b }).Where(x => x.b.NHOM == x.a.ID).Select(x => x.a).Distinct();
            return mnuList.ToList();
        }
        public DM_LoaiChungTu GetLoaiChungTuTheoDSMaisview(string lstxau, bool view)
        {
            // First throws InvalidOperationException when no row matches both Ma and IsView,
            // unlike the FirstOrDefault lookups above.
            return normalSession.Query<DM_LoaiChungTu>().Where(a => a.Ma == lstxau && a.IsView == view).First();
        }
    }
}
