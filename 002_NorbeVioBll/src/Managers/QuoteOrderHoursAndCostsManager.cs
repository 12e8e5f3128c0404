/*
 * Turns hours-and-costs rows of a quote order into QuoteOrderHoursAndCostsModel objects and back,
 * and reads, filters, sorts, creates, updates and deletes them through the repository layer. Reads
 * pass repository entities through CreateModel, and writes build a fresh entity with CreateEntity.
 * Deleting a row and marking it as added to an order also load the parent quote order and set its
 * Changed flag. A third repository resolves the salary codes used by a quote order's rows.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.SearchParameters;
using NorbeVio.Core.Helpers;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Bll.Managers
{
    public class QuoteOrderHoursAndCostsManager : IQuoteOrderHoursAndCostsManager
    {
        /// <summary>
        /// Holds the rows themselves; the quote order and salary code repositories are only used to
        /// flag the parent and to look up codes.
        /// </summary>
        private readonly IQuoteOrderHoursAndCostsRepository _quoteOrderHoursAndCostsRepository;
        private readonly IQuoteOrderRepository _quoteOrderRepository;
        private readonly ILonnsArtRepository _salaryCodeRepository;


        public QuoteOrderHoursAndCostsManager(IQuoteOrderHoursAndCostsRepository quoteOrderHoursAndCostsRepository,
            IQuoteOrderRepository quoteOrderRepository, ILonnsArtRepository salaryCodeRepository)
        {
            _quoteOrderHoursAndCostsRepository = quoteOrderHoursAndCostsRepository;
            _quoteOrderRepository = quoteOrderRepository;
            _salaryCodeRepository = salaryCodeRepository;
        }

        /// <summary>
        /// The id must name an existing row, since CreateModel reads the entity's fields directly.
        /// </summary>
        public QuoteOrderHoursAndCostsModel GetQuoteOrderHoursAndCostsById(int id)
        {
            var entity = _quoteOrderHoursAndCostsRepository.FindById(id);
            return CreateModel(entity);
        }

        /// <summary>
        /// The filter always limits rows to quoteOrderId; a null sorting or an unmatched SortingId
        /// leaves the order list empty, so row order is whatever the repository returns.
        /// </summary>
        public List<QuoteOrderHoursAndCostsModel> GetQuoteHoursAndCostsByQuoteId(int quoteOrderId, SortingInfo sorting,
            HcSearchParameters searchParams)
        {
            var expression = BuildSearchExpression(quoteOrderId, searchParams);

            var orderByExpressions = new List<OrderByExpression<QuoteOrderHoursAndCosts>>();
            if (sorting != null)
            {
                // Any SortingOrder other than Ascending sorts descending.
                var isAscending = sorting.SortingOrder == SortingOrder.Ascending;

                switch (sorting.SortingId)
                {
                    case SortingFieldId.HoursAndCostsList_CostElementId:
                        orderByExpressions.Add(
                            new OrderByExpression<QuoteOrderHoursAndCosts>(o => o.FR_Lonnsart, isAscending));
                        break;
                    case SortingFieldId.HoursAndCostsList_IncomeCategory:
                        orderByExpressions.Add(new OrderByExpression<QuoteOrderHoursAndCosts>(o => o.FR_IncomeCategory,
                            isAscending));
                        break;
                }
            }

            return _quoteOrderHoursAndCostsRepository.Get(expression, orderByExpressions)
                .Select(CreateModel).ToList();
        }

        /// <summary>
        /// Gives the same rows as a search with only NotMovedOnly set, but with no sorting step.
        /// </summary>
        public List<QuoteOrderHoursAndCostsModel> GetQuoteHoursAndCostsNotAddedToOrderByQuoteId(int quoteId)
        {
            return _quoteOrderHoursAndCostsRepository
                .Get(quoteHoursAndCosts => quoteHoursAndCosts.FR_QuoteOrder == quoteId
                                           && !quoteHoursAndCosts.AddedToOrder)
                .Select(CreateModel)
                .ToList();
        }

        public void AddQuoteOrderHoursAndCosts(QuoteOrderHoursAndCostsModel model)
        {
            var entity = CreateEntity(model);
            // Any Id the caller set on the model is replaced by the repository's next id before
            // the insert.
            entity.ID_QuoteOrderHoursAndCosts = _quoteOrderHoursAndCostsRepository.GetNextId();
            _quoteOrderHoursAndCostsRepository.Create(entity);
        }

        public void UpdateQuoteOrderHoursAndCosts(QuoteOrderHoursAndCostsModel model)
        {
            // The entity is built from the model alone, not loaded first, so the model's Id must
            // match an existing row and every mapped column takes the model's value.
            var entity = CreateEntity(model);
            _quoteOrderHoursAndCostsRepository.Update(entity);
        }

        public void DeleteQuoteHoursAndCost(QuoteOrderHoursAndCostsModel selectedModel)
        {
            // The parent is located through the model's QuoteOrderId, whereas MarkAsAddedToOrder
            // takes it from the stored row.
            var quoteOrderEntity = _quoteOrderRepository.FindById(selectedModel.QuoteOrderId);
            var entityToDelete = _quoteOrderHoursAndCostsRepository.FindById(selectedModel.Id);

            _quoteOrderHoursAndCostsRepository.Remove(entityToDelete);

            // Mark parent record as updated
            quoteOrderEntity.Changed = 1; // sql tinyint cannot store true/false, so 1 instead of true.
            _quoteOrderRepository.Update(quoteOrderEntity);
        }

        public void MarkAsAddedToOrder(int id)
        {
            var quoteOrderHoursAndCostsEntity = _quoteOrderHoursAndCostsRepository.FindById(id);
            quoteOrderHoursAndCostsEntity.AddedToOrder = true;
            // On the row Changed is a bool, while on the parent quote order it is set as a number.
            quoteOrderHoursAndCostsEntity.Changed = true;
            _quoteOrderHoursAndCostsRepository.Update(quoteOrderHoursAndCostsEntity);

            // Mark parent record as updated
            var quoteOrderEntity = _quoteOrderRepository.FindById(quoteOrderHoursAndCostsEntity.FR_QuoteOrder);
            quoteOrderEntity.Changed = 1; // sql tinyint cannot store true/false, so 1 instead of true.
            _quoteOrderRepository.Update(quoteOrderEntity);
        }

        /// <summary>
        /// Collects the distinct salary code ids across all rows of the quote order, moved or not,
        /// then loads the matching codes.
        /// </summary>
        public IEnumerable<SalaryCode> GetAssignedSalaryCodes(int quoteOrderId)
        {
            var salaryCodeIds = _quoteOrderHoursAndCostsRepository.Get(x => x.FR_QuoteOrder == quoteOrderId)
                .Select(x => x.FR_Lonnsart)
                .Distinct()
                .ToList();
            // With no rows the second query is skipped and an empty list comes back.
            if (!salaryCodeIds.Any())
            {
                return new List<SalaryCode>();
            }

            // Only ids present in the salary code table yield results, so an id with no match
            // there drops out.
            return _salaryCodeRepository.Get(x => salaryCodeIds.Contains(x.IdLonn))
                .Select(x => new SalaryCode(x))
                .ToList();
        }

        /// <summary>
        /// Starts from the quote order filter and ANDs on each optional condition; zero for an id
        /// means no filter. Example: SalaryCodeId 5, IncomeCategoryId 0, NotMovedOnly true gives
        /// FR_QuoteOrder == quoteOrderId &amp;&amp; FR_Lonnsart == 5 &amp;&amp; !AddedToOrder.
        /// </summary>
        private Expression<System.Func<QuoteOrderHoursAndCosts, bool>> BuildSearchExpression(int quoteOrderId,
            HcSearchParameters searchParams)
        {
            Expression<System.Func<QuoteOrderHoursAndCosts, bool>> whereExpression =
                h => h.FR_QuoteOrder == quoteOrderId;

            if (searchParams != null)
            {
                if (searchParams.SalaryCodeId != 0)
                {
                    whereExpression = whereExpression.And(h => h.FR_Lonnsart == searchParams.SalaryCodeId);
                }

                if (searchParams.IncomeCategoryId != 0)
                {
                    whereExpression = whereExpression.And(h => h.FR_IncomeCategory == searchParams.IncomeCategoryId);
                }

                if (searchParams.NotMovedOnly)
                {
                    whereExpression = whereExpression.And(h => !h.AddedToOrder);
                }
            }

            return whereExpression;
        }
        
        /// <summary>
        /// Field-for-field copy that mirrors CreateEntity; a column added to one mapping has to be
        /// added to the other or it is lost on the round trip.
        /// </summary>
        private QuoteOrderHoursAndCostsModel CreateModel(QuoteOrderHoursAndCosts entity)
        {
            return new QuoteOrderHoursAndCostsModel()
            {
                Id = entity.ID_QuoteOrderHoursAndCosts,
                QuoteOrderId = entity.FR_QuoteOrder,
                SalaryCodeId = entity.FR_Lonnsart,
                InstallationId = entity.FR_Installation,
                IncomeCategoryId = entity.FR_IncomeCategory,
                Quantity = entity.Quantity,
                Info = entity.Info,
                Grouping1 = entity.Grouping1,
                Grouping2 = entity.Grouping2,
                Grouping3 = entity.Grouping3,
                Price = entity.Price,
                PriceOrigin = entity.PriceOrigin,
                Cost = entity.Cost,
                CostOrigin = entity.CostOrigin,
                PriceBasis = entity.PriceBasis,
                PriceDiscount = entity.PriceDiscount,
                CreationDate = entity.CreationDateTime,
                IsAddedToOrder = entity.AddedToOrder,
                Rate = entity.Rate,
                IsChanged = entity.Changed,
                ArePricesSynced = entity.PricesSynced
            };
        }

        /// <summary>
        /// Inverse of CreateModel; CreationDate maps to CreationDateTime and the Is/Are properties
        /// map to the plain entity flags.
        /// </summary>
        private QuoteOrderHoursAndCosts CreateEntity(QuoteOrderHoursAndCostsModel model)
        {
            return new QuoteOrderHoursAndCosts()
            {
                ID_QuoteOrderHoursAndCosts = model.Id,
                FR_QuoteOrder = model.QuoteOrderId,
                FR_Lonnsart = model.SalaryCodeId,
                FR_Installation = model.InstallationId,
                FR_IncomeCategory = model.IncomeCategoryId,
                Quantity = model.Quantity,
                Info = model.Info,
                Grouping1 = model.Grouping1,
                Grouping2 = model.Grouping2,
                Grouping3 = model.Grouping3,
                Price = model.Price,
                PriceOrigin = model.PriceOrigin,
                Cost = model.Cost,
                CostOrigin = model.CostOrigin,
                PriceBasis = model.PriceBasis,
                PriceDiscount = model.PriceDiscount,
                CreationDateTime = model.CreationDate,
                AddedToOrder = model.IsAddedToOrder,
                Rate = model.Rate,
                Changed = model.IsChanged,
                PricesSynced = model.ArePricesSynced
            };
        }
    }
}
