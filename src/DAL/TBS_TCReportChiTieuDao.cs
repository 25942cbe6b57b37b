/*
 * Reads and saves TBS_TCReportChiTieus records through the NHibernate session passed to the
 * constructor, listing the rows for one MaReport in STT order and upserting a single record inside
 * a transaction of its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Linq;
using Daldadex.Common.Entity;

namespace Daldadex.DAL
{
    public class TBS_TCReportChiTieuDao : AbstractNHibernateDao<TBS_TCReportChiTieus, Guid>
    {
        /// <summary>
        /// Kept from the constructor so every method here uses the same session that was handed to
        /// the base class.
        /// </summary>
        private ISession normalSession;

        public TBS_TCReportChiTieuDao(ISession sessionConfig, IStatelessSession statelessSession)
            : base(sessionConfig, statelessSession)
        {
            normalSession = sessionConfig;
        }
        public IList<TBS_TCReportChiTieus> GetReportChiTieusDVMaReport(string MaReport)
        {
            return normalSession.Query<TBS_TCReportChiTieus>().Where(c => c.MaReport == MaReport).OrderBy(c => c.STT).ToList();
        }


        public void SaveTBS_TCReportChiTieu(TBS_TCReportChiTieus ct)
        {
            using (ITransaction _transaction = normalSession.BeginTransaction())
            {
                // The Get by IDCT decides the path: a stored row is merged into the session,
                // otherwise the object is inserted with Save.
                if (normalSession.Get<TBS_TCReportChiTieus>(ct.IDCT) != null)
                    normalSession.Merge(ct);
                else
                    normalSession.Save(ct);
                _transaction.Commit();
            }
        }
    }
}
