/*
 * Data access for DMS_TinhGia entities on top of AbstractNHibernateDao, with one query run through
 * the session given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Linq;
using Daldadex.Common.Entity;
using NHibernate.Criterion;
using NHibernate.Impl;

namespace Daldadex.DAL
{
    public class DMS_TinhGiaDao : AbstractNHibernateDao<DMS_TinhGia, Guid>
    {
        private ISession normalSession;

        public DMS_TinhGiaDao(ISession sessionConfig, IStatelessSession statelessSession)
            : base(sessionConfig, statelessSession)
        {
            normalSession = sessionConfig;
        }

        public IList<DMS_TinhGia> GetTinhGia()
        {
            // Returns only rows whose An flag is true, sorted by ID, and runs the query at once
            // through ToList.
            return normalSession.Query<DMS_TinhGia>().Where(g=>g.An==true).OrderBy(g=>g.ID).ToList();
        }
    }
}
