/*
 * Lets the shared list search base use this control's SearchBox as its text entry; the view model
 * adds a hide-counted toggle that reruns the search and holds a scan command.
 */
using NorbeVio.Content.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.StockTaking
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StocktakingSearchBar : Controls.ListSearchBarBase
	{
	    public StocktakingSearchBar ()
		{
			InitializeComponent ();
		}

	    /// <summary>
	    /// Points the base class at the SearchBox declared in the XAML.
	    /// </summary>
	    protected override Controls.Form.SearchEntryBox SearchTextControl => SearchBox;
    }

    public class StocktakingSearchBarViewModel : SearchBarViewModelBase
    {
        private bool _hideCounted;
        private System.Windows.Input.ICommand _scanCommand;

        public bool HideCounted
        {
            get => _hideCounted;
            set
            {
                // The search runs again only when SetField reports the value changed.
                if (SetField(ref _hideCounted, value))
                {
                    OnExecuteSearch();
                }
            }
        }

        public System.Windows.Input.ICommand ScanCommand
        {
            get => _scanCommand;
            set => SetField(ref _scanCommand, value);
        }
    }
}
