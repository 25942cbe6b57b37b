/*
 * Saves and reads TB_NghiepVu records through the constructor's session: a batch save inside one
 * transaction, a lookup by IDNghiepVu and a lookup by exact Ten.
 */
using System.Collections;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Linq;
using System.Linq;
using Daldadex.Common.Entity;
namespace Daldadex.DAL
{
    public class TB_NghiepVuDao : AbstractNHibernateDao<TB_NghiepVu, System.Guid>
    {
        
    private ISession normalSession;
    public TB_NghiepVuDao(ISession sessionConfig, IStatelessSession statelessSession) : base(sessionConfig, statelessSession) { normalSession = sessionConfig; }

    //luu danh sach nghiep vu
    public IList<TB_NghiepVu> SaveAll(IList<TB_NghiepVu> items)
    {
         IList<TB_NghiepVu> lstResult = new List<TB_NghiepVu>();
         using (ITransaction transaction = normalSession.BeginTransaction())
         {
             
             // Each item is merged if a row with its IDNghiepVu exists, otherwise saved, all in
             // the same transaction.
             foreach (var item in items)
             {
                     if (normalSession.Get<TB_NghiepVu>(item.IDNghiepVu) != null)
                         normalSession.Merge(item);
                     else
                         normalSession.SaveOrUpdate(item);
                     lstResult.Add(item);
             }
             // Commit runs once after the loop, so every item is written together; an exception
             // before it leaves the transaction uncommitted when the using block disposes it.
             transaction.Commit();
         }
        
             return lstResult;
    }

    //lay ra tb nghiep vu
    public TB_NghiepVu GetCTbyID(System.Guid ID)
    {
        // Yields null when no row matches.
        return normalSession.Query<TB_NghiepVu>().Where(c => c.IDNghiepVu == ID).FirstOrDefault<TB_NghiepVu>();
    }

    //lay ra toan bo du lieu theo ten
    public IList<TB_NghiepVu> getctbyIDandTen(string ten)
    {
        return normalSession.Query<TB_NghiepVu>().Where(c => c.Ten == ten).ToList<TB_NghiepVu>();
        }
}
}
