/*
 * Keeps a keyed list view model in step with database change notifications, either by reloading
 * the whole list or by patching single rows. Both handlers take a map from change type to affected
 * keys and do nothing while a list update is already in progress. Deletions run at once through
 * RemoveItem. New and changed rows are built by the subclass through GetUpdatedModelByKey. All
 * changes to Items and to the selection are posted to the main thread, and errors there are logged
 * and not rethrown.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Menu;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core.Composition;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Logging;
using NorbeVio.Core.Messaging;
using NorbeVio.Bll.Interfaces;

namespace NorbeVio.Content.Shared
{
    /// <summary>
    /// Items are matched only by their integer Key, so two rows with the same key count as the same
    /// row.
    /// </summary>
    public abstract class ListViewModelEx<TViewModel, TContext> : ListViewModel<TViewModel, TContext>
                                                                  where TViewModel : BaseListItemViewModel, IListItemWithKey
                                                                  where TContext : class
    {
        /// <summary>
        /// Returns a fresh view model for the key. A null result means the row no longer exists: an
        /// updated key with a null result is removed from the list.
        /// </summary>
        protected abstract TViewModel GetUpdatedModelByKey(int key);

        protected ListViewModelEx(
            ISharedPreferences sharedPreferences,
            MenuController menuController,
            ISettingsManager settingsManager)
            : base(sharedPreferences, menuController, settingsManager)
        {
        }

        /// <summary>
        /// Reloads every item, then selects the row that was selected before, or the first inserted
        /// row if there was an insert. The dictionary must hold an Insert entry or the indexer
        /// throws.
        /// </summary>
        protected async Task ProcessDatabaseChangesUpdateAllItems(Dictionary<DatabaseChangeType, List<int>> affectedIds)
        {
            if (!UpdatingItemsInProgress)
            {
                var hasSelectedItem = SelectedItem != null;
                // With no selection the key falls back to 0, but hasSelectedItem stays false, so
                // nothing is reselected unless a row was inserted.
                var key = (SelectedItem as IListItemWithKey)?.Key ?? 0;
                if (affectedIds[DatabaseChangeType.Insert].Any())
                {
                    // Inserts win over the old selection: with Insert = [7, 9] and row 3 selected,
                    // row 7 is selected after the reload.
                    key = affectedIds[DatabaseChangeType.Insert].First();
                    hasSelectedItem = true;
                }

                // The reload is awaited before the selection is restored, so the lookup by key
                // runs against the new Items.
                await UpdateItemsAsync(true);
                if (hasSelectedItem)
                {
                    ThreadHelper.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            // If the key is gone after the reload, this sets SelectedItem to null.
                            SelectedItem =
                                Items.FirstOrDefault(x => (x as IListItemWithKey).Key == key);

                            ListViewItemUpdater.ForceUpdateItemVisibility(SelectedItem);
                        }
                        catch (Exception error)
                        {
                            Logger.Error($"ProcessDatabaseChangesUpdateAllItems UI {typeof(TViewModel).Name}",
                                error);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Applies deletes, then updates, then inserts, in that order. The dictionary must hold
        /// Delete, Update and Insert entries, or the lookup throws and the error is logged.
        /// </summary>
        protected async Task ProcessDatabaseChangesUpdateIndividualItems(
            Dictionary<DatabaseChangeType, List<int>> affectedIds, bool sortItems = false)
        {
            if (!UpdatingItemsInProgress)
            {
                List<TViewModel> updatedItems = new List<TViewModel>();
                List<TViewModel> insertedItems = new List<TViewModel>();
                // Ends up as the last inserted model if any was built, else the last updated one.
                // It is the row selected afterwards.
                TViewModel itemToSelect = null;
                try
                {
                    foreach (var deletedId in affectedIds[DatabaseChangeType.Delete])
                    {
                        // Deletions are applied here, off the UI post below, so they take effect
                        // even when nothing else changed.
                        await DeleteItem(deletedId);
                    }

                    foreach (var updatedId in affectedIds[DatabaseChangeType.Update])
                    {
                        var updatedModel =
                            GetUpdatedModelByKeyInternal(updatedId);
                        if (updatedModel != null)
                        {
                            updatedItems.Add(updatedModel);
                            itemToSelect = updatedModel;
                        }
                        else
                        {
                            // An update whose model can't be built, whether it came back null or
                            // the build threw, is treated as a deletion.
                            await DeleteItem(updatedId);
                        }
                    }

                    foreach (var insertedId in affectedIds[DatabaseChangeType.Insert])
                    {
                        var insertedModel =
                            GetUpdatedModelByKeyInternal(insertedId);
                        if (insertedModel != null)
                        {
                            insertedItems.Add(insertedModel);
                            itemToSelect = insertedModel;
                        }
                    }
                }
                catch (Exception error)
                {
                    Logger.Error($"ProcessDatabaseChangesUpdateIndividualItems {typeof(TViewModel).Name}",
                        error);
                }

                // The main-thread post is skipped when no update or insert produced a model. In
                // that case only the deletions above apply.
                if (itemToSelect != null)
                {
                    ThreadHelper.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            foreach (var item in updatedItems)
                            {
                                var index = Items.IndexOf(m => (m as IListItemWithKey).Key ==
                                                               (item as IListItemWithKey).Key);
                                if (index >= 0)
                                {
                                    // Replaces the row in place at its index, so its position is
                                    // kept even though the object is new.
                                    Items[index] = item;
                                    ListViewItemUpdater.RefreshListViewItem(item);
                                }
                            }

                            foreach (var item in insertedItems)
                            {
                                var index = Items.IndexOf(m => (m as IListItemWithKey).Key ==
                                                               (item as IListItemWithKey).Key);
                                // Skips keys already in the list, so a repeated notification
                                // doesn't add the same row twice.
                                if (index < 0)
                                {
                                    Items.Add(item);
                                }
                            }

                            // Sorting is reapplied only when rows were added, since replaced rows
                            // keep their slots.
                            if (sortItems)
                            {
                                if (insertedItems?.Count > 0)
                                {
                                    ListViewItemUpdater.ForceUpdateSortings(
                                        GetSortingFieldDescriptors(
                                            GetSortingFieldId(),
                                            ListInfoBarViewModel.SelectedSortingOrder));
                                }
                            }

                            var itemInList = Items.FirstOrDefault(m => (m as IListItemWithKey).Key ==
                                                                       (itemToSelect as IListItemWithKey).Key);
                            if (itemInList != null)
                            {
                                SelectedItem = itemInList;

                                ListViewItemUpdater.ForceUpdateItemVisibility(itemInList);
                            }
                            // Only inserted rows change the item count. Deletions are not counted
                            // here.
                            UpdateItemsCountWithIncrement(insertedItems.Count);
                        }
                        catch (Exception error)
                        {
                            Logger.Error(
                                $"ProcessDatabaseChangesUpdateIndividualItems UI {typeof(TViewModel).Name}",
                                error);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Wraps the subclass lookup so that an exception becomes a logged null and the other keys
        /// in the batch are still processed.
        /// </summary>
        private TViewModel GetUpdatedModelByKeyInternal(int key)
        {
            try
            {
                return GetUpdatedModelByKey(key);
            }
            catch (Exception error)
            {
                Logger.Error($"GetUpdatedModelByKeyInternal ID = {key}, {typeof(TViewModel).Name}",
                    error);

                return null;
            }
        }

        /// <summary>
        /// Removes the row with this key if it is in Items. Unknown keys are ignored.
        /// </summary>
        private async Task DeleteItem(int id)
        {
            var itemToDelete =
                Items.FirstOrDefault(m => (m as IListItemWithKey).Key == id);
            if (itemToDelete != null)
            {
                await RemoveItem(itemToDelete);
            }
        }

    }
}
