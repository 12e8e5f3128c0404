/*
 * Reads purchase orders from one of three repository views, selected by list status: not sent,
 * receipts or completed. For each view it builds a filter expression and a sort list, queries the
 * repository and maps every row to a PurchaseOrderListModel. All three view types derive from
 * VPurchaseOrderList, so a single generic filter, sort and mapping helper serves each of them. The
 * list method and the single-item lookup share the same status switch and the same mapping, so a
 * new status needs a case in both methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Bll.Managers
{
    public class PurchaseOrderListManager : IPurchaseOrderListManager
    {
        private readonly IPurchaseOrderListNotSentRepository _PurchaseOrderListNotSentRepository;
        private readonly IPurchaseOrderListFinishedRepository _PurchaseOrderListFinishedRepository;
        private readonly IPurchaseOrderListReceiveRepository _PurchaseOrderListReceiveRepository;

        public PurchaseOrderListManager(IPurchaseOrderListNotSentRepository PurchaseOrderListNotSentRepository,
            IPurchaseOrderListFinishedRepository PurchaseOrderListFinishedRepository,
            IPurchaseOrderListReceiveRepository PurchaseOrderListReceiveRepository)
        {
            _PurchaseOrderListNotSentRepository = PurchaseOrderListNotSentRepository;
            _PurchaseOrderListFinishedRepository = PurchaseOrderListFinishedRepository;
            _PurchaseOrderListReceiveRepository = PurchaseOrderListReceiveRepository;
        }

        /// <summary>
        /// Only NotSent, Receipts and Completed are handled, and any other status returns null
        /// rather than an empty sequence. Rows are mapped with Select, so BuildModel runs as the
        /// results are enumerated.
        /// </summary>
        public IEnumerable<PurchaseOrderListModel> GetPurchaseOrderListItems(PurchaseOrderListStatus purchaseOrderListStatus,
            SortingFieldId sortingFieldId, SortingOrder sortingOrder, int? orderId)
        {
            switch (purchaseOrderListStatus)
            {
                case PurchaseOrderListStatus.NotSent:
                    var notSentWhere = GetWhereExpression<VPurchaseOrderList_NotSent>(orderId);
                    var notSentOrder = GetOrderExpression<VPurchaseOrderList_NotSent>(sortingFieldId, sortingOrder);
                    return _PurchaseOrderListNotSentRepository.Get(notSentWhere, notSentOrder).Select(x => BuildModel(x, purchaseOrderListStatus));
                case PurchaseOrderListStatus.Receipts:
                    var receiveWhere = GetWhereExpression<VPurchaseOrderList_Receive>(orderId);
                    var receiveOrder = GetOrderExpression<VPurchaseOrderList_Receive>(sortingFieldId, sortingOrder);
                    return _PurchaseOrderListReceiveRepository.Get(receiveWhere, receiveOrder).Select(x => BuildModel(x, purchaseOrderListStatus));
                case PurchaseOrderListStatus.Completed:
                    var finishedWhere = GetWhereExpression<VPurchaseOrderList_Finished>(orderId);
                    var finishedOrder = GetOrderExpression<VPurchaseOrderList_Finished>(sortingFieldId, sortingOrder);
                    return _PurchaseOrderListFinishedRepository.Get(finishedWhere, finishedOrder).Select(x => BuildModel(x, purchaseOrderListStatus));
                default:
                    return null;
            }
        }

        /// <summary>
        /// Starts from a match-all predicate and replaces it only when orderId has a value, so null
        /// lists every purchase order in the view, while 42 keeps only rows whose IdOrdre is 42.
        /// </summary>
        private Expression<Func<T, bool>> GetWhereExpression<T>(int? orderId) where T : VPurchaseOrderList
        {
            Expression<Func<T, bool>> expression = it => true;

            if (orderId != null)
            {
                expression = h => h.IdOrdre == orderId.Value;
            }

            return expression;
        }

        /// <summary>
        /// Only the date and name fields add a sort key. Any other field returns an empty list,
        /// leaving row order to the repository. The ascending flag is true only for
        /// SortingOrder.Ascending, and any other value passes false.
        /// </summary>
        private List<OrderByExpression<T>> GetOrderExpression<T>(SortingFieldId sortingFieldId, SortingOrder sortingOrder) where T : VPurchaseOrderList
        {
            var ascending = SortingOrder.Ascending.Equals(sortingOrder);
            var orderBy = new List<OrderByExpression<T>>();

            switch (sortingFieldId)
            {
                case SortingFieldId.PurchaseOrderList_Date:
                    orderBy.Add(new OrderByExpression<T>(o => o.BestilltDato, ascending));
                    break;

                case SortingFieldId.PurchaseOrderList_Name:
                    orderBy.Add(new OrderByExpression<T>(o => o.Navn, ascending));
                    break;
            }

            return orderBy;
        }

        /// <summary>
        /// Copies the view columns field by field. The status comes from the caller, not from the
        /// row, so the model reports the list it was queried from.
        /// </summary>
        private PurchaseOrderListModel BuildModel<T>(T vModel, PurchaseOrderListStatus status) where T : VPurchaseOrderList
        {
            return new PurchaseOrderListModel(status)
            {
                Id = vModel.IdBestilling,
                Name = vModel.Navn,
                IdOrder = vModel.IdOrdre,
                OrderNumber = vModel.Ordrenummer,
                CustomerName = vModel.KundeNavn,
                Send = vModel.Sendt,
                SentMethod = vModel.SendeMetode,
                AllReceived = vModel.AlleMottatt,
                OrderDate = vModel.BestilltDatoDate,
                LevWholesaler = vModel.LevGrossist,
                UniqueID = vModel.UnikID,
                PurchaseOrderReceiveType = vModel.ReceiveType,
                TotalNbrOfItems = vModel.TotalNbrOfItems,
                ReceivedItems = vModel.ReceivedItems,
                TotalCustomerPrice = vModel.TotalCustomerPrice,
                TotalCostPrice = vModel.TotalCostPrice,
                IsSendable = vModel.IsSendable
            };
        }

        /// <summary>
        /// Looks up one purchase order by IdBestilling in the view matching the status. The result
        /// stays null when no row matches or when the status has no case here.
        /// </summary>
        public PurchaseOrderListModel GetPurchaseOrderListModel(int purchaseOrderId, PurchaseOrderListStatus purchaseOrderListStatus)
        {
            PurchaseOrderListModel retVal = null;
            switch (purchaseOrderListStatus)
            {
                case PurchaseOrderListStatus.NotSent:
                    var notSent = _PurchaseOrderListNotSentRepository.FirstOrDefault(x => x.IdBestilling == purchaseOrderId);
                    if (notSent != null)
                    {
                        retVal = BuildModel(notSent, purchaseOrderListStatus);
                    }
                    break;
                
                case PurchaseOrderListStatus.Receipts:
                    var receive = _PurchaseOrderListReceiveRepository.FirstOrDefault(x => x.IdBestilling == purchaseOrderId);
                    if (receive != null)
                    {
                        retVal = BuildModel(receive, purchaseOrderListStatus);
                    }
                    break;
                
                case PurchaseOrderListStatus.Completed:
                    var finished = _PurchaseOrderListFinishedRepository.FirstOrDefault(x => x.IdBestilling == purchaseOrderId);
                    if (finished != null)
                    {
                        retVal = BuildModel(finished, purchaseOrderListStatus);
                    }
                    break;
            }

            return retVal;
        }
    }
}
