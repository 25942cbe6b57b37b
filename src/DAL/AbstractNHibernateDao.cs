/*
 * Generic data-access base over two caller-supplied NHibernate sessions. The regular ISession
 * handles loading, criteria and example queries, saving and deleting. The IStatelessSession serves
 * only the stateless criteria read. persistentType is taken from T once and passed to every
 * criteria or load call. Most writes only register changes with the session, so they reach the
 * database when the caller flushes or commits; the transaction overloads are the exception and
 * commit on their own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Impl;

namespace Daldadex.DAL
{
    /// <summary>  
    /// Implementation of a DAO base using NHibernate for persistence.  
    /// </summary>  
    /// <typeparam name="T">The persistent type</typeparam>  
    /// <typeparam name="IdT">The type of the identifier property for the persistent type</typeparam>  
    public abstract class AbstractNHibernateDao<T, IdT>
    {
        private ISession NHibernateSession;
        private IStatelessSession StatelessSession;
        private System.Type persistentType = typeof(T);
        public AbstractNHibernateDao(ISession nhibernateSession, IStatelessSession statelessSession)
        {
            NHibernateSession = nhibernateSession;
            StatelessSession = statelessSession;
        }
        /// <summary>
        /// With shouldLock the row is read at once under LockMode.Upgrade, a pessimistic lock held
        /// until the transaction ends. Without it, Load may return an uninitialized proxy, and a
        /// missing id fails only when that proxy is first used.
        /// </summary>
        public virtual T GetById(IdT id, bool shouldLock)
        {
            T entity;

            if (shouldLock)
            {
                entity = (T)NHibernateSession.Load(persistentType, id, LockMode.Upgrade);
            }
            else
            {
                entity = (T)NHibernateSession.Load(persistentType, id);
            }

            return entity;
        }
        public virtual List<T> GetAll()
        {
            return GetByCriteria();
        }
        public List<T> GetALLStateless()
        {
            return GetByCriteriaStateless();
        }
        /// <summary>
        /// Each criterion is ANDed onto the query, and with no arguments every row of T comes back,
        /// which is how GetAll and GetALLStateless work. Results from the stateless session are not
        /// tracked or cached.
        /// </summary>
        public virtual List<T> GetByCriteriaStateless(params ICriterion[] criterion)
        {
            ICriteria criteria = StatelessSession.CreateCriteria(persistentType);

            foreach (ICriterion criterium in criterion)
            {
                criteria.Add(criterium);
            }

            return criteria.List<T>() as List<T>;
        }
        /// <summary>
        /// Each element is cast to T1 as it is copied, so an element of another type throws
        /// InvalidCastException partway through.
        /// </summary>
        public static IList<T1> ConvertToListOf<T1>(IList iList)
        {
            IList<T1> listOfType = new List<T1>();
            foreach (T1 obj in iList)
                listOfType.Add(obj);
            return listOfType;
        }
        public virtual List<T> GetByCriteria(params ICriterion[] criterion)
        {
            ICriteria criteria = NHibernateSession.CreateCriteria(persistentType);

            foreach (ICriterion criterium in criterion)
            {
                criteria.Add(criterium);
            }

            return criteria.List<T>() as List<T>;
        }
        public virtual List<T> GetByExample(T exampleInstance, params string[] propertiesToExclude)
        {
            ICriteria criteria = NHibernateSession.CreateCriteria(persistentType);
            Example example = Example.Create(exampleInstance);

            foreach (string propertyToExclude in propertiesToExclude)
            {
                example.ExcludeProperty(propertyToExclude);
            }

            criteria.Add(example);

            return criteria.List<T>() as List<T>;
        }
        /// <summary>
        /// Returns the single match, or default(T) (null for reference types) when nothing matches.
        /// Two or more matches throw NonUniqueResultException carrying the count.
        /// </summary>
        public virtual T GetUniqueByExample(T exampleInstance, params string[] propertiesToExclude)
        {
            List<T> values = GetByExample(exampleInstance, propertiesToExclude);

            if (values.Count > 1)
                throw new NonUniqueResultException(values.Count);

            if (values.Count > 0)
                return values[0];

            return default(T);
        }
        public virtual T Save(T entity)
        {

            NHibernateSession.Save(entity);
            return entity;
        }
        /// <summary>
        /// When isAll is true the save runs in its own transaction and is committed before
        /// returning; otherwise it waits for the caller's flush or commit.
        /// </summary>
        public virtual T Save(T entity, bool isAll)
        {
            if (isAll)
            {
                using (ITransaction tran = NHibernateSession.BeginTransaction())
                {
                    this.Save(entity);
                    tran.Commit();
                }
            }
            else
                this.Save(entity);
            return entity;
        }
        public virtual T SaveOrUpdate(T entity)
        {

            NHibernateSession.SaveOrUpdate(entity);
            return entity;
        }
        public virtual void Delete(T entity)
        {
            NHibernateSession.Delete(entity);
        }
        /// <summary>
        /// Wraps the delete in a new transaction that is committed before returning.
        /// </summary>
        public virtual void Delete(T entity, bool isAll)
        {
            using (ITransaction tran = NHibernateSession.BeginTransaction())
            {
                this.Delete(entity);
                tran.Commit();
            }
        }
        /// <summary>
        /// Gets a lock-free reference through GetById and hands it to Delete(T), so the row goes on
        /// the next flush or commit.
        /// </summary>
        public virtual void Delete(IdT iD)
        {
            T entity = GetById(iD, false);
            Delete(entity);

        }
    }
}
