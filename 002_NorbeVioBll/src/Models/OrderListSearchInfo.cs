/*
 * Captures one list search as read-only values: the search text, an optional selected filter-bar
 * button and a selected category number, all fixed at construction.
 */
using NorbeVio.Bll.Enums;

namespace NorbeVio.Bll.Models
{
    public class OrderListSearchInfo
    {
        public OrderListSearchInfo(string searchText,
            ListSearchFilterBarSelectedButton? selectedSearchButton,
            int categorySelected)
        {
            SearchText = searchText;
            SelectedSearchButton = selectedSearchButton;
            CategorySelected = categorySelected;
        }

        public string SearchText { get; }
        public ListSearchFilterBarSelectedButton? SelectedSearchButton { get; }
        public int CategorySelected { get; }
    }
}
