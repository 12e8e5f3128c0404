/*
 * Lets code written against IChecklistRepository work on one SluttReg held in memory instead of in
 * storage. ChecklistInMemory keeps the record, and CreateRepository builds a
 * ChecklistInMemoryRepository over it. FindById hands back that record whatever id is asked for,
 * and Update copies the given item's properties onto it. As a result, reads and saves made through
 * any repository created here all meet the same Checklist.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using NorbeVio.Core.Extensions;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Models.Results;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Bll.Managers
{
    public class ChecklistInMemory
    {
        /// <summary>
        /// Each call builds a new repository, but every one of them is given the same Checklist. An
        /// Update through one is therefore what FindById on another returns.
        /// </summary>
        public IChecklistRepository CreateRepository()
        {
            return new ChecklistInMemoryRepository(Checklist);
        }

        public SluttReg Checklist { get; }

        public ChecklistInMemory(SluttReg checklist)
        {
            Checklist = checklist;
        }
    }

    /// <summary>
    /// Only FindById and Update are backed by the held record. The repository never looks at ids or
    /// predicates.
    /// </summary>
    internal class ChecklistInMemoryRepository : IChecklistRepository
    {
        private readonly SluttReg _checklist;

        public ChecklistInMemoryRepository(SluttReg checklist)
        {
            _checklist = checklist;
        }

        public int Create(SluttReg item)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The id is ignored. Any id, including one that matches no record, yields the single held
        /// checklist, and null is never produced unless the held checklist itself is null.
        /// </summary>
        public SluttReg FindById(int id)
        {
            return _checklist;
        }

        /// <summary>
        /// The item's properties are copied onto the held checklist with CopyPropertiesTo, and 1 is
        /// returned unconditionally, whichever record the item claims to be.
        /// </summary>
        public int Update(SluttReg item)
        {
            item.CopyPropertiesTo(_checklist);
            return 1;
        }

        public SluttReg[] Get(Expression<Func<SluttReg, bool>> predicate = null, int? limit=null)
        {
            throw new NotImplementedException();
        }

        public SluttReg[] Get(Expression<Func<SluttReg, bool>> predicate, IEnumerable<OrderByExpression<SluttReg>> orderByExpressions, int? limit=null)
        {
            throw new NotImplementedException();
        }

        public int Remove(SluttReg item)
        {
            throw new NotImplementedException();
        }

        public SluttReg FirstOrDefault(Expression<Func<SluttReg, bool>> predicate = null)
        {
            throw new NotImplementedException();
        }

        public int Count(Expression<Func<SluttReg, bool>> predicate = null)
        {
            throw new NotImplementedException();
        }

        public bool Any(Expression<Func<SluttReg, bool>> predicate = null)
        {
            throw new NotImplementedException();
        }

        public int GetNextId()
        {
            throw new NotImplementedException();
        }

        public void CreateAll(IEnumerable<SluttReg> entities)
        {
            throw new NotImplementedException();
        }

        public void UpdateAll(IEnumerable<SluttReg> entities)
        {
            throw new NotImplementedException();
        }

        public ChecklistsStatus GetChecklistsStatus(int orderId)
        {
            throw new NotImplementedException();
        }

        public List<UnfinishedMandatoryPoint> GetMandatoryPoints(int orderId)
        {
            throw new NotImplementedException();
        }

        public List<VOrderChecklistList> GetAvailableChecklistsForOrder(int orderId)
        {
            throw new NotImplementedException();
        }
    }
}
