/*
 * Shows the lines of one saved picklist, which the user chooses from a picker instead of typing
 * search text. The user can change quantities and pass the checked lines on. InitializeSearchBarVM
 * fills the picker with the material manager's picklists. LoadItems then reads the lines of the
 * selected picklist into Items, so a picker selection must exist before it runs. Tapping a line,
 * or choosing its plus-minus menu, opens a number popup that writes ActualQuantity back.
 * AddItemHandlerAsync sends the checked lines to the additional-info page. Deleting a picklist
 * moves the selection to another picklist, or runs the injected fallback when none is left.
 */
#pragma warning disable IDE0008 // Use explicit type

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.MaterialSearch;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.MaterialAdditionalInfo;
using NorbeVio.Content.MaterialSearch.Base;
using NorbeVio.Content.Shared;
using NorbeVio.Controls.Form.ValuePicker;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;
using Newtonsoft.Json;

namespace NorbeVio.Content.MaterialSearch.Picklist
{
    [SuppressMessage("ReSharper", "ArrangeObjectCreationWhenTypeEvident")]
    internal class PicklistsViewModel : MaterialSearchContentViewModelBase<PicklistsItemViewModel, NullContext>
    {
        /// <summary>
        /// Skipped when Newtonsoft.Json serializes this view model; the two callback fields carry
        /// no such attribute.
        /// </summary>
        [JsonIgnore]
        private readonly IMaterialManager _materialManager;
        /// <summary>
        /// Handed to each item view model through its constructor, and invoked directly after every
        /// reload.
        /// </summary>
        private readonly Action _changeAddButtonVisibilityAction;
        /// <summary>
        /// Run by DeletePicklistAsync only when no other picklist remains in the picker; it may be
        /// null, which is checked there.
        /// </summary>
        private readonly Func<Task> _selectFirstSourceAndHidePicklistAction;

        public PicklistsViewModel(
            ISharedPreferences sharedPreferences,
            MenuController menuController,
            ISettingsManager settingsManager,
            IMaterialManager materialManager,
            IFavoriteManager favoriteManager,
            IMaterialHelperManager materialHelperManager,
            Action changeAddButtonVisibilityAction,
            Func<Task> selectFirstSourceAndHidePicklistAction)
            : base(sharedPreferences, menuController, settingsManager, materialManager, favoriteManager, materialHelperManager)
        {
            _materialManager = materialManager;
            _changeAddButtonVisibilityAction = changeAddButtonVisibilityAction;
            _selectFirstSourceAndHidePicklistAction = selectFirstSourceAndHidePicklistAction;
            // The picklist is chosen with the picker alone, and the free-text search entry stays
            // hidden.
            SearchPanelVM.IsSearchPickerVisible = true;
            SearchPanelVM.IsSearchEntryVisible = false;
            SearchPanelVM.PickerTitle = SharedStrings.MaterialSearch_ItemPickerTitle_Picklists;
        }

        public override void InitializeSearchBarVM()
        {
            base.InitializeSearchBarVM();

            // Each picklist becomes a picker item keyed by its Id, which LoadItems and
            // DeletePicklistAsync later cast back to int.
            var typeItems = _materialManager.GetPicklists()
                .Select(m => new PickerItemModel(m.Id, m.Name))
                .ToList();
            SearchPanelVM.PickerItems = new ObservableCollection<PickerItemModel>(typeItems);
        }

        protected override Task UpdateItemsImplAsync()
        {
            // Loading is synchronous, so an already completed task is returned.
            LoadItems();
            return Task.FromResult(true);
        }

        public override async Task ProcessListItemMenuAsync(MenuItemViewModel menuItem, PicklistsItemViewModel model)
        {
            // The plus-minus menu opens the amount popup instead of the base handling; every other
            // menu id goes to the base class.
            if (menuItem.MenuId == MenuItemModelId.MaterialSearchListPlusMinus)
            {
                await OpenAmountPicker(model);
            }
            else
            {
                await base.ProcessListItemMenuAsync(menuItem, model);
            }
        }

        protected override async Task ProcessContextMenuItemAsync(MenuItemViewModel menuItem)
        {
            if (menuItem.MenuId == MenuItemModelId.MaterialSearchDeletePicklist)
            {
                // Acts on the picklist currently selected in the picker, not on a list line.
                await DeletePicklistAsync((int)SearchPanelVM.SelectedItem.Id);
            }
            else
            {
                await base.ProcessContextMenuItemAsync(menuItem);
            }
        }

        protected override async Task ProcessItemTappedAsync(PicklistsItemViewModel model)
        {
            await base.ProcessItemTappedAsync(model);
            // The base tap handling finishes before the amount popup opens.
            await OpenAmountPicker(model);
        }

        public override async Task AddItemHandlerAsync()
        {
            // Only checked lines are sent; with none checked, the method does nothing.
            var selectedItems = Items.Where(model => model.IsChecked).ToList();
            if (selectedItems.Any())
            {
                // All selected article numbers are checked in one call, and navigation happens
                // only when the result is true.
                bool result = await _materialManager.CheckItemsAreMiscOrInPriceList(selectedItems.Select(x => x.ArticleNumber).ToList());
                if (result)
                {
                    // Each line carries its edited ActualQuantity rather than the original amount,
                    // and MvaStats becomes VATRate. The picker's selected text is passed as the
                    // picklist name.
                    var navigationData = new MaterialAdditionalInfoViewModel.NavigationData(
                            MaterialSearchSource.Picklists,
                            ContextData.Mode,
                            SearchPanelVM.SelectedItem.Text,
                            ContextData.OrderId,
                            0,
                            ContextData.QuoteId,
                            selectedItems.Select(model => new MaterialAdditionalInfoItem
                            {
                                ArticleNumber = model.ArticleNumber,
                                Quantity = model.ActualQuantity,
                                ArticleNumber2 = model.ArticleNumber2,
                                Unit = model.Units,
                                Price = model.Price,
                                CostPrice = model.CostPrice,
                                Description = model.Description,
                                VATRate = model.MvaStats,
                            }).ToList());

                    await Navigation.NavigateToAsync<MaterialAdditionalInfoViewModel, MaterialAdditionalInfoViewModel.NavigationData>(navigationData);
                }
            }
        }

        protected override string ListItemNamePlural => SharedStrings.Common_Header_Article_Pl;

        protected override string ListItemNameSingular => SharedStrings.Common_Header_Article_Si;

        public async Task DeletePicklistAsync(int picklistId, bool shouldAsk = true)
        {
            // With shouldAsk true, answering No returns before anything is deleted; passing false
            // deletes without asking.
            if (shouldAsk &&
                !await Dialog.ShowMessage(
                    SharedStrings.MaterialSearch_DeletePicklistQuestion,
                    string.Empty,
                    SharedStrings.Yes,
                    SharedStrings.No))
            {
                return;
            }

            _materialManager.DeletePicklist(picklistId);

            // select first item in the source (if source is not empty)
            var oldSelectedItem = SearchPanelVM.SelectedItem;
            // The replacement is the first entry with a different Id. For example, with A, B, C in
            // the picker and B deleted, A becomes selected and the list shrinks to A, C.
            var newSelectedItem = SearchPanelVM.PickerItems.FirstOrDefault(x => x.Id != oldSelectedItem.Id);
            if (newSelectedItem != null)
            {
                SearchPanelVM.SelectedItem = newSelectedItem;
                // The deleted entry is removed by reference, so this depends on SelectedItem being
                // the same instance held in PickerItems.
                SearchPanelVM.PickerItems = SearchPanelVM.PickerItems.Where(item => item != oldSelectedItem).ToList();
            }
            else if (_selectFirstSourceAndHidePicklistAction != null)
            {
                // If the fallback is null, the method ends here with the picker unchanged.
                await _selectFirstSourceAndHidePicklistAction.Invoke();
            }
        }

        public void LoadItems()
        {
            // Requires a selected picker item, because its Id is read without a null check.
            var searchInfo = new MaterialPicklistsSearchInfo((int)SearchPanelVM.SelectedItem.Id);
            var listOption = SharedPreferences.GetMaterialSearchListOption();

            var items = _materialManager.FindPicklistItems(searchInfo);
            // Items is replaced as a whole, so checks and edited quantities from before are lost
            // on every reload. Each line gets optional content for the saved list option.
            Items = new ObservableCollection<PicklistsItemViewModel>(
                items.Select(
                    m => new PicklistsItemViewModel(m, this, _changeAddButtonVisibilityAction)
                    {
                        OptionalContent = GetMaterialSearchOptionalContent(m.Entity, listOption)
                    }));

            // Runs after Items is replaced, so the add button reflects the fresh selection.
            _changeAddButtonVisibilityAction.Invoke();
        }

        private async Task OpenAmountPicker(PicklistsItemViewModel model)
        {
            // The popup accepts numbers from zero upward and starts at the line's current
            // ActualQuantity.
            var navData = new ValuePickerViewModel.NavigationData
            {
                ValuePickerConfig = new ValuePickerConfig
                {
                    Mode = ValuePickerMode.Number,
                    MinValue = 0,
                    MaxValue = double.MaxValue,
                    Title = SharedStrings.Common_UnitOfMeasure_EA,
                    Value = model.ActualQuantity
                },
                ResultCallback = async (result) =>
                {
                    await OnOpenAmountPicker(model, result);
                }
            };
            await Dialog.ShowPopupAsync<ValuePickerViewModel, ValuePickerViewModel.NavigationData>(navData, PopupStyles.AutoModal());
        }

        protected Task OnOpenAmountPicker(PicklistsItemViewModel model, ValuePickerResult result)
        {
            if (result.Successed)
            {
                // Only a successful result changes the quantity; otherwise the previous value
                // stays.
                model.ActualQuantity = (double)result.Value;
            }

            return Task.FromResult(false);
        }
    }
}
