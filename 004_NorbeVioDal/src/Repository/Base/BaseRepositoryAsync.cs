/*
 * Generic sqlite-net repository base with async and sync versions of query, insert, update and
 * delete. Each method creates its own Controller, runs one operation on its Context or
 * AsyncContext, and disposes it once that operation finishes. Inserts and updates first pass the
 * entity through SetDefaultValuesWhenNull. GetNextId hands out local ids by counting down a
 * counter kept in SettingsLocal, checking them against the primary key column found by reflection.
 */
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;
using NorbeVio.Core.Logging;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Interfaces.Base;

namespace NorbeVio.Dal.Repository.Base
{
    /// <summary>
    /// Pairs a sort key selector with its direction. The ordered Get overload applies a list of
    /// these as one OrderBy followed by ThenBy calls.
    /// </summary>
    public class OrderByExpression<TEntity>
    {
        public Expression<Func<TEntity, object>> Expression { get; }
        public bool Ascending { get; }

        public OrderByExpression(Expression<Func<TEntity, object>> expression, bool ascending)
        {
            Expression = expression;
            Ascending = ascending;
        }
    }

    public class BaseRepositoryAsync<TEntity> : IBaseRepositoryAsync<TEntity> where TEntity : class, new()
    {
        /// <summary>
        /// Value GetNextId returns after it logs an exception.
        /// </summary>
        public const int IdNone = 0;

        /// <summary>
        /// Resolved once per TEntity, since a static field in a generic class exists separately for
        /// each closed type. It takes the first property carrying PrimaryKeyAttribute and prefers
        /// that property's Column name. For Appointment this gives "ID_Appointment", for Ansatte
        /// "IdAns". A type without a primary key gives an empty string.
        /// </summary>
        private static readonly Lazy<string> _primaryKeyName = new Lazy<string>(() =>
        {
            PropertyInfo prop = typeof(TEntity)
                .GetRuntimeProperties()
                .FirstOrDefault(y => y.GetCustomAttribute(typeof(PrimaryKeyAttribute)) != null);

            if (prop == null) return String.Empty;

            ColumnAttribute colAttribute = prop.GetCustomAttribute<ColumnAttribute>();

            return colAttribute != null ? colAttribute.Name : prop.Name;
        });

        protected static string PrimaryKeyName => _primaryKeyName.Value;

        /// <summary>
        /// Type name of TEntity, which GetNextId uses as the table name in its SQL.
        /// </summary>
        private Lazy<string> _entityName => new Lazy<string>(() => typeof(TEntity).Name);
        protected string EntityName => _entityName.Value;


        #region async methods

        /// <summary>
        /// The await sits inside the using block, so the Controller is disposed only after the rows
        /// have been read into a list.
        /// </summary>
        public virtual async Task<IEnumerable<TEntity>> GetAsync()
        {
            using (Controller controller = new Controller())
            {
                return await controller.AsyncContext.Table<TEntity>().ToListAsync();
            }
        }

        public virtual async Task<IEnumerable<TEntity>> GetAsync(Expression<Func<TEntity, bool>> predicate)
        {
            using (Controller controller = new Controller())
            {
                return await controller.AsyncContext.Table<TEntity>().Where(predicate).ToListAsync();
            }
        }

        /// <summary>
        /// A null predicate returns the first row of the table, or null if the table is empty.
        /// </summary>
        public virtual async Task<TEntity> FirstOrDefaultAsync(Expression<Func<TEntity, bool>> predicate)
        {
            using (Controller controller = new Controller())
            {
                AsyncTableQuery<TEntity> query = controller.AsyncContext.Table<TEntity>();

                if (predicate != null)
                {
                    query = query.Where(predicate);
                }

                return await query.FirstOrDefaultAsync();
            }
        }

        /// <summary>
        /// entities is enumerated twice: once to fill defaults and once by the insert. A lazily
        /// built sequence could therefore insert objects other than the ones that were defaulted,
        /// so pass a materialized collection.
        /// </summary>
        public async Task<int> CreateAllAsync(IEnumerable<TEntity> entities)
        {
            using (Controller controller = new Controller())
            {
                entities.ForEach(x => SetDefaultValuesWhenNull(x));
                return await controller.AsyncContext.InsertAllAsync(entities);
            }
        }

        public virtual async Task<TEntity> FindByIdAsync(int id)
        {
            using (Controller controller = new Controller())
            {
                return await controller.AsyncContext.GetAsync<TEntity>(id);
            }
        }

        /// <summary>
        /// Returns sqlite-net's count of inserted rows, not the new key.
        /// </summary>
        public virtual async Task<int> CreateAsync(TEntity item)
        {
            int result;

            using (Controller controller = new Controller())
            {
                SetDefaultValuesWhenNull(item);
                result = await controller.AsyncContext.InsertAsync(item);
            }

            return result;
        }

        /// <summary>
        /// Update entity instance
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual async Task<int> UpdateAsync(TEntity item)
        {
            int result;

            using (Controller controller = new Controller())
            {
                SetDefaultValuesWhenNull(item);

                result = await controller.AsyncContext.UpdateAsync(item);
            }

            return result;
        }


        /// <summary>
        /// Deletes the row matching the item's primary key.
        /// </summary>
        public virtual async Task<int> RemoveAsync(TEntity item)
        {
            int result;

            using (Controller controller = new Controller())
            {
                result = await controller.AsyncContext.DeleteAsync(item);
            }

            return result;
        }

        protected async Task<TResult> ExecuteScalarAsync<TResult>(string sql, params object[] args)
        {
            TResult results;

            using (Controller controller = new Controller())
            {
                results = await controller.AsyncContext.ExecuteScalarAsync<TResult>(sql, args);
            }

            return results;
        }

        #endregion

        #region sync methods
        /// <summary>
        /// Takes the next free local id by counting down from SettingsLocal.GlobalID. Each step
        /// decrements the value and checks whether TEntity's table already holds that key. The
        /// first unused value is written back and returned. Example: with GlobalID -5, if row -6
        /// exists and -7 does not, -7 is stored and returned. Any exception, including a malformed
        /// query when TEntity has no primary key, is logged and IdNone is returned.
        /// </summary>
        public virtual int GetNextId()
        {
            try
            {
                // The lock is static per TEntity, so it serializes calls for one entity type only.
                // Each query inside the loop runs on its own Controller.
                _globalIdLock.EnterWriteLock();

                string sql = "select GlobalID from SettingsLocal limit 1";

                int currentId = this.ExecuteScalar<int>(sql);

                bool isNext = true;
                while (isNext)
                {
                    currentId--;
                    string countCheckSql = $"select 1 from {this.EntityName} where {PrimaryKeyName} = {currentId} limit 1";
                    int intExists = this.ExecuteScalar<int>(countCheckSql);
                    if (intExists != 1)
                    {
                        string updateCommand = $"update SettingsLocal set GlobalID = {currentId}";
                        this.Execute(updateCommand);
                        isNext = false;
                    }
                }

                return currentId;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return IdNone;
            }
            finally
            {
                _globalIdLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// InsertAll's second argument runs all the inserts in one transaction, so a failing row
        /// leaves none of them inserted.
        /// </summary>
        public void CreateAll(IEnumerable<TEntity> entities)
        {
            using (Controller controller = new Controller())
            {
                entities.ForEach(x => SetDefaultValuesWhenNull(x));
                controller.Context.InsertAll(entities, true);
            }
        }

        /// <summary>
        /// Runs in one transaction like CreateAll, but does not call SetDefaultValuesWhenNull, so
        /// null text properties are written as they are.
        /// </summary>
        public void UpdateAll(IEnumerable<TEntity> entities)
        {
            using (Controller controller = new Controller())
            {
                controller.Context.UpdateAll(entities, true);
            }
        }

        /// <summary>
        /// ToArray runs the query inside the using block, before the Controller is disposed. A
        /// limit is applied to the query as Take.
        /// </summary>
        public virtual TEntity[] Get(Expression<Func<TEntity, bool>> predicate = null, int? limit = null)
        {
            using (Controller controller = new Controller())
            {
                TableQuery<TEntity> query = controller.Context.Table<TEntity>();

                if (predicate != null)
                {
                    query = query.Where(predicate);
                }

                return limit != null ? query.Take(limit.Value).ToArray() : query.ToArray();
            }
        }

        public virtual TEntity[] Get(Expression<Func<TEntity, bool>> predicate, IEnumerable<OrderByExpression<TEntity>> orderByExpressions, int? limit = null)
        {
            using (Controller controller = new Controller())
            {
                TableQuery<TEntity> query = controller.Context.Table<TEntity>();

                if (predicate != null)
                {
                    query = query.Where(predicate);
                }

                // A null or empty list leaves the query unordered. Otherwise the first entry
                // becomes OrderBy and each later one a ThenBy, so list order sets sort priority.
                List<OrderByExpression<TEntity>> expressions = orderByExpressions?.ToList();

                if (expressions != null && expressions.Any())
                {
                    OrderByExpression<TEntity> first = expressions.First();

                    query = first.Ascending ? query.OrderBy(first.Expression) : query.OrderByDescending(first.Expression);
                    foreach (var expression in expressions.Skip(1))
                    {
                        query = expression.Ascending ? query.ThenBy(expression.Expression) : query.ThenByDescending(expression.Expression);
                    }
                }

                return limit != null ? query.Take(limit.Value).ToArray() : query.ToArray();
            }
        }

        public virtual TEntity FirstOrDefault(Expression<Func<TEntity, bool>> predicate)
        {
            using (Controller controller = new Controller())
            {
                TableQuery<TEntity> query = controller.Context.Table<TEntity>();

                if (predicate != null)
                {
                    query = query.Where(predicate);
                }

                return query.FirstOrDefault();
            }
        }

        /// <summary>
        /// Counts in SQL rather than loading rows.
        /// </summary>
        public virtual int Count(Expression<Func<TEntity, bool>> predicate = null)
        {
            using (Controller controller = new Controller())
            {
                TableQuery<TEntity> query = controller.Context.Table<TEntity>();

                if (predicate != null)
                {
                    query = query.Where(predicate);
                }

                return query.Count();
            }
        }

        /// <summary>
        /// Fetches at most one row, so the check reads a single row whatever the table size.
        /// </summary>
        public virtual bool Any(Expression<Func<TEntity, bool>> predicate = null)
        {
            using (Controller controller = new Controller())
            {
                TableQuery<TEntity> query = controller.Context.Table<TEntity>();

                if (predicate != null)
                {
                    query = query.Where(predicate).Take(1);
                }
                else
                {
                    query = query.Take(1);
                }

                return query.ToArray().Any();
            }
        }

        public virtual TEntity FindById(int id)
        {
            using (Controller controller = new Controller())
            {
                return controller.Context.Get<TEntity>(id);
            }
        }

        public virtual int Create(TEntity item)
        {
            int result;
            using (Controller controller = new Controller())
            {
                SetDefaultValuesWhenNull(item);
                result = controller.Context.Insert(item);
            }
            return result;
        }

        /// <summary>
        /// Update entity instance
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual int Update(TEntity item)
        {
            int result;
            using (Controller controller = new Controller())
            {
                SetDefaultValuesWhenNull(item);

                result = controller.Context.Update(item);
            }
            return result;
        }


        public virtual int Remove(TEntity item)
        {
            int result;
            using (Controller controller = new Controller())
            {
                result = controller.Context.Delete(item);

                this.OnDataChanged();
            }
            return result;
        }

        /// <summary>
        /// Returns the first column of the first row, converted to TResult. GetNextId and derived
        /// repositories build on it.
        /// </summary>
        protected TResult ExecuteScalar<TResult>(string sql, params object[] args)
        {
            TResult results;

            using (Controller controller = new Controller())
            {
                results = controller.Context.ExecuteScalar<TResult>(sql, args);
            }
            return results;
        }



        /// <summary>
        /// Returns the number of rows changed; TimelisteRepository compares it with zero.
        /// </summary>
        protected virtual int Execute(string sql, params object[] args)
        {
            using (Controller controller = new Controller())
            {
                OnDataChanged(sql);
                return controller.Context.Execute(sql, args);
            }
        }

        /// <summary>
        /// Maps each result column onto the TResult property of the same name, so a joined query
        /// fills only the properties that match.
        /// </summary>
        protected List<TResult> GetRows<TResult>(string sql, params object[] args) where TResult : class, new()
        {
            using (Controller controller = new Controller())
            {
                return controller.Context.Query<TResult>(sql, args);
            }
        }



        #endregion

        protected void OnDataChanged(string sql = null)
        {
        }

        /// <summary>
        /// Entities that do not implement ISetDefaultValuesWhenNull are left unchanged.
        /// </summary>
        protected void SetDefaultValuesWhenNull(TEntity entity)
        {
            if (entity is ISetDefaultValuesWhenNull withDefaults)
            {
                withDefaults.SetDefaultValuesWhenNull();
            }
        }

        private static ReaderWriterLockSlim _globalIdLock = new ReaderWriterLockSlim();
    }
}
