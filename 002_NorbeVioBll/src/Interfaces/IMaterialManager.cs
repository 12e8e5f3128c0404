/*
 * Declares the material contract for orders: the standard, installed and quote material lists,
 * single materials, own-store and department-store searches, suppliers and stores for pickers,
 * favourites, catalogues, picklists, packages, material categories and need lists. Lists are
 * returned as Bll models filtered by search-parameter objects and sorted by a SortingInfo or by a
 * separate SortingFieldId and SortingOrder. GetStoresForPicker returns a named tuple that splits
 * stores into mainStores and otherStores. Purchase-order confirm items link this contract to
 * purchase orders through a CreateMaterial overload and CreateNeedListItem.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.MaterialSearch;
using NorbeVio.Bll.Models.SearchParameters;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Models.Results;
using System.Collections.Generic;
using ItemGroupModel = NorbeVio.Bll.Models.ItemGroupModel;

namespace NorbeVio.Bll.Interfaces
{
    public interface IMaterialManager
    {
        /// <summary>
        /// Returns an array of MaterialListType for one order, a set of list kinds that the three
        /// list methods below correspond to.
        /// </summary>
        MaterialListType[] GetMaterialListTypes(int orderId);
        /// <summary>
        /// The standard, installed and quote-order lists all take the same three arguments: order
        /// id, SortingInfo and MaterialListSearchParameters.
        /// </summary>
        List<MaterialListItemModel> GetStandardMaterialsList(
            int orderId,
            SortingInfo sortingInfo,
            MaterialListSearchParameters searchParams);
        List<MaterialListItemModel> GetInstalledMaterialsList(
            int orderId,
            SortingInfo sortingInfo,
            MaterialListSearchParameters searchParams);
        List<MaterialListItemModel> GetQuoteOrderMaterialsList(
            int orderId,
            SortingInfo sortingInfo,
            MaterialListSearchParameters searchParams);
        MaterialItemModel GetMaterial(int materialId);

        /// <summary>
        /// Reads an installed material by id, separately from GetMaterial, though both return
        /// MaterialItemModel.
        /// </summary>
        MaterialItemModel GetInstalledMaterial(int materialId);
        void SetMaterialAsFinished(int idMaterial);
        void Delete(MaterialListItemModel material);
        TotalForArticleResult GetTotalForArticle(int orderNumber, string articleNumber);

        bool HasMaterialCategories();

        /// <summary>
        /// The own-store search takes the same four arguments as GetDeparmentStoreMaterials, with
        /// sorting passed as a separate field id and order instead of a SortingInfo.
        /// </summary>
        List<OwnStoreItemModel> GetOwnStoreMaterials(
            MaterialSearchListOption listOption,
            MaterialSearchParameters searchParameters,
            SortingFieldId sortingId,
            SortingOrder sortingOrder);

        /// <summary>
        /// isUsedForQuotes defaults to false on all three supplier lists.
        /// </summary>
        List<SupplierItemModel> GetSuppliers(bool isUsedForQuotes = false);

        List<SupplierItemModel> GetOwnStoreSuppliers(bool isUsedForQuotes = false);

        List<SupplierItemModel> GetDepartmentStoreSuppliers(bool isUsedForQuotes = false);

        /// <summary>
        /// Takes no arguments, unlike the other supplier lists.
        /// </summary>
        List<SupplierItemModel> GetSuppliersForPicker();

        (List<StoreItemModel> mainStores, List<StoreItemModel> otherStores) GetStoresForPicker(
            int storeIdAlwaysVisible,
            string articleNumber,
            bool followAmountRules,
            double amount,
            bool addNoneItem,
            string noneItemText);

        /// <summary>
        /// The addFromWholesaler flag is the only input to the store list.
        /// </summary>
        List<StoreItemModel> GetStoresForAddRemovePicker(bool addFromWholesaler);

        List<DepartmentStoreItemModel> GetDeparmentStoreMaterials(
            MaterialSearchListOption listOption,
            MaterialSearchParameters searchParameters,
            SortingFieldId sortingId,
            SortingOrder sortingOrder);

        /// <summary>
        /// Favourites use their own MaterialFavouriteSearchInfo but share MaterialSearchListOption
        /// and SortingInfo with the other searches.
        /// </summary>
        List<FavouriteItemModel> FindFavouriteMaterials(
            MaterialFavouriteSearchInfo searchInfo,
            MaterialSearchListOption listOption,
            SortingInfo sortingInfo);

        StoreViewItemModel GetStoreById(int storeId);
        StoreViewItemModel GetStoreByBackofficeId(string storeBackOfficeId);

        /// <summary>
        /// The catalogue search additionally takes a group name and a skipPackages flag.
        /// </summary>
        List<SuppliersCatalogueItemModel> GetSuppliersCatalogue(
            MaterialSearchParameters searchParameters,
            SortingInfo sortingInfo,
            string groupName,
            bool skipPackages);

        List<PicklistsItemModel> FindPicklistItems(MaterialPicklistsSearchInfo searchInfo);

        void DeletePicklist(int picklistId);
        bool HasAnyPicklist(int? connectedOrderId);

        List<PicklistModel> GetPicklists();

        void DecreasePicklistItemAmount(int picklistItemId, double decreaseAmount);

        double GetTotalAmountForPicklist(int picklistId);

        List<PackagePickerItem> GetPackages();
        bool HasPackages();
        List<PackageItem> FindPackageItems(int packageId);
        /// <summary>
        /// Besides the model, the call takes the previous amount, whether to update the store, a
        /// quote material id and a forceCreateNewEntry flag.
        /// </summary>
        void SaveOrderMaterial(MaterialItemModel model, double previousAmount, bool updateStore, int quoteMaterialId, bool forceCreateNewEntry);
        void CreateMaterial(MaterialItemModel model);
        bool HasFavouriteMaterials();

        string GetMaterialCategoryName(string materialArticle);
        bool HasMaterialCategory(string materialArticle);
        List<ItemGroupModel> GetMaterialGroups(string parentGroupName, int typeId, string searchText);

        IEnumerable<MaterialCategoryType> GetMaterialCategoryTypes();
        /// <summary>
        /// Returns an int array, one value per created material, from a single
        /// MaterialsCreationModel.
        /// </summary>
        int[] CreateMaterials(MaterialsCreationModel creationModel);
        void AddMaterialByEquipmentType(EquipmentTypeModel equipmentTypeModel, int orderId, int installationId);
        List<OrderMaterialItemModel> GetOrderMaterials(int orderId);
        bool HasOrderMaterials(int orderId);
        /// <summary>
        /// This CreateMaterial overload builds from a purchase-order confirm item and a
        /// FindMaterialModel, plus the order, the employee and the strings reference, kb1, kb2 and
        /// fase.
        /// </summary>
        void CreateMaterial(
            PurchaseOrderConfirmItemModel purchaseOrderItem,
            FindMaterialModel findItem,
            int orderId,
            int employeeId,
            string reference,
            string kb1,
            string kb2,
            string fase);
        /// <summary>
        /// Returns an int, and CreateNeedListItem takes an int needListid together with a
        /// purchase-order confirm item.
        /// </summary>
        int CreateNeedList(string name, string reference);
        void CreateNeedListItem(int needListid, PurchaseOrderConfirmItemModel purchaseOrderItem);

        bool HasUnsyncedEntries(int orderId);
        MaterialListItemModel GetStandardMaterialsListOneItem(int orderId, int materialId);
        /// <summary>
        /// The return type is written out as System.Threading.Tasks.Task, because that namespace is
        /// not imported here.
        /// </summary>
        System.Threading.Tasks.Task<bool> CheckItemsAreMiscOrInPriceList(List<string> articleNumbers);
    }
}
