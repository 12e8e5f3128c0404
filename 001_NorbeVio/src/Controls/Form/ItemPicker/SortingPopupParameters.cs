/*
 * Holds, in get-only properties, the fields a sorting choice is made from, the current field and
 * direction, and asynchronous callbacks that receive a newly chosen field or direction.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using NorbeVio.Bll.Enums;

namespace NorbeVio.Controls.Form.ItemPicker
{
    public class SortingPopupParameters
    {
        public IList<FieldViewModel> Items { get; }
        public FieldViewModel SelectedItem { get; }
        public SortingOrder SelectedDirection { get; }
        /// <summary>
        /// Both callbacks return Task, so a handler can do asynchronous work.
        /// </summary>
        public Func<FieldViewModel, Task> ItemSelectedCallback { get; }
        public Func<SortingOrder, Task> DirectionSelectedCallback { get; }

        /// <summary>
        /// Arguments are stored as given; Items keeps the caller's list reference.
        /// </summary>
        public SortingPopupParameters(IList<FieldViewModel> items, FieldViewModel selectedItem, SortingOrder selectedDirection, Func<FieldViewModel, Task> itemSelectedCallback, Func<SortingOrder, Task> directionSelectedCallback)
        {
            Items = items;
            SelectedItem = selectedItem;
            SelectedDirection = selectedDirection;
            ItemSelectedCallback = itemSelectedCallback;
            DirectionSelectedCallback = directionSelectedCallback;
        }
    }
}
