/*
 * Declares task-returning versions of part of the repository operations, which IOrderRepository,
 * ISettingsRepository and ISyncLagerStatusRepository extend together with IBaseRepository.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using System;
using System.Linq.Expressions;

namespace NorbeVio.Dal.Interfaces.Base
{
    public interface IBaseRepositoryAsync<TEntity>
    {
        Task<int> CreateAsync(TEntity item);
        Task<TEntity> FindByIdAsync(int id);
        /// <summary>
        /// GetAsync has a parameterless overload beside the predicate one, not an optional
        /// predicate.
        /// </summary>
        Task<IEnumerable<TEntity>> GetAsync();
        Task<IEnumerable<TEntity>> GetAsync(Expression<Func<TEntity, bool>> predicate);
        Task<int> RemoveAsync(TEntity item);
        Task<int> UpdateAsync(TEntity item);
        Task<TEntity> FirstOrDefaultAsync(Expression<Func<TEntity, bool>> predicate = null);
        Task<int> CreateAllAsync(IEnumerable<TEntity> entities);
    }
}
