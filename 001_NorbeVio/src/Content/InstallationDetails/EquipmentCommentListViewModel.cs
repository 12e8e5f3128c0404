/*
 * Shows the comments for one piece of equipment as a searchable list and pulls new comments from
 * the server when needed. On initialization, FetchDataFromServer may download messages through the
 * sync helper and record a sync time. UpdateItemsImplAsync then rebuilds the items from the
 * installation manager, sorted by creation date. Changes to the "EquipmentComment" table reach
 * ProcessDatabaseChanges and GetUpdatedModelByKey to refresh single items, but they are ignored
 * while a server fetch runs. Search splits the text into words, caches the split per search string
 * and keeps the items that contain every word.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Controls;
using NorbeVio.Core.CacheProvider;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;
using NorbeVio.Sync.Exceptions;

namespace NorbeVio.Content.InstallationDetails
{
	public class EquipmentCommentListViewModel : ListViewModelEx<EquipmentCommentListItemViewModel, EquipmentCommentListViewModel.NavigationData>
	{
		#region Private members

		private readonly IInstallationManager _installationManager;
		private readonly ISyncHelper _syncHelper;
		/// <summary>
		/// Collects the ids of changed comment rows; ProcessDatabaseChanges reads it to refresh
		/// only the affected items.
		/// </summary>
		private TableChangeCollector _commentChanges;
		/// <summary>
		/// Holds the split search words keyed by the search text, so the filter predicate does not
		/// split the text again for each item.
		/// </summary>
		private ICache _cache = new ConcurrentMemoryCache();
		#endregion

		public ICommand AddNoteCommand { get; set; }
		#region Inherited members

		protected override string ListItemNamePlural => SharedStrings.InstallationDetails_EquipmentCommentListItem_ItemNamePlural;

		protected override string ListItemNameSingular => SharedStrings.InstallationDetails_EquipmentCommentListItem_ItemNameSingular;

		public override SearchBarViewModelBase SearchBarVM { get; }

		#endregion

		#region Private members

		/// <summary>
		/// Empty while the search bar is inactive, so leftover text in a hidden bar neither filters
		/// nor changes item fields.
		/// </summary>
		protected string SearchText
		{
			get
			{
				if (!NavigationBarVM.SearchActivated)
				{
					return string.Empty;
				}

				return SearchBarVM.SearchText;
			}
		}

		/// <summary>
		/// True during a server fetch, so ProcessDatabaseChanges skips the changes the sync writes;
		/// OnInitializeAsync rebuilds the whole list afterwards.
		/// </summary>
		private bool IsFetchingDataFromServer { get; set; }

		#endregion

		public EquipmentCommentListViewModel(ISharedPreferences sharedPreferences, MenuController menuController, ISettingsManager settingsManager, IInstallationManager installationManager, ISyncHelper syncHelper)
			: base(sharedPreferences, menuController, settingsManager)
		{
			_installationManager = installationManager;
			_syncHelper = syncHelper;
			_commentChanges = SubscribeTableChanges("EquipmentComment");
			AddNoteCommand = new CustomCommand(AddNoteCommandHandler);
			SearchBarVM = new EquipmentCommentListSearchBarViewModel()
			{
				SearchTextType = SearchBarViewModelBase.SearchTypeEnum.ThrottleSearch
			};
		}

		protected override async Task OnInitializeAsync()
		{
			await base.OnInitializeAsync();
			// Fetching comes first so the items built next include the downloaded comments.
			await FetchDataFromServer();
			await UpdateItemsAsync(false);
		}

		protected override Task UpdateItemsImplAsync()
		{
			var itemModels = _installationManager.GetEquipmentComments(Context.EquipmentId).OrderBy(x => x.CreationDateConverted).ToList();

			Items = new ObservableCollection<EquipmentCommentListItemViewModel>(itemModels.Select(x =>
			{
				var model = new EquipmentCommentListItemViewModel(this, x, SettingsManager, SearchText);

				return model;
			}));
			if (Items.Any())
			{
				// Items are sorted ascending by creation date, so the last item is the most
				// recently created comment.
				SelectedItem = Items.Last();
			}

			return Task.CompletedTask;
		}

		private async Task FetchDataFromServer()
		{
			// With no server comment date, the local comments for this equipment are deleted
			// before any sync decision is made.
			if (Context.LastCommentDateServerDate == null)
			{
				_installationManager.DeleteAllEquipmentComments(Context.EquipmentId, true);
			}

			var lastSyncDateTime = _installationManager.GetEquipmentLastSyncDateTime(Context.EquipmentId);

			// Skips the fetch if a sync time exists and the server date is missing or earlier. For
			// example, with a last sync at 11:00, a server date of 10:00 skips and 12:00 fetches.
			// A never-synced equipment always fetches and passes null.
			if (lastSyncDateTime != null && (Context.LastCommentDateServerDate == null || Context.LastCommentDateServerDate < lastSyncDateTime))
			{
				return;
			}

			try
			{
				// Taken before the request, so the stored sync time is not later than the moment
				// the download began.
				var timeOfFetching = DateTime.Now;

				IsBusy = true;
				IsFetchingDataFromServer = true;
				await _syncHelper.GetEquipmentMessages(Context.EquipmentId, lastSyncDateTime);
				// Reached only if the download did not throw, so a failed sync leaves the old time
				// and a later visit retries.
				_installationManager.SetEquipmentLastSyncDateTime(Context.EquipmentId, timeOfFetching);
			}
			catch (SyncFailedException)
			{
				// Only sync failures are caught here and reported to the user; other exceptions
				// propagate after the finally block.
				await Dialog.ShowMessage(SharedStrings.Sync_FailedMessage, SharedStrings.Common_Sorry);
			}
			finally
			{
				// Resets both flags even on failure, so change processing and the busy indicator
				// do not stay blocked.
				IsFetchingDataFromServer = false;
				IsBusy = false;
			}
		}

		protected override Task OnExecuteSearch()
		{
			foreach (var itemViewModel in Items)
			{
				itemViewModel.UpdateFields(SearchText);
			}

			// Item fields are refreshed with the new text first, then the filter is reapplied over
			// all items.
			ListViewWithFilter.UpdateFilter(ItemFilterPredicate);

			return Task.CompletedTask;
		}

		private bool ItemFilterPredicate(object item)
		{
			if (string.IsNullOrEmpty(SearchText))
			{
				return true;
			}

			var model = (EquipmentCommentListItemViewModel)item;
			var splitString = _cache.GetObject<string[]>(nameof(SearchText), SearchText);

			if (splitString == null)
			{
				// An empty separator array splits on whitespace, so "pump  leak" gives ["pump",
				// "leak"].
				splitString = SearchText.Split(new char[0], StringSplitOptions.RemoveEmptyEntries);
				_cache.SetObjectAsStrongReference(nameof(SearchText), splitString, SearchText);
			}

			// Keeps the item when no word is missing from both title and message. With "pump
			// leak", the title "Pump check" and the message "small leak" match together.
			return !splitString.Any(x => 
				!string.IsNullOrEmpty(x) && 
				!model.CommentTitle.Value.ContainsOrdinal(x, true) &&
				!model.CommentMessage.Value.ContainsOrdinal(x, true));
		}

		protected override async Task ProcessDatabaseChanges(List<DatabaseChange> changes)
		{
			if (IsFetchingDataFromServer)
			{
				return;
			}

			var commentChanges = _commentChanges.GetAffectedIds();
			if (commentChanges != null)
			{
				// Refreshes items only when at least one affected-id entry is non-empty.
				if (commentChanges.Any(x => x.Value.Any()))
				{
					await ProcessDatabaseChangesUpdateIndividualItems(commentChanges);
				}
			}
		}

		protected override MenuParameters GetListItemMenuParameters(EquipmentCommentListItemViewModel itemViewModel)
		{
			// The context menu varies depending on whether the comment is the user's own.
			return new EquipmentCommentListItemContextMenuParameters(itemViewModel.IsOwnComment);
		}

		public override async Task ProcessListItemMenuAsync(MenuItemViewModel menuItem, EquipmentCommentListItemViewModel model)
		{
			switch (menuItem.MenuId)
			{
				case MenuItemModelId.EquipmentCommentListItemContextMenuEdit:
					var navigationDataEdited = new EquipmentCommentEditorViewModel.NavigationData()
					{
						CommentToEdit = model,
						EquipmentId = Context.EquipmentId
					};
					await Dialog.ShowPopupAsync<EquipmentCommentEditorViewModel, EquipmentCommentEditorViewModel.NavigationData>(navigationDataEdited, PopupStyles.AutoModal(), false);
					break;
				case MenuItemModelId.EquipmentCommentListItemContextMenuDelete:
					var result = await Dialog.ShowMessage(SharedStrings.Message_DeleteEntry, SharedStrings.Handyman_Title, SharedStrings.Common_OK, SharedStrings.Common_Cancel);

					if (result)
					{
						// Deletes only after the user confirms; cancelling leaves the comment.
						_installationManager.DeleteEquipmentComment(model.Key);
					}
					break;
			}
		}

		protected override List<FieldDescriptor> GetSortingFieldDescriptors(SortingFieldId sortingId, SortingOrder direction)
		{
			// No sort fields are offered; the order comes from the date sorting in
			// UpdateItemsImplAsync.
			return new List<FieldDescriptor>();
		}

		private async Task AddNoteCommandHandler()
		{
			var navigationData = new EquipmentCommentEditorViewModel.NavigationData()
			{
				EquipmentId = Context.EquipmentId
			};
			await Dialog.ShowPopupAsync<EquipmentCommentEditorViewModel, EquipmentCommentEditorViewModel.NavigationData>(navigationData, PopupStyles.AutoModal(), false);
		}

		protected override EquipmentCommentListItemViewModel GetUpdatedModelByKey(int key)
		{
			var changedItem = _installationManager.GetEquipmentCommentListView(key);
			// Returns null for a comment that is gone or flagged as deleted, instead of building
			// an item for it.
			if (changedItem == null || changedItem.ChangeFlag == Dal.Enums.EquipmentCommentChangeFlag.Deleted.ToInt())
			{
				return null;
			}
			var affectedItem = new EquipmentCommentListItemViewModel(this, changedItem, SettingsManager, SearchText);
			return affectedItem;
		}

		#region Public classes

		public class NavigationData
		{

			public int EquipmentId { get; set; }

			/// <summary>
			/// FetchDataFromServer compares this with the stored sync time; null clears local
			/// comments and skips the fetch once a sync time exists.
			/// </summary>
			public DateTime? LastCommentDateServerDate { get; set; }

			public NavigationData(int equipmentId, DateTime? lastCommentDateServerDate)
			{
				EquipmentId = equipmentId;
				LastCommentDateServerDate = lastCommentDateServerDate;
			}
		}
		#endregion
	}
}
