/*
 * Serves the material screens of an order. It reads an order's material rows from the standard,
 * installed and quote views and sorts them. It also runs text and supplier searches over the
 * store, favourite and price-list views, and wraps the rows in UI models. Each change to a
 * material writes the material repository first, and most write paths then call the store update
 * manager and MarkOrderAsChanged. Every search makes a narrow first query keyed on a leading
 * all-digit word, then a broader query when that finds nothing. The class holds only its injected
 * dependencies, so its methods need no particular call order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using NorbeVio.Bll.Constants;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers.Base;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.MaterialSearch;
using NorbeVio.Bll.Models.SearchParameters;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Navigation;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Bll.Managers
{
    /// <summary>
    ///     Материалы
    /// </summary>
    public class MaterialManager : InvalidatingManagerBase, IMaterialManager
    {
        #region Private fields

        /// <summary>
        /// Row cap passed to the own-store, department-store and price-list search queries. The
        /// favourites search passes no cap, so it can return any number of rows.
        /// </summary>
        private const int MaterialsSearchRowsCountLimit = 100;

        /// <summary>
        /// Supplies the OrderModel that the list builders use for the order type and the linked
        /// QuoteOrderId.
        /// </summary>
        private readonly IOrderManager _orderManager;
        private readonly IFavoriteManager _favoriteManager;
        /// <summary>
        /// Called after a material row is written or removed: by SetMaterialAsFinished,
        /// CreateMaterials and the delete path, and by SaveOrderMaterial when updateStore is set.
        /// </summary>
        private readonly IStoreUpdateManager _storeUpdateManager;
        private readonly ISharedPreferences _sharedPreferences;
        /// <summary>
        /// View behind the standard material list; also read for a single row by material id and
        /// order id.
        /// </summary>
        private readonly IMaterialListViewRepository _materialListRepository;
        /// <summary>
        /// View behind the installed list; GetMaterialListTypes only asks whether it has any row
        /// for the order.
        /// </summary>
        private readonly IMaterialInstalledListViewRepository _installedMaterialListRepository;
        /// <summary>
        /// Table of Materiell rows that every create, update, finish and delete here writes to, and
        /// the source of new ids through GetNextId.
        /// </summary>
        private readonly IMaterialsRepository _materialsRepository;
        private readonly IMaterialInstalledRepository _materialInstalledRepository;
        private readonly ISettingsManager _settingsManager;
        private readonly IMateriellKategoriRepository _materialCategoryRepository;
        private readonly IMaterialSearchOwnStoreViewRepository _materialSearchOwnStoreViewRepository;
        private readonly IMaterialSearchDepartmentStoreViewRepository _materialSearchDepartmentStoreViewRepository;
        private readonly IGrossistRepository _grossistRepository;
        private readonly IMaterialSearchFavouriteViewRepository _materialSearchFavouriteViewRepository;
        private readonly IMaterialSearchPicklistViewRepository _materialSearchPicklistViewRepository;
        private readonly IMaterialSearchPicklistPickerViewRepository _materialSearchPicklistPickerViewRepository;
        private readonly IMaterialSearchPackagePickerViewRepository _materialSearchPackagePickerViewRepository;
        private readonly IMaterialSearchPackageViewRepository _materialSearchPackageViewRepository;
        private readonly ILagerRepository _lagerRepository;
        private readonly IMaterialSearchPriceListViewRepository _materialSearchPriceListViewRepository;
        private readonly IOrderRepository _orderRepository;
        private readonly IVaregruppeRepository _varegruppeRepository;
        private readonly IEquipmentTypeMaterialRepository _equipmentTypeMaterialRepository;
        private readonly IMaterialSearchOrderViewRepository _materialSearchOrderViewRepository;
        private readonly IPlukklisteRepository _pickListRepository;
        private readonly IPlukkvareRepository _picklistItemRepository;
        /// <summary>
        /// Looks up article data across several sources. SaveOrderMaterial and CreateNeedListItem
        /// fill unit, item group and second article number from its result.
        /// </summary>
        private readonly IMaterialHelperManager _materialHelperManager;
        private readonly ISyncStoreChangeManager _syncStoreChangeManager;
        private readonly IQuoteOrderMaterialRepository _quoteOrderMaterialRepository;
        private readonly IQuoteOrderRepository _quoteOrderRepository;
        /// <summary>
        /// Gives the installations linked to an order; their ids restrict the installed list.
        /// </summary>
        private readonly IInstallationRepository _installationRepository;
        /// <summary>
        /// Used only for the rejection message in CheckItemsAreMiscOrInPriceList.
        /// </summary>
        private readonly IDialogService _dialogService;

        #endregion

        #region Ctor

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="materialListRepository">Репоситорий материалов</param>
        /// <param name="installedMaterialListRepository">Installed Materials list view</param>
        /// <param name="settingsManager">Настройки</param>
        /// <param name="orderManager">Заказ</param>
        /// <param name="sharedPreferences">SharedPreferences</param>
        /// <param name="materialsRepository">Материалы</param>
        /// <param name="materialCategoryRepository">Категорий материалов</param>
        /// <param name="materialSearchOwnStoreViewRepository">Поиск на своем складе</param>
        /// <param name="materialSearchDepartmentStoreViewRepository">Поиск на складе отделения</param>
        /// <param name="grossistRepository">Репозиторий грузоотправителей</param>
        /// <param name="materialSearchFavouriteViewRepository">Список избранных материалов</param>
        /// <param name="lagerRepository">Склады</param>
        /// <param name="materialSearchPicklistViewRepository">Список позиций плукка</param>
        /// <param name="materialSearchPicklistPickerViewRepository">Список листов плукка</param>
        /// <param name="materialSearchPackagePickerViewRepository">Список пакетов (кастомный прайслист)</param>
        /// <param name="materialSearchPackageViewRepository">Пакеты (обнаружение свойств)</param>
        /// <param name="materialSearchPriceListViewRepository">Универсальное представление для поиска материалов</param>
        /// <param name="favoriteManager">Favorite manager</param>
        /// <param name="orderRepository">Заказы</param>
        /// <param name="equipmentTypeMaterialRepository">Типовые услуги для быстрого добавления</param>
        /// <param name="varegruppeRepository">Item Group repository</param>
        /// <param name="materialSearchOrderViewRepository">Repository for article list by order type</param>
        /// <param name="pickListRepository">Репозиторий позиций для плука</param>
        /// <param name="picklistItemRepository">Репозиторий позиций для плука</param>
        /// <param name="storeUpdateManager">Store update manager</param>
        /// <param name="materialHelperManager">Material helper</param>
        /// <param name="syncStoreChangeManager">Sync store change manager</param>
        /// <param name="materialInstalledRepository">Installed materials access</param>
        /// <param name="quoteOrderMaterialRepository">QuoteOrderMaterial access</param>
        /// <param name="quoteOrderRepository">QuoteOrder access</param>
        /// <param name="installationRepository">Installation access</param>
        /// <param name="dialogService">Dialog service</param>
        public MaterialManager(
            IMaterialListViewRepository materialListRepository,
            IMaterialInstalledListViewRepository installedMaterialListRepository,
            ISettingsManager settingsManager,
            IOrderManager orderManager,
            ISharedPreferences sharedPreferences,
            IMaterialsRepository materialsRepository,
            IMateriellKategoriRepository materialCategoryRepository,
            IMaterialSearchOwnStoreViewRepository materialSearchOwnStoreViewRepository,
            IMaterialSearchDepartmentStoreViewRepository materialSearchDepartmentStoreViewRepository,
            IGrossistRepository grossistRepository,
            IMaterialSearchFavouriteViewRepository materialSearchFavouriteViewRepository,
            ILagerRepository lagerRepository,
            IMaterialSearchPicklistViewRepository materialSearchPicklistViewRepository,
            IMaterialSearchPicklistPickerViewRepository materialSearchPicklistPickerViewRepository,
            IMaterialSearchPackagePickerViewRepository materialSearchPackagePickerViewRepository,
            IMaterialSearchPackageViewRepository materialSearchPackageViewRepository,
            IMaterialSearchPriceListViewRepository materialSearchPriceListViewRepository,
            IFavoriteManager favoriteManager,
            IOrderRepository orderRepository,
            IEquipmentTypeMaterialRepository equipmentTypeMaterialRepository,
            IVaregruppeRepository varegruppeRepository,
            IMaterialSearchOrderViewRepository materialSearchOrderViewRepository,
            IPlukklisteRepository pickListRepository,
            IPlukkvareRepository picklistItemRepository,
            IStoreUpdateManager storeUpdateManager,
            IMaterialHelperManager materialHelperManager,
            ISyncStoreChangeManager syncStoreChangeManager, 
            IMaterialInstalledRepository materialInstalledRepository,
            IQuoteOrderMaterialRepository quoteOrderMaterialRepository,
            IQuoteOrderRepository quoteOrderRepository,
            IInstallationRepository installationRepository,
            IDialogService dialogService)
        {
            // Only stores the references; no repository or manager is called until a method runs.
            _materialListRepository = materialListRepository;
            _orderManager = orderManager;
            _sharedPreferences = sharedPreferences;
            _materialsRepository = materialsRepository;
            _settingsManager = settingsManager;
            _materialCategoryRepository = materialCategoryRepository;
            _materialSearchOwnStoreViewRepository = materialSearchOwnStoreViewRepository;
            _materialSearchDepartmentStoreViewRepository = materialSearchDepartmentStoreViewRepository;
            _grossistRepository = grossistRepository;
            _materialSearchFavouriteViewRepository = materialSearchFavouriteViewRepository;
            _lagerRepository = lagerRepository;
            _materialSearchPriceListViewRepository = materialSearchPriceListViewRepository;
            _materialSearchPicklistViewRepository = materialSearchPicklistViewRepository;
            _materialSearchPicklistPickerViewRepository = materialSearchPicklistPickerViewRepository;
            _materialSearchPackagePickerViewRepository = materialSearchPackagePickerViewRepository;
            _materialSearchPackageViewRepository = materialSearchPackageViewRepository;
            _installedMaterialListRepository = installedMaterialListRepository;
            _favoriteManager = favoriteManager;
            _orderRepository = orderRepository;
            _varegruppeRepository = varegruppeRepository;
            _equipmentTypeMaterialRepository = equipmentTypeMaterialRepository;
            _materialSearchOrderViewRepository = materialSearchOrderViewRepository;
            _pickListRepository = pickListRepository;
            _picklistItemRepository = picklistItemRepository;
            _storeUpdateManager = storeUpdateManager;
            _materialHelperManager = materialHelperManager;
            _syncStoreChangeManager = syncStoreChangeManager;
            _materialInstalledRepository = materialInstalledRepository;
            _quoteOrderMaterialRepository = quoteOrderMaterialRepository;
            _quoteOrderRepository = quoteOrderRepository;
            _installationRepository = installationRepository;
            _dialogService = dialogService;
        }

        #endregion // Ctor

        #region IMaterialManager implementation

        /// <summary>
        /// List of material lists type, that will be processed by TabbedControl
        /// </summary>
        /// <returns>List of listing types</returns>
        public MaterialListType[] GetMaterialListTypes(int orderId)
        {
            // Standard is always present and first, so the tabbed control gets at least one tab.
            // Example: an order with installed rows and a linked quote that has materials gives
            // Standard, Installed, Quotes, in that order.
            List<MaterialListType> types = new List<MaterialListType>();
            types.Add(MaterialListType.Standard);
            // Only the existence of a row for the order is tested; quantities and installation
            // links are not checked here.
            if (_installedMaterialListRepository.Any(m => m.Ordrenummer == orderId))
            {
                types.Add(MaterialListType.Installed);
            }

            // If this order has a quote order linked to it...
            int quoteOrderId = _orderRepository.GetOrder(orderId).FR_QuoteOrder;
            // A FR_QuoteOrder of 0 or less means no linked quote, and the quote material table is
            // not queried. A linked quote with no materials adds no tab either.
            if (quoteOrderId > 0)
            {
                if (_quoteOrderMaterialRepository.Any(x => x.FR_QuoteOrder == quoteOrderId))
                {
                    types.Add(MaterialListType.Quotes);
                }
            }

            return types.ToArray();
        }

        /// <summary>
        /// Получение одного материала для данного заказа в списке материалов
        /// </summary>
        /// <param name="orderId">Идентификатор заказа</param>
        /// <param name="materialId">Идентификатор материала</param>
        /// <returns>Модель каждого элемента списка материалов для заказа</returns>
        public MaterialListItemModel GetStandardMaterialsListOneItem(int orderId, int materialId)
        {
            // Both ids must match the same row, so a material id that belongs to another order
            // gives null.
            var materialEntity = _materialListRepository.FirstOrDefault(item => item.IdMatr == materialId && item.Ordrenummer == orderId);

            OrderModel order = _orderManager.GetOrderModel(orderId);

            // Null comes back when either the row or the order model is missing; callers get null
            // rather than a partial model.
            if (materialEntity != null && order != null)
            {
                // The optional column choice and VisAnsNr come from the same preferences and local
                // settings as the full list. A single refreshed row therefore renders like its row
                // in the list.
                return BuildMaterialItemModel(materialEntity, order, MaterialListType.Standard, _sharedPreferences.GetMaterialsListOptionalField(), _settingsManager.GetSettingsLocal().VisAnsNr);
            }

            return null;
        }

        /// <summary>
        /// Получение списка материалов для текущего заказа
        /// </summary>
        /// <param name="orderId">Идентификатор заказа</param>
        /// <param name="sortingInfo">Параметры сортировки</param>
        /// <param name="searchParams">Параметры поиска</param>
        /// <returns>Список материалов для данного заказа</returns>
        public List<MaterialListItemModel> GetStandardMaterialsList(int orderId, SortingInfo sortingInfo, MaterialListSearchParameters searchParams)
        {
            // The filter always pins Ordrenummer to the order and then adds any search options set
            // in searchParams (see AddSearchExpression).
            Expression<Func<VMaterialList, bool>> expr = BuildSearchExpressionStandardList<VMaterialList>(orderId, searchParams);
            OrderModel order = _orderManager.GetOrderModel(orderId);

            // Filtering runs in the repository. The sort below works in memory with a compiled key
            // selector and is lazy.
            IEnumerable<VMaterialList> query = _materialListRepository.Get(expr);
            query = SortMaterialItems(sortingInfo.SortingId, sortingInfo.SortingOrder, query);

            var list = new List<MaterialListItemModel>();
            // Enumerating here runs the query and the sort. The optional field preference and
            // VisAnsNr are read again for each row inside the loop.
            foreach (var item in query)
            {
                var model = BuildMaterialItemModel(item, order, MaterialListType.Standard, _sharedPreferences.GetMaterialsListOptionalField(), _settingsManager.GetSettingsLocal().VisAnsNr);
                list.Add(model);
            }

            return list;
        }

        /// <summary>
        /// Получение списка установленных материалов для текущего заказа
        /// </summary>
        /// <param name="orderId">Идентификатор заказа</param>
        /// <param name="sortingInfo">Параметры сортировки</param>
        /// <param name="searchParams">Параметры поиска</param>
        /// <returns>Список материалов для данного заказа</returns>
        public List<MaterialListItemModel> GetInstalledMaterialsList(int orderId, SortingInfo sortingInfo, MaterialListSearchParameters searchParams)
        {
            // Keeps rows of this order whose installation is among those linked to the order, then
            // applies the common search options.
            Expression<Func<VInstalledMaterialList, bool>> expr = BuildSearchExpressionInstalledList<VInstalledMaterialList>(orderId, searchParams);
            // Rows with quantity 0 are left out of the installed list, on top of the search
            // filters.
            expr = ExpressionHelper.And(expr, v => v.Antall != 0);
            OrderModel order = _orderManager.GetOrderModel(orderId);

            // VInstalledMaterialList satisfies the T : VMaterialList constraint, so its rows are
            // typed as VMaterialList here. The same sort and model builder then serve both lists.
            IEnumerable<VMaterialList> query = _installedMaterialListRepository.Get(expr);
            query = SortMaterialItems(sortingInfo.SortingId, sortingInfo.SortingOrder, query);

            var list = new List<MaterialListItemModel>();
            foreach (var item in query)
            {
                // Built with type Installed, so BuildMaterialItemModel hides the price and blanks
                // every optional column except Unit and Equipment.
                var model = BuildMaterialItemModel(item, order, MaterialListType.Installed, _sharedPreferences.GetMaterialsListOptionalField(), _settingsManager.GetSettingsLocal().VisAnsNr);
                list.Add(model);
            }

            return list;
        }

        /// <summary>
        /// Получение списка материалов из связанного прислита для текущего заказа
        /// </summary>
        /// <param name="orderId">Идентификатор заказа</param>
        /// <param name="sortingInfo">Параметры сортировки</param>
        /// <param name="searchParams">Параметры поиска</param>
        /// <returns>Список материалов для данного заказа</returns>
        public List<MaterialListItemModel> GetQuoteOrderMaterialsList(int orderId, SortingInfo sortingInfo, MaterialListSearchParameters searchParams)
        {
            // QuoteOrderId on the order model selects which quote's materials are listed.
            OrderModel order = _orderManager.GetOrderModel(orderId);

            List<VQuoteOrderMaterialList> quoteOrderList = _quoteOrderMaterialRepository.GetQuoteOrderMaterials(order.QuoteOrderId, false);
            // Sorted in memory and materialized with ToList before the models are built.
            quoteOrderList = SortQuoteOrderMaterialItems(sortingInfo.SortingId, sortingInfo.SortingOrder, quoteOrderList).ToList();

            var list = new List<MaterialListItemModel>();
            foreach (var item in quoteOrderList)
            {
                // Quote rows use the overload without list type or VisAnsNr; their optional column
                // comes from the quote version of GetOptionalContent.
                var model = BuildMaterialItemModel(item, order, _sharedPreferences.GetMaterialsListOptionalField());
                list.Add(model);
            }

            return list;
        }

        /// <summary>
        /// Получение одного материала
        /// </summary>
        /// <param name="materialId">Идентификатор материала</param>
        /// <returns>Модель материала</returns>
        public MaterialItemModel GetMaterial(int materialId)
        {
            // The entity is copied field by field into a new model, so each call returns a fresh
            // instance.
            var material = _materialsRepository.FindById(materialId);

            var model = new MaterialItemModel();
            MapMateriellToMaterialItemModel(material,model);

            return model;
        }

        /// <summary>
        /// Получение одного установленного материала
        /// </summary>
        /// <param name="materialId">Идентификатор материала</param>
        /// <returns>Модель материала</returns>
        public MaterialItemModel GetInstalledMaterial(int materialId)
        {
            // The installed row first becomes a Materiell with only id, article number,
            // description, quantity, unit, installation and supplier set. Prices, dates, store and
            // planned quantity in the returned model are therefore the defaults of a new
            // Materiell.
            var material = MapdMaterial(
                _materialInstalledRepository.FindById(materialId));

            var model = new MaterialItemModel();
            MapMateriellToMaterialItemModel(material, model);

            return model;
        }

        /// <summary>
        /// Turns an installed row into a plain Materiell so one mapping method serves both tables;
        /// Varenummer maps onto VareNummer.
        /// </summary>
        private static Materiell MapdMaterial(MateriellInstalled entity)
        {
            return new Materiell
                   {
                       IdMatr = entity.IdMatr, 
                       VareNummer = entity.Varenummer, 
                       Beskrivelse = entity.Beskrivelse, 
                       Antall = entity.Antall, 
                       Enhet = entity.Enhet, 
                       FR_Installation = entity.FR_Installation, 
                       FR_Grossist = entity.FR_Grossist,                        
                   };
        }

        /// <summary>
        /// Helper Mapping mstod
        /// </summary>
        private static void MapMateriellToMaterialItemModel(Materiell entity, MaterialItemModel model)
        {
            // One-to-one copy. Antall becomes ActualQuantity while PlannedQuantity stays separate,
            // and KB1, KB2 and Fase become Grouping1 to Grouping3.
            model.MaterialId = entity.IdMatr;
            model.ArticleNumber = entity.VareNummer;
            model.ArticleNumber2 = entity.VareNummer2;
            model.ItemGroup = entity.VareGruppe;
            model.Description = entity.Beskrivelse;
            model.PlannedQuantity = entity.PlannedQuantity;
            model.ActualQuantity = entity.Antall;
            model.FR_DeltaStore = entity.FR_DeltaStore;
            model.Unit = entity.Enhet;
            model.Completed = entity.PlukkFerdig;
            model.Date = entity.DatoDate;
            model.FK_Supplier = entity.FR_Grossist;
            model.StoreNumber = entity.LagerNr;
            model.SerialNumber = entity.SerieNummer;
            model.Reference = entity.Referanse;
            model.InstallationId = entity.FR_Installation;
            model.AgreedPrice = entity.AvtaltPris;
            model.CustomerPrice = entity.Pris;
            model.CostPrice = entity.InnPris;
            model.BasisPrice = entity.BasisPrice;
            model.PriceDiscount = entity.Discount;
            model.BasisPriceOrigin = entity.BasisPriceOrigin;
            model.DiscountOrigin = entity.DiscountOrigin;
            model.CostOrigin = entity.CostOrigin;
            model.Vat = entity.MVASats;
            model.Grouping1 = entity.KB1;
            model.Grouping2 = entity.KB2;
            model.Grouping3 = entity.Fase;
            model.Innstalled = entity.Innstalled;
            model.InnstalledReplaceID = entity.InnstalledReplaceID;
            model.InnstalledReplacementCause = entity.InnstalledReplacementCause;
            model.Locked = entity.Locked;
            model.FR_RelatedMaterial = entity.FR_RelatedMaterial;
            model.Wastage = entity.Wastage;
            model.ErpPicked = entity.ErpPicked;
            model.InstallationId = entity.FR_Installation;
        }

        /// <summary>
        /// Метод установки материала как плукк. Бывший - clsOrder.funMatr_PlukkFerdig
        /// </summary>
        /// <param name="idMaterial">Идентификатор материала</param>
        public void SetMaterialAsFinished(int idMaterial)
        {
            // An unknown id ends the call with no write and no store update.
            Materiell material = _materialsRepository.FindById(idMaterial);
            if (material == null)
            {
                return;
            }

            // Kept before the overwrite and passed to UpdateStoreFromEditedMaterial as the
            // previous actual amount. Example: planned 5 and actual 2 give Antall 5, with 2 passed
            // as the previous value.
            double prevActualValue = material.Antall;

            material.Antall = material.PlannedQuantity;
            material.PlukkFerdig = true;

            // Store 0 means no store is set, so the store number from settings is filled in.
            if (material.LagerNr == 0)
            {
                material.LagerNr = _settingsManager.GetSettings().LagerNr;
            }

            // The delta store is filled only if all of these hold: there is a planned quantity;
            // either MaterialUpdateStockFromPlannedQuantity is on, or ErpPicked is set and
            // RequireStoreForNotUsedMaterials is on; and FR_DeltaStore is still 0. An existing
            // delta store is never replaced.
            if (material.PlannedQuantity != 0)
            {
                if (_settingsManager.GetSettings().MaterialUpdateStockFromPlannedQuantity || (material.ErpPicked && _settingsManager.GetSettings().RequireStoreForNotUsedMaterials))
                {
                    if (material.FR_DeltaStore == 0)
                    {
                        material.FR_DeltaStore = _settingsManager.GetSettings().LagerNr;
                    }
                }
            }

            // The row is written first, then the store update runs, then the order is marked
            // changed. In the last three slots, where SaveOrderMaterial passes the old store,
            // planned amount and delta store, this call passes the current ones, because only the
            // quantity changed.
            _materialsRepository.Update(material);

            _storeUpdateManager.UpdateStoreFromEditedMaterial(material, false, false, prevActualValue,
                material.LagerNr, material.PlannedQuantity, material.FR_DeltaStore);

            _orderRepository.MarkOrderAsChanged(material.OrdreNummer);
        }

        /// <summary>
        /// Total Used Quantity for a product on one order, plus Pris and MVA_Sats that may vary from last line
        /// </summary>
        public Dal.Models.Results.TotalForArticleResult GetTotalForArticle(int orderNumber, string articleNumber)
        {
            // Pass-through to the repository, which returns the total for the article on that
            // order.
            return _materialsRepository.GetTotalForArticle(orderNumber, articleNumber);
        }

        /// <summary>
        /// Метод получения списка элементов для поиска своего склада
        /// </summary>
        /// <param name="listOption">Сгруппированный или полный список материалов</param>
        /// <param name="searchParameters">Параметры поиска</param>
        /// <param name="sortingId">Sorting column</param>
        /// <param name="sortingOrder">Sorting order</param>
        /// <returns>Список элементов</returns>
        public List<OwnStoreItemModel> GetOwnStoreMaterials(MaterialSearchListOption listOption, MaterialSearchParameters searchParameters,
            SortingFieldId sortingId, SortingOrder sortingOrder)
        {
            // First-try text filter. It is null when the text is blank or its first word is not
            // all digits, and then the first query is skipped.
            Expression<Func<VMaterialSearchOwnStore, bool>> exprText = BuildMaterialSearchByTextExpression<VMaterialSearchOwnStore>(searchParameters.SearchText, true);
            // Stays null with no supplier chosen; BuildMaterialSearchBySupplierExpression also
            // returns null for -1.
            Expression<Func<VMaterialSearchOwnStore, bool>> exprSup = null;
            if (searchParameters.SupplierId != null)
            {
                exprSup = BuildMaterialSearchBySupplierExpression<VMaterialSearchOwnStore>(searchParameters.SupplierId.Value);
            }

            List<VMaterialSearchOwnStore> result = null;

            // Built once for the first query and rebuilt for the second.
            // ExpressionHelper.BuildWhereExpression receives null for each filter that is absent.
            Expression<Func<VMaterialSearchOwnStore, bool>> finalExp = ExpressionHelper.BuildWhereExpression(exprText, exprSup);
            List<OrderByExpression<VMaterialSearchOwnStore>> orderList = GetMaterialSearchOrderExpressions<VMaterialSearchOwnStore>(sortingId, sortingOrder);

            // The first query runs only when a first-try text filter exists. Otherwise the
            // result stays null and the second try below runs.
            if (exprText != null)
            {
                result = _materialSearchOwnStoreViewRepository.Get(finalExp, orderList, MaterialsSearchRowsCountLimit).ToList();
            }

            // Пробуем найти повторно, но уже без учета возможных висящих в конце слов - Search should limit number of characters
            if (result == null || !result.Any())
            {
                // Second try: every word may match anywhere in either article number or the
                // description. Example: "12 cable" first needs an article number starting with
                // "12" and "cable" in the description; if that finds nothing, each word only has
                // to appear somewhere. With blank text both tries give no text filter, so only the
                // supplier filter, if any, applies.
                exprText = BuildMaterialSearchByTextExpression<VMaterialSearchOwnStore>(searchParameters.SearchText, false);
                finalExp = ExpressionHelper.BuildWhereExpression(exprText, exprSup);
                result = _materialSearchOwnStoreViewRepository.Get(finalExp, orderList, MaterialsSearchRowsCountLimit).ToList();
            }

            // Each row becomes an OwnStoreItemModel. The second query always runs when the first
            // finds nothing, so the result is a list, never null.
            return result.Select(store => new OwnStoreItemModel(store)).ToList();
        }

        /// <summary>
        /// Search in favourites repository.
        /// </summary>
        /// <param name="searchInfo">Параметры для поиска</param>
        /// <param name="listOption">Сгруппированный или полный список материалов</param>
        /// <param name="sortingInfo">Sorting info</param>
        /// <returns>Список элементов</returns>
        public List<FavouriteItemModel> FindFavouriteMaterials(MaterialFavouriteSearchInfo searchInfo, MaterialSearchListOption listOption, SortingInfo sortingInfo)
        {
            // Same two-pass text search as the store searches, here over the favourites view.
            Expression<Func<VMaterialSearchFavourite, bool>> exprText = BuildMaterialSearchByTextExpression<VMaterialSearchFavourite>(searchInfo.Text, true);
            Expression<Func<VMaterialSearchFavourite, bool>> exprFavourite = null;
            // All adds no favourite filter. Favourites selects rows with Favoritt true, and any
            // other value selects Favoritt false.
            if (searchInfo.FavouriteType != MaterialSearchFavouriteType.All)
            {
                bool isFav = searchInfo.FavouriteType == MaterialSearchFavouriteType.Favourites;
                exprFavourite = item => item.Favoritt == isFav;
            }

            List<VMaterialSearchFavourite> result = null;

            Expression<Func<VMaterialSearchFavourite, bool>> finalExp = ExpressionHelper.BuildWhereExpression(exprText, exprFavourite);
            List<OrderByExpression<VMaterialSearchFavourite>> orderList = GetMaterialSearchOrderExpressions<VMaterialSearchFavourite>(sortingInfo.SortingId, sortingInfo.SortingOrder);

            if (exprText != null)
            {
                // The favourites queries pass no row cap, unlike the store and price-list
                // searches.
                result = _materialSearchFavouriteViewRepository.Get(finalExp, orderList).ToList();
            }

            // Пробуем найти повторно, но уже без учета возможных висящих в конце слов - Search should limit number of characters
            if (result == null || !result.Any())
            {
                exprText = BuildMaterialSearchByTextExpression<VMaterialSearchFavourite>(searchInfo.Text, false);
                finalExp = ExpressionHelper.BuildWhereExpression(exprText, exprFavourite);
                result = _materialSearchFavouriteViewRepository.Get(finalExp, orderList).ToList();
            }

            return result.Select(entity => new FavouriteItemModel(entity)).ToList();
        }

        /// <summary>
        /// Список предложений пользователю для выбора по параметру "Сохранить в Store"
        /// </summary>
        /// <param name="storeId">Идентификатор Store</param>
        /// <returns>Модель списка элементов для выбора по параметру "Сохранить в Store"</returns>
        public StoreViewItemModel GetStoreById(int storeId)
        {
            // Looked up by local store number; returns null when no store has that number.
            Lager store = _lagerRepository.FirstOrDefault(lager => lager.LagerNr == storeId);
            if (store == null)
            {
                return null;
            }
            return new StoreViewItemModel(store);
        }

        /// <summary>
        /// Список предложений пользователю для выбора по параметру "Сохранить в Store"
        /// </summary>
        /// <param name="storeBackOfficeId">Back Office Identifier of Store</param>
        /// <returns>Модель списка элементов для выбора по параметру "Сохранить в Store"</returns>
        public StoreViewItemModel GetStoreByBackofficeId(string storeBackOfficeId)
        {
            // Same as GetStoreById but matched on the back-office id string.
            Lager store = _lagerRepository.FirstOrDefault(lager => lager.IdBaksystem == storeBackOfficeId);
            if (store == null)
            {
                return null;
            }
            return new StoreViewItemModel(store);
        }

        /// <summary>
        /// Список элементов прайс-листа
        /// </summary>
        /// <param name="searchParameters">Параметры для поиска</param>
        /// <param name="sortingInfo">Параметры сортировки</param>
        /// <param name="groupName">Группа элементов</param>
        /// <param name="skipPackages">Skip packages</param>
        /// <returns>Модель каждого элемента в списке</returns>
        public List<SuppliersCatalogueItemModel> GetSuppliersCatalogue(MaterialSearchParameters searchParameters, SortingInfo sortingInfo, string groupName, bool skipPackages)
        {
            // Price-list version of the text filter. With ExactItemNrMatch it is an exact,
            // case-insensitive match on either article number.
            Expression<Func<VMaterialSearchPriceList, bool>> exprText = BuildMaterialSearchByTextExpressionSC<VMaterialSearchPriceList>(searchParameters.SearchText, true, searchParameters.ExactItemNrMatch);
            Expression<Func<VMaterialSearchPriceList, bool>> exprSup = null;
            Expression<Func<VMaterialSearchPriceList, bool>> exprGroup = null;
            Expression<Func<VMaterialSearchPriceList, bool>> exprPackage = null;
            if (searchParameters.SupplierId != null)
            {
                exprSup = BuildMaterialSearchBySupplierExpression<VMaterialSearchPriceList>(searchParameters.SupplierId.Value);
            }

            // A null or empty group name adds no group filter.
            if (!string.IsNullOrEmpty(groupName))
            {
                exprGroup = m => m.Varegruppe == groupName;
            }

            if (skipPackages)
            {
                // Drops rows whose supplier is the package supplier constant, so packages stay out
                // of the catalogue.
                exprPackage = m => m.FR_Grossist != SharedConstants.ArticlePackageSupplier;
            }

            IEnumerable<VMaterialSearchPriceList> result = null;

            Expression<Func<VMaterialSearchPriceList, bool>> finalExp = ExpressionHelper.BuildWhereExpression(exprText, exprSup, exprGroup, exprPackage);
            List<OrderByExpression<VMaterialSearchPriceList>> orderList = null;
            // Exact-match searches fetch rows without any ordering; orderList stays null.
            if (!searchParameters.ExactItemNrMatch)
            {
                orderList = GetMaterialSearchOrderExpressionsPriceList(sortingInfo.SortingId, sortingInfo.SortingOrder);
            }

            if (exprText != null)
            {
                result = _materialSearchPriceListViewRepository.Get(finalExp, orderList, MaterialsSearchRowsCountLimit).ToList();
            }

            // Пробуем найти повторно, но уже без учета возможных висящих в конце слов - Search should limit number of characters
            if (result == null || !result.Any())
            {
                // Exact matching gets no second try. If the exact query finds nothing, or blank
                // text meant no query ran, the result is an empty list. Otherwise the broad search
                // runs with exact matching off.
                if (!searchParameters.ExactItemNrMatch)
                {
                    exprText = BuildMaterialSearchByTextExpressionSC<VMaterialSearchPriceList>(searchParameters.SearchText, false, false);
                    finalExp = ExpressionHelper.BuildWhereExpression(exprText, exprSup, exprGroup, exprPackage);
                    result = _materialSearchPriceListViewRepository.Get(finalExp, orderList, MaterialsSearchRowsCountLimit).ToList();
                }
                else
                {
                    result = new List<VMaterialSearchPriceList>();
                }
            }

            // Each price-list row becomes a SuppliersCatalogueItemModel; every path leaves result
            // non-null.
            return result.Select(store => new SuppliersCatalogueItemModel(store)).ToList();
        }

        /// <summary>
        /// Список элементов плукк для выбора пользователем, с возможностью поиска
        /// </summary>
        /// <param name="searchInfo">Информация для поиска</param>
        /// <returns>Модель каждого элемента списка</returns>
        public List<PicklistsItemModel> FindPicklistItems(MaterialPicklistsSearchInfo searchInfo)
        {
            // A pick list's items are the view rows whose IdParent is the pick list id.
            IEnumerable<VMaterialSearchPicklist> query = _materialSearchPicklistViewRepository.Get(p => p.IdParent == searchInfo.PicklistId);
            return query.Select(entity => new PicklistsItemModel(entity)).ToList();
        }

        /// <summary>
        /// Удаление плукк по id
        /// </summary>
        /// <param name="picklistId">Идентификатор удаляемого плукк</param>
        public void DeletePicklist(int picklistId)
        {
            // Header rows and item rows share the IdPlukk key. Headers are removed first, then
            // items, one at a time; the Any checks only skip empty loops.
            List<Plukkliste> plukk = _pickListRepository.Get(x => x.IdPlukk == picklistId).ToList();
            if (plukk.Any())
            {
                foreach (Plukkliste plk in plukk)
                {
                    _pickListRepository.Remove(plk);
                }
            }

            List<Plukkvare> plukkvare = _picklistItemRepository.Get(x => x.IdPlukk == picklistId).ToList();
            if (plukkvare.Any())
            {
                foreach (Plukkvare pkk in plukkvare)
                {
                    _picklistItemRepository.Remove(pkk);
                }
            }
        }

        /// <summary>
        /// Метод проверки наличия хоть одного плукк. Если есть привязка к заказу то будет учтен этот параметр
        /// </summary>
        /// <param name="connectedOrderId">Id заказа (привязка к заказу)</param>
        /// <returns>Наличие</returns>
        public bool HasAnyPicklist(int? connectedOrderId)
        {
            // With an order id, only pick lists that are unbound (IdOrdre 0) or bound to that
            // order count, and at least one of them must have an item in the view. Example: for
            // order 42, lists with IdOrdre 0 and 42 are candidates, and a list bound to 43 is
            // ignored.
            if (connectedOrderId != null)
            {
                List<Plukkliste> picklists = _pickListRepository.Get(x => x.IdOrdre == 0 || x.IdOrdre == connectedOrderId).ToList();
                var parentIds = new List<int>();

                if (!picklists.Any())
                {
                    return false;
                }

                parentIds.AddRange(picklists.Select(picklist => picklist.IdPlukk));
                return _materialSearchPicklistViewRepository.Any(x => parentIds.Contains(x.IdParent));
            }

            // Without an order id, any item of any pick list in the view is enough.
            return _materialSearchPicklistViewRepository.Any();
        }

        /// <summary>
        /// Метод уменьшения кол-ва у элемента плукк с проверкой на < 0 (бывш. clsGrossist.funMatr_spAddFakCse)
        /// </summary>
        /// <param name="picklistItemId">Id элемента плукк для которого нужно уменьшить кол-во</param>
        /// <param name="decreaseAmount">Число на сколько нужно уменьшить</param>
        public void DecreasePicklistItemAmount(int picklistItemId, double decreaseAmount)
        {
            Plukkvare picklistItem = _picklistItemRepository.FindById(picklistItemId);
            // Subtraction is clamped at zero. Example: 3 minus 5 gives -2, which is stored as 0.
            picklistItem.Antall -= decreaseAmount;

            if (picklistItem.Antall < 0)
            {
                picklistItem.Antall = 0;
            }

            _picklistItemRepository.Update(picklistItem);
        }

        /// <summary>
        /// Суммарка всех кол-в позиций (учитывает десятичные дроби)
        /// </summary>
        /// <param name="picklistId">Id плукк</param>
        /// <returns>Суммарное кол-во</returns>
        public double GetTotalAmountForPicklist(int picklistId)
        {
            // Sums Antall over the pick list's items as doubles, so fractional quantities add up
            // exactly as stored. A list with no items gives 0.
            var items = _materialSearchPicklistViewRepository.Get(p => p.IdParent == picklistId);

            if (items == null)
            {
                return 0;
            }

            return items.Sum(x => x.Antall);
        }

        /// <summary>
        /// Проверка наличия пакетов в прайслисте (использовать при котором был тап по кнопке "Пакеты")
        /// </summary>
        /// <returns>Наличие пакетов</returns>
        public bool HasPackages()
        {
            // True when the package picker view has at least one row.
            return _materialSearchPackagePickerViewRepository.Any();
        }

        /// <summary>
        /// Запрос списка элементов пакета для выбора
        /// </summary>
        /// <param name="packageId">Идентификатор пакета</param>
        /// <returns>Список элементов для выбора</returns>
        public List<PackageItem> FindPackageItems(int packageId)
        {
            // A package's contents are the view rows whose IdParent equals the package id.
            IEnumerable<VMaterialSearchPackage> query = _materialSearchPackageViewRepository.Get(pi => pi.IdParent == packageId);
            return query.Select(entity => new PackageItem(entity)).ToList();
        }

        /// <summary>
        /// Список предложений пользователю для выбора по параметру "Сохранить в Store"
        /// </summary>
        /// <param name="listOption">Сгруппированный(по материалу) или полный список материалов</param>
        /// <param name="searchParameters">Параметры поиска</param>
        /// <param name="sortingId">Sorting column</param>
        /// <param name="sortingOrder">Sorting order</param>
        /// <returns>Модель списка элементов для выбора по параметру "Сохранить в Store"</returns>
        public List<DepartmentStoreItemModel> GetDeparmentStoreMaterials(MaterialSearchListOption listOption, MaterialSearchParameters searchParameters,
            SortingFieldId sortingId, SortingOrder sortingOrder)
        {
            // Same two-pass search as GetOwnStoreMaterials over the department store view; the
            // combined filter is built inside each branch.
            Expression<Func<VMaterialSearchDepartmentStore, bool>> exprText = BuildMaterialSearchByTextExpression<VMaterialSearchDepartmentStore>(searchParameters.SearchText, true);
            Expression<Func<VMaterialSearchDepartmentStore, bool>> exprSup = null;

            Expression<Func<VMaterialSearchDepartmentStore, bool>> finalExp;
            List<VMaterialSearchDepartmentStore> result = null;

            List<OrderByExpression<VMaterialSearchDepartmentStore>> orderList = GetMaterialSearchOrderExpressions<VMaterialSearchDepartmentStore>(sortingId, sortingOrder);
            if (searchParameters.SupplierId != null)
            {
                exprSup = BuildMaterialSearchBySupplierExpression<VMaterialSearchDepartmentStore>(searchParameters.SupplierId.Value);
            }

            if (exprText != null)
            {
                finalExp = ExpressionHelper.BuildWhereExpression(exprText, exprSup);
                result = _materialSearchDepartmentStoreViewRepository.Get(finalExp, orderList, MaterialsSearchRowsCountLimit).ToList();
            }

            // Пробуем найти повторно, но уже без учета возможных висящих в конце слов - Search should limit number of characters
            if (result == null || !result.Any())
            {
                exprText = BuildMaterialSearchByTextExpression<VMaterialSearchDepartmentStore>(searchParameters.SearchText, false);
                finalExp = ExpressionHelper.BuildWhereExpression(exprText, exprSup);
                result = _materialSearchDepartmentStoreViewRepository.Get(finalExp, orderList, MaterialsSearchRowsCountLimit).ToList();
            }

            return result.Select(store => new DepartmentStoreItemModel(store)).ToList();
        }

        /// <summary>
        /// Список грузоотправителей
        /// </summary>
        /// <param name="isUsedForQuotes">Whether this list will be used in "Quote"</param>
        /// <returns>Список грузоотправителей</returns>
        public List<SupplierItemModel> GetSuppliers(bool isUsedForQuotes = false)
        {
            // For quotes: supplier 0 or suppliers marked usable in quotes. Otherwise:
            // Innstillinger exactly 1 and at least one article (AntallPoster above 0).
            IEnumerable<Grossist> query = isUsedForQuotes
                ? _grossistRepository.Get(grossist => grossist.ID_Grossist == 0 || grossist.MayBeUsedInQuotes)
                : _grossistRepository.Get(grossist => grossist.Innstillinger == 1 && grossist.AntallPoster > 0);

            // Each Grossist becomes a SupplierItemModel with id, back-office id, name, article
            // count, organisation number and settings.
            return query.Select(grossist => 
                new SupplierItemModel(grossist.ID_Grossist, grossist.IdBaksystem, grossist.Navn, 
                    grossist.AntallPoster, grossist.OrgNummer, grossist.Innstillinger)).ToList();
        }

        /// <summary>
        /// Получение списка грузоотправителей из Own Store View
        /// </summary>
        /// <param name="isUsedForQuotes">Whether this list will be used in "Quote"</param>
        /// <returns>Список грузоотправителей</returns>
        public List<SupplierItemModel> GetOwnStoreSuppliers(bool isUsedForQuotes = false)
        {
            // Suppliers present in the own store view, filtered and mapped by
            // FilterAndMapSuppliers.
            var dbSuppliers = _materialSearchOwnStoreViewRepository.GetSuppliers();

            return FilterAndMapSuppliers(dbSuppliers, isUsedForQuotes);
        }

        /// <summary>
        /// Получение списка грузоотправителей из Department Store View
        /// </summary>
        /// <param name="isUsedForQuotes">Whether this list will be used in "Quote"</param>
        /// <returns>Список грузоотправителей</returns>
        public List<SupplierItemModel> GetDepartmentStoreSuppliers(bool isUsedForQuotes = false)
        {
            // Suppliers present in the department store view, with the same filtering and mapping.
            var dbSuppliers = _materialSearchDepartmentStoreViewRepository.GetSuppliers();

            return FilterAndMapSuppliers(dbSuppliers, isUsedForQuotes);
        }

        /// <summary>
        /// Получение списка пакетов в прайслиссте
        /// </summary>
        /// <returns>Список пакетов</returns>
        public List<PackagePickerItem> GetPackages()
        {
            // One PackagePickerItem per row of the package picker view, unfiltered.
            IEnumerable<VMaterialSearchPackagePicker> query = _materialSearchPackagePickerViewRepository.Get();
            return query.Select(entity => new PackagePickerItem(entity)).ToList();
        }

        /// <summary>
        /// Выборка id всех плукк
        /// </summary>
        /// <returns>Список плукк</returns>
        public List<PicklistModel> GetPicklists()
        {
            // One PicklistModel per row of the pick list picker view, unfiltered.
            IEnumerable<VMaterialSearchPicklistPicker> query = _materialSearchPicklistPickerViewRepository.Get();
            return query.Select(entity => new PicklistModel(entity)).ToList();
        }

        /// <summary>
        /// Получение списка категорий
        /// </summary>
        /// <returns>Список категорий</returns>
        public IEnumerable<MaterialCategoryType> GetMaterialCategoryTypes()
        {
            IEnumerable<VaregruppeType> query = _varegruppeRepository.GetItemGruppeTypes();
            // Select is not followed by ToList, so the projection runs again each time the caller
            // enumerates the result.
            return query.Select(t => new MaterialCategoryType(t.ID_VaregruppeType, t.Navn, t.VareNrType));
        }

        #endregion // IMaterialManager implementation

        #region Private methods

        /// <summary>
        /// Shared by the own-store and department-store supplier lists.
        /// </summary>
        private List<SupplierItemModel> FilterAndMapSuppliers(IEnumerable<Dal.Models.Supplier> suppliers, bool isUsedForQuotes)
        {
            // Only return any supplier where MayBeUsedInQuotes = 1 (or "SC" warehouse (with Id == 0):
            if (isUsedForQuotes)
            {
                // Supplier id 0 always passes; any other supplier needs MayBeUsedInQuotes above 0.
                suppliers = suppliers.Where(x => x.Id == 0 || x.MayBeUsedInQuotes > 0);
            }

            // These rows carry no organisation number or settings, so an empty string and 0 are
            // passed in their place.
            return suppliers.Select(supplier =>
                new SupplierItemModel(supplier.Id, supplier.IdBaksystem, supplier.Name,
                    supplier.NumberOfArticles, string.Empty, 0)).ToList();
        }

        /// <summary>
        /// Получние списка грузоотправителей для Pickera
        /// </summary>
        /// <returns>Список грузоотправителей для Pickera</returns>
        public List<SupplierItemModel> GetSuppliersForPicker()
        {
            // Suppliers whose name both starts with "<" and ends with ">" are left out; a name
            // with only one of the two brackets stays.
            IEnumerable<Grossist> query = _grossistRepository.Get(supplier => !(supplier.Navn.StartsWith("<") && supplier.Navn.EndsWith(">")));
            return query.Select(grossist => new SupplierItemModel(grossist.ID_Grossist, grossist.IdBaksystem, grossist.Navn, grossist.AntallPoster,
                grossist.OrgNummer, grossist.Innstillinger)).ToList();
        }

        /// <summary>
        /// Получение списка складов для Pickera (Backij)
        /// </summary>
        /// <param name="storeIdAlwaysVisible">id склада который всегда выводится, даже при занулении на нем последнего остатка</param>
        /// <param name="articleNumber">Article number for category match</param>
        /// <param name="followAmountRules">Whether we hide End of Life stores from list</param>
        /// <param name="amount">Current material amount (must be positive value for End of Life filter to work)</param>
        /// <param name="addNoneItem">Add "None" item</param>
        /// <param name="noneItemText">"None" item text</param>
        /// <returns>Список складов для Pickera</returns>
        public (List<StoreItemModel>, List<StoreItemModel>) GetStoresForPicker(int storeIdAlwaysVisible, string articleNumber, bool followAmountRules, double amount, bool addNoneItem, string noneItemText)
        {
            // Список id категорий в которые входит склад
            List<int> matchedCategoryIds = null;
            // Category filter: if the article number maps to a known category, only stores linked
            // to that category may appear. Otherwise matchedCategoryIds stays null and no category
            // filter applies.
            if (!string.IsNullOrEmpty(articleNumber))
            {
                var category = _materialCategoryRepository.GetCategory(articleNumber);
                if (category != null)
                {
                    matchedCategoryIds = _lagerRepository.GetStoresForCategory(category.FR_Kategori).Select(store => store.LagerNr).ToList();
                }
            }

            // Without the HPCLager right the picker runs in small mode, and only the default store
            // and storeIdAlwaysVisible can appear.
            bool smallMode = !_settingsManager.GetSettings().RettigheterFlags.HPCLager;

            var whStoresList = new List<StoreItemModel>();
            foreach (var store in _lagerRepository.Get())
            {
                // The default store and storeIdAlwaysVisible are added whatever their VisLager;
                // other stores need full mode and VisLager.
                var addItemToWhList = _settingsManager.GetSettings().DefaultStoreId == store.LagerNr || storeIdAlwaysVisible == store.LagerNr || !smallMode && store.VisLager;

                // The category filter can still drop the default or always-visible store.
                // End-of-life stores are dropped only inside this category branch, when
                // followAmountRules is set and amount is 0 or more. A negative amount keeps them.
                if (addItemToWhList && matchedCategoryIds != null)
                {
                    if (!matchedCategoryIds.Contains(store.LagerNr))
                    {
                        addItemToWhList = false;
                    }
                    else if (followAmountRules && amount >= 0 && store.EndOfLifeStore)
                    {
                        addItemToWhList = false;
                    }
                }

                if (addItemToWhList)
                {
                    whStoresList.Add(new StoreItemModel(store));
                }
            }

            // The second list only ever holds the "None" entry with id 0, and that entry is also
            // appended to the end of the first list. Without addNoneItem the second list is empty.
            var dpStoresList = new List<StoreItemModel>();

            if (addNoneItem)
            {
                dpStoresList.Add(new StoreItemModel(0, null, noneItemText));

                whStoresList.AddRange(dpStoresList);
            }

            return (whStoresList, dpStoresList);
        }

        /// <summary>
        /// Получение списка складов для Pickera (Backij)
        /// </summary>
        /// <param name="addFromWholesaler">Добавлять в список возможность выбора "Со склада грузоотправителя"</param>
        /// <returns>Список складов для Pickera</returns>
        public List<StoreItemModel> GetStoresForAddRemovePicker(bool addFromWholesaler)
        {
            // Optional first entry, id 0, stands for taking material from the wholesaler.
            var stores = new List<StoreItemModel>();

            if (addFromWholesaler)
            {
                stores.Add(new StoreItemModel(0, string.Empty, SharedStrings.StoreItemEdit_FromWholesaler));
            }

            // Only with the HPCLager right are other stores listed: those with the
            // vLagerVisLagerTilgang bit set in Innstillinger, except the store number from
            // settings.
            if (_settingsManager.GetSettings().RettigheterFlags.HPCLager)
            {
                int ownStoreId = _settingsManager.GetSettings().LagerNr;

                // Добавляются все склады кроме текущего.
                stores.AddRange(_lagerRepository.Get(store => ((store.Innstillinger & (int)ConfigLagerFlags.vLagerVisLagerTilgang) != 0) && store.LagerNr != ownStoreId).Select(store => new StoreItemModel(store.LagerNr, store.IdBaksystem, store.LagerNavn)));
            }

            return stores;
        }

        #endregion // Private methods

        /// <summary>
        /// Метод удаления 
        /// </summary>
        /// <param name="material"></param>
        public void Delete(MaterialListItemModel material)
        {
            // Deletes the row and, when the store licence applies, its related material (see
            // DeleteStandardMaterialImpl).
            DeleteStandardMaterialImpl(material.MaterialId, primary: true);
        }

        /// <summary>
        /// Сохранить материал
        /// </summary>
        public void SaveOrderMaterial(MaterialItemModel model, double previousAmount, bool updateStore, int quoteMaterialId, bool forceCreateNewEntry)
        {
            // Article data is looked up only when an article number is given. A found item
            // overrides the model's second article number, unit and item group below, and triggers
            // the favourites update.
            var foundItem = !string.IsNullOrEmpty(model.ArticleNumber) ? _materialHelperManager.FindMaterialInMultipleSources(model.ArticleNumber, model.FK_Supplier, true, true) : null;

            // MaterialId 0 means new: a Materiell is built with the next id, the article number
            // and the basis price. An existing row keeps its stored VareNummer and BasisPrice,
            // because neither is assigned later in this method.
            var material = model.MaterialId != 0 ? _materialsRepository.FindById(model.MaterialId) : new Materiell { IdMatr = _materialsRepository.GetNextId(), VareNummer = model.ArticleNumber ?? "", BasisPrice = model.BasisPrice };

            // This is actually what happens in the iPhone app when you "copy an existing material" as a new material
            if (forceCreateNewEntry)
            {
                // The loaded entity becomes a template. Setting model.MaterialId to 0 sends the
                // save down the Create path, and the entity gets a new id, so the source row is
                // not updated.
                model.MaterialId = 0;
                material.IdMatr = _materialsRepository.GetNextId();
            }

            // We must use these fields for updating store
            double prevPlannedAmount = material.PlannedQuantity;
            // These three values are read before the model overwrites them. They go to
            // UpdateStoreFromEditedMaterial as the old store number, planned amount and delta
            // store, while the old actual amount comes from the caller as previousAmount.
            int prevDeltaStore = material.FR_DeltaStore;
            int prevStoreNumber = material.LagerNr;

            // Null strings from the model are stored as empty strings throughout the assignments
            // below.
            material.OrdreNummer = model.OrderId;
            material.FR_Grossist = model.FK_Supplier;
            material.Beskrivelse = model.Description ?? "";
            material.Antall = model.ActualQuantity;
            material.PlannedQuantity = model.PlannedQuantity;
            material.FR_DeltaStore = model.FR_DeltaStore;
            material.PlukkFerdig = model.Completed;
            material.DatoDate = model.Date;
            material.SerieNummer = model.SerialNumber ?? "";
            material.Referanse = model.Reference ?? "";
            material.Wastage = model.Wastage;
            material.LagerNr = model.StoreNumber;
            material.FR_Installation = model.InstallationId;
            // Found article data wins when its value is non-empty; otherwise the model value is
            // used, or an empty string. Example: model unit "m" with found unit "pcs" stores
            // "pcs"; with an empty found unit it stores "m".
            material.VareNummer2 = string.IsNullOrEmpty(foundItem?.ArticleNumber2) ? model.ArticleNumber2 ?? "" : foundItem.ArticleNumber2;
            material.Enhet = string.IsNullOrEmpty(foundItem?.Unit) ? model.Unit ?? "" : foundItem.Unit;
            material.VareGruppe = string.IsNullOrEmpty(foundItem?.ItemGroup) ? model.ItemGroup ?? "" : foundItem.ItemGroup;

            material.MVASats = model.Vat;

            material.Pris = model.CustomerPrice;
            material.InnPris = model.CostPrice;
            material.PrisMVA = model.IncludeVAT;
            material.AvtaltPris = model.AgreedPrice;
            material.KB1 = model.Grouping1 ?? "";
            material.KB2 = model.Grouping2 ?? "";
            material.Fase = model.Grouping3 ?? "";

            // The employee id comes from settings, not from the model.
            material.IdAns = _settingsManager.GetSettings().IdAns;

            material.Innstalled = model.Innstalled;
            material.InnstalledReplaceID = model.InnstalledReplaceID;
            material.InnstalledReplacementCause = model.InnstalledReplacementCause;

            material.Locked = model.Locked;
            material.FR_RelatedMaterial = model.FR_RelatedMaterial;

            // New or existing is decided by model.MaterialId, which forceCreateNewEntry has
            // already set to 0.
            if (model.MaterialId == 0)
            {
                _materialsRepository.Create(material);
            }
            else
            {
                _materialsRepository.Update(material);
            }

            // The order is marked changed right after the write, before the favourites and store
            // updates.
            _orderRepository.MarkOrderAsChanged(model.OrderId);

            // Update materialId for a new item should not be possible, this is a fallback if it happens anyway. IMVVM could handle some cases where it happens.
            model.MaterialId = material.IdMatr;

            // Add "Added" article to Favorites.
            if (!string.IsNullOrEmpty(model.ArticleNumber) && foundItem != null)
            {
                // The already fetched item is handed over through a delegate that returns it.
                _favoriteManager.AddItemToFavorite(model.ArticleNumber, model.FK_Supplier, false, ()=> foundItem);
            }

            // Update store after changes to the material
            if (updateStore)
            {
                // If user changed it - UpdateLastChange must be set to true (Example is Material got added to PriceList in ArticleInfo)
                // But in case of add (+) and modify (+-) we don't want to change the UpdateLastChange. Store will save UpdateLastChange when material was Picked (Overriden here).
                _storeUpdateManager.UpdateStoreFromEditedMaterial(material,
                    false, true, previousAmount,
                    prevStoreNumber, prevPlannedAmount, prevDeltaStore);
            }

            // A positive quote material id links this save to a quote line: the line is marked as
            // added to the order and its quote as changed. The line is loaded first only to read
            // its FR_QuoteOrder.
            if (quoteMaterialId > 0)
            {
                var quoteMaterial = _quoteOrderMaterialRepository.FindById(quoteMaterialId);

                // Mark it as added to order:
                _quoteOrderMaterialRepository.MarkQuoteOrderMaterialAsAddedToOrder(quoteMaterialId);

                // Mark the quote itself as having materials changed - so it will need to be updated to WUS:
                _quoteOrderRepository.MarkQuoteAsChanged(quoteMaterial.FR_QuoteOrder);
            }
        }

        /// <summary>
        /// Создание материала
        /// </summary>
        public void CreateMaterial(MaterialItemModel model)
        {
            // Creates a row straight from the model, with no article lookup, favourites update or
            // store update. VareNummer2, Enhet and VareGruppe take only the model values.
            var material = new Materiell
            {
                IdMatr = _materialsRepository.GetNextId(),
                OrdreNummer = model.OrderId,
                VareNummer = model.ArticleNumber ?? "",
                FR_Grossist = model.FK_Supplier,
                Beskrivelse = model.Description ?? "",
                Antall = model.ActualQuantity,
                PlukkFerdig = model.Completed,
                DatoDate = model.Date,
                SerieNummer = model.SerialNumber ?? "",
                Referanse = model.Reference ?? "",
                Wastage = model.Wastage,
                LagerNr = model.StoreNumber,
                FR_Installation = model.InstallationId,
                VareNummer2 = model?.ArticleNumber2 ?? "",
                Enhet = model?.Unit ?? "",
                VareGruppe = model?.ItemGroup ?? "",
                MVASats = model.Vat,
                Pris = model.CustomerPrice,
                InnPris = model.CostPrice,
                PrisMVA = model.IncludeVAT,
                AvtaltPris = model.AgreedPrice,
                KB1 = model.Grouping1 ?? "",
                KB2 = model.Grouping2 ?? "",
                Fase = model.Grouping3 ?? "",
                IdAns = _settingsManager.GetSettings().IdAns,
                Innstalled = model.Innstalled,
                InnstalledReplaceID = model.InnstalledReplaceID,
                InnstalledReplacementCause = model.InnstalledReplacementCause,
                Locked = model.Locked,
                FR_RelatedMaterial = model.FR_RelatedMaterial
            };

            _materialsRepository.Create(material);
            // The new id is written back so the caller's model points at the created row.
            model.MaterialId = material.IdMatr;

            _orderRepository.MarkOrderAsChanged(model.OrderId);
        }

        /// <summary>
        /// Favourites list availability
        /// </summary>
        public bool HasFavouriteMaterials()
        {
            return _materialSearchFavouriteViewRepository.Any();
        }

        /// <summary>
        /// Material category name
        /// </summary>
        public string GetMaterialCategoryName(string materialArticle)
        {
            return _materialCategoryRepository.GetCategoryName(materialArticle);
        }

        /// <summary>
        /// Material category presence
        /// </summary>
        public bool HasMaterialCategory(string materialArticle)
        {
            return _materialCategoryRepository.GetCategory(materialArticle) != null;
        }

        /// <summary>
        /// Список групп
        /// </summary>
        public List<ItemGroupModel> GetMaterialGroups(string parentGroupName, int typeId, string searchText)
        {
            // Groups under the given parent group and of the given type.
            Expression<Func<Varegruppe, bool>> exprText = v => v.ParentVareGruppe == parentGroupName && (v.FR_VaregruppeType == typeId);
            if (!string.IsNullOrEmpty(searchText))
            {
                // Optional case-insensitive substring match on the group name or the description.
                exprText = ExpressionHelper.And(exprText, v => v.VareGruppe.ToLower().Contains(searchText.ToLower()) || v.Beskrivelse.ToLower().Contains(searchText.ToLower()));
            }

            IEnumerable<Varegruppe> query = _varegruppeRepository.Get(exprText);

            // Each group becomes an ItemGroupModel carrying whether it has child groups.
            return query.Select(v => new ItemGroupModel(v.ID_Varegruppe, v.VareGruppe, v.Beskrivelse, v.HasChildren)).ToList();
        }

        /// <summary>
        /// Создание материалов
        /// </summary>
        public int[] CreateMaterials(MaterialsCreationModel creationModel)
        {
            // Collects the new ids in the order of MaterialInfoItems.
            var entitiesArr = new List<int>();

            foreach (var infoItem in creationModel.MaterialInfoItems)
            {
                // Quantity is the item quantity times QuantityMultiplier; example: 2 per item with
                // multiplier 3 gives Antall 6. Store, supplier, date, reference, groupings, order
                // and installation come from the creation model for every row. A VATRate of -1
                // takes the default rate from settings.
                var material = new Materiell
                {
                    IdMatr = _materialsRepository.GetNextId(),
                    VareNummer = infoItem.ArticleNumber,
                    Antall = infoItem.Quantity * creationModel.QuantityMultiplier,
                    LagerNr = creationModel.StoreId,
                    FR_Grossist = creationModel.SupplierId,
                    DatoDate = creationModel.Date,
                    Referanse = creationModel.Reference,
                    KB1 = creationModel.Kb1,
                    KB2 = creationModel.Kb2,
                    Fase = creationModel.Phase,
                    IdAns = _settingsManager.GetSettings().IdAns,
                    OrdreNummer = creationModel.OrderId,
                    Enhet = infoItem.Unit,
                    VareNummer2 = infoItem.ArticleNumber2,
                    Pris = infoItem.Price,
                    InnPris = infoItem.CostPrice,
                    Beskrivelse = infoItem.Description,
                    MVASats = infoItem.VATRate != -1 ? infoItem.VATRate : _settingsManager.GetSettings().MVASats,
                    FR_Installation = creationModel.InstallationId
                };

                // Each row is created, then passed to UpdateStoreFromNewMaterial, before the next
                // item is handled.
                _materialsRepository.Create(material);

                entitiesArr.Add(material.IdMatr);

                _storeUpdateManager.UpdateStoreFromNewMaterial(material, false, false);
            }

            return entitiesArr.ToArray();
        }

        /// <summary>
        /// Деструктор записи
        /// </summary>
        /// <param name="materialId">Идентификатор материала</param>
        /// <param name="primary">Main Article</param>
        private void DeleteStandardMaterialImpl(int materialId, bool primary)
        {
            // An unknown id ends the call with no store update.
            var material = _materialsRepository.FirstOrDefault(item => item.IdMatr == materialId);
            if (material == null)
            {
                return;
            }

            // Looks like if there is related option then store is required, I don't see how it could work otherwise.
            if (((LicenseInfoFlags)_settingsManager.GetSettings().LisensInfo & LicenseInfoFlags.vLisensStore) > 0 && _settingsManager.GetSettings().LagerNr > 0)
            {
                // The related material is removed only when the licence has the store flag, a
                // store number is set, and this is the primary call. The recursive call passes
                // primary false, so a related row's own related material is not followed: chains,
                // including two rows pointing at each other, stop after one step.
                if (primary)
                {
                    if (material.FR_RelatedMaterial != 0)
                    {
                        DeleteStandardMaterialImpl(material.FR_RelatedMaterial, primary: false);
                    }
                }
            }

            // The entity is removed first, then its in-memory copy is reused with negated
            // quantities. Example: Antall 4 and planned 6 become -4 and -6.
            // UpdateStoreFromNewMaterial gets them the way CreateMaterials passes positive amounts
            // for a new row.
            _materialsRepository.Remove(material);

            material.Antall = (-material.Antall);
            material.PlannedQuantity = (-material.PlannedQuantity);

            _storeUpdateManager.UpdateStoreFromNewMaterial(material, false, false);
        }

        /// <summary>
        /// Material categories availability
        /// </summary>
        public bool HasMaterialCategories()
        {
            // True when the category repository has any row.
            return _materialCategoryRepository.Any();
        }

        /// <summary>
        /// Формирует основную часть выражения для регулярного поиска.
        /// </summary>
        /// <typeparam name="T">VMaterialList или наследник</typeparam>
        /// <param name="orderId">Id ордера (не null) для которого требуются материалы</param>
        /// <param name="searchParams">Доп параметры поиска</param>
        /// <returns>Построенное выражение</returns>
        private Expression<Func<T, bool>> BuildSearchExpressionStandardList<T>(int orderId, MaterialListSearchParameters searchParams)
            where T : VMaterialList
        {
            // The order filter is always present; AddSearchExpression can only narrow it.
            Expression<Func<T, bool>> exprFinal = item => item.Ordrenummer == orderId;
            exprFinal = AddSearchExpression(exprFinal, searchParams);

            return exprFinal;
        }

        /// <summary>
        /// Формирует основную часть выражения для поиска установки.
        /// </summary>
        /// <typeparam name="T">VInstalledMaterialsList или наследник</typeparam>
        /// <param name="orderId">Id ордера (не null) для которого требуются материалы установок</param>
        /// <param name="searchParams">Доп параметры поиска</param>
        /// <returns>Построенное выражение</returns>
        private Expression<Func<T, bool>> BuildSearchExpressionInstalledList<T>(int orderId, MaterialListSearchParameters searchParams)
            where T : VMaterialList
        {
            // Installed List from a Normal Order.
            // Both Visual Manager and iPhone will immediately before calling WUS do a VerifyOrderAndLinkedData as well

            var installedItemsEntities = _installationRepository.GetInstallationLinkedToOrder(orderId);
            // Installation ids are loaded into a list once, and the expression captures that list
            // for a per-row membership test.
            var installationIds =
                (from installedItemsEntitie in installedItemsEntities select installedItemsEntitie.ID_Installation)
                .ToList();

            Expression<Func<T, bool>> exprFinal = item => item.Ordrenummer == orderId && installationIds.Contains(item.FR_Installation);
            exprFinal = AddSearchExpression(exprFinal, searchParams);

            return exprFinal;
        }

        /// <summary>
        /// Формирование остальной (тяжелой) части выражения, справедливо для обоих представлений (устаревший "ConvertMatrDataTable2Filter" функционал)
        /// </summary>
        /// <typeparam name="T">VMaterialsList или наследник</typeparam>
        /// <param name="finalExp">Основная часть уже сформирована</param>
        /// <param name="searchParams">Доп параметры поиска </param>
        /// <returns> основная часть выражения дополненная параметрами поиска </returns>
        private Expression<Func<T, bool>> AddSearchExpression<T>(Expression<Func<T, bool>> finalExp, MaterialListSearchParameters searchParams)
            where T : VMaterialList
        {
            // Null parameters leave the filter unchanged.
            if (searchParams != null)
            {
                // ZeroQuantityOnly and HideMovedEntries both select rows with Antall 0.
                if (searchParams.ZeroQuantityOnly || searchParams.HideMovedEntries)
                {
                    finalExp = ExpressionHelper.And(finalExp, m => m.Antall == 0);
                }

                if (searchParams.DisplayUnfinishedPlannedQuantity)
                {
                    // Unfinished planned rows: planned quantity above 0 and PlukkFerdig still
                    // false.
                    finalExp = ExpressionHelper.And(finalExp, r => (r.PlannedQuantity > 0 && r.PlukkFerdig == false));
                }

                if (!string.IsNullOrEmpty(searchParams.SearchText))
                {
                    // The search text is lowered once. Each row's article number and description
                    // are lowered inside the expression before the substring test, so matching
                    // ignores case.
                    string text = searchParams.SearchText.ToLower();
                    finalExp = ExpressionHelper.And(finalExp, m => m.Varenummer.ToLower().Contains(text) || m.Beskrivelse.ToLower().Contains(text));
                }
            }

            return finalExp;
        }

        /// <summary>
        /// Строит выражение для поиска материалов: по идентификатору грузоотправителя
        /// </summary>
        /// <typeparam name="T">VMaterialSearchOwnStore или VMaterialSearchDepartmentStore</typeparam>
        /// <param name="supplierId">Id грузоотправителя</param>
        /// <returns>Построенное выражение</returns>
        private Expression<Func<T, bool>> BuildMaterialSearchBySupplierExpression<T>(long supplierId) where T : VMaterialSearchBase
        {
            // -1 stands for no supplier filter, so null is returned and the where builder gets
            // nothing for it.
            if (supplierId == -1)
            {
                return null;
            }

            // FR_Grossist is cast to long to compare with the long parameter.
            return item => (long)item.FR_Grossist == supplierId;
        }

        /// <summary>
        /// Строит выражение для поиска материалов по тексту
        /// </summary>
        /// <typeparam name="T">VMaterialSearchOwnStore или VMaterialSearchDepartmentStore</typeparam>
        /// <param name="searchText">Строка для поиска</param>
        /// <param name="isFirstTry">Флаг того, что это первая (предпочтительная) попытка поиска</param>
        /// <returns>Построенное выражение</returns>
        private Expression<Func<T, bool>> BuildMaterialSearchByTextExpression<T>(string searchText, bool isFirstTry) where T : VMaterialSearchBase
        {
            // Stays null for null, empty or whitespace-only text, meaning no text filter.
            Expression<Func<T, bool>> exprText = null;

            if (!string.IsNullOrWhiteSpace(searchText))
            {
                // Lowered with the invariant culture and split on single spaces. Split(' ') keeps
                // empty chunks, so two spaces in a row give an empty chunk.
                string[] searchChunksArr = searchText.ToLowerInvariant().Split(' ');
 
                // Фильтрация по цифровому значению (так пользователь делает первичный выбор) должна идти вместе с выборкой по строковым префиксам,
                // иначе пользователь будет видеть сразу много ненужных запасов, что может запутать.
                string firstSearchText = searchChunksArr[0];
                // The first try requires the first word to be all digits; otherwise null goes back
                // and the caller moves straight to the second try. Example: "cable 12" gives null
                // here, while "12 cable" continues.
                if (isFirstTry && !firstSearchText.ToCharArray().All(char.IsDigit))
                {
                    return null;
                }
                
                if (isFirstTry)
                {
                    string firstPart = firstSearchText;
                    // The first word must be a prefix of either article number, and each further
                    // word must appear in SortDescription. Example: "4711 white" matches an
                    // article "4711-10" whose description contains "white".
                    Expression<Func<T, bool>> exprPart1 = item => item.VareNummer.ToLower().StartsWith(firstPart);
                    Expression<Func<T, bool>> exprPart2 = item => item.VareNummer2.ToLower().StartsWith(firstPart);
                    exprText = ExpressionHelper.Or(exprPart1, exprPart2);
                    if (searchChunksArr.Length > 1)
                    {
                        for (int i = 1; i < searchChunksArr.Length; ++i)
                        {
                            string textPart = searchChunksArr[i];
                            Expression<Func<T, bool>> selExpr = item => item.SortDescription.Contains(textPart);
                            exprText = ExpressionHelper.And(exprText, selExpr);
                        }
                    }
                }
                else if (searchChunksArr.Length > 0)
                {
                    // Second try: every word must appear somewhere in either article number or
                    // SortDescription. The per-word clauses are joined with And, starting from the
                    // null exprText.
                    foreach (string searchTextPart in searchChunksArr)
                    {
                        Expression<Func<T, bool>> exprNumPart1 = item =>
                            item.VareNummer.ToLower().Contains(searchTextPart);
                        Expression<Func<T, bool>> exprNumPart2 = item =>
                            item.VareNummer2.ToLower().Contains(searchTextPart);
                        Expression<Func<T, bool>> exprNum = ExpressionHelper.Or(exprNumPart1, exprNumPart2);
                        Expression<Func<T, bool>> exprText2 = item => item.SortDescription.Contains(searchTextPart);
                        exprNum = ExpressionHelper.Or(exprNum, exprText2);
                        exprText = ExpressionHelper.And(exprText, exprNum);
                    }
                }
            }

            return exprText;
        }

        /// <summary>
        /// Строит выражение для поиска материалов по тексту
        /// </summary>
        /// <typeparam name="T">VMaterialSearchOwnStore или VMaterialSearchDepartmentStore</typeparam>
        /// <param name="searchText">Строка для поиска</param>
        /// <param name="isFirstTry">Флаг того, что это первая (предпочтительная) попытка поиска</param>
        /// <param name="exactVarenummerMatch">Флаг: точное совпадение номеров материалов</param>
        /// <returns>Построенное выражение</returns>
        private Expression<Func<T, bool>> BuildMaterialSearchByTextExpressionSC<T>(string searchText, bool isFirstTry, bool exactVarenummerMatch)
            where T : VMaterialSearchPriceList
        {
            // Same two tries as BuildMaterialSearchByTextExpression, but against the upper-cased
            // columns and with an exact-match mode.
            Expression<Func<T, bool>> exprText = null;

            if (!string.IsNullOrWhiteSpace(searchText))
            {
                // Точное совпадение номеров материалов
                if (exactVarenummerMatch)
                {
                    // Exact mode compares the whole upper-cased text with either upper-cased
                    // article number, whatever isFirstTry is.
                    string searchUpper = searchText.ToUpperInvariant();
                    Expression<Func<T, bool>> exprNumPart1 = item => item.VareNummerUpper == searchUpper;
                    Expression<Func<T, bool>> exprNumPart2 = item => item.VareNummer2Upper == searchUpper;
                    return ExpressionHelper.Or(exprNumPart1, exprNumPart2);
                }

                // Empty entries are dropped, and blank text was ruled out above, so at least one
                // chunk exists. Example: "  12  ab " gives "12" and "AB".
                string[] searchChunksArr = searchText.ToUpperInvariant().Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);

                // Фильтрация по цифровому значению (так пользователь делает первичный выбор) должна идти вместе с выборкой по строковым префиксам,
                // иначе пользователь будет видеть сразу много ненужных запасов, что может запутать.
                string firstSearchText = searchChunksArr[0];
                // Same rule as the other text builder: a first word that is not all digits gives
                // null on the first try.
                if (isFirstTry && !firstSearchText.ToCharArray().All(char.IsDigit))
                {
                    return null;
                }

                if (isFirstTry)
                {
                    string firstPart = firstSearchText;
                    // Prefix match on the upper-cased article numbers; further words must appear
                    // in SortDescription.
                    Expression<Func<T, bool>> exprPart1 = item => item.VareNummerUpper.StartsWith(firstPart);
                    Expression<Func<T, bool>> exprPart2 = item => item.VareNummer2Upper.StartsWith(firstPart);
                    exprText = ExpressionHelper.Or(exprPart1, exprPart2);
                    if (searchChunksArr.Length > 1)
                    {
                        for (int i = 1; i < searchChunksArr.Length; ++i)
                        {
                            string textPart = searchChunksArr[i];
                            Expression<Func<T, bool>> selExpr = item => item.SortDescription.Contains(textPart);
                            exprText = ExpressionHelper.And(exprText, selExpr);
                        }
                    }
                }
                else if (searchChunksArr.Length > 0)
                {
                    foreach (string searchTextPart in searchChunksArr)
                    {
                        // Each word may sit in either upper-cased article number or in
                        // SortDescription, and all words must match.
                        Expression<Func<T, bool>> exprNumPart1 = item => item.VareNummerUpper.Contains(searchTextPart);
                        Expression<Func<T, bool>> exprNumPart2 = item => item.VareNummer2Upper.Contains(searchTextPart);
                        Expression<Func<T, bool>> exprNum = ExpressionHelper.Or(exprNumPart1, exprNumPart2);
                        Expression<Func<T, bool>> exprText2 = item => item.SortDescription.Contains(searchTextPart);
                        exprNum = ExpressionHelper.Or(exprNum, exprText2);
                        exprText = ExpressionHelper.And(exprText, exprNum);
                    }
                }
            }

            return exprText;
        }

        /// <summary>
        /// Построение массива сортировок по conditionList
        /// </summary>
        /// <typeparam name="T">VMaterialSearchOwnStore или VMaterialSearchDepartmentStore</typeparam>
        /// <param name="sortingId">Индификатор по которому нужно отсортировать</param>
        /// <param name="sortingOrder">Порядок сортировки по ASC или DESC</param>
        /// <returns>Список сортировок</returns>
        private List<OrderByExpression<T>> GetMaterialSearchOrderExpressions<T>(SortingFieldId sortingId, SortingOrder sortingOrder) where T : VMaterialSearchBase
        {
            // An unknown sorting id gives an empty list, so no ordering is passed to the query.
            var result = new List<OrderByExpression<T>>();

            bool isAscending = SortingOrder.Ascending.Equals(sortingOrder);
            switch (sortingId)
            {
                case SortingFieldId.MaterialSearchList_ArticleNo:
                    // Article-number sorting uses the separate SortVareNummer column, not
                    // VareNummer.
                    result.Add(new OrderByExpression<T>(o => o.SortVareNummer, isAscending));
                    break;

                case SortingFieldId.MaterialSearchList_Description:
                    result.Add(new OrderByExpression<T>(o => o.SortDescription, isAscending));
                    break;

                case SortingFieldId.MaterialSearchList_ArticleNo2:
                    result.Add(new OrderByExpression<T>(o => o.VareNummer2, isAscending));
                    break;
            }

            return result;
        }

        /// <summary>
        /// Построение массива сортировок для Кастомного прайслиста/Всего склада
        /// </summary>
        /// <param name="sortingId">Индификатор по которому нужно отсортировать</param>
        /// <param name="sortingOrder">Порядок сортировки по ASC или DESC</param>
        /// <returns>массив сортировок</returns>
        private List<OrderByExpression<VMaterialSearchPriceList>> GetMaterialSearchOrderExpressionsPriceList(SortingFieldId sortingId, SortingOrder sortingOrder)
        {
            // Same as GetMaterialSearchOrderExpressions for the price-list view, where the second
            // article number sorts on its upper-cased column.
            var result = new List<OrderByExpression<VMaterialSearchPriceList>>();

            bool isAscending = SortingOrder.Ascending.Equals(sortingOrder);
            switch (sortingId)
            {
                case SortingFieldId.MaterialSearchList_ArticleNo:
                    result.Add(new OrderByExpression<VMaterialSearchPriceList>(o => o.SortVareNummer, isAscending));
                    break;

                case SortingFieldId.MaterialSearchList_Description:
                    result.Add(new OrderByExpression<VMaterialSearchPriceList>(o => o.SortDescription, isAscending));
                    break;

                case SortingFieldId.MaterialSearchList_ArticleNo2:
                    result.Add(new OrderByExpression<VMaterialSearchPriceList>(o => o.VareNummer2Upper, isAscending));
                    break;
            }

            return result;
        }

        /// <summary>
        /// Order material items
        /// </summary>
        private IEnumerable<VQuoteOrderMaterialList> SortQuoteOrderMaterialItems(SortingFieldId sortingId, SortingOrder sortingOrder, IEnumerable<VQuoteOrderMaterialList> items)
        {
            // Sorts in memory with compiled key selectors. Description and ArticleNo have their
            // own keys, and any other id uses the row itself as the key.
            bool isAscending = SortingOrder.Ascending.Equals(sortingOrder);

            OrderByExpression<VQuoteOrderMaterialList> orderByExpr;
            if (sortingId == SortingFieldId.MaterialList_Description)
            {
                orderByExpr = new OrderByExpression<VQuoteOrderMaterialList>(o => o.Description, isAscending);
            }
            else if (sortingId == SortingFieldId.MaterialList_ArticleNo)
            {
                orderByExpr = new OrderByExpression<VQuoteOrderMaterialList>(o => o.ItemNr, isAscending);
            }
            else
            {
                orderByExpr = new OrderByExpression<VQuoteOrderMaterialList>(x => x, isAscending);
            }

            // OrderBy is lazy; GetQuoteOrderMaterialsList materializes the result with ToList.
            items = orderByExpr.Ascending  
                ? items.OrderBy(orderByExpr.Expression.Compile()) 
                : items.OrderByDescending(orderByExpr.Expression.Compile());

            return items;
        }

        /// <summary>
        /// Метод сортировки и выдачи массива элементов
        /// </summary>
        /// <param name="sortingId">Индификатор по которому нужно отсортировать</param>
        /// <param name="sortingOrder">Порядок сортировки по ASC или DESC</param>
        /// <param name="query">Список для сортировки</param>
        /// <returns>Массив отсортированных элементов для Визард таблицы</returns>
        private static IEnumerable<VMaterialList> SortMaterialItems(SortingFieldId sortingId, SortingOrder sortingOrder, IEnumerable<VMaterialList> query)
        {
            // ArticleNo, Description and Store sort by article number, description and store name;
            // any other id uses the row itself as the key.
            bool isAscending = SortingOrder.Ascending.Equals(sortingOrder);
            OrderByExpression<VMaterialList> orderByExpr;

            switch (sortingId)
            {
                case SortingFieldId.MaterialList_ArticleNo:
                    orderByExpr = new OrderByExpression<VMaterialList>(o => o.Varenummer, isAscending);
                    break;

                case SortingFieldId.MaterialList_Description:
                    orderByExpr = new OrderByExpression<VMaterialList>(o => o.Beskrivelse, isAscending);
                    break;

                case SortingFieldId.MaterialList_Store:
                    orderByExpr = new OrderByExpression<VMaterialList>(o => o.StoreName, isAscending);
                    break;

                default:
                    orderByExpr = new OrderByExpression<VMaterialList>(o => o, isAscending);
                    break;
            }

            // The key expression is compiled on each call, and the result is sorted only when the
            // caller enumerates it.
            query = orderByExpr.Ascending ? query.OrderBy(orderByExpr.Expression.Compile()) : query.OrderByDescending(orderByExpr.Expression.Compile());
            return query;
        }

        /// <summary>
        /// Wrap materials into models with extra info
        /// </summary>
        private MaterialListItemModel BuildMaterialItemModel(VMaterialList entity, OrderModel order, MaterialListType type, MaterialsListOptionalContent optionalContentType, bool showBackofficeId)
        {
            // Only the standard list can show prices and most optional columns.
            bool isStandard = type == MaterialListType.Standard;

            // ShowPrice needs customer prices visible in settings, the standard list and a
            // non-null TotalPrice. IdInstalledMaterial is 0 when the row has no installed link.
            return new MaterialListItemModel(entity, type)
            {
                OptionalContent = GetOptionalContent(entity, optionalContentType, isStandard, showBackofficeId),
                ShowPrice = _settingsManager.IsCustomerPriceVisible() && isStandard && entity.TotalPrice != null,
                IsInstallationOrder = order.Type == OrderType.Installation,
                InstallationDisplayName = TextFormatters.CompileEquipmentName(entity.Installation_IdBaksystem, entity.FR_Installation, entity.Installation_InstallationName,
                    _settingsManager.GetSettings().DisplayEquipmentNumber),
                IdInstalledMaterial = entity.IdMatrInstalled ?? 0
            };
        }
        /// <summary>
        /// Quote rows get an installation name only when FR_Installation is set; otherwise it stays
        /// null.
        /// </summary>
        private MaterialListItemModel BuildMaterialItemModel(VQuoteOrderMaterialList entity, OrderModel order, MaterialsListOptionalContent optionalContentType)
        {
            return new MaterialListItemModel(entity)
            {
                OptionalContent =  GetOptionalContent(entity, optionalContentType),
                IsInstallationOrder = order.Type == OrderType.Installation,
                InstallationDisplayName = entity.FR_Installation != 0 ? TextFormatters.CompileEquipmentName(entity.InstallationBaksystemId, entity.FR_Installation, entity.InstallationName, _settingsManager.GetSettings().DisplayEquipmentNumber) : null
            };
        }
        /// <summary>
        /// Chooses the text of the optional column. Description gives null. Unit and Equipment show
        /// in every list type, and the other columns only in the standard list.
        /// </summary>
        private string GetOptionalContent(VMaterialList entity, MaterialsListOptionalContent optionalContent, bool isStandard, bool showBackofficeId)
        {
            switch (optionalContent)
            {
                case MaterialsListOptionalContent.Description:
                    return null;

                case MaterialsListOptionalContent.AtricleNo2:
                    if (!isStandard)
                    {
                        return null;
                    }

                    return entity.Varenummer2;

                case MaterialsListOptionalContent.Reference:
                    if (!isStandard)
                    {
                        return null;
                    }

                    return entity.Referanse;

                case MaterialsListOptionalContent.Date:
                    if (!isStandard)
                    {
                        return null;
                    }

                    return DateHelper.GetDateStringWithOptionalYear(entity.DatoDate);

                case MaterialsListOptionalContent.EmployeeName:
                    if (!isStandard)
                    {
                        return null;
                    }

                    // showBackofficeId is the VisAnsNr setting. When it is set, the result is
                    // AnsattID, a spaced hyphen, then the name.
                    if (!showBackofficeId)
                    {
                        return entity.EmployeeName;
                    }

                    return entity.AnsattID + " - " + entity.EmployeeName;

                case MaterialsListOptionalContent.Unit:
                    // The unit text is formatted by TextFormatters.GetMaterialUnitForUI with its
                    // flag set to false.
                    return TextFormatters.GetMaterialUnitForUI(entity.Enhet, false);

                case MaterialsListOptionalContent.Wholesaler:
                    if (!isStandard)
                    {
                        return null;
                    }

                    return entity.GrossistNavn;

                case MaterialsListOptionalContent.SerialNo:
                    if (!isStandard)
                    {
                        return null;
                    }

                    return entity.SerieNummer;

                case MaterialsListOptionalContent.Equipment:
                    // Rows without an installation (FR_Installation 0) show nothing; otherwise the
                    // name follows the DisplayEquipmentNumber setting.
                    if (entity.FR_Installation == 0)
                    {
                        return null;
                    }

                    return TextFormatters.CompileEquipmentName(
                        entity.Installation_IdBaksystem,
                        entity.FR_Installation,
                        entity.Installation_InstallationName, _settingsManager.GetSettings().DisplayEquipmentNumber);

                case MaterialsListOptionalContent.Category:
                    if (!isStandard)
                    {
                        return null;
                    }

                    return entity.CategoryName;
                    
                default:
                    // Any enum value not listed throws, so a new MaterialsListOptionalContent
                    // value needs a case here.
                    throw new NotSupportedException("ListOptional " + optionalContent);
            }
        }

        /// <summary>
        /// Quote version with no list-type checks. Date returns CreationDate as stored, and
        /// Equipment is formatted without checking FR_Installation.
        /// </summary>
        private string GetOptionalContent(VQuoteOrderMaterialList entity, MaterialsListOptionalContent optionalContent)
        {
            switch (optionalContent)
            {
                case MaterialsListOptionalContent.AtricleNo2:
                    return entity.ItemNr2;
                case MaterialsListOptionalContent.Date:
                    return entity.CreationDate;
                case MaterialsListOptionalContent.Unit:
                    return TextFormatters.GetMaterialUnitForUI(entity.Unit, false);
                case MaterialsListOptionalContent.Wholesaler:
                    return entity.WholesalerName;
                case MaterialsListOptionalContent.SerialNo:
                    return entity.SerialNo;
                case MaterialsListOptionalContent.Equipment:
                    return TextFormatters.CompileEquipmentName(entity.InstallationBaksystemId, entity.FR_Installation, entity.InstallationName, _settingsManager.GetSettings().DisplayEquipmentNumber);

                // These four columns have no quote counterpart and show nothing.
                case MaterialsListOptionalContent.Description:
                case MaterialsListOptionalContent.Reference:
                case MaterialsListOptionalContent.EmployeeName:
                case MaterialsListOptionalContent.Category:
                    return null;

                default:
                    // Unlisted values throw here as in the other overload.
                    throw new NotSupportedException("ListOptional " + optionalContent);
            }
        }

        /// <summary>
        /// Метод добавления материалов в заказ относительно Equipment Type
        /// </summary>
        public void AddMaterialByEquipmentType(EquipmentTypeModel equipmentTypeModel, int orderId, int installationId)
        {
            // A null equipment type adds nothing.
            if (equipmentTypeModel != null)
            {
                List<EquipmentTypeMaterial> equipmentTypeMaterials =
                    _equipmentTypeMaterialRepository.Get(equipmentTypeMaterial =>
                            equipmentTypeMaterial.FR_EquipmentType == equipmentTypeModel.Id)
                    .ToList();

                // The order is loaded once for its default groupings.
                Ordre order = _orderRepository.GetOrder(orderId);

                if (equipmentTypeMaterials.Any())
                {
                    foreach (EquipmentTypeMaterial equipmentTypeMaterial in equipmentTypeMaterials)
                    {
                        // Each template line becomes a new-material model (MaterialId 0) for the
                        // order and installation. Its groupings come from the order's Std_KB1,
                        // Std_KB2 and Std_Fase. The integer flags PrisMva and AvtaltPris become
                        // booleans by comparison with 1.
                        var materialItemModel = new MaterialItemModel
                        {
                            MaterialId = 0,
                            OrderId = order.IdOrdre,
                            ArticleNumber = equipmentTypeMaterial.VareNr,
                            InstallationId = installationId,
                            ArticleNumber2 = equipmentTypeMaterial.VareNr2,
                            Description = equipmentTypeMaterial.Beskrivelse,
                            ActualQuantity = equipmentTypeMaterial.Antall,
                            Vat = equipmentTypeMaterial.MVASats,
                            Unit = equipmentTypeMaterial.Enhet,
                            CustomerPrice = equipmentTypeMaterial.Pris,
                            CostPrice = equipmentTypeMaterial.InnPris,
                            IncludeVAT = equipmentTypeMaterial.PrisMva == 1,
                            AgreedPrice = equipmentTypeMaterial.AvtaltPris == 1,
                            FK_Supplier = equipmentTypeMaterial.FR_Grossist,
                            PlannedQuantity = equipmentTypeMaterial.PlannedQuantity,
                            ItemGroup = equipmentTypeMaterial.VareGruppe,
                            Reference = equipmentTypeMaterial.Referanse,
                            SerialNumber = equipmentTypeMaterial.Serienummer,
                            StoreNumber = equipmentTypeMaterial.FR_Lager,
                            Grouping1 = order.Std_KB1,
                            Grouping2 = order.Std_KB2,
                            Grouping3 = order.Std_Fase,
                        };

                        // Stock is updated only for lines with IncludedInEquipment 0. The call
                        // passes no previous amount, no quote link and no copy flag, and
                        // SaveOrderMaterial writes the new id back into materialItemModel.
                        SaveOrderMaterial(materialItemModel, 0, equipmentTypeMaterial.IncludedInEquipment == 0, 0, false);

                        // A line tied to a store other than the one in settings also records a
                        // store movement, using the model that now carries the saved id.
                        if (equipmentTypeMaterial.FR_Lager > 0 && _settingsManager.GetSettings().LagerNr != equipmentTypeMaterial.FR_Lager)
                        {
                            // Инсерт транзакции о движении
                            _syncStoreChangeManager.InsertStoreMovement(materialItemModel);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Метод получения списка материалов относящихся к предыдущим версиям
        /// </summary>
        /// <param name="orderId">Идентификатор заказа</param>
        /// <returns>Список материалов</returns>
        public List<OrderMaterialItemModel> GetOrderMaterials(int orderId)
        {
            // Rows of the order view whose IdParent is the order id, each wrapped in
            // OrderMaterialItemModel.
            return _materialSearchOrderViewRepository.Get(order => order.IdParent == orderId).Select(order => new OrderMaterialItemModel(order)).ToList();
        }

        /// <summary>
        /// True if an order has any material previous orders
        /// </summary>
        public bool HasOrderMaterials(int orderId)
        {
            // Same filter as GetOrderMaterials, tested only for existence.
            return _materialSearchOrderViewRepository.Any(order => order.IdParent == orderId);
        }

        /// <summary>
        /// Whether there are any materials with CompassId < 0
        /// </summary>
        public bool HasUnsyncedEntries(int orderId)
        {
            // Counts the order's rows with negative ids; any count above 0 gives true.
            return _materialsRepository.Count(material => material.OrdreNummer == orderId && material.IdMatr < 0) > 0;
        }

        /// <summary>
        /// Проверяет наличие артикулов с забаном
        /// </summary>
        /// <param name="articleNumbers">список артикулов</param>
        /// <returns>true/false</returns>
        public async Task<bool> CheckItemsAreMiscOrInPriceList(List<string> articleNumbers)
        {
            // With ArticleNumberMustBeFromPriceListOrMisc off, every list passes.
            if (_settingsManager.GetSettings().ArticleNumberMustBeFromPriceListOrMisc)
            {
                // Collects, in input order, each article number the helper rejects.
                var misnorMsg = articleNumbers
                    .Where(x => !_materialHelperManager.IsMiscOrInPriceList(x)).ToList();

                if (misnorMsg.Any())
                {
                    // The message is the localized error text, a line break, then the rejected
                    // numbers joined by commas. The call awaits the dialog before returning false.
                    await _dialogService.ShowMessage(
                        $"{SharedStrings.ItemsAreMiscOrInPriceList_ErrorMessage} {Environment.NewLine} {string.Join(",", misnorMsg)}",
                        string.Empty, SharedStrings.Common_OK, null);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Create material
        /// </summary>
        public void CreateMaterial(PurchaseOrderConfirmItemModel purchaseOrderItem, FindMaterialModel findItem, 
            int orderId, int employeeId, string reference, string kb1, string kb2, string fase)
        {
            // Builds a row from a purchase order line and the found article. UsePreferredSupplier
            // swaps in the preferred supplier from settings. Unit and description fall back to the
            // found item, and the unit finally to the short quantity text. Cost price comes from
            // the line when above 0. VAT is the line's rate when above 0; otherwise it is 1 when
            // the found rate is 0 or equals the default from settings, else the found rate.
            var material = new Materiell
            {
                IdMatr = _materialsRepository.GetNextId(),
                VareNummer = purchaseOrderItem.VareNummer,
                Antall = purchaseOrderItem.AntallBruk,
                FR_Grossist = _settingsManager.GetSettings().UsePreferredSupplier
                    ? _settingsManager.GetSettings().ForetrukketGrossist
                    : purchaseOrderItem.FR_Grossist,
                DatoDate = DateTime.Now,
                Referanse = reference,
                KB1 = kb1,
                KB2 = kb2,
                Fase = fase,
                IdAns = employeeId,
                OrdreNummer = orderId,
                Enhet = StringExtensions.CoalesceEmpty(findItem.Unit, SharedStrings.Common_QuantityShort),
                VareNummer2 = findItem.ArticleNumber2,
                Pris = purchaseOrderItem.Pris,
                InnPris = purchaseOrderItem.KostPris > 0 ? purchaseOrderItem.KostPris : findItem.CostPrice,
                Beskrivelse = StringExtensions.CoalesceEmpty(purchaseOrderItem.Beskrivelse, findItem.Description),
                MVASats = purchaseOrderItem.MVASats > 0 ? purchaseOrderItem.MVASats 
                    : findItem.VATRate == 0 || findItem.VATRate == _settingsManager.GetSettings().MVASats 
                        ? 1 : findItem.VATRate,
                PrisMVA = false,
                Bestilling = (int)PurchaseOrderType.NotestedMaterials,
                BestillingGrossistID = string.Empty,
                BestillingID = string.Empty,
                BestillingLinjeNummer = string.Empty,
                VareGruppe = findItem.ItemGroup
            };

            // Only the row is created here; this overload makes no store update and no order
            // change mark.
            _materialsRepository.Create(material);
        }

        /// <summary>
        /// Create need list
        /// </summary>
        public int CreateNeedList(string name, string reference)
        {
            // A need list is a pick list header with Mal 0 and IdOrdre 0, so once it has items
            // HasAnyPicklist counts it for every order.
            var needList = new Plukkliste
            {
                IdPlukk = _pickListRepository.GetNextId(),
                Navn = name,
                Mal = 0,
                IdOrdre = 0,
                Referanse = reference
            };

            // Returns whatever the repository's Create returns.
            return _pickListRepository.Create(needList);
        }

        /// <summary>
        /// Create need list item
        /// </summary>
        public void CreateNeedListItem(int needListid, PurchaseOrderConfirmItemModel purchaseOrderItem)
        {
            // Looked up with both extra flags false, where SaveOrderMaterial passes true. A miss
            // leaves prices at 0 and the item group empty.
            var findItem = _materialHelperManager.FindMaterialInMultipleSources(purchaseOrderItem.VareNummer, purchaseOrderItem.FR_Grossist, false, false);
            // Unit comes from the found article, else the purchase order line, else the short
            // quantity text. The purchasing unit is used only when positive, else 0. VAT, location
            // and the serial-number flag are fixed at 0, and the quantity is the line's
            // AntallBruk.
            var article = new Plukkvare
            {
                IdPlukk = needListid,
                VareNummer = purchaseOrderItem.VareNummer,
                FR_Grossist = purchaseOrderItem.FR_Grossist,
                Beskrivelse = purchaseOrderItem.Beskrivelse,
                Enhet = !string.IsNullOrEmpty(findItem?.Unit) 
                    ? findItem.Unit 
                    : !string.IsNullOrEmpty(purchaseOrderItem.Enhet) 
                    ? purchaseOrderItem.Enhet 
                    : SharedStrings.Common_QuantityShort,
                Pris = findItem?.CustomerPrice ?? 0,
                Kostpris = findItem?.CostPrice ?? 0,
                MVASats = 0,
                Plassering = 0,
                BestillingsEnhet = findItem != null && findItem.PurchasingUnit > 0 ? findItem.PurchasingUnit : 0,
                Varenummer2 = purchaseOrderItem.VareNummer2,
                Varegruppe = findItem?.ItemGroup ?? string.Empty,
                URL = purchaseOrderItem.URL,
                SerienummerKreves = 0,
                Antall = purchaseOrderItem.AntallBruk,
                IdPlukkvare = _picklistItemRepository.GetNextId()
            };

            // The item is written under the given need list id.
            _picklistItemRepository.Create(article);
        }
    }
}
