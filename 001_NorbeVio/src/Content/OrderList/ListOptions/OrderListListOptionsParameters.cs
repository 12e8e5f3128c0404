  /*
   * Holds a grouping list, the selected grouping, a callback taking a PickerItem and a parent
   * screen id, each in a get-only property set once by the constructor.
   */
  using NorbeVio.Bll.Models;
using System;
using System.Collections.Generic;

namespace NorbeVio.Content.OrderList.ListOptions
{
    public class OrderListListOptionsParameters
    {
        public List<PickerItem> GroupingFieldList { get; }

        public PickerItem SelectedGrouping { get; }

        public Action<PickerItem> OnSaveAction { get; }

        public string ParentScreenId { get; }

        public OrderListListOptionsParameters(List<PickerItem> groupingFieldList, PickerItem selectedGrouping, Action<PickerItem> onSaveAction, string parentScreenId)
        {
            // Arguments are stored as passed, without null checks or copying, so later changes to
            // the caller's list show through GroupingFieldList.
            GroupingFieldList = groupingFieldList;
            SelectedGrouping = selectedGrouping;
            OnSaveAction = onSaveAction;
            ParentScreenId = parentScreenId;
        }

    }
}
