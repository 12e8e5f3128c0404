/*
 * Drives the confirmation screen for adding, returning or discarding one article in the user's own
 * store. OnInitializeAsync looks up the article from the navigation context, fills the labels, the
 * quantity and the store picker, and preselects a store. ConfirmAsync then records store movements
 * for the chosen mode, adjusts the own-store amount, sends a change message and navigates back.
 * Both methods read Context, so the navigation data must be set before either runs.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Messages;
using NorbeVio.Resource.LocalizedStrings;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorbeVio.Content.StoreItemAddReturnDiscard
{
    public class StoreItemAddReturnDiscardViewModel : ContentViewModel<StoreItemAddReturnDiscardViewModel.NavigationData>
    {
		/// <summary>
		/// The injected managers carry JsonIgnore so that serializing the view model's state leaves
		/// them out.
		/// </summary>
		[JsonIgnore]
		private readonly IOwnStoreManager _ownStoreManager;
		[JsonIgnore]
		private readonly ISyncStoreChangeManager _syncStoreChangeManager;
		[JsonIgnore]
		private readonly IMaterialManager _materialManager;
		[JsonIgnore]
		private readonly ISettingsManager _settingsManager;
		private readonly IDialogService _dialogService;

		public bool IsEditable => true;

		public ICommand CancelCommand { get; }

		public string Question { get; set; }

		public string QuestionIcon { get; set; }
		
		public string QuantityLabel { get; set; }
		public double Quantity { get; set; }

		public string StorePickerLabel { get; set; }
		public bool IsStorePickerVisible { get; set; }
		private StoreItemModel _storeSelected;
		public StoreItemModel StoreSelected 
		{
			get => _storeSelected;
			set
			{
				// SetField reports whether the value changed, and only then is IsConfirmEnabled
				// raised, because it depends on the selection.
				if (SetField(ref _storeSelected, value))
				{
					this.OnPropertyChanged(nameof(IsConfirmEnabled));
				}
			}
		}
		public List<StoreItemModel> StoreItems { get; set; }

		public ICommand ConfirmCommand { get; }

		/// <summary>
		/// Discard never needs a store. Add and Return are invalid until a store is chosen, and so
		/// is a missing Context, because a null Mode is not Discard.
		/// </summary>
		public bool IsStoreInvalid => Context?.Mode != StoreMode.Discard && StoreSelected == null;
		public bool IsConfirmEnabled => Context?.Mode == StoreMode.Discard || StoreSelected != null;

		public StoreItemAddReturnDiscardViewModel(
			IOwnStoreManager ownStoreManager,
			ISyncStoreChangeManager syncStoreChangeManager,
			IMaterialManager materialManager,
			ISettingsManager settingsManager,
			IDialogService dialogService)
		{
			_ownStoreManager = ownStoreManager;
			_syncStoreChangeManager = syncStoreChangeManager;
			_materialManager = materialManager;
			_settingsManager = settingsManager;
			_dialogService = dialogService;
			
			CancelCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync());
			ConfirmCommand = new CustomCommand(async () => await ConfirmAsync());
		}

		protected override async Task OnInitializeAsync()
		{
			// If the article is not found, nothing below runs and the screen keeps its defaults.
			var item = _ownStoreManager.GetStoreItem(Context.ArticleNumber, Context.WholesalerId);
			if (item != null)
			{
				QuantityLabel = item.Unit.CoalesceEmpty(SharedStrings.Common_Quantity);
				this.OnPropertyChanged(nameof(QuantityLabel));

				Quantity = 1;
				this.OnPropertyChanged(nameof(Quantity));
				
				// Discard stores appear in the picker only in Add mode, and only when the setting
				// does not require from/to stores.
				bool showDiscardStores = Context.Mode == StoreMode.Add &&
				                         !_settingsManager.GetSettings().StoreAdjustmentsRequiresFromToStore;
				StoreItems = _materialManager.GetStoresForAddRemovePicker(showDiscardStores);
				this.OnPropertyChanged(nameof(StoreItems));

				var settings = _settingsManager.GetSettings();
				var departmentId = settings.Hovedlager;
				// Preselection tries the store whose Id matches the Hovedlager setting, then falls
				// back to the entry with Id 0. If neither exists, StoreSelected stays null and
				// confirming Add or Return stays disabled.
				var selectedStore = StoreItems.FirstOrDefault(store => store.Id == departmentId);
				if (selectedStore == null)
				{
					//Hovedlager does not exists
					selectedStore = StoreItems.FirstOrDefault(store => store.Id == 0); //Take "0" as default value
				}
				StoreSelected = selectedStore;
				this.OnPropertyChanged(nameof(StoreSelected));
				
				switch (Context.Mode)
				{
					case StoreMode.Add:
						Title = SharedStrings.Common_Add;
						Question = string.Format(SharedStrings.StoreItem_DoYouWantToAdd, item.ItemNumber, item.Description);
						QuestionIcon = Resource.Graphics.Menu.MaterialAdd;
						StorePickerLabel = SharedStrings.StoreItemEdit_FromLocation;
						IsStorePickerVisible = true;
						break;
					case StoreMode.Return:
						Title = SharedStrings.Common_Return;
						Question = string.Format(SharedStrings.StoreItem_DoYouWantToReturn, item.ItemNumber, item.Description);
						QuestionIcon = Resource.Graphics.Menu.MaterialReplace;
						StorePickerLabel = SharedStrings.StoreItemEdit_ToLocation;
						IsStorePickerVisible = true;
						break;
					case StoreMode.Discard:
						Title = SharedStrings.Common_Discard;
						Question = string.Format(SharedStrings.StoreItem_DoYouWantToDiscard, item.ItemNumber, item.Description);
						QuestionIcon = Resource.Graphics.Menu.RemoveArticle;
						IsStorePickerVisible = false;
						break;
				}
				this.OnPropertyChanged(nameof(Question));
				this.OnPropertyChanged(nameof(QuestionIcon));
				this.OnPropertyChanged(nameof(IsStorePickerVisible));
				this.OnPropertyChanged(nameof(StorePickerLabel));
				this.OnPropertyChanged(nameof(IsStoreInvalid));
				this.OnPropertyChanged(nameof(IsConfirmEnabled));

				// An entry with Id 0 is not counted as a real location, so the toast appears when
				// the list is empty or holds only that entry.
				if (Context.Mode != StoreMode.Discard)
				{
					bool hasStoreLocations = StoreItems.Any(x => x.Id != 0);
					if (!hasStoreLocations)
					{
						await _dialogService.ShowToast(SharedStrings.StoreItemAddReturnDiscard_NoStore);
					}
				}
			}
		}

		private async Task ConfirmAsync()
		{
			var settings = _settingsManager.GetSettings();
			// Discard hides the picker, so its storeId is always 0, and an empty selection also
			// gives 0.
			int storeId = (IsStorePickerVisible && StoreSelected != null) ? StoreSelected.Id : 0;
			
			switch (Context.Mode)
			{
				case StoreMode.Add:
					// Add with Quantity 3 and storeId 5 writes +3 on settings.LagerNr with 5 as
					// the last argument, then -3 on store 5 with LagerNr as the last argument.
					// With storeId 0 only the first movement is written.
					_syncStoreChangeManager.InsertStoreMovement(Context.ArticleNumber, Context.WholesalerId,
						Quantity, settings.LagerNr, 0, storeId > 0 ? storeId : 0);
					
					if(storeId > 0)
						_syncStoreChangeManager.InsertStoreMovement(Context.ArticleNumber, Context.WholesalerId, 
							-Quantity, storeId, 0, settings.LagerNr);
					
					_ownStoreManager.UpdateItemsAmount(Context.ArticleNumber, Context.WholesalerId, Quantity);
					break;
				case StoreMode.Return:
					// Return mirrors Add with the signs swapped: -Quantity on LagerNr, and
					// +Quantity on the chosen store when one is set.
					_syncStoreChangeManager.InsertStoreMovement(Context.ArticleNumber, Context.WholesalerId,
						-Quantity, settings.LagerNr, 0, storeId > 0 ? storeId : 0);
					
					if(storeId > 0)
						_syncStoreChangeManager.InsertStoreMovement(Context.ArticleNumber, Context.WholesalerId, 
							Quantity, storeId, 0, settings.LagerNr);
					
					_ownStoreManager.UpdateItemsAmount(Context.ArticleNumber, Context.WholesalerId, -Quantity);
					break;
				// Discard writes a single negative movement with no counterpart store.
				case StoreMode.Discard:
					_syncStoreChangeManager.InsertStoreMovement(Context.ArticleNumber, Context.WholesalerId,
						-Quantity, settings.LagerNr, 0, 0);
					
					_ownStoreManager.UpdateItemsAmount(Context.ArticleNumber, Context.WholesalerId, -Quantity);
					break;
			}
			
			// The article is read again after the amount update. If it no longer exists, a Deleted
			// message is sent carrying a null item.
			var item = _ownStoreManager.GetItemFromOwnStore(Context.ArticleNumber, Context.WholesalerId);
			if (item != null)
				Messenger.Send(new OwnStoreItemChangedMessage(item, ModelChangeType.Updated));
			else
				Messenger.Send(new OwnStoreItemChangedMessage(item, ModelChangeType.Deleted));

			await Navigation.NavigateBackAsync();
		}
		
		/// <summary>
		/// Set once through the constructor, with private setters, and read by the view model as
		/// Context.
		/// </summary>
		public class NavigationData
		{
			public string ArticleNumber { get; private set; }
			public int WholesalerId { get; private set; }
			public StoreMode Mode { get; private set; }

			public NavigationData(string aricleNumber, int wholesalerId, StoreMode mode)
			{
				ArticleNumber = aricleNumber;
				WholesalerId = wholesalerId;
				Mode = mode;
			}
		}

		public enum StoreMode
		{
			Add,
			Return,
			Discard
		}
    }
}
