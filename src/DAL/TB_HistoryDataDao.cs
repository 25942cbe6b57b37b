/*
 * Lists and saves TB_HistoryBackup records through the NHibernate session kept from the
 * constructor, splitting the listings by the Loai flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldadex.Common.Entity;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;

namespace Daldadex.DAL
{
    public class TB_HistoryDataDao : AbstractNHibernateDao<TB_HistoryBackup, Guid>
    {
        private ISession normalSession;
  
        public TB_HistoryDataDao(ISession sessionConfig, IStatelessSession statelessSession)
            : base(sessionConfig, statelessSession)        
        {
            normalSession = sessionConfig;
        }

        public List<TB_HistoryBackup> GetAllData()
        {
            // Returns records with Loai true; GetAllRestore below returns those with Loai false.
            return normalSession.Query<TB_HistoryBackup>().Where(t => t.Loai == true).ToList();
        }

        public List<TB_HistoryBackup> GetAllRestore()
        {
           return  normalSession.Query<TB_HistoryBackup>().Where(t => t.Loai == false).ToList();
        }


        public List<TB_HistoryBackup> SaveRow(TB_HistoryBackup item)
        {
            List<TB_HistoryBackup> returnValue = new List<TB_HistoryBackup>();
            // A null item returns an empty list without opening a transaction. Otherwise the item
            // is merged onto a stored copy with the same ID or saved as new, and after commit it
            // is returned alone in the list.
            if (item != null)
            {
                using (ITransaction tran = normalSession.BeginTransaction())
                {
                    if (normalSession.Get<TB_HistoryBackup>(item.ID) != null)
                    {
                        normalSession.Merge(item);
                    }
                    else
                    {
                        normalSession.SaveOrUpdate(item);
                    }
                    tran.Commit();
                    returnValue.Add(item);
                }
            }
            return returnValue;
        }
    }
}
