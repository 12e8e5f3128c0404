/*
 * Lets the user browse materials from several sources and, depending on the navigation mode, add a
 * picked item to an order, quote, purchase order or own store, or only look it up.
 * OnInitializeAsync may first ask for an order through a picker. It then builds the source tabs
 * from settings and material-manager checks and selects one. Selecting a source lazily creates
 * that source's list view model, carries the search text over, and routes taps and single-result
 * searches to OnEditItemCommand. That method sends the item to a quantity picker, a store-item
 * editor or a details screen, and results from those screens come back through the ReactivateAsync
 * overloads, which refresh the status bar and purchase-order totals.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Constants;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.MaterialAdditionalInfo;
using NorbeVio.Content.MaterialDetails;
using NorbeVio.Content.MaterialSearch.Base;
using NorbeVio.Content.MaterialSearch.DepartmentStore;
using NorbeVio.Content.MaterialSearch.Favourite;
using NorbeVio.Content.MaterialSearch.ItemGroup;
using NorbeVio.Content.MaterialSearch.ItemPackage;
using NorbeVio.Content.MaterialSearch.OrderMaterials;
using NorbeVio.Content.MaterialSearch.OwnStore;
using NorbeVio.Content.MaterialSearch.Picklist;
using NorbeVio.Content.MaterialSearch.SuppliersCatalogue;
using NorbeVio.Content.OrderList;
using NorbeVio.Content.PurchaseOrders;
using NorbeVio.Content.QuoteMaterialDetails;
using NorbeVio.Content.Shared;
using NorbeVio.Content.StoreItemEdit;
using NorbeVio.Content.Test;
using NorbeVio.Content.Timer;
using NorbeVio.Controls;
using NorbeVio.Controls.Form.ValuePicker;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Models;
using NorbeVio.Messages;
using NorbeVio.Resource;
using NorbeVio.Resource.Graphics;
using NorbeVio.Shared;
using Newtonsoft.Json;
using Xamarin.Forms;
using LocalizedStrings = NorbeVio.Resource.LocalizedStrings;
using Graphics = NorbeVio.Resource.Graphics;

namespace NorbeVio.Content.MaterialSearch
{
	/// <summary>
	/// Implements IAcceptsResult once for each screen it opens, so each returning screen's result
	/// reaches the matching ReactivateAsync overload below.
	/// </summary>
	public class MaterialSearchViewModel : NavigationContentViewModel<MaterialSearchViewModel.NavigationData>,
		IAcceptsResult<MaterialAdditionalInfoViewModel.ScreenResult>,
		IAcceptsResult<MaterialDetailsViewModel.ScreenResult>,
		IAcceptsResult<StoreItemEditViewModel.ScreenResult>,
		IAcceptsResult<MaterialDetailsPurchaseOrderViewModel.ScreenResult>,
        IAcceptsResult<ScanResult>
	{
		/// <summary>
		/// Fixed by the navigation data for the life of the screen. It decides the title, which
		/// source tabs exist, whether the add button shows, and where a tapped item leads.
		/// </summary>
		public enum ViewMode
		{
			AddToOrder,
			AddToQuote,
			Find,
			AddToPurchaseOrder,
			AddToOwnStore,
			ArticlePackageInfo
		}

		/// <summary>
		/// Names a package to open in the package source. It is filled from navigation data in
		/// ArticlePackageInfo mode or by the supplier catalogue callback, then read once by
		/// UpdateContentAsync, which clears it.
		/// </summary>
		public class Package_ShowContent
		{
			public string PackageName;
			public string PackageBackofficeId;

			public Package_ShowContent(string packageBackofficeId, string packageName)
			{
				PackageName = packageName;
				PackageBackofficeId = packageBackofficeId;
			}
		}

		/// <summary>
		/// Constructors are mostly private, so callers go through the static factories. For
		/// example, AddToQuote(5) yields OrderId 0, Mode AddToQuote and QuoteId 5. AddFromMenu
		/// leaves OrderId at 0 in AddToOrder mode, which makes OnInitializeAsync open the order
		/// picker.
		/// </summary>
		public class NavigationData
		{
			public int OrderId { get; set; }
			public int InstallationId { get; set; }
			public ViewMode Mode { get; set; }
			/// <summary>
			/// Set only by the AddToQuote factory. OnEditItemCommand reads QuoteId.Value only in
			/// AddToQuote mode.
			/// </summary>
			public int? QuoteId { get; set; }

			public int PurchaseOrderId { get; set; }

			public Package_ShowContent PackageShowContent { get; set; }

			private NavigationData(ViewMode mode)
			{
				Mode = mode;
			}

			private NavigationData(int orderId, ViewMode mode)
				: this(mode)
			{
				OrderId = orderId;
			}

			public NavigationData(int orderId, int installationId, ViewMode mode)
				: this(orderId, mode)

			{
				InstallationId = installationId;
			}

			/// <summary>
			/// Chains through the three-argument constructor, then the two-argument one, then the
			/// mode-only one, so every field set on the way is kept.
			/// </summary>
			private NavigationData(int orderId, int installationId, int purchaseOrderId, ViewMode mode)
				: this(orderId, installationId, mode)
			{
				PurchaseOrderId = purchaseOrderId;
			}

			public static NavigationData Find()
			{
				return new NavigationData(0, ViewMode.Find);
			}

			public static NavigationData ArticlePackageInfo(string packageBackofficeId, string packageName)
			{
				return new NavigationData(0, ViewMode.ArticlePackageInfo)
				{
					PackageShowContent = new Package_ShowContent(packageBackofficeId, packageName)
				};
			}

			public static NavigationData AddToOrder(int orderId, int installationId)
			{
				return new NavigationData(orderId, installationId, ViewMode.AddToOrder);
			}

			public static NavigationData AddToQuote(int quoteId)
			{
				return new NavigationData(0, ViewMode.AddToQuote)
				{
					QuoteId = quoteId
				};
			}

		    public static NavigationData AddFromMenu()
		    {
		        return new NavigationData(ViewMode.AddToOrder);
		    }

			public static NavigationData AddToOwnStore()
			{
				return new NavigationData(ViewMode.AddToOwnStore);
			}

			public static NavigationData AddToPurchaseOrder(int orderId, int installationId, int purchaseOrderId)
			{
				return new NavigationData(orderId, installationId, purchaseOrderId, ViewMode.AddToPurchaseOrder);
			}
		}

		public class ScreenResult
		{
			public bool IsMaterialAdded { get; set; }

			public int PurchaseOrderId { get; set; }
		}

		/// <summary>
		/// The injected managers are excluded from Json.NET serialization of this view model.
		/// </summary>
		[JsonIgnore]
		private readonly IOrderManager _orderManager;

		[JsonIgnore]
		private readonly IMaterialManager _materialManager;

		[JsonIgnore]
		private readonly ISharedPreferences _sharedPreferences;

		[JsonIgnore]
		private readonly ISettingsManager _settingsManager;

		[JsonIgnore]
		private readonly IFavoriteManager _favoriteManager;

		[JsonIgnore]
		private readonly IMaterialHelperManager _materialHelperManager;

		[JsonIgnore]
		private readonly IPurchaseOrderManager _purchaseOrderManager;

		[JsonIgnore]
		private readonly IPurchaseOrderListManager _purchaseOrderListManager;

		[JsonIgnore]
		private readonly IOwnStoreManager _ownStoreManager;

		[JsonIgnore]
		private readonly IDepartmentStoreManager _departmentStoreManager;

		[JsonIgnore]
		private readonly IPricelistManager _pricelistManager;

		/// <summary>
		/// Pending package to show. It is cleared at the end of every UpdateContentAsync, so it
		/// only affects the next source switch.
		/// </summary>
		private Package_ShowContent _packageShowContent;
		private SourceButtonViewModel _selectedSearchSource;

		public ListInfoBarViewModel ListInfo { get; }

		/// <summary>
		/// Kept so a favourite-added message can unhide the favourites tab after the tabs are
		/// built.
		/// </summary>
		private SourceButtonViewModel _favouriteSourceButtonViewModel;
		private ObservableCollection<SourceButtonViewModel> _materialSearchSources;

		public ObservableCollection<SourceButtonViewModel> MaterialSearchSources
		{
			get => _materialSearchSources;
			private set => SetField(ref _materialSearchSources, value);
		}

		private ICommand _addNewCommand;

		/// <summary>
		/// Created on first access and reused after that.
		/// </summary>
		public ICommand AddNewCommand
			=> _addNewCommand ?? (_addNewCommand = new CustomCommand(AddNew));

		private ICommand _scanBarcodeCommand;

		public ICommand ScanBarcodeCommand => _scanBarcodeCommand ?? (_scanBarcodeCommand = new CustomCommand(async () => await ScanBarcode()));

		/// <summary>
		/// A command for when the item list is tapped
		/// </summary>
		public ICommand OpenPurchaseOrderItemListCommand { get; set; }

		/// <summary>
		/// Currently selected searching source (own store, Catalogue, picklist, etc)
		/// </summary>
		public SourceButtonViewModel SelectedSearchSource
		{
			get => _selectedSearchSource;
			set
			{
				// The old source is captured before SetField replaces it, so UpdateContentAsync
				// can copy its search text into the new source.
				var  previousSearchSource = _selectedSearchSource;
				if (SetField(ref _selectedSearchSource, value))
				{
					_sharedPreferences.LastSelectedSourceInMaterialSearch = value.Tag;
					// Runs without awaiting, so the setter returns before the new source's list is
					// built or reactivated. The last-used tag is saved first so the next visit can
					// restore it.
					Task.Run(() => UpdateContentAsync(previousSearchSource));
				}
			}
		}

		private bool _isAddButtonVisible = false;

		/// <summary>
		/// Should display + button at footer?
		/// </summary>
		public bool IsAddButtonVisible
		{
			get => _isAddButtonVisible;
			set => SetField(ref _isAddButtonVisible, value);
		}

		private bool _isScanButtonVisible = false;

		/// <summary>
		/// Should display scan button at footer?
		/// </summary>
		public bool IsScanButtonVisible
		{
			get => _isScanButtonVisible;
			set => SetField(ref _isScanButtonVisible, value);
		}

		/// <summary>
		/// Set just before the quantity popup opens, so the popup's callback knows which item the
		/// entered quantity belongs to.
		/// </summary>
		private BaseMaterialSearchItemViewModel _currentItemViewModel;

		private string _statusText;

		public string StatusText
		{
			get => _statusText;
			set => SetField(ref _statusText, value);
		}

		private double _purchaseOrderValue;

		private int _purchaseOrderCount;

		public int PurchaseOrderCount
		{
			get => _purchaseOrderCount;
			set => SetField(ref _purchaseOrderCount, value);
		}

		public double PurchaseOrderValue
		{
			get => _purchaseOrderValue;
			set => SetField(ref _purchaseOrderValue, value);
		}


		/// <summary>
		/// Computed from Context and StatusText, so a change is announced by explicit
		/// OnPropertyChanged calls rather than by the StatusText setter.
		/// </summary>
		public bool IsStatusBarVisible => Context != null && (Context.Mode == ViewMode.AddToOrder
															  || Context.Mode == ViewMode.AddToOwnStore) && !string.IsNullOrEmpty(StatusText);

		public bool IsPurchaseOrderStatusBarVisible => Context != null && Context.Mode == ViewMode.AddToPurchaseOrder;

		/// <summary>
		/// The favourites-changed subscription made here is removed in OnUnsubscribe.
		/// </summary>
		public MaterialSearchViewModel(MenuController menuController,
										TimerMenuController timerMenuController,
										IOrderManager orderManager,
										ISharedPreferences sharedPreferences,
										ISettingsManager settingsManager,
										IMaterialManager materialManager,
										IFavoriteManager favoriteManager,
										IMaterialHelperManager materialHelperManager,
										IPurchaseOrderManager purchaseOrderManager,
										IPurchaseOrderListManager purchaseOrderListManager,
										IOwnStoreManager ownStoreManager,
										IPricelistManager pricelistManager,
										IDepartmentStoreManager departmentStoreManager) : base(menuController)
		{
			_favoriteManager = favoriteManager;
			_purchaseOrderListManager = purchaseOrderListManager;
			_orderManager = orderManager;
			_materialManager = materialManager;
			_purchaseOrderManager = purchaseOrderManager;
			_sharedPreferences = sharedPreferences;
			_settingsManager = settingsManager;
			_materialHelperManager = materialHelperManager;
			_ownStoreManager = ownStoreManager;
			_departmentStoreManager = departmentStoreManager;
			_pricelistManager = pricelistManager;

			NavigationBarVM.ShowPageMenuButton = true;
			NavigationBarVM.ShowTimerButton = true;
			NavigationBarVM.ShowTimerCommand = timerMenuController.GetTimerMenuCommand();

			ListInfo = new ListInfoBarViewModel();

			Messenger.Subscribe<MaterialSearchFavouriteChangedMessage>(this, HandleFavouriteChangedMessage);
			OpenPurchaseOrderItemListCommand = new CustomCommand(OpenPurchaseOrderItemListHandler);
		}

		/// <summary>
		/// Does nothing while the cart is empty. Otherwise it loads the not-sent purchase order
		/// list for Context.PurchaseOrderId and opens its item list in standard mode.
		/// </summary>
		private async Task OpenPurchaseOrderItemListHandler()
		{
			if (PurchaseOrderCount == 0)
			{
				return;
			}

			var purchaseOrderListModel = _purchaseOrderListManager.GetPurchaseOrderListModel(Context.PurchaseOrderId, PurchaseOrderListStatus.NotSent);

			await Navigation.NavigateToAsync<PurchaseOrderListItemListViewModel, PurchaseOrderListItemListViewModel.NavigationData>(
				new PurchaseOrderListItemListViewModel.NavigationData(purchaseOrderListModel, PurchaseOrderListItemListViewModel.Mode.Standard, false), this);
		}

		protected override void OnUnsubscribe()
		{
			base.OnUnsubscribe();

			Messenger.Unsubscribe<MaterialSearchFavouriteChangedMessage>(this);
		}

		/// <summary>
		/// Only sources that were visited have a list view model, so the null-conditional call
		/// skips tabs that were never opened.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				foreach (var tuple in MaterialSearchSources)
				{
					tuple.ListContentVM?.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// The order picker runs before anything else because OrderId feeds the owner name, the
		/// picklist check and the order-materials check further down.
		/// </summary>
		protected override async Task OnInitializeAsync()
		{
			await base.OnInitializeAsync();

			NavigationBarVM.Title = Context.Mode == ViewMode.Find || Context.Mode == ViewMode.ArticlePackageInfo ? LocalizedStrings.SharedStrings.MaterialSearch_Search : LocalizedStrings.SharedStrings.Common_Add;
			NavigationBarVM.CanGoBack = Navigation.CanNavigateBack;

			if (Context.Mode == ViewMode.AddToOrder && Context.OrderId == 0)
			{
				await OpenOrderPicker();
			}

			// The department store uses a reserved order id, so no formatted order id is shown as
			// owner for it.
			if (Context.OrderId != 0 && Context.OrderId != SharedConstants.DepartmentStoreId)
			{
				ListInfo.OwnerEntityName = _orderManager.GetFormattedOrderId(Context.OrderId);
			}

			OnPropertyChanged(nameof(IsStatusBarVisible));
			OnPropertyChanged(nameof(IsPurchaseOrderStatusBarVisible));
			UpdatePurchaseStatusInfo();

			// Selecting the initial source here starts UpdateContentAsync in the background. That
			// method later sets add-button visibility again through ChangeAddButtonVisibility,
			// after the assignment below.
			InitMaterialSearchSources();

			IsAddButtonVisible = Context.Mode != ViewMode.Find && Context.Mode != ViewMode.ArticlePackageInfo;

			InvalidatePageMenu();
		}

		protected override void InvalidatePageMenu()
		{
			NavigationBarVM.ShowPageMenuButton = true;
		}

		/// <summary>
		/// Only additions reveal the favourites tab. Other change types leave its visibility as it
		/// is.
		/// </summary>
		private void HandleFavouriteChangedMessage(object sender, MaterialSearchFavouriteChangedMessage msg)
		{
			if (msg.Change == ModelChangeType.Add && _favouriteSourceButtonViewModel != null)
			{
				_favouriteSourceButtonViewModel.Visible = true;
			}
		}

		private async Task OpenOrderPicker()
		{
			OrderListViewModel.NavigationData navigationData = OrderListViewModel.NavigationData.PickerMode(PickedOrderChanged, false);
			await Dialog.ShowPopupAsync<OrderListViewModel, OrderListViewModel.NavigationData>(
				navigationData, PopupStyles.FullModal());
		}

		/// <summary>
		/// Writes the picked order id straight into the navigation context that the rest of
		/// initialization reads.
		/// </summary>
		private Task PickedOrderChanged(int pickedOrderId)
		{
			Context.OrderId = pickedOrderId;
			return Task.FromResult(false);
		}

		/// <summary>
		/// Two paths. On the first visit to a source it builds and initializes that source's list.
		/// On later visits it syncs the search text and reactivates the existing list. Both paths
		/// then refresh the footer buttons and drop the pending package.
		/// </summary>
		private async Task UpdateContentAsync(SourceButtonViewModel previousSearchSource)
		{
			var previousSearchString = previousSearchSource?.ListContentVM?.SearchBarVM?.SearchText;

			// Sorting info is hidden only for the item-groups source.
			ListInfo.ShowSortingInfo = _selectedSearchSource.Tag != MaterialSearchSource.ItemGroups;

			if (SelectedSearchSource.ListContentVM == null)
			{
				IsBusy = true;

				var source = SelectedSearchSource;
				// Snapshot of the navigation context handed to the new list's InitializeAsync.
				var context = new MaterialSearchContextData(Context.OrderId, Context.InstallationId, Context.PurchaseOrderId, Context.Mode, Context.QuoteId);

				// Each source gets the shared managers. Some also get callbacks into this view
				// model: add-button refresh, package switching, picklist removal, or purchase
				// status refresh.
				switch (SelectedSearchSource.Tag)
				{
					case MaterialSearchSource.OwnStore:
						source.ListContentVM = new OwnStoreViewModel(_sharedPreferences,
																	MenuController,
																	_settingsManager,
																	_materialManager,
																	_favoriteManager,
																	_materialHelperManager,
																	_ownStoreManager);
						break;
					case MaterialSearchSource.DepartmentStore:
						source.ListContentVM = new DepartmentStoreViewModel(_sharedPreferences,
																			MenuController,
																			_settingsManager,
																			_materialManager,
																			_favoriteManager,
																			_materialHelperManager,
																			_departmentStoreManager);
						break;
					case MaterialSearchSource.FavouriteMaterials:
						source.ListContentVM = new FavouriteViewModel(_sharedPreferences,
																	MenuController,
																	_settingsManager,
																	_materialManager,
																	_favoriteManager,
																	_materialHelperManager);
						break;
					case MaterialSearchSource.SuppliersCatalogue:
						// The catalogue can jump to the package tab through
						// SwitchToPackagesAndSelectPackage.
						source.ListContentVM = new SuppliersCatalogueViewModel(_sharedPreferences,
																	MenuController,
																	_settingsManager,
																	_materialManager,
																	_favoriteManager,
																	_materialHelperManager,
																	_pricelistManager,
																	SwitchToPackagesAndSelectPackage);
						break;
					case MaterialSearchSource.Picklists:
						// Picklists can refresh the add button and, through
						// SelectFirstSourceAndHidePicklistAsync, move the user off the picklist
						// tab.
						source.ListContentVM = new PicklistsViewModel(_sharedPreferences,
																		MenuController,
																		_settingsManager,
																		_materialManager,
																		_favoriteManager,
																		_materialHelperManager,
																		ChangeAddButtonVisibility,
																		SelectFirstSourceAndHidePicklistAsync);
						break;
					case MaterialSearchSource.ItemPackages:
						// Receives the pending package, which may be null, and whether the screen
						// is in Find mode.
						source.ListContentVM = new PackageViewModel(_sharedPreferences,
																	MenuController,
																	_settingsManager,
																	_materialManager,
																	_favoriteManager,
																	_materialHelperManager,
																	ChangeAddButtonVisibility,
																	_packageShowContent,
																	Context.Mode == ViewMode.Find);
						break;
					case MaterialSearchSource.ItemGroups:
						source.ListContentVM = new ItemGroupViewModel(_sharedPreferences,
																	MenuController,
																	_settingsManager,
																	_materialManager,
																	_favoriteManager,
																	_materialHelperManager);
						break;
					case MaterialSearchSource.OrderMaterials:
						// Works on the current order and purchase order, and refreshes the
						// purchase totals through UpdatePurchaseStatusInfo.
						source.ListContentVM = new OrderMaterialsViewModel(_sharedPreferences,
																			MenuController,
																			_settingsManager,
																			_materialManager,
																			_favoriteManager,
																			_materialHelperManager,
																			_purchaseOrderManager,
																			Context.OrderId,
																			Context.PurchaseOrderId,
																			ChangeAddButtonVisibility,
																			UpdatePurchaseStatusInfo);
						break;
					default:
						// A tab tag without a case here throws NotImplementedException.
						throw new NotImplementedException($"No VM for {SelectedSearchSource.Tag}");
				}

				RegisterImplicitChild((ContentViewModel)source.ListContentVM);

				// The carried-over text is set before InitializeAsync, so the first load already
				// searches for it. The SearchResultedSingleItemDisableFirstRun flag is set
				// whenever text is carried over, on both paths.
				if (!string.IsNullOrEmpty(previousSearchString))
				{
					SelectedSearchSource.ListContentVM.SearchBarVM.SearchText = previousSearchString;
					SelectedSearchSource.ListContentVM.SearchResultedSingleItemDisableFirstRun = true;
				}
				await source.ListContentVM.InitializeAsync(context);
				// Handlers are attached after InitializeAsync, so anything the list raises during
				// its own initialization is not seen here.
				source.ListContentVM.DisplayOptionsChanged += ListContentVM_DisplayOptionsChanged;
				// Both a single-hit search and a tap go through OnEditItemCommand.
				source.ListContentVM.SearchResultedSingleItem = async model => await OnEditItemCommand(model);
				source.ListContentVM.ItemTapped = async (model) => await OnEditItemCommand(model);
				source.ListContentVM.ViewMode = Context.Mode;

				IsBusy = false;
			}
			else
			{
				// Revisiting the package tab with a pending package ticks the search-bar checkbox,
				// hands over the package and rebuilds the package picker.
				if (SelectedSearchSource.Tag == MaterialSearchSource.ItemPackages && _packageShowContent != null)
				{
					var packages = (PackageViewModel)SelectedSearchSource.ListContentVM;
					((MaterialSearchSearchBarViewModel)packages.SearchBarVM).CheckboxStatus = true; // only at arrival from other screen info/packages, not from ItemPackage search source
					packages._packageShowContent = _packageShowContent;
					packages.InitializePackagePicker();
				}

				// Differences of any kind overwrite the text, null included. For example, "cable"
				// over "" becomes "cable", and a null previous over "pipe" becomes null. The list
				// is then invalidated so it reloads with the new text.
				if (!string.Equals(previousSearchString, SelectedSearchSource.ListContentVM.SearchBarVM.SearchText))
				{
					SelectedSearchSource.ListContentVM.SearchBarVM.SearchText = previousSearchString;
					SelectedSearchSource.ListContentVM.SearchResultedSingleItemDisableFirstRun = true;
					SelectedSearchSource.ListContentVM?.Invalidate();
				}

				await SelectedSearchSource.ListContentVM.ReactivateAsync();
			}

			ChangeAddButtonVisibility();
			await ChangeScanButtonVisibility();

			_packageShowContent = null;
		}

		/// <summary>
		/// Any display-option change in the active list invalidates every other list that has been
		/// created, so each reloads when next shown.
		/// </summary>
		private void ListContentVM_DisplayOptionsChanged(object sender, EventArgs e)
		{
			// delete caches on other lists to ensure seemless loading

			foreach (var tuple in MaterialSearchSources)
			{
				if (tuple != SelectedSearchSource)
				{
					tuple.ListContentVM?.Invalidate();
				}
			}
		}

		/// <summary>
		/// Tabs are added in a fixed order. The capacity of 8 matches the number of source kinds
		/// that can be added.
		/// </summary>
		private void InitMaterialSearchSources()
		{
			IList<SourceButtonViewModel> tuples = new List<SourceButtonViewModel>(8);
			// Own store is not offered as a source while adding to own store.
			if (_settingsManager.GetSettings().UserHasStore && Context.Mode != ViewMode.AddToOwnStore)
			{
				tuples.Add(new SourceButtonViewModel("", MaterialSearchSource.OwnStore) { Icon = Graphics.Forms.OwnStore });
			}

			// The department-store tab exists only when the Hovedlager setting is positive.
			if (_settingsManager.GetSettings().Hovedlager > 0)
			{
				tuples.Add(new SourceButtonViewModel("", MaterialSearchSource.DepartmentStore) { Icon = Graphics.Forms.DepartmentStore });
			}

			// The suppliers catalogue is the one tab added in every mode.
			tuples.Add(new SourceButtonViewModel("", MaterialSearchSource.SuppliersCatalogue) { Icon = Graphics.Forms.SuppliersCatalogue });

			// Favourites is always in the list but starts hidden when there are no favourites, so
			// HandleFavouriteChangedMessage can later reveal it.
			_favouriteSourceButtonViewModel = new SourceButtonViewModel("", MaterialSearchSource.FavouriteMaterials) { Icon = Graphics.Forms.FavouriteMaterial };
			tuples.Add(_favouriteSourceButtonViewModel);
			_favouriteSourceButtonViewModel.Visible = _materialManager.HasFavouriteMaterials();

			// Picklists are offered only when adding to an order that has at least one picklist.
			if (Context.Mode == ViewMode.AddToOrder && _materialManager.HasAnyPicklist(Context.OrderId))
			{
				tuples.Add(new SourceButtonViewModel("", MaterialSearchSource.Picklists) { Icon = Graphics.Forms.Picklist });
			}

			if (Context.Mode != ViewMode.AddToOwnStore && _materialManager.HasPackages())
			{
				tuples.Add(new SourceButtonViewModel("", MaterialSearchSource.ItemPackages) { Icon = Graphics.Forms.ItemPackage });
			}

			// Order materials need purchase-order mode, a real order id, and materials on that
			// order.
			if (Context.Mode == ViewMode.AddToPurchaseOrder && Context.OrderId != 0 && _materialManager.HasOrderMaterials(Context.OrderId))
			{
				tuples.Add(new SourceButtonViewModel("", MaterialSearchSource.OrderMaterials) { Icon = Graphics.Forms.Order });
			}

			if (_materialManager.GetMaterialCategoryTypes().Any())
			{
				tuples.Add(new SourceButtonViewModel("", MaterialSearchSource.ItemGroups) { Icon = Graphics.Forms.Grouping });
			}

			MaterialSearchSources = new ObservableCollection<SourceButtonViewModel>(tuples);

			var lastSelectedSource = _sharedPreferences.LastSelectedSourceInMaterialSearch;

			// ArticlePackageInfo opens the package tab with the requested package. Without a
			// package tab it falls through to the normal choice.
			if (Context.Mode == ViewMode.ArticlePackageInfo)
			{
				var tab = tuples.FirstOrDefault(x => x.Tag == MaterialSearchSource.ItemPackages);

				if (tab != null)
				{
					_packageShowContent = Context.PackageShowContent;

					SelectedSearchSource = tuples.FirstOrDefault(x => x.Tag == MaterialSearchSource.ItemPackages);
					return;
				}
			}

			// Priority: picklists, then the last used tab, then the first tab. For example, with
			// OwnStore, SuppliersCatalogue and FavouriteMaterials present and FavouriteMaterials
			// last used, favourites is picked. In AddToOrder with a picklist present, picklists
			// win regardless.
			SelectedSearchSource = tuples.FirstOrDefault(x => x.Tag == MaterialSearchSource.Picklists) ??
								   tuples.FirstOrDefault(x => x.Tag == lastSelectedSource) ??
								   tuples.FirstOrDefault();
		}

		/// <summary>
		/// Find and ArticlePackageInfo both count as find mode for the page menu, which also
		/// depends on the active source.
		/// </summary>
		protected override MenuParameters GetContextMenuParameters()
		{
			var isFindMode = Context.Mode == ViewMode.Find || Context.Mode == ViewMode.ArticlePackageInfo;
			return new MaterialSearchMenuParameters(SelectedSearchSource.Tag, isFindMode);
		}

		/// <summary>
		/// Menu actions are handled by the active source's list.
		/// </summary>
		protected override async Task ProcessContextMenuItemAsync(MenuItemViewModel menuItem)
		{
			await SelectedSearchSource.ListContentVM.PublicProcessContextMenuItemAsync(menuItem);
		}

		/// <summary>
		/// Returning to this screen also reactivates the active list.
		/// </summary>
		protected override async Task OnReactivateAsync()
		{
			await base.OnReactivateAsync();

			await SelectedSearchSource.ListContentVM.ReactivateAsync();
		}

		#region Commands handlers

		/// <summary>
		/// Routes a tapped or single-hit item by mode and source. A null model is ignored.
		/// </summary>
		private async Task OnEditItemCommand(BaseMaterialSearchItemViewModel model)
		{
			if (model == null)
			{
				return;
			}

			// In purchase-order mode, items from ordinary sources ask for a quantity. Packages and
			// order materials skip this path.
			if (Context.Mode == ViewMode.AddToPurchaseOrder
				&& SelectedSearchSource.Tag != MaterialSearchSource.ItemPackages
				&& SelectedSearchSource.Tag != MaterialSearchSource.OrderMaterials)
			{
				await OpenPurchaseOrderItemAmountPicker(model);
			}
			else if (Context.Mode == ViewMode.AddToOwnStore)
			{
				// An item is treated as already in the own store when the same article number and
				// supplier are found there. In that case a message is shown and no editor opens.
				if (_ownStoreManager.GetItemFromOwnStore(model.ArticleNumber, model.FrSupplier) != null)
				{
					await Dialog.ShowMessage(LocalizedStrings.SharedStrings.MaterialSearch_ArticleNumberAlreadyExists);
				}
				else
				{
					await Navigation.NavigateToAsync<StoreItemEditViewModel, StoreItemEditViewModel.NavigationData>(StoreItemEditViewModel.NavigationData.Add(model.Inner));
				}
			}
			else if (Context.Mode != ViewMode.Find &&
											Context.Mode != ViewMode.ArticlePackageInfo &&
											SelectedSearchSource.Tag != MaterialSearchSource.ItemPackages &&
											SelectedSearchSource.Tag != MaterialSearchSource.Picklists &&
											SelectedSearchSource.Tag != MaterialSearchSource.OrderMaterials)
			{
				// The details screen opens only when the manager's check passes for this article
				// number. Otherwise nothing happens.
				if (await _materialManager.CheckItemsAreMiscOrInPriceList(new List<string> { model.ArticleNumber }))
				{
					// Quotes use their own details screen keyed by QuoteId. All other add modes
					// open the order material details.
					if (Context.Mode != ViewMode.AddToQuote)
					{
						await Navigation.NavigateToAsync<MaterialDetailsViewModel, MaterialDetailsViewModel.NavigationData>(
							MaterialDetailsViewModel.NavigationData.Add(Context.OrderId, Context.InstallationId, model));
					}
					else
					{
						await Navigation.NavigateToAsync<QuoteMaterialDetailsViewModel, QuoteMaterialDetailsViewModel.NavigationData>(
							QuoteMaterialDetailsViewModel.NavigationData.Add(Context.QuoteId.Value, model));
					}
				}
			}
		}

		/// <summary>
		/// The picker takes a double from 0 upwards, 0 included, and starts at 0. Its result is
		/// handled by OnOpenPurchaseOrderItemAmountPicker.
		/// </summary>
		private async Task OpenPurchaseOrderItemAmountPicker(BaseMaterialSearchItemViewModel model)
		{
			var navData = new ValuePickerViewModel.NavigationData
			{
				ValuePickerConfig = new ValuePickerConfig
				{
					Mode = ValuePickerMode.Double,
					MinValue = 0,
					IsMinEqualityAllowed = true,
					MaxValue = double.MaxValue,
					Title = LocalizedStrings.SharedStrings.Common_UnitOfMeasure_EA,
					Value = 0
				},
				
				ResultCallback = async result => await OnOpenPurchaseOrderItemAmountPicker(result)
			};

			_currentItemViewModel = model;

			await Dialog.ShowPopupAsync<ValuePickerViewModel, ValuePickerViewModel.NavigationData>(
				navData,
				PopupStyles.AutoModal());
		}

		/// <summary>
		/// The add button opens a blank store item in own-store mode, or a manual purchase-order
		/// item outside the package and order-material tabs. Everywhere else it calls the active
		/// list's own add handler.
		/// </summary>
		private async Task AddNew()
		{
			if (Context.Mode == ViewMode.AddToOwnStore)
			{
				await Navigation.NavigateToAsync<StoreItemEditViewModel, StoreItemEditViewModel.NavigationData>(StoreItemEditViewModel.NavigationData.Add());
			}
			else if (Context.Mode == ViewMode.AddToPurchaseOrder
				&& SelectedSearchSource.Tag != MaterialSearchSource.ItemPackages
				&& SelectedSearchSource.Tag != MaterialSearchSource.OrderMaterials)
			{
				await Navigation.NavigateToAsync<MaterialDetailsPurchaseOrderViewModel, MaterialDetailsPurchaseOrderViewModel.NavigationData>(new MaterialDetailsPurchaseOrderViewModel.NavigationData(Context.PurchaseOrderId));
			}
			else
			{
				await SelectedSearchSource.ListContentVM.AddItemHandlerAsync();
			}
		}

		private async Task ScanBarcode()
		{
			await Navigation.NavigateToAsync<ScanBarcodeViewModel, NullContext>();
		}

		/// <summary>
		/// Scan results go to the active list, which decides what to do with them.
		/// </summary>
		private async Task OnScanResult(ScanResult result)
		{
			await SelectedSearchSource.ListContentVM.HandleScanResult(result);
		}

		#endregion

		/// <summary>
		/// Runs only when the info screen reports created records. If the active tab is picklists,
		/// the picklist is consumed before the toast is shown.
		/// </summary>
		public async Task ReactivateAsync(MaterialAdditionalInfoViewModel.ScreenResult result)
		{
			if (result != null && result.RecordsCreated)
			{
				if (SelectedSearchSource.Tag == MaterialSearchSource.Picklists)
				{
					var picklists = (PicklistsViewModel)SelectedSearchSource.ListContentVM;
					var selectedPicklistItems = picklists.Items.Where(x => x.IsChecked).ToList();

					// Picklist is being "consumed" as long as at least one item gets added to shopping cart - which is how this screen is reached

					foreach (var picklistItem in selectedPicklistItems)
					{
						// Each checked item is reduced by its ActualQuantity. The stored id is a
						// string and is parsed to int here.
						_materialManager.DecreasePicklistItemAmount(int.Parse(picklistItem.Inner.PicklistItemId), picklistItem.ActualQuantity);
					}

					// The parent picklist is read from the first checked item.
					var parentId = selectedPicklistItems.First().Inner.ParentPicklistId;

					// A picklist whose remaining total reaches 0 is deleted. Otherwise its items
					// are reloaded to show the reduced amounts.
					if (_materialManager.GetTotalAmountForPicklist(parentId) == 0)
					{
						await picklists.DeletePicklistAsync(parentId, false);
					}
					else
					{
						picklists.LoadItems();
					}
				}

				string toastMessage = null;

				// Find and ArticlePackageInfo have no message, so no toast is shown for them.
				switch (Context.Mode)
				{
					case ViewMode.AddToOrder:
						toastMessage = LocalizedStrings.SharedStrings.MaterialSearch_AddedToOrderMesage;
						break;
					case ViewMode.AddToPurchaseOrder:
						toastMessage = LocalizedStrings.SharedStrings.MaterialSearch_AddedToPurchaseOrderMessage;
						break;
					case ViewMode.AddToOwnStore:
						toastMessage = LocalizedStrings.SharedStrings.DeliveryNoteWizardDetails_MaterialAddedToStore;
						break;
					case ViewMode.AddToQuote:
						toastMessage = LocalizedStrings.SharedStrings.MaterialSearch_AddedToQuote;
						break;
				}

				if (toastMessage != null)
				{
					await Dialog.ShowToast(toastMessage);
				}

				UpdatePurchaseStatusInfo();
			}
		}

		/// <summary>
		/// Only a confirmed picker result does anything. For list-type tabs it just reactivates the
		/// list. Otherwise it creates a purchase-order item for the item stored in
		/// _currentItemViewModel.
		/// </summary>
		public async Task OnOpenPurchaseOrderItemAmountPicker(ValuePickerResult result)
		{
			if (result.Successed)
			{
				if (_selectedSearchSource.Tag == MaterialSearchSource.OrderMaterials ||
				    _selectedSearchSource.Tag == MaterialSearchSource.ItemPackages ||
				    _selectedSearchSource.Tag == MaterialSearchSource.Picklists)
				{
					await SelectedSearchSource.ListContentVM.ReactivateAsync();
				}
				else
				{
					// The entered amount is passed through AdjustQuantityWithPurchaseUnit for that
					// article and supplier before it is stored as the quantity.
					_purchaseOrderManager.CreatePurchaseOrderItem(new PurchaseOrderItemModel
					{
						PurchaseOrderId = Context.PurchaseOrderId,
						ArticleNumber = _currentItemViewModel.Inner.ArticleNumber,
						Description = _currentItemViewModel.Inner.Description,
						Quantity = _materialHelperManager.AdjustQuantityWithPurchaseUnit(
							_currentItemViewModel.Inner.ArticleNumber, 
							_currentItemViewModel.Inner.FrSupplier, 
							(double) result.Value),
						SupplierId = _currentItemViewModel.Inner.FrSupplier
					});
					// The picker is opened only in purchase-order mode, where UpdateStatusInfo
					// leaves StatusText unchanged.
					UpdateStatusInfo(_currentItemViewModel.Inner.ArticleNumber,
						_currentItemViewModel.Inner.Description,
						0,
						_currentItemViewModel.Inner.Unit);

					UpdatePurchaseStatusInfo();
				}
			}
		}

		/// <summary>
		/// Totals are refreshed only when the purchase-order screen reports a change.
		/// </summary>
		public Task ReactivateAsync(MaterialDetailsPurchaseOrderViewModel.ScreenResult result)
		{
			if (result?.IsModified == true)
			{
				UpdatePurchaseStatusInfo();
			}

			return Task.FromResult(true);
		}

		/// <summary>
		/// A missing CurrentMaterialModel means nothing was saved, so the status stays as it is.
		/// </summary>
		public Task ReactivateAsync(MaterialDetailsViewModel.ScreenResult result)
		{
			var materialItemModel = result.CurrentMaterialModel;

			if (materialItemModel != null)
			{
				UpdateStatusInfo(materialItemModel.ArticleNumber,
					materialItemModel.Description,
					materialItemModel.ActualQuantity,
					materialItemModel.Unit);

				UpdatePurchaseStatusInfo();
			}

			return Task.FromResult(true);
		}

		/// <summary>
		/// The saved store item's number, description, amount and unit become the status line.
		/// </summary>
		public Task ReactivateAsync(StoreItemEditViewModel.ScreenResult result)
		{
			var item = result.SavedOwnStoreItem;
			if (item != null)
			{
				UpdateStatusInfo(item.ItemNumber, item.Description, item.Amount, item.Unit);
			}

			return Task.FromResult(true);
		}

		#region Helpers

		/// <summary>
		/// Only order and own-store modes show this line. For example, "A1", "Cable", 2 and "m"
		/// give "A1 Cable 2 m", inserted into the localized template.
		/// </summary>
		private void UpdateStatusInfo(string articleNumber, string description, double quantity, string unit)
		{
			if (Context.Mode == ViewMode.AddToOrder || Context.Mode == ViewMode.AddToOwnStore)
			{
				StatusText = string.Format(LocalizedStrings.SharedStrings.DescriptionDetails_StatusMessage,
					$"{articleNumber} {description} {quantity} {unit}");
				OnPropertyChanged(nameof(IsStatusBarVisible));
			}
		}

		/// <summary>
		/// Reloads the cart for Context.PurchaseOrderId. Count and value are kept from before when
		/// there is no cart, but visibility is announced either way.
		/// </summary>
		private void UpdatePurchaseStatusInfo()
		{
			if (Context.Mode == ViewMode.AddToPurchaseOrder)
			{
				var purchaseOrderShoppingCart = _purchaseOrderManager.GetPurchaseOrderShoppingCart(Context.PurchaseOrderId);

				if (purchaseOrderShoppingCart != null)
				{
					PurchaseOrderCount = purchaseOrderShoppingCart.PurchaseOrderItems;
					// Shows the cost total only when every item has a cost price, and the general
					// total otherwise. For example, 3 items with 3 cost prices show
					// TotalCostPrice, while 3 items with 2 cost prices show TotalPrice.
					PurchaseOrderValue = purchaseOrderShoppingCart.CostPriceItems == purchaseOrderShoppingCart.PurchaseOrderItems ? purchaseOrderShoppingCart.TotalCostPrice : purchaseOrderShoppingCart.TotalPrice;
				}

				OnPropertyChanged(nameof(IsPurchaseOrderStatusBarVisible));
			}
		}

		/// <summary>
		/// Scanning is hidden on the package tab. If a scan screen is still on the navigation
		/// stack, it is navigated back from.
		/// </summary>
		private async Task ChangeScanButtonVisibility()
		{
			IsScanButtonVisible = SelectedSearchSource.Tag != MaterialSearchSource.ItemPackages;
			if (!IsScanButtonVisible)
			{
				var scanBarcodeVm = Navigation.NavigationStack.FirstOrDefault(x => x is ScanBarcodeViewModel);
				if (scanBarcodeVm != null)
				{
					await scanBarcodeVm.Navigation.NavigateBackAsync();
				}
			}
		}

		/// <summary>
		/// In Find modes this leaves the button as OnInitializeAsync set it, which is hidden.
		/// </summary>
		private void ChangeAddButtonVisibility()
		{
			if (Context.Mode == ViewMode.Find || Context.Mode == ViewMode.ArticlePackageInfo)
			{
				return;
			}

			// For list-type tabs, the button shows only while at least one item is checked.
			if (SelectedSearchSource.Tag == MaterialSearchSource.ItemPackages)
			{
				var items = ((PackageViewModel)SelectedSearchSource.ListContentVM).Items;
				IsAddButtonVisible = items != null && items.Any(x => x.IsChecked);
			}
			else if (SelectedSearchSource.Tag == MaterialSearchSource.Picklists)
			{
				var items = ((PicklistsViewModel)SelectedSearchSource.ListContentVM).Items;
				IsAddButtonVisible = items != null && items.Any(x => x.IsChecked);
			}
			else if (SelectedSearchSource.Tag == MaterialSearchSource.OrderMaterials)
			{
				var items = ((OrderMaterialsViewModel)SelectedSearchSource.ListContentVM).Items;
				IsAddButtonVisible = items != null && items.Any(x => x.IsChecked);
			}
			else
			{
				// Find modes have already returned, so this always evaluates to true.
				IsAddButtonVisible = Context.Mode != ViewMode.Find && Context.Mode != ViewMode.ArticlePackageInfo;
			}
		}

		/// <summary>
		/// Used by the catalogue. The catalogue item's article number and description become the
		/// package id and name, and the tab switch lets UpdateContentAsync open that package.
		/// Nothing happens when there is no package tab.
		/// </summary>
		private void SwitchToPackagesAndSelectPackage(BaseMaterialSearchItemViewModel packageFromPricelist)
		{
			var package = MaterialSearchSources.FirstOrDefault(x => x.Tag == MaterialSearchSource.ItemPackages);

			if (package != null)
			{
				_packageShowContent = new Package_ShowContent(packageFromPricelist.ArticleNumber, packageFromPricelist.Description);
				SelectedSearchSource = package;
			}
		}

		/// <summary>
		/// Switches to the first tab that is not picklists, then removes the picklist tab on the
		/// main thread. When no other tab exists, it leaves the screen instead.
		/// </summary>
		private async Task SelectFirstSourceAndHidePicklistAsync()
		{
			var firstSource = MaterialSearchSources.FirstOrDefault(x => !(x.Tag == MaterialSearchSource.Picklists));

			if (firstSource != null)
			{
				SelectedSearchSource = firstSource;
				var picklistSource = MaterialSearchSources.First(x => x.Tag == MaterialSearchSource.Picklists);
				await ThreadHelper.BeginInvokeOnMainThreadAsync(() =>
					MaterialSearchSources.Remove(picklistSource));
			}
			else
			{
				await Navigation.NavigateBackAsync();
			}
		}

		#endregion

        /// <summary>
        /// Barcode results arrive here from the scan screen and go to the active list.
        /// </summary>
        public async Task ReactivateAsync(ScanResult result)
        {
            await OnScanResult(result);
        }
    }
}
