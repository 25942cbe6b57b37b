/*
 * Reads DMS_Forms entities through NHibernate, adding to the generic DAO base one query that lists
 * every form sorted ascending by MA.
 */
using System;
using System.Collections.Generic;
using Daldadex.Common.Entity;
using NHibernate.Criterion;
using NHibernate.Linq;
using NHibernate;

namespace Daldadex.DAL
{
    public class DMS_FormsDao : AbstractNHibernateDao<DMS_Forms, Guid>
    {
        /// <summary>
        /// Session passed to the constructor; GetAllForms builds its criteria query on this
        /// session.
        /// </summary>
        private ISession normalSession;

        public DMS_FormsDao(ISession sessionConfig, IStatelessSession statelessSession)
            : base(sessionConfig, statelessSession)
        {
            normalSession = sessionConfig;
        }

        public List<DMS_Forms> GetAllForms()
        {
            ICriteria cri = normalSession.CreateCriteria(typeof(DMS_Forms));
            cri.AddOrder(Order.Asc("MA"));
            return cri.List<DMS_Forms>() as List<DMS_Forms>;
        }
    }
}
