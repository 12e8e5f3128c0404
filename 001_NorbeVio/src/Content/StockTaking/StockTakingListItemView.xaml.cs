/*
 * Shows one stock-taking list row as a Grid and opens its AmountEditor's value picker whenever the
 * bound StockTakingListItemViewModel raises RequestsCountValue. The view tracks the single view
 * model it has subscribed to, so each change of binding context first detaches the old one before
 * attaching the new.
 */
namespace NorbeVio.Content.StockTaking
{
    
        using global::System;
        using global::System.Collections.Generic;
        using global::System.Linq;
        using global::System.Text;
        using global::System.Threading.Tasks;
        using global::NorbeVio.Core;
        using global::NorbeVio.Resource;
        using global::NorbeVio.Resource.Graphics;
        using global::Syncfusion.DataSource;
        using global::Syncfusion.DataSource.Extensions;
        using global::Xamarin.Forms;
        using global::Xamarin.Forms.Xaml;
        [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
        public partial class StockTakingListItemView : global::Xamarin.Forms.Grid
        {
            public StockTakingListItemView()
            {
                // Builds the XAML-declared children, including AmountEditor, which the event
                // handler needs before any request can arrive.
                this.InitializeComponent();
            }
            /// <summary>
            /// The view model currently subscribed to; null when the binding context is not a
            /// StockTakingListItemViewModel.
            /// </summary>
            private StockTakingListItemViewModel boundViewModel;
            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();
    
                if (boundViewModel != null)
                {
                    boundViewModel.RequestsCountValue -= TapGestureRecognizer_OnTapped;
                    // Cleared so a binding context of another type leaves no subscription
                    // recorded.
                    boundViewModel = null;
                }
                if (BindingContext is StockTakingListItemViewModel viewModel)
                {
                    // The previous view model's handler is removed above, so only the current
                    // view model's request opens the picker, once.
                    viewModel.RequestsCountValue += TapGestureRecognizer_OnTapped;
                    boundViewModel = viewModel;
                }
            }
            /// <summary>
            /// Runs for the view model's RequestsCountValue event; sender and event arguments are
            /// ignored.
            /// </summary>
            private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
            {
                // Opens the picker by running the editor's command with no parameter.
                AmountEditor.OpenValuePicker.Execute(null);
            }
        }
    }
