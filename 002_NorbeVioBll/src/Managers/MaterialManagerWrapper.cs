/*
 * Exposes the material business operations to callers through MaterialManagerWrapper, which
 * implements IMaterialManager by passing every call and its arguments unchanged to the instance
 * reached through the inherited _lazy field. The constructor hands the factory to the
 * ContainerObjectWrapper base, so no members here create the real manager themselves. No method
 * adds checks, caching or conversion, so results, nulls and exceptions reach the caller exactly as
 * the inner manager produces them. The two small classes beside it are parameter holders that
 * callers fill in and pass to FindFavouriteMaterials and FindPicklistItems.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.MaterialSearch;
using NorbeVio.Bll.Models.SearchParameters;
using NorbeVio.Core.Composition;
using NorbeVio.Dal.Models.Results;

namespace NorbeVio.Bll.Managers;

/// <summary>
/// Search input for FindFavouriteMaterials; both properties are plain settable values and the
/// wrapper passes the object on as is.
/// </summary>
public class MaterialFavouriteSearchInfo
{
    public MaterialSearchFavouriteType FavouriteType { get; set; }

    public string Text { get; set; }
}

/// <summary>
/// The primary constructor value seeds PicklistId, which stays settable afterwards;
/// FindPicklistItems takes this object whole rather than a bare id.
/// </summary>
public class MaterialPicklistsSearchInfo(int id)
{
    public int PicklistId { get; set; } = id;
}

/// <summary>
/// Every IMaterialManager member is a one-line forward, so a new interface member must be added
/// here too, calling the same method on _lazy.Value with the same arguments in the same order.
/// </summary>
public class MaterialManagerWrapper(Func<IMaterialManager> factory) :
    ContainerObjectWrapper<IMaterialManager>(factory), IMaterialManager
{
    #region IMaterialManager Members

    public MaterialListType[] GetMaterialListTypes(int orderId) => _lazy.Value.GetMaterialListTypes(orderId);

    /// <summary>
    /// The three list methods share one signature and differ only in which inner method they reach,
    /// so swapping two bodies would still compile while returning the wrong list.
    /// </summary>
    public List<MaterialListItemModel> GetStandardMaterialsList(int orderId,
                                                                SortingInfo sortingInfo,
                                                                MaterialListSearchParameters searchParams) => _lazy.Value.GetStandardMaterialsList(orderId, sortingInfo, searchParams);

    public List<MaterialListItemModel> GetInstalledMaterialsList(int orderId,
                                                                 SortingInfo sortingInfo,
                                                                 MaterialListSearchParameters searchParams) => _lazy.Value.GetInstalledMaterialsList(orderId, sortingInfo, searchParams);

    public List<MaterialListItemModel> GetQuoteOrderMaterialsList(int orderId,
                                                                  SortingInfo sortingInfo,
                                                                  MaterialListSearchParameters searchParams) => _lazy.Value.GetQuoteOrderMaterialsList(orderId, sortingInfo, searchParams);

    public MaterialItemModel GetMaterial(int materialId) => _lazy.Value.GetMaterial(materialId);

    public MaterialItemModel GetInstalledMaterial(int materialId) => _lazy.Value.GetInstalledMaterial(materialId);

    public void SetMaterialAsFinished(int idMaterial) => _lazy.Value.SetMaterialAsFinished(idMaterial);

    public void Delete(MaterialListItemModel material) => _lazy.Value.Delete(material);

    /// <summary>
    /// The first parameter is named orderNumber here but is still a plain int, forwarded unchanged.
    /// </summary>
    public TotalForArticleResult GetTotalForArticle(int orderNumber, string articleNumber) => _lazy.Value.GetTotalForArticle(orderNumber, articleNumber);

    public bool HasMaterialCategories() => _lazy.Value.HasMaterialCategories();

    public List<OwnStoreItemModel> GetOwnStoreMaterials(MaterialSearchListOption listOption,
                                                        MaterialSearchParameters searchParameters,
                                                        SortingFieldId sortingId,
                                                        SortingOrder sortingOrder) => _lazy.Value.GetOwnStoreMaterials(listOption, searchParameters, sortingId, sortingOrder);

    /// <summary>
    /// C# resolves optional parameter defaults at compile time from the static type, so a caller
    /// that holds this concrete class gets this false default, while a caller that holds
    /// IMaterialManager gets the interface's default.
    /// </summary>
    public List<SupplierItemModel> GetSuppliers(bool isUsedForQuotes = false) => _lazy.Value.GetSuppliers(isUsedForQuotes);

    public List<SupplierItemModel> GetOwnStoreSuppliers(bool isUsedForQuotes = false) => _lazy.Value.GetOwnStoreSuppliers(isUsedForQuotes);

    public List<SupplierItemModel> GetDepartmentStoreSuppliers(bool isUsedForQuotes = false) => _lazy.Value.GetDepartmentStoreSuppliers(isUsedForQuotes);

    public List<SupplierItemModel> GetSuppliersForPicker() => _lazy.Value.GetSuppliersForPicker();

    /// <summary>
    /// The named tuple is returned as the inner manager built it; the element names mainStores and
    /// otherStores come from this signature.
    /// </summary>
    public (List<StoreItemModel> mainStores, List<StoreItemModel> otherStores) GetStoresForPicker(int storeIdAlwaysVisible,
                                                                                                             string articleNumber,
                                                                                                             bool followAmountRules,
                                                                                                             double amount,
                                                                                                             bool addNoneItem,
                                                                                                             string noneItemText) => _lazy.Value.GetStoresForPicker(storeIdAlwaysVisible, articleNumber, followAmountRules, amount, addNoneItem, noneItemText);

    public List<StoreItemModel> GetStoresForAddRemovePicker(bool addFromWholesaler) => _lazy.Value.GetStoresForAddRemovePicker(addFromWholesaler);

    /// <summary>
    /// The member name must be spelled exactly as the interface declares it, since this class
    /// implements it implicitly by name.
    /// </summary>
    public List<DepartmentStoreItemModel> GetDeparmentStoreMaterials(MaterialSearchListOption listOption,
                                                                     MaterialSearchParameters searchParameters,
                                                                     SortingFieldId sortingId,
                                                                     SortingOrder sortingOrder) => _lazy.Value.GetDeparmentStoreMaterials(listOption, searchParameters, sortingId, sortingOrder);

    public List<FavouriteItemModel> FindFavouriteMaterials(MaterialFavouriteSearchInfo searchInfo,
                                                           MaterialSearchListOption listOption,
                                                           SortingInfo sortingInfo) => _lazy.Value.FindFavouriteMaterials(searchInfo, listOption, sortingInfo);

    public StoreViewItemModel GetStoreById(int storeId) => _lazy.Value.GetStoreById(storeId);

    public StoreViewItemModel GetStoreByBackofficeId(string storeBackOfficeId) => _lazy.Value.GetStoreByBackofficeId(storeBackOfficeId);

    public List<SuppliersCatalogueItemModel> GetSuppliersCatalogue(MaterialSearchParameters searchParameters,
                                                                   SortingInfo sortingInfo,
                                                                   string groupName,
                                                                   bool skipPackages) => _lazy.Value.GetSuppliersCatalogue(searchParameters, sortingInfo, groupName, skipPackages);

    public List<PicklistsItemModel> FindPicklistItems(MaterialPicklistsSearchInfo searchInfo) => _lazy.Value.FindPicklistItems(searchInfo);

    public void DeletePicklist(int picklistId) => _lazy.Value.DeletePicklist(picklistId);

    /// <summary>
    /// The block body behaves the same as the expression-bodied forwards around it.
    /// </summary>
    public bool HasAnyPicklist(int? connectedOrderId)
    {
        return _lazy.Value.HasAnyPicklist(connectedOrderId);
    }

    public List<PicklistModel> GetPicklists() => _lazy.Value.GetPicklists();

    public void DecreasePicklistItemAmount(int picklistItemId, double decreaseAmount) => _lazy.Value.DecreasePicklistItemAmount(picklistItemId, decreaseAmount);

    public double GetTotalAmountForPicklist(int picklistId) => _lazy.Value.GetTotalAmountForPicklist(picklistId);

    public List<PackagePickerItem> GetPackages() => _lazy.Value.GetPackages();

    public bool HasPackages() => _lazy.Value.HasPackages();

    /// <summary>
    /// The fully qualified return type ties this member to the Models PackageItem, whatever other
    /// PackageItem names the imported namespaces may bring in.
    /// </summary>
    public List<NorbeVio.Bll.Models.PackageItem> FindPackageItems(int packageId) => _lazy.Value.FindPackageItems(packageId);

    /// <summary>
    /// The five arguments pass through positionally; because updateStore and forceCreateNewEntry
    /// are both bool, a swap would still compile.
    /// </summary>
    public void SaveOrderMaterial(MaterialItemModel model, double previousAmount, bool updateStore, int quoteMaterialId, bool forceCreateNewEntry) => _lazy.Value.SaveOrderMaterial(model, previousAmount, updateStore, quoteMaterialId, forceCreateNewEntry);

    /// <summary>
    /// One of two CreateMaterial overloads; the compiler picks between this one and the
    /// purchase-order one by argument types, and each forwards to the matching inner overload.
    /// </summary>
    public void CreateMaterial(MaterialItemModel model) => _lazy.Value.CreateMaterial(model);

    public bool HasFavouriteMaterials() => _lazy.Value.HasFavouriteMaterials();

    public string GetMaterialCategoryName(string materialArticle) => _lazy.Value.GetMaterialCategoryName(materialArticle);

    public bool HasMaterialCategory(string materialArticle) => _lazy.Value.HasMaterialCategory(materialArticle);

    public List<ItemGroupModel> GetMaterialGroups(string parentGroupName,
                                                  int typeId,
                                                  string searchText) => _lazy.Value.GetMaterialGroups(parentGroupName, typeId, searchText);

    public IEnumerable<MaterialCategoryType> GetMaterialCategoryTypes() => _lazy.Value.GetMaterialCategoryTypes();

    /// <summary>
    /// The id array from the inner manager is returned as is, with no copy.
    /// </summary>
    public int[] CreateMaterials(MaterialsCreationModel creationModel) => _lazy.Value.CreateMaterials(creationModel);

    public void AddMaterialByEquipmentType(EquipmentTypeModel equipmentTypeModel, int orderId, int installationId) => _lazy.Value.AddMaterialByEquipmentType(equipmentTypeModel, orderId, installationId);

    public List<OrderMaterialItemModel> GetOrderMaterials(int orderId) => _lazy.Value.GetOrderMaterials(orderId);

    public bool HasOrderMaterials(int orderId) => _lazy.Value.HasOrderMaterials(orderId);

    /// <summary>
    /// The last four strings are forwarded in declared order; since they share a type, the argument
    /// order is the only thing that keeps them matched.
    /// </summary>
    public void CreateMaterial(PurchaseOrderConfirmItemModel purchaseOrderItem,
                               FindMaterialModel findItem,
                               int orderId,
                               int employeeId,
                               string reference,
                               string kb1,
                               string kb2,
                               string fase) => _lazy.Value.CreateMaterial(purchaseOrderItem, findItem, orderId, employeeId, reference, kb1, kb2, fase);

    public int CreateNeedList(string name, string reference)
    {
        return _lazy.Value.CreateNeedList(name, reference);
    }

    public void CreateNeedListItem(int needListid, PurchaseOrderConfirmItemModel purchaseOrderItem)
    {
        _lazy.Value.CreateNeedListItem(needListid, purchaseOrderItem);
    }

    public bool HasUnsyncedEntries(int orderId) => _lazy.Value.HasUnsyncedEntries(orderId);

    public MaterialListItemModel GetStandardMaterialsListOneItem(int orderId, int materialId)
    {
        return _lazy.Value.GetStandardMaterialsListOneItem(orderId, materialId);
    }

    /// <summary>
    /// The inner Task is returned directly without async or await, so completion, results and
    /// faults come straight from the inner manager's task.
    /// </summary>
    public System.Threading.Tasks.Task<bool> CheckItemsAreMiscOrInPriceList(List<string> articleNumbers) =>
        _lazy.Value.CheckItemsAreMiscOrInPriceList(articleNumbers);

    #endregion IMaterialManager Members
}
