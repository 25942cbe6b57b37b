/*
 * Saves a batch of TB_ChiTietRow_TMP rows through the NHibernate session given to the constructor,
 * all inside one transaction that commits only after every item has been handled.
 */
using System;

using System.Collections.Generic;



using NHibernate.Linq;

using Daldadex.Common.Entity;

using NHibernate;



namespace Daldadex.DAL

{
    public class TB_ChiTietRow_TMPDao : AbstractNHibernateDao<TB_ChiTiet, Guid>

    {
          ISession normalSession;

        IStatelessSession statelessSession;



        public TB_ChiTietRow_TMPDao(ISession sessionConfig,IStatelessSession _statelessSession)

            : base(sessionConfig, _statelessSession)

        {

               normalSession = sessionConfig;

               statelessSession = _statelessSession;
	      
          }



          public void Save(IList<TB_ChiTietRow_TMP> ll)

          {

          using (ITransaction tran = normalSession.BeginTransaction())

          {

          foreach (TB_ChiTietRow_TMP item in ll)

          {

          // Get loads any existing row with this IDChiTietRow, so Merge copies the item onto it;
          // otherwise SaveOrUpdate stores the item itself.
          if (normalSession.Get<TB_ChiTietRow_TMP>(item.IDChiTietRow) != null)

          {

          normalSession.Merge(item);

          }

          else

          {
		   normalSession.SaveOrUpdate(item);
          }

          }

          tran.Commit();

          }



          }
    }
}
