/*
 * Shows a trip's cost entries as a list. Initialization maps each TravelLogCost from the
 * navigation context into a CostItemViewModel, replaces Items with the result and reports the
 * total count. Sorting info is hidden, and no item gets context menu parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Models.TravelLog;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.TripDetails
{
    public class CostDetailsViewModel : ListViewModel<CostItemViewModel, CostDetailsViewModel.NavigationData>
    {
        public CostDetailsViewModel(ISharedPreferences sharedPreferences, MenuController menuController,
            ISettingsManager settingsManager)
            : base(sharedPreferences, menuController, settingsManager)
        {
            ListInfoBarViewModel.ShowSortingInfo = false;
            ReloadOnSortingChanged = true;
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();
            await UpdateItemsAsync(false);
        }

        protected override Task UpdateItemsImplAsync()
        {
            // Rebuilds the whole collection from the context on each call, so an empty cost
            // sequence gives an empty list and a count of 0.
            Items = new ObservableRangeCollection<CostItemViewModel>(Context.CostItems
                .Select(cost => new CostItemViewModel(this, cost)));
            UpdateTotalItemsCount(Items.Count);
            // All the work is synchronous, so an already completed task is returned.
            return Task.FromResult(false);
        }

        protected override MenuParameters GetListItemMenuParameters(CostItemViewModel itemViewModel)
        {
            // Returning null means no item receives menu parameters.
            return null;
        }

        protected override string ListItemNamePlural => SharedStrings.TripDetails_ListItemName_Pl;

        protected override string ListItemNameSingular => SharedStrings.TripDetails_ListItemName_Si;

        /// <summary>
        /// An immutable comment and amount pair, set only through the constructor.
        /// </summary>
        public class MockCostDetails
        {
            public MockCostDetails(string comment, int amount)
            {
                Comment = comment;
                Amount = amount;
            }

            public string Comment { get; }
            public int Amount { get; }
        }

        public class NavigationData
        {
            /// <summary>
            /// Stores the sequence reference as given; it is enumerated again each time the items
            /// are rebuilt.
            /// </summary>
            public NavigationData(IEnumerable<TravelLogCost> costItems)
            {
                CostItems = costItems;
            }

            public IEnumerable<TravelLogCost> CostItems { get; }
        }
    }
}
