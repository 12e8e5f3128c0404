/*
 * Sets up one row of the order-material list. The row's starting quantity is the booked quantity,
 * or the planned quantity when nothing is booked, and the row starts ticked when that quantity is
 * nonzero.
 */
using System;
using NorbeVio.Bll.Models.MaterialSearch;
using NorbeVio.Content.MaterialSearch.Base;

namespace NorbeVio.Content.MaterialSearch.OrderMaterials
{
    internal class OrderMaterialItemViewModel : BaseMaterialSearchItemCheckboxViewModel
    {
        public OrderMaterialItemViewModel(
            OrderMaterialItemModel model, 
            IMaterialSearchContentViewModelBase parent,
            Action changeAddButtonVisibilityAction) 
        : base(model, parent, changeAddButtonVisibilityAction)
        {
            // Quantity 3 gives 3, and Quantity 0 with PlannedQuantity 5 gives 5. A zero or
            // negative Quantity falls back to PlannedQuantity, so a row with both at 0 starts at
            // 0.
            ActualQuantity = model.Quantity > 0 ? model.Quantity : model.PlannedQuantity;
            OriginalQuantity = ActualQuantity;
            IsChecked = ActualQuantity != 0;
        }
    }
}
