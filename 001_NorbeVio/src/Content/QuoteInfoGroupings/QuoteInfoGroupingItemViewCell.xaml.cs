using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.QuoteInfoGroupings
{
    /// <summary>
    /// The view cell to view item inside the QuoteInfoGroupingList.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuoteInfoGroupingItemViewCell : ViewCell
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public QuoteInfoGroupingItemViewCell()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handle when the content box clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event parameters.</param>
        private void OnTapped(object sender, EventArgs e)
        {
            // PriceEditor is InputTransparent, so it never receives the tap itself; the full-row
            // ContentView catches it and forwards here. Only recognizer index 0 is used, and a
            // non-tap recognizer there does nothing.
            var tapGestureRecognizer = (PriceEditor.GestureRecognizers[0] as TapGestureRecognizer);
            tapGestureRecognizer?.Command.Execute(null);
        }
    }
}
