/*
 * Bundles the sortable fields, the current field and direction, and the commands for selecting a
 * field or an order. All members are get-only and set once. The list is stored by reference, so
 * later changes to the caller's list show through SortingFields.
 */
namespace NorbeVio.Bll.Models
{
    using System.Collections.Generic;
    using System.Windows.Input;
    using Enums;

    public class SortingParameters
    {
        public List<SortingField> SortingFields { get; }

        public SortingFieldId SortBy { get; }

        public SortingOrder SortingOrder { get; }

        public ICommand SortingFieldSelected { get; }

        public ICommand SortingOrderSelected { get; }

        public SortingParameters(List<SortingField> sortingFields, SortingFieldId sortBy, SortingOrder sortingOrder, ICommand sortingFieldSelected, ICommand sortingOrderSelected)
        {
            SortingFields = sortingFields;
            SortBy = sortBy;
            SortingOrder = sortingOrder;
            SortingFieldSelected = sortingFieldSelected;
            SortingOrderSelected = sortingOrderSelected;
        }
    }
}
