/*
 * Lists orders and checklists still awaiting a signature and lets the user sign several of them at
 * once. Items are loaded from the sign-later manager on initialization and wrapped in item view
 * models that share one callback for refreshing AnyCheckedItems. Tapping an item opens its order
 * summary or checklist report. The sign command bundles the checked items into one
 * multiple-signature request for the signature screen, and a signed result from that screen
 * navigates back out of this list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.ChecklistReport;
using NorbeVio.Content.OrderSummaryReport;
using NorbeVio.Content.Shared;
using NorbeVio.Content.Signature;
using NorbeVio.Controls;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using Newtonsoft.Json;
using System.Linq;
using System.Collections.ObjectModel;

namespace NorbeVio.Content.SignLaterItems
{
	public class SignLaterListViewModel : ListViewModel<SignLaterItemViewModel, NullContext>, IAcceptsResult<SignatureViewModel.ScreenResult>
	{
		/// <summary>
		/// Backs AnyCheckedItems; ChangeSignButtonVisibility recomputes it by scanning Items rather
		/// than tracking per-item changes.
		/// </summary>
		private bool _anyCheckedItems;

		public ICommand SignItemsCommand { get; }

		public bool AnyCheckedItems
		{
			get => _anyCheckedItems;
			set => SetField(ref _anyCheckedItems, value);
		}

		[JsonIgnore]
		private readonly ISignLaterManager _signLaterManager;

		public SignLaterListViewModel (ISharedPreferences sharedPreferences, MenuController menuController, ISettingsManager settingsManager, ISignLaterManager signLaterManager) : base(sharedPreferences, menuController, settingsManager)
		{
			_signLaterManager = signLaterManager;
			NavigationBarVM.Title = SharedStrings.Unsigned_items;
			NavigationBarVM.CanGoBack = true;

			SignItemsCommand = new CustomCommand(async () =>
				await SignItems());
		}

		protected override async Task OnInitializeAsync()
		{
			await base.OnInitializeAsync();
			await UpdateItemsAsync(false);
		}

		protected override Task UpdateItemsImplAsync()
		{
			// One delegate instance is shared by every item view model, so any item can trigger a
			// rescan of the whole list.
			Action changeSignButtonVisibilityAction = new Action(ChangeSignButtonVisibility);
			var models = _signLaterManager.GetItemsToSign().Select(model => new SignLaterItemViewModel(this, model, changeSignButtonVisibilityAction));
			// The collection is replaced rather than edited, so item view models from a previous
			// load, and their checked state, are discarded.
			Items = new ObservableCollection<SignLaterItemViewModel>(models);
			return Task.FromResult(false);
		}

		protected override string ListItemNamePlural { get; }
		protected override string ListItemNameSingular { get; }

		protected override List<FieldDescriptor> GetSortingFieldDescriptors(SortingFieldId sortingId, SortingOrder direction)
		{
			var fieldDescriptors = new List<FieldDescriptor>();

			// Rush orders sort first, descending, whatever direction was chosen; the chosen
			// direction applies only to the second key. An id matching neither case yields an
			// empty descriptor list.
			switch ((SignLaterSortingIds)sortingId)
			{
				case SignLaterSortingIds.SortBy_Number:
					fieldDescriptors.Add(new FieldDescriptor(nameof(SignLaterItemViewModel.RushOrder), SortingOrder.Descending));
					fieldDescriptors.Add(new FieldDescriptor(nameof(SignLaterItemViewModel.SortOrderNumber), direction));
					break;
				case SignLaterSortingIds.SortBy_Name:
					fieldDescriptors.Add(new FieldDescriptor(nameof(SignLaterItemViewModel.RushOrder), SortingOrder.Descending));
					fieldDescriptors.Add(new FieldDescriptor(nameof(SignLaterItemViewModel.SortOrderName), direction));
					break;
			}

			return fieldDescriptors;
		}

		public override async Task ProcessListItemMenuAsync(MenuItemViewModel menuItem, SignLaterItemViewModel view)
		{
			// Orders open the order summary report; anything else is treated as a checklist and
			// opens its report with the checklist id and item name. The tapped menu item itself is
			// not consulted.
			if (view.IsOrder)
			{
				var orderNavData = new OrderSummaryReportViewModel.NavigationData(view.OrderId, 0, true, false);
				await Navigation.NavigateToAsync<OrderSummaryReportViewModel, OrderSummaryReportViewModel.NavigationData>(orderNavData);
			}
			else
			{
				var checkListNavData = new ChecklistReportViewModel.NavigationData(view.OrderId, view.CheckListId, view.ItemName);
				await Navigation.NavigateToAsync<ChecklistReportViewModel, ChecklistReportViewModel.NavigationData>(checkListNavData);
			}
		}

		protected override MenuParameters GetListItemMenuParameters(SignLaterItemViewModel itemViewModel)
			=> new MenuParameters(MenuId.SignLaterListItemsMenu, true);

		public async Task ReactivateAsync(SignatureViewModel.ScreenResult result)
		{
			// Only a completed signature leaves this list; any other result keeps the user here.
			if (result.IsSigned)
			{
				await Navigation.NavigateBackAsync();
			}
		}

		private void ChangeSignButtonVisibility()
		{
			AnyCheckedItems = Items != null && Items.Any(x => x.IsCheckedToSign);
		}

		private async Task SignItems()
		{
			// Each checked item becomes one SignatureData: orders use OrderId with
			// SignatureType.Order, checklists use CheckListId with SignatureType.Checklist. For
			// example, a checked order 12 and a checked checklist 40 give (12, Order) and (40,
			// Checklist).
			var modelsToSign = Items.Where(x => x.IsCheckedToSign)
				.Select(x =>
				{
					var entityId = x.IsOrder ? x.OrderId : x.CheckListId;
					var type = x.IsOrder ? SignatureType.Order : SignatureType.Checklist;
					return new SignatureData(entityId, type);
				}).ToList();

			var orderSignParams = new MultipleSignatureParameters(modelsToSign);
			// The parameters are passed as SignatureParametersBase, the navigation data type used
			// for the signature screen.
			await Navigation.NavigateToAsync<SignatureViewModel, SignatureParametersBase>(orderSignParams);
		}
	}
}
