/*
 * Holds one grouping row for display: name, expenses and enabled flag are fixed at construction,
 * while Price keeps a setter so the row can be edited.
 */
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Content.QuoteInfoGroupings;

public class QuoteInfoGroupingItemViewModel : ViewModelBase
{
    public QuoteInfoGroupingItemViewModel(string name, double expenses, double price, bool isEnabled)
    {
        Name = name;
        Expenses = expenses;
        Price = price;
        IsEnabled = isEnabled;
    }
    
    public string Name { get; }

    public double Expenses { get; }

    public double Price { get; set; }
    
    public bool IsEnabled { get; }
}
