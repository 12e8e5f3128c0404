/*
 * Pairs a list of history items with the time it was synchronised.
 */
using System;
using System.Collections.Generic;

namespace NorbeVio.Bll.Models.EquipmentHistory
{
    public class HistoryListItemsHolder<T>
    {
        public HistoryListItemsHolder(List<T> items, DateTime syncDateTime)
        {
            Items = items;
            SyncDateTime = syncDateTime;
        }

        public List<T> Items { get; set; }

        public DateTime SyncDateTime { get; set; }

        /// <summary>
        /// True once the list holds at least one item; Items must not be null when this is read.
        /// </summary>
        public bool HasData => Items.Count > 0;

    }
}
