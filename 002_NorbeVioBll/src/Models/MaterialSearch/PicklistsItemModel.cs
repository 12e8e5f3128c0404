/*
 * Picklist item search result that adds the parent picklist, amount and item id. Item casts Entity
 * back to VMaterialSearchPicklist, which holds because the constructor accepts only that type.
 */
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Models.MaterialSearch
{
    public class PicklistsItemModel :BaseMaterialSearchItemModel
    {
        public int ParentPicklistId => Item.IdParent;
        public double Amount => Item.Antall;
        public string PicklistItemId => Item.IdPlukkvare;
        public double CostPrice => Item.KostPris;
        public double MvaStats => Item.MVASats;

        private VMaterialSearchPicklist Item => (VMaterialSearchPicklist)Entity;

        public PicklistsItemModel(VMaterialSearchPicklist entity) : base(entity)
        {
        }
    }
}
