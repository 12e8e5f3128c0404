/*
 * Declares the synchronous repository contract that the entity repositories below extend: create,
 * lookup by id, filtered and ordered queries, remove, update, counting, next id and batch writes.
 */
using NorbeVio.Dal.Repository.Base;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace NorbeVio.Dal.Interfaces.Base
{
    public interface IBaseRepository<TEntity>
    {
        int Create(TEntity item);
        TEntity FindById(int id);
        /// <summary>
        /// Both parameters are optional, so Get() can be called with neither a predicate nor a
        /// limit.
        /// </summary>
        TEntity[] Get(Expression<Func<TEntity, bool>> predicate = null,
            int? limit = null);
        TEntity[] Get(Expression<Func<TEntity, bool>> predicate,
            IEnumerable<OrderByExpression<TEntity>> orderByExpressions,
            int? limit = null);
        int Remove(TEntity item);
        int Update(TEntity item);
        TEntity FirstOrDefault(Expression<Func<TEntity, bool>> predicate = null);
        int Count(Expression<Func<TEntity, bool>> predicate = null);
        bool Any(Expression<Func<TEntity, bool>> predicate = null);
        int GetNextId();
        void CreateAll(IEnumerable<TEntity> entities);
        void UpdateAll(IEnumerable<TEntity> entities);
    }
}
