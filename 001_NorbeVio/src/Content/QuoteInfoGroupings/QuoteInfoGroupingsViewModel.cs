/*
 * Shows a quote order's grouping values for price editing and returns the edited prices to the
 * previous screen. On initialize it pairs each incoming GroupingValue with its running expense
 * from IQuoteOrderManager and wraps it in an item view model. On submit it copies each item's
 * Price back into the FixedPrice of the GroupingValue with the same name, then navigates back with
 * a ScreenResult. Cancel navigates back with no result, and since FixedPrice is written only on
 * submit, the values stay unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Models;
using NorbeVio.Content.QuoteInfo;
using NorbeVio.Controls;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.QuoteInfoGroupings;

public class QuoteInfoGroupingsViewModel : ContentViewModel<QuoteInfoGroupingsViewModel.NavigationData>
{
    private readonly IQuoteOrderManager _quoteOrderManager;
    /// <summary>
    /// Built in OnInitializeAsync and read by SubmitCommandHandler, so submit relies on
    /// initialization having run first.
    /// </summary>
    private List<QuoteInfoGroupingItemViewModel> _gropingItems;

    public QuoteInfoGroupingsViewModel(IQuoteOrderManager quoteOrderManager)
    {
        _quoteOrderManager = quoteOrderManager;

        CancelCommand = new CustomCommand(async () =>
        {
            await Navigation.NavigateBackAsync();
        });

        SubmitCommand = new CustomCommand(SubmitCommandHandler);
    }

    public ICommand SubmitCommand { get; set; }
    
    public ICommand CancelCommand { get; set; }

    public List<QuoteInfoGroupingItemViewModel> GropingItems
    {
        get => _gropingItems;
        set => SetField(ref _gropingItems, value);
    }

    protected override Task OnInitializeAsync()
    {
        Title = Context.Title;

        var items = new List<QuoteInfoGroupingItemViewModel>();
        
        var runningExpenses = _quoteOrderManager.GetGroupingRunningExpences(Context.QuoteOrderId, Context.Grouping);

        // One item is created per grouping value, in the same order and named by its Value; the
        // submit handler matches on that name.
        foreach (var groupingItem in Context.GroupingItems)
        {
            // A grouping with no running expense entry gets Expenses 0 through the
            // null-conditional fallback below.
            var groupingExpense = runningExpenses.FirstOrDefault(model => model.Grouping == groupingItem.Value);
            
            // A FixedPrice that GetDouble cannot turn into a number starts as 0.
            var price = NumberHelper.GetDouble(groupingItem.FixedPrice) ?? 0;
            
            // Items are editable in every mode except ViewMode.
            items.Add(new QuoteInfoGroupingItemViewModel(groupingItem.Value, groupingExpense?.Price ?? 0, price,
                Context.Mode != QuoteInfoMode.ViewMode));
        }

        GropingItems = items;

        return Task.CompletedTask;
    }

    private async Task SubmitCommandHandler()
    {
        foreach (var contextGroupingItem in Context.GroupingItems)
        {
            // Matching is by name. If two grouping values share the same Value, both receive the
            // price of the first matching item.
            var viewModel = GropingItems.First(model => model.Name == contextGroupingItem.Value);

            // This changes the GroupingValue objects that came in through NavigationData, so the
            // caller's own references also see the new prices.
            contextGroupingItem.FixedPrice = viewModel.Price.ToString();
        }

        await Navigation.NavigateBackAsync(new ScreenResult(Context.GroupingItems, Context.Grouping));
    }

    /// <summary>
    /// Handed back on submit: the same grouping collection, now carrying updated FixedPrice
    /// strings, together with the grouping it belongs to.
    /// </summary>
    public class ScreenResult
    {
        public ScreenResult(IReadOnlyCollection<GroupingValue> groupingItems, Bll.Enums.QuoteOrderGrouping grouping)
        {
            GroupingItems = groupingItems;
            Grouping = grouping;
        }

        public IReadOnlyCollection<GroupingValue> GroupingItems { get; }
        
        public Bll.Enums.QuoteOrderGrouping Grouping { get; set; }
    }
    
    /// <summary>
    /// Supplied by the caller when navigating here. QuoteOrderId and Grouping drive the
    /// running-expense lookup, and Mode decides whether items are editable.
    /// </summary>
    public class NavigationData
    {
        public NavigationData(string title, IReadOnlyCollection<GroupingValue> groupingItems, QuoteInfoMode mode,
            Bll.Enums.QuoteOrderGrouping grouping, int quoteOrderId)
        {
            Title = title;
            GroupingItems = groupingItems;
            Mode = mode;
            Grouping = grouping;
            QuoteOrderId = quoteOrderId;
        }
        
        public string Title { get; }
        
        public IReadOnlyCollection<GroupingValue> GroupingItems { get; }
        
        public Bll.Enums.QuoteOrderGrouping Grouping { get; set; }
        
        public int QuoteOrderId { get; }

        public QuoteInfoMode Mode { get; }
    }
}
