/*
 * Shared base for customer list screens. It loads customers from the local database through the
 * customer manager, applying the current sort and, while search is active, the search bar text,
 * and wraps each row in an item template built by the subclass. Initialization triggers the first
 * load, and sort changes reload the list. The in-office search command sends the search text
 * through the sync manager, deserializes the XML reply into customer models and hands them to the
 * subclass, showing a dialog when the call or parsing fails.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.SearchParameters;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Controls;
using NorbeVio.Core.Logging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Sync;
using NorbeVio.Sync.Interfaces;
using System.IO;
using System.Xml.Serialization;

namespace NorbeVio.Content.Customers
{
	public abstract class CustomerListViewModelBase<TItemTemplateViewModel, TContext> : ListViewModel<TItemTemplateViewModel, TContext>
		where TItemTemplateViewModel : CustomerListItemTemplateViewModelBase
		where TContext : class
	{
		private readonly ISyncManager _syncManager;
		protected readonly ICustomerManager CustomerManager;
		/// <summary>
		/// Raw models from the most recent database load, replaced on every call to
		/// LoadItemsFromDb.
		/// </summary>
		protected IEnumerable<CustomerListItemModel> CustomerItemModels;
		/// <summary>
		/// Refreshed from the customer manager at each database load, then passed to
		/// GetCustomerList.
		/// </summary>
		protected bool _useCustomerViewNoEquipments = false;

		public ICommand SearchActivatedCommand { get; }

		protected CustomerListViewModelBase(
			ISharedPreferences sharedPreferences, 
			MenuController menuController, 
			ISettingsManager settingsManager,
			ICustomerManager customerManager,
			ISyncManager syncManager
			)
			: base(sharedPreferences, menuController, settingsManager)
 		{
			CustomerManager = customerManager;
			_syncManager = syncManager;
			SearchActivatedCommand = new CustomCommand(SearchActivated);

			Title = SharedStrings.CustomerList_Title;
			IsPartialResult = true;
			ReloadOnSortingChanged = true;


			// The search bar gets its commands here, so they already exist when the view binds to
			// SearchBarVM.
			SearchBarVM = new CustomerListSearchBarViewModel
			{
				ScanCommand = LaunchScanCommand, 
                SearchInTheOfficeCommand = new CustomCommand(SearchInTheOffice),
				SearchTextType = SearchBarViewModelBase.SearchTypeEnum.ThrottleSearch
			};
		}

        public override SearchBarViewModelBase SearchBarVM { get; }

		protected override async Task OnInitializeAsync()
		{
			await base.OnInitializeAsync();
			await UpdateItemsAsync(setBusyAfter: false);
		}

		protected override async Task UpdateItemsImplAsync()
		{
			await LoadItems();
		}

		protected override string ListItemNamePlural => SharedStrings.CustomerList_Info_Customer_Pl;
		protected override string ListItemNameSingular => SharedStrings.CustomerList_Info_Customer_Si;

		protected override List<SortingField> GetSortingFields()
		{
			// Built once and cached in SortingFieldList, so later calls return the same list
			// instance.
			return
				SortingFieldList ??=
				new List<SortingField>
				{
					new SortingField(SortingFieldId.CustomerList_CustomerNumber, SharedStrings.CustomerList_CustomerNumber),
					new SortingField(SortingFieldId.CustomerList_Name, SharedStrings.Customer_Name),
					new SortingField(SortingFieldId.CustomerList_Address, SharedStrings.CustomerList_Address),
				};
		}

		protected override List<FieldDescriptor> GetSortingFieldDescriptors(SortingFieldId sortingId,
			SortingOrder direction)
		{
			var sortingFieldDescriptors = new List<FieldDescriptor>();
			// Maps a sorting id to the column to order by; customer number sorts by OfficeId. For
			// example, CustomerList_Name descending yields one descriptor, CustomerName
			// descending. An id not listed yields an empty list.
			switch (sortingId)
			{
				case SortingFieldId.CustomerList_CustomerNumber:
					sortingFieldDescriptors.Add(new FieldDescriptor("OfficeId", direction));
					break;
				case SortingFieldId.CustomerList_Name:
					sortingFieldDescriptors.Add(new FieldDescriptor("CustomerName", direction));
					break;
				case SortingFieldId.CustomerList_Address:
					sortingFieldDescriptors.Add(new FieldDescriptor("Address", direction));
					break;
			}
			return sortingFieldDescriptors;
		}

		async Task SearchInTheOffice()
		{
			// Busy only covers the remote call. It is cleared before the reply is parsed and
			// before the subclass handler runs.
			IsBusy = true;
			string searchText = ((CustomerListSearchBarViewModel)SearchBarVM).SearchText;
			SyncResult walkInResult = await _syncManager.FindCustomerAsync(searchText);
			IsBusy = false;
			bool isSyncSuccessful = false; //WalkIn went ok and we understood what we got
			string errorText = string.Empty;
			if (walkInResult.GetSyncResultCode() == SyncResultEnum.Success)
			{
				
				// The reply must have a root element named Customers that wraps the list entries.
				XmlSerializer serializer = new XmlSerializer(typeof(List<CustomerXmlModel>),
					new XmlRootAttribute("Customers"));
				List<CustomerXmlModel> customers;
				using (TextReader reader = new StringReader(walkInResult.ResultText))
				{
					try
					{
						 customers = (List<CustomerXmlModel>)serializer.Deserialize(reader);
						 isSyncSuccessful = true;
					}
					catch
					{
						// The raw reply is logged, and an empty list replaces the parsed result.
						// The handler still runs, but isSyncSuccessful stays false, so the failure
						// dialog follows.
						Logger.Warning($"Could not deserialize CustomerXmlModel: {walkInResult.ResultText}");
						customers = new List<CustomerXmlModel>();
					}
				}
                
				await HandleRemoteSearchResults(customers);
			}
			else
			{
				// A null formatted error becomes empty, which makes the check below fall back to
				// the generic sync failure message.
				errorText = walkInResult.GetFormattedErrorText() ?? string.Empty;
				Logger.Info($"ShortSyncFindCustomer failed (SearchText : " +
				            $"{searchText}" +
				            $", Error : " +
				            $"{errorText}" +
				            $", " +
				            $"{walkInResult.ErrorText}");
			}

			// Reached when the call failed or the reply could not be parsed. Without specific
			// error text, the generic message is shown.
			if (!isSyncSuccessful)
			{
				if (string.IsNullOrEmpty(errorText))
				{
					errorText = SharedStrings.Sync_FailedMessage;
				}
				await Dialog.ShowMessage(errorText);
			}
		}

		protected abstract Task HandleRemoteSearchResults(IEnumerable<CustomerXmlModel> customers);

		protected abstract TItemTemplateViewModel CreateItemTemplate(CustomerListItemModel model, bool iconsAreVisible = true);
		protected abstract Task LoadItems();

		protected IEnumerable<TItemTemplateViewModel> LoadItemsFromDb()
		{
			_useCustomerViewNoEquipments = CustomerManager.UseCustomerViewNoEquipments();
			// The search text is passed only while navigation bar search is active; otherwise the
			// parameters get null.
			CustomerSearchParameters searchParameters = new CustomerSearchParameters(NavigationBarVM.SearchActivated ? ((CustomerListSearchBarViewModel)SearchBarVM).SearchText : null);
			CustomerItemModels = CustomerManager.GetCustomerList(
				base.GetSortingInfo(),
				searchParameters,
				_useCustomerViewNoEquipments);
			// Select is lazy, so templates are created when the caller enumerates the result, and
			// again on each later enumeration.
			return CustomerItemModels.Select(
				model =>
				{
					return CreateItemTemplate(model);
				});
		}

		private Task SearchActivated()
		{
			// Toggles search mode. The navigation bar's own command runs only when search is
			// switched on.
			NavigationBarVM.SearchActivated = !NavigationBarVM.SearchActivated;
			if (NavigationBarVM.SearchActivated)
			{
				NavigationBarVM.SearchActivatedCommand?.Execute(null);
			}
			return Task.CompletedTask;
		}
	}
}
