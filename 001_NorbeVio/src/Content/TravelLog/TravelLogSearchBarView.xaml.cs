/*
 * Declares a compiled-XAML search bar view for the travel log and a view model that holds one
 * filter flag, with each change to the flag announced through an event carrying the new value.
 */
using System;
using NorbeVio.Content.Shared;
using NorbeVio.Controls;
using NorbeVio.Controls.Form;

using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.TravelLog
{
    /// <summary>
    /// Search bar for travel log.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TravelLogSearchBarView : ListSearchBarBase
    {
        public TravelLogSearchBarView()
        {
            InitializeComponent();
        }

        protected override SearchEntryBox SearchTextControl
        {
            get
            {
                return null;
            }
        }
    }

    /// <summary>
    /// View Model for travel log search bar.
    /// </summary>
    public class TravelLogSearchBarViewModel : SearchBarViewModelBase
    {
        private bool _showOnlyTripWithoutPurpose;
        /// <summary>
        /// Raised only from the ShowOnlyTripWithoutPurpose setter, with the flag's current value as
        /// its argument.
        /// </summary>
        public event EventHandler<NorbeVio.Shared.EventArgs<bool>> ShowTripsWithoutPurouseChanged;

        public bool ShowOnlyTripWithoutPurpose
        {
            get => _showOnlyTripWithoutPurpose;
            set
            {
                // The event fires only when SetField returns true, and its argument reads the
                // field after the call.
                if (SetField(ref _showOnlyTripWithoutPurpose, value))
                {
                    ShowTripsWithoutPurouseChanged?.Invoke(this, new NorbeVio.Shared.EventArgs<bool>(_showOnlyTripWithoutPurpose));
                }
            }
        }
    }
}
