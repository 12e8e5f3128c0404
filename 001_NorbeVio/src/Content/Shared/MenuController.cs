/*
 * Builds menu item view models for a menu id and fills their indicators and texts in the
 * background. A menu manager type is chosen per menu id and resolved from the container on each
 * call. GetMenuItems asks it for root order, hidden ids and item infos, and turns these into a
 * flat array whose items also link their children. StartRetrievingAdditionalInfo then runs a
 * cancellable worker that asks the manager for fresh info on each item with indicators and writes
 * it into the same view models. Only the newest worker's token is kept in a shared field, and each
 * start cancels the run before it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Menu;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Logging;
using NorbeVio.Bll.Interfaces;

namespace NorbeVio.Content.Shared
{
    public class MenuController
    {
        /// <summary>
        /// Token of the current background run. Null when no run is active.
        /// </summary>
        private CancellationTokenSource _cancelationToken;

        private readonly IContainer _container;

        public MenuController(IContainer container)
        {
            _container = container;
        }

        public void Trace(string msg)
        {
        }

        #region Public members Menu

        /// <summary>
        /// The returned array is flat and holds every visible item, not only roots. Each item's
        /// NestedItems lists the visible items whose info ParentId equals its MenuId, so hidden
        /// children are left out.
        /// </summary>
        public MenuItemViewModel[] GetMenuItems(MenuParameters menuParams, bool forceCreateNew = false)
        {
            var watch1 = StopWatchHelper.Start();
            var menuManager = GetMenuManager(menuParams);
            StopWatchHelper.Stop(watch1, "", true);

            var watch2 = StopWatchHelper.Start();
            var orderOfRootItems = menuManager.GetRootItemsOrder(menuParams);
            StopWatchHelper.Stop(watch2, "", true);

            var watch3 = StopWatchHelper.Start();
            var hiddenIds = menuManager.GetHiddenItems(menuParams);
            StopWatchHelper.Stop(watch3, "", true);

            var watch4 = StopWatchHelper.Start();
            var itemInfos = menuManager.GetMenuItems(menuParams, MenuConfiguration.GetMenu(menuParams.MenuId));
            StopWatchHelper.Stop(watch4, "", true);

            var watch5 = StopWatchHelper.Start();
            var items = BuildMenuItemsModels(itemInfos, orderOfRootItems, hiddenIds, menuParams.IsContextMenu);
            StopWatchHelper.Stop(watch5, "", true);

            foreach (var item in items)
            {
                var childrenIds = new List<MenuItemViewModel>();
                foreach (var innerModel in itemInfos)
                {
                    if (item.MenuId == innerModel.ParentId)
                    {
                        // Children are looked up among the built models, so a child that was
                        // hidden or dropped has no model and is skipped.
                        var child = items.FirstOrDefault(i => i.MenuId == innerModel.Id);
                        if (child != null)
                        {
                            childrenIds.Add(child);
                        }
                    }
                }

                item.NestedItems = childrenIds;
            }

            return items;
        }

        /// <summary>
        /// A null collection is replaced by an empty one, so the worker runs and finds nothing to
        /// update.
        /// </summary>
        public void StartRetrievingAdditionalInfo(ICollection<MenuItemViewModel> items, MenuParameters menuParams)
        {
            if (items == null)
            {
                items = new List<MenuItemViewModel>();
            }

            // Cancels any earlier run before the field is replaced, so an old worker stops writing
            // into items once its token is cancelled.
            StopBackgroundRetrieving();

            _cancelationToken = new CancellationTokenSource();
            Task.Run(() => RetrievingInfoWorker(items, menuParams), _cancelationToken.Token);
        }

        public void StopBackgroundRetrieving()
        {
            if (_cancelationToken != null)
            {
                _cancelationToken.Cancel();
                _cancelationToken = null;
            }
        }

        #endregion

        #region Private members

        /// <summary>
        /// The worker reads the token from the shared field when it starts, so it holds the token
        /// of the run that launched it.
        /// </summary>
        private void RetrievingInfoWorker(ICollection<MenuItemViewModel> items, MenuParameters menuParams)
        {
            CancellationToken cToken = _cancelationToken.Token;

            Trace("Updater started");
            var menuManager = GetMenuManager(menuParams);

            // Covers top-level items and their children. Union drops duplicates, and only items
            // flagged HasIndicators are queried.
            var affectedItems = items
                                    .Union(items.SelectMany(i => i.NestedItems))
                                    .Where(i => i.HasIndicators)
                                    .ToArray();

            if (cToken.IsCancellationRequested)
            {
                return;
            }

            Trace("Getting additional info");

            foreach (var model in affectedItems)
            {
                try
                {
                    if (cToken.IsCancellationRequested)
                    {
                        return;
                    }

                    var retrievedInfo = menuManager.GetAdditionalInfoForItem(model.MenuId, menuParams);

                    var menuModelToUpdate = model;

                    // Checked again after the possibly slow manager call, so info fetched for a
                    // cancelled run is not written to the item.
                    if (cToken.IsCancellationRequested)
                    {
                        return;
                    }

                    ApplyInfoToMenuItem(retrievedInfo, menuModelToUpdate, menuParams.IsContextMenu);
                }
                catch (Exception e)
                {
                    Logger.Error("RetrievingInfoWorker", e);
                }
            }

            Trace("Indicator updating done");
        }

        /// <summary>
        /// Used both for new models and for background refreshes. The icon is produced by calling
        /// the info's delegate. LargeText is kept unless the new text is non-empty. SmallText and
        /// the other fields are always overwritten.
        /// </summary>
        private static void ApplyInfoToMenuItem(MenuItemInfo info, MenuItemViewModel item, bool isContextMenu)
        {
            if (info.Icon != null)
            {
                item.Icon = info.Icon();
            }

            if (!string.IsNullOrEmpty(info.LargeText))
            {
                item.LargeText = info.LargeText;
            }

            item.SmallText = info.SmallText; 

            item.IsContextMenu = isContextMenu;
            item.AdditionalIndicationText = info.AdditionalIndicationText;

            item.IsEnabled = info.IsEnabled;
            // Missing indicator values become empty strings. For example, a green value of 5
            // becomes "5" and a null red value becomes "".
            item.IndicatorGray = info.GrayIndicatorValue?.ToString() ?? "";
            item.IndicatorGreen = info.GreenIndicatorValue?.ToString() ?? "";
            item.IndicatorRed = info.RedIndicatorValue?.ToString() ?? "";
        }

        #endregion

        #region Private members MenuItem

        /// <summary>
        /// Visible root items come first, in the given root order, and all other visible infos
        /// follow in their own order. For example, with root order [B, A], hidden [C] and infos A,
        /// B, C, D, the result is B, A, D.
        /// </summary>
        private MenuItemViewModel[] BuildMenuItemsModels(
            ICollection<MenuItemInfo> menuItemsInfo,
            MenuItemModelId[] rootItemsOrder,
            MenuItemModelId[] hiddenItems,
            bool isContextMenu)
        {
            var result = new List<MenuItemViewModel>();

            foreach (var rootItemId in rootItemsOrder)
            {
                if (!hiddenItems.Contains(rootItemId))
                {
                    var itemInfo = menuItemsInfo
                                       .FirstOrDefault(item => item.Id == rootItemId);

                    // A root id that has no info is skipped.
                    if (itemInfo != null)
                    {
                        var model = CreateMenuItemModel(itemInfo, hiddenItems, isContextMenu);
                        result.Add(model);
                    }
                }
            }

            foreach (var info in menuItemsInfo
                                     .Where(info => !hiddenItems.Contains(info.Id) &&
                                                !rootItemsOrder.Contains(info.Id)))
            {
                var model = CreateMenuItemModel(info, hiddenItems, isContextMenu);
                result.Add(model);
            }

            return result.ToArray();
        }

        private static MenuItemViewModel CreateMenuItemModel(MenuItemInfo info, MenuItemModelId[] hiddenItems, bool isContextMenu)
        {
            var result = new MenuItemViewModel(info.Id)
            {
                HasIndicators = info.HasIndicators,
            };

            ApplyInfoToMenuItem(info, result, isContextMenu);

            return result;
        }

        #endregion

        #region Private members MenuManager

        /// <summary>
        /// Resolves a new manager instance from the container on each call and initialises it with
        /// the menu parameters before returning it.
        /// </summary>
        private IMenuManager GetMenuManager(MenuParameters menuParams)
        {
            var type = MenuConfiguration.GetMenuManagerType(menuParams.MenuId);
            var manager = (IMenuManager)_container.Resolve(type);

            manager.InitAsync(menuParams);
            return manager;
        }

        #endregion
    }
}
