/*
 * Loads, caches and updates Ordre rows, and answers order-related SQL queries through the
 * inherited BaseRepositoryAsync helpers. GetOrder and GetOrderByOrderNumber share one static
 * cache, each under its own fixed key, and hand the cache the current state of a change collector
 * that watches the Ordre table on every read and write. MarkOrderAsChanged, MarkOrderAsFinished
 * and UnfinishOrder each fetch the order through GetOrder, move Tilstand along a fixed mapping,
 * and call Update only when a case assigns a new status. The remaining methods run single SQL
 * statements that return a scalar or a list of rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Core.CacheProvider;
using NorbeVio.Core.Logging;
using NorbeVio.Core.Messaging;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;
using SQLite;

namespace NorbeVio.Dal.Repository
{
    public class OrderRepository : BaseRepositoryAsync<Ordre>, IOrderRepository
    {
        /// <summary>
        /// Static, so every OrderRepository instance reads and writes the same cache; each lookup
        /// method uses one fixed key, which is why the cached value's id or number is compared with
        /// the request before it is used.
        /// </summary>
        private static readonly ICache _cache = new ConcurrentMemoryCache();
        /// <summary>
        /// Watches only the Ordre table; its GetState result goes with every cache get and set, so
        /// stored entries are tied to that table's change state.
        /// </summary>
        private static readonly MultipleTableChangeCollector _orderTableChangeCollector =
            new MultipleTableChangeCollector(new[] { "Ordre" });

        /// <summary>
        /// Returns the order under the "GetOrder" key when it has the requested id. Otherwise it
        /// queries with FirstOrDefault and stores the result under that key. For example,
        /// GetOrder(5) followed by GetOrder(5) can be served from the cache, but a call to
        /// GetOrder(6) in between replaces the entry.
        /// </summary>
        public Ordre GetOrder(int orderId)
        {
            var cachedItem = _cache.GetObject<Ordre>("GetOrder", _orderTableChangeCollector.GetState());
            // The null test comes first so that IdOrdre is never read from a missing entry.
            if (cachedItem == null || cachedItem.IdOrdre != orderId)
            {
                cachedItem = FirstOrDefault(x => x.IdOrdre == orderId);
                // A null result is stored as well; a null entry fails the check above, so the next
                // call queries again.
                _cache.SetObjectAsStrongReference("GetOrder", cachedItem, _orderTableChangeCollector.GetState());
            }

            return cachedItem;
        }

        /// <summary>
        /// Same single-entry caching as GetOrder, but under its own key and matched on Ordrenummer,
        /// using C# string equality.
        /// </summary>
        public Ordre GetOrderByOrderNumber(string orderNumber)
        {
            var cachedItem = _cache.GetObject<Ordre>("GetOrderByOrderNumber", _orderTableChangeCollector.GetState());
            if (cachedItem == null || cachedItem.Ordrenummer != orderNumber)
            {
                cachedItem = FirstOrDefault(x => x.Ordrenummer == orderNumber);
                _cache.SetObjectAsStrongReference("GetOrderByOrderNumber", cachedItem, _orderTableChangeCollector.GetState());
            }

            return cachedItem;
        }

        /// <summary>
        /// Moves UnchangedTA to ChangedTA and UnchangedEM to ChangedEM. Every other status,
        /// including ones already changed or FinishedTA, returns without writing. Unlike the finish
        /// methods, a missing order is only logged and does not throw.
        /// </summary>
        public void MarkOrderAsChanged(int orderId)
        {
            var order = GetOrder(orderId);

            if (order == null)
            {
                Logger.Error($"Order {orderId} not found.");
                return;
            }

            switch (order.Tilstand)
            {
                case OrderStatus.OrderStatusChangedTA:
                case OrderStatus.OrderStatusChangedEM:
                    return;

                case OrderStatus.OrderStatusUnchangedTA:
                    order.Tilstand = OrderStatus.OrderStatusChangedTA;
                    break;

                case OrderStatus.OrderStatusUnchangedEM:
                    order.Tilstand = OrderStatus.OrderStatusChangedEM;
                    break;

                case OrderStatus.OrderStatusFinishedTA:
                    return;

                default:
                    return;
            }

            // Reached only through the two break cases, so an order that is already in a changed
            // or other state is never written.
            Update(order);
        }

        /// <summary>
        /// Maps NewNumber and NewNoNumber to their Finished forms, and Unchanged or Changed TA/EM
        /// to FinishedTA or FinishedEM. Any other status returns without an Update. Throws when the
        /// order does not exist.
        /// </summary>
        public void MarkOrderAsFinished(int orderId)
        {
            var order = GetOrder(orderId);

            if (order == null)
            {
                throw new InvalidOperationException($"Order {orderId} not found.");
            }

            switch (order.Tilstand)
            {
                case OrderStatus.OrderStatusNewNumber:
                    order.Tilstand = OrderStatus.OrderStatusNewNumberFinished;
                    break;

                case OrderStatus.OrderStatusNewNoNumber:
                    order.Tilstand = OrderStatus.OrderStatusNewNoNumberFinished;
                    break;

                case OrderStatus.OrderStatusUnchangedTA:
                case OrderStatus.OrderStatusChangedTA:
                    order.Tilstand = OrderStatus.OrderStatusFinishedTA;
                    break;

                case OrderStatus.OrderStatusUnchangedEM:
                case OrderStatus.OrderStatusChangedEM:
                    order.Tilstand = OrderStatus.OrderStatusFinishedEM;
                    break;

                case OrderStatus.OrderStatusNewNoNumberFinished:
                case OrderStatus.OrderStatusNewNumberFinished:
                case OrderStatus.OrderStatusFinishedTA:
                    return;

                default:
                    return;
            }

            Update(order);
        }

        /// <summary>
        /// Reverses finishing: the two New…Finished statuses go back to their New forms, while
        /// FinishedTA and FinishedEM go to the Changed statuses, not Unchanged. For example,
        /// UnchangedTA is finished to FinishedTA, then unfinished to ChangedTA. Other statuses are
        /// left alone, and a missing order throws.
        /// </summary>
        public void UnfinishOrder(int orderId)
        {
            var order = GetOrder(orderId);

            if (order == null)
            {
                throw new InvalidOperationException($"Order {orderId} not found.");
            }

            switch (order.Tilstand)
            {
                case OrderStatus.OrderStatusNewNumberFinished:
                    order.Tilstand = OrderStatus.OrderStatusNewNumber;
                    break;

                case OrderStatus.OrderStatusNewNoNumberFinished:
                    order.Tilstand = OrderStatus.OrderStatusNewNoNumber;
                    break;

                case OrderStatus.OrderStatusFinishedTA:
                    order.Tilstand = OrderStatus.OrderStatusChangedTA;
                    break;

                case OrderStatus.OrderStatusFinishedEM:
                    order.Tilstand = OrderStatus.OrderStatusChangedEM;
                    break;

                default:
                    return;
            }

            Update(order);
        }

        /// <summary>
        /// Counts OrderEvent rows for the order; the id is bound to the single ? parameter.
        /// </summary>
        public int GetEventsCount(int orderId)
        {
            var query = string.Format("SELECT COUNT(*) FROM OrderEvent WHERE FR_Order = ?");

            return ExecuteScalar<int>(query, orderId);
        }

        /// <summary>
        /// The subquery reads KundeSignaturKreves from the order's Kategori, and +0 makes it
        /// numeric. coalesce turns a missing order, a missing category or a NULL value into 0, so
        /// ExecuteScalar&lt;bool&gt; gets false instead of NULL.
        /// </summary>
        public bool IsCustomerSignatureRequired(int orderId)
        {
            var query =
                $@"select coalesce((SELECT KundeSignaturKreves FROM Ordre inner join Kategori on Kategori.ID_Kategori = Ordre.OrdreKategori where Ordre.IdOrdre = {orderId})+0, 0)";

            return ExecuteScalar<bool>(query);
        }

        /// <summary>
        /// Sets StartDato to the earliest StartDate and FerdigDato to the latest FinishDate among
        /// the order's Appointment rows whose ChangeFlag is not 2. The same id fills all three ?
        /// slots. With no such appointments, MIN and MAX yield NULL and both dates are cleared.
        /// </summary>
        public void UpdateOrderStartAndFinishDates(int orderid)
        {
            Execute(
                @"UPDATE Ordre SET 
                    StartDato = (SELECT MIN(StartDate) from Appointment WHERE FR_Ordre = ?  AND ChangeFlag<> 2 ),
                    FerdigDato = (SELECT MAX(FinishDate) from Appointment WHERE FR_Ordre = ?  AND ChangeFlag<> 2 )
                WHERE IdOrdre = ?", orderid, orderid, orderid);
        }

        /// <summary>
        /// Returns the order's Ordrenummer as a string scalar.
        /// </summary>
        public string GetIdBaksystem(int orderId)
        {
            var query = $"select Ordrenummer from Ordre where IdOrdre = {orderId}";

            return ExecuteScalar<string>(query);
        }

        /// <summary>
        /// Returns the order's FR_Installation value as an int scalar.
        /// </summary>
        public int GetOrderInstallationId(int orderId)
        {
            var query = $@"select fr_installation from ordre where idordre = {orderId}";

            return ExecuteScalar<int>(query);
        }

        /// <summary>
        /// The CTE collects installations whose IdBaksystem, ScanningValue or SerialNumber contain
        /// searchText anywhere, so the same text is bound three times. Order ids are then taken
        /// both from Ordre.FR_Installation and from OrderInstallation, and UNION drops duplicates,
        /// so an order linked both ways appears once.
        /// </summary>
        public List<int> SearchOrdersByInstallation(string searchText)
        {
            string query =
            @"with cte as ( 
                        select i.ID_Installation 
                        from Installation i 
                        where i.IdBaksystem like '%' || ? || '%' or i.ScanningValue like '%' || ? || '%' or i.SerialNumber like '%' || ? || '%') 
                        select o.IdOrdre as OrderId from cte c 
                        inner join Ordre o on o.FR_Installation = c.ID_Installation 
                        union 
                        select oi.FR_Order as OrderId from cte c 
                        inner join OrderInstallation oi on oi.FR_Installation = c.ID_Installation";

            return GetRows<OrderIdWrapper>(query, searchText, searchText, searchText).Select(x => x.OrderId).ToList();
        }

        /// <summary>
        /// Row shape for GetRows; its property name matches the OrderId column alias in the query.
        /// </summary>
        private class OrderIdWrapper
        {
            public int OrderId { get; set; }
        }
    }
}
