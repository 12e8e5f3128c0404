/*
 * Nine sources a material search can draw from, numbered 0 to 8 in declaration order.
 */
namespace NorbeVio.Bll.Enums
{
    public enum MaterialSearchSource
    {
        OwnStore,
        DepartmentStore,
        SuppliersCatalogue,
        FavouriteMaterials,
        Picklists,
        ItemPackages,
        OrderMaterials,
        ItemGroups,
        ChangeCart
    }
}
