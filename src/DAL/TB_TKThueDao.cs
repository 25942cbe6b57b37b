/*
 * Saves TB_TKThue records through the NHibernate session passed to the constructor, and lists the
 * records whose Thang and Nam equal given values. Both methods use the stored normalSession field
 * rather than any base-class member.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Daldadex.Common.Entity;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;

#endregion

namespace Daldadex.DAL
{
    public class TB_TKThueDao : AbstractNHibernateDao<TB_TKThue, Guid>
    {
        #region Methods ( 3) 

        public TB_TKThueDao(ISession sessionConfig, IStatelessSession statelessSession) : base(sessionConfig, statelessSession) { normalSession = sessionConfig; }

        /// <summary>
        /// Lưu TB_TKThue 
        /// </summary>
        /// <param name="item">Đối tượng TB_TKThue.</param>
        /// <returns>List</returns>
        public IList<TB_TKThue> SaveRow(TB_TKThue item)
        {
            IList<TB_TKThue> result = new List<TB_TKThue>();
            if (item != null)
            {
                using (ITransaction transaction = normalSession.BeginTransaction())
                {

                    // An existing row is merged rather than attached again, because Get has
                    // already put an instance with this ID into the session. A new row goes
                    // through SaveOrUpdate instead.
                    if (normalSession.Get<TB_TKThue>(item.ID) != null)
                    {
                        normalSession.Merge(item);
                    }
                    else
                    {
                        normalSession.SaveOrUpdate(item);
                    }
                    transaction.Commit();
                    result.Add(item);
                }
            }
            // Holds the one saved item after the commit, or is empty when item is null.
            return result;
        }


        public List<TB_TKThue> ListToKhaiThue(int thang,int nam)
        {
            return (from tk in normalSession.Query<TB_TKThue>() where tk.Thang == thang && tk.Nam == nam select tk).ToList();
        }
        #endregion Methods 
        private ISession normalSession;
    }
}
