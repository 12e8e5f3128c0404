/*
 * Wraps one picklist line for the material search list. Article number, unit and price are read
 * live from the wrapped entity, while cost price, MvaStats and amount are copied once when the
 * item is built.
 */
using System;
using NorbeVio.Bll.Models.MaterialSearch;
using NorbeVio.Content.MaterialSearch.Base;

namespace NorbeVio.Content.MaterialSearch.Picklist
{
    internal class PicklistsItemViewModel : BaseMaterialSearchItemCheckboxViewModel
    {
        public string ArticleNumber2 => Inner.Entity.VareNummer2;

        public string Units => Inner.Entity.Enhet;

        public double Price => Inner.Entity.Pris;

        public double CostPrice { get; set; }

        public double MvaStats { get; set; }

        public PicklistsItemModel Inner { get; }

        public PicklistsItemViewModel(PicklistsItemModel model, PicklistsViewModel parent, Action changeAddButtonVisibilityAction) : base(model, parent, changeAddButtonVisibilityAction)
        {
            Inner = model;
            CostPrice = model.CostPrice;
            MvaStats = model.MvaStats;
            OriginalQuantity = model.Amount;
            ActualQuantity = model.Amount;
            // Both quantities start at the stored amount, and a line with amount zero starts
            // unchecked.
            IsChecked = OriginalQuantity != 0;
        }
    }
}
