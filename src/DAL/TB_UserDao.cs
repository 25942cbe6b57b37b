/*
 * Reads and changes TB_User rows, and reads DM_DonVi rows, over the session passed to the
 * constructor. It mixes Criteria, LINQ, HQL bulk statements and one raw SQL update. Reads return
 * lists that are empty when nothing matches. SaveRow is the only method that opens its own
 * transaction; the delete and update methods run without one of their own.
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
    public class TB_UserDao : AbstractNHibernateDao<TB_User, Guid>
    {
        #region Methods ( 13) 

        public TB_UserDao(ISession sessionConfig, IStatelessSession statelessSession) : base(sessionConfig, statelessSession) { normalSession = sessionConfig; }

        public override List<TB_User> GetAll()
        {
            var crit = normalSession.CreateCriteria(typeof(TB_User));
            crit.AddOrder(Order.Asc("UserName"));
            return crit.List<TB_User>() as List<TB_User>;
        }

        /// <summary>
        /// Finds other users with this UserName and leaves out the row with the given IDUser, so a
        /// record does not match itself.
        /// </summary>
        public IList<TB_User> GetUserByMa(string UserName,Guid IDUser)
        {
            return normalSession.Query<TB_User>().Where(
                        c => c.UserName == UserName && c.IDUser != IDUser).ToList();
        }

        public void DeleteByIdUser(Guid ID)
        {
            // This bulk HQL delete runs directly in the database, so TB_User instances already
            // loaded in the session stay there.
            string hs = "delete TB_User ar  where ar.IDUser = :id";
            normalSession.CreateQuery(hs)
                .SetGuid("id", ID)
                .ExecuteUpdate();
        }

        public void DeleteAll()
        {
            string hs = "delete from TB_User;";
            normalSession.CreateQuery(hs).ExecuteUpdate();
        }

        public void UpdateOline(string user)
        {
            // A null user becomes an empty string. The time is taken from the database clock, not
            // the application's.
            normalSession.CreateSQLQuery("update TB_USER set Dateonline=CURRENT_TIMESTAMP where username=:user")
                .SetString("user", user ?? "")
                .ExecuteUpdate();
        }
        public List<TB_User> IExistGenerate(TB_User tk)
        {
            // Gives every system user when tk.IsSystem is true. When tk.IsSystem is false, the two
            // conditions contradict each other for every row, so the list is empty.
            return (from tt in normalSession.Query<TB_User>() where tt.IsSystem==tk.IsSystem && tt.IsSystem == true select tt).ToList();
        }
        public List<TB_User> IsystemUser(string name)
        {
            return normalSession.Query<TB_User>().Where(
                        c => c.UserName == name && c.IsSystem == false).ToList();
        }
        /// <summary>
        /// Lưu TB_User 
        /// </summary>
        /// <param name="item">Đối tượng TB_User.</param>
        /// <returns>List</returns>
        public IList<TB_User> SaveRow(TB_User item)
        {
            IList<TB_User> result = new List<TB_User>();
            // A null item, or a UserName or UserFullName equal to "", leaves the list empty and
            // writes nothing.
            if (item != null && item.UserName != "" && item.UserFullName!="")
            {
                using (ITransaction transaction = normalSession.BeginTransaction())
                {

                    // Looks the row up by IDUser. An existing row is merged, so the passed object
                    // is not attached beside the instance already loaded.
                    if (normalSession.Get<TB_User>(item.IDUser) != null)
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
            return result;
        }

        public IList<TB_User> CheckLoginAdmin(string name,string pass)
        {
            // Password is compared with the stored value inside the query.
            return normalSession.Query<TB_User>().Where(
                        c => c.UserName == name && c.Password == pass).ToList();
        }

        public IList<TB_User> CheckExist(string name)
        {
            // Only users with a non-null Password count as existing.
            return normalSession.Query<TB_User>().Where(
                        c => c.UserName == name && c.Password != null).ToList();
        }
        public IList<DM_DonVi> GetNameDonVi()
        {
            var crit = normalSession.CreateCriteria(typeof(DM_DonVi));
            crit.AddOrder(Order.Asc("Ma"));
            return crit.List<DM_DonVi>() as List<DM_DonVi>;
        }
        public List<DM_DonVi> DataDonVi(string ten)
        {
            return (from dv in normalSession.Query<DM_DonVi>() where dv.Ma == ten select dv).ToList();
        }
        #endregion Methods 
        private ISession normalSession;
    }
}
