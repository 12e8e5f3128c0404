/*
 * Picks the Xamarin.Forms cell layout for each material search result by matching the item's view
 * model type against templates built once in the constructor. Several view model kinds share a
 * cell: department store and suppliers catalogue items both use DepartmentStoreItemCell, while
 * package, picklist and order material items use PackageItemCell.
 */
using NorbeVio.Content.MaterialSearch.DepartmentStore;
using NorbeVio.Content.MaterialSearch.Favourite;
using NorbeVio.Content.MaterialSearch.ItemPackage;
using NorbeVio.Content.MaterialSearch.OrderMaterials;
using NorbeVio.Content.MaterialSearch.Picklist;
using NorbeVio.Content.MaterialSearch.SuppliersCatalogue;
using Xamarin.Forms;

namespace NorbeVio.Content.MaterialSearch
{
    public class MaterialSearchTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Each template is created once per selector and handed back for every matching item, so
        /// rows do not get a fresh DataTemplate each.
        /// </summary>
        private readonly DataTemplate _ownStoreItemTemplate;
        private readonly DataTemplate _departmentStoreItemTemplate;
        private readonly DataTemplate _suppliersCatalogueItemTemplate;
        private readonly DataTemplate _packageItemTemplate;
        private readonly DataTemplate _favouriteItemTemplate;
        private readonly DataTemplate _orderMaterialItemTemplate;

        public MaterialSearchTemplateSelector()
        {
            _ownStoreItemTemplate = new DataTemplate(typeof(OwnStore.OwnStoreItemCell));
            _departmentStoreItemTemplate = new DataTemplate(typeof(DepartmentStoreItemCell));
            _suppliersCatalogueItemTemplate = new DataTemplate(typeof(DepartmentStoreItemCell));
            _packageItemTemplate = new DataTemplate(typeof(PackageItemCell));
            _favouriteItemTemplate = new DataTemplate(typeof(FavouriteItemCell));
            _orderMaterialItemTemplate = new DataTemplate(typeof(PackageItemCell));
        }

        /// <summary>
        /// Cases are tried top to bottom by runtime type, and the first that fits wins.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            switch (item)
            {
                case OwnStore.OwnStoreItemViewModel _:
                    return _ownStoreItemTemplate;

                case DepartmentStoreItemViewModel _:
                    return _departmentStoreItemTemplate;

                case SuppliersCatalogueItemViewModel _:
                    return _suppliersCatalogueItemTemplate;

                case PackageItemViewModel _:
                // Picklist items have no template of their own and render with the package cell.
                case PicklistsItemViewModel _:
                    return _packageItemTemplate;

                case FavouriteItemViewModel _:
                    return _favouriteItemTemplate;

                case OrderMaterialItemViewModel _:
                    return _orderMaterialItemTemplate;
            }

            // A null item, or one of no listed type, gets no template.
            return null;
        }
    }
}
