/*
 * View model for a screen where the user picks one of three detail levels for a quote summary
 * report. The opening screen passes a NavigationData holding the current level and a callback.
 * OnInitializeAsync preselects the list item whose Id matches that level. Submit awaits the
 * callback with the chosen level and then navigates back. Cancel only navigates back.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Content.SharedListItems;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorbeVio.Content.QuoteSummaryReport
{
    public class QuoteSummaryReportSettingsViewModel : ContentViewModel<QuoteSummaryReportSettingsViewModel.NavigationData>
    {
        private ListItemPickerViewModelBase _selectedDocumentDetails;

        /// <summary>
        /// Fixed list of three options built in the constructor; each item's Id is the int value of
        /// a QuoteOrderDocumentDetails member.
        /// </summary>
        public List<ListItemPickerViewModelBase> DocumentDetailsItems { get; }

        public ListItemPickerViewModelBase SelectedDocumentDetails
        {
            get => _selectedDocumentDetails;
            set => SetField(ref _selectedDocumentDetails, value);
        }

        public ICommand SubmitCommand => new CustomCommand(async () => await SaveAsync());

        public ICommand CancelCommand => new CustomCommand(async () => await CancelAsync());



        private async Task CancelAsync()
        {
            await Navigation.NavigateBackAsync();
        }

        private async Task SaveAsync()
        {
            if (Context?.SubmitCallback != null)
            {
                // The Id cast reverses the int cast used when building DocumentDetailsItems, so
                // choosing the TotalsAndGrandTotal item passes TotalsAndGrandTotal; the callback
                // is awaited so it finishes before the screen closes.
                await Context.SubmitCallback((QuoteOrderDocumentDetails)SelectedDocumentDetails.Id);
            }


            await Navigation.NavigateBackAsync();
        }



        /// <summary>
        /// Arguments from the opening screen: the level to preselect and the handler that receives
        /// the chosen level.
        /// </summary>
        public class NavigationData
        {
            public QuoteOrderDocumentDetails DocumentDetails { get; set; }

            public Func<QuoteOrderDocumentDetails, Task> SubmitCallback { get; set; }

            public NavigationData(QuoteOrderDocumentDetails documentDetails, Func<QuoteOrderDocumentDetails, Task> submitCallback)
            {
                DocumentDetails = documentDetails;
                SubmitCallback = submitCallback;
            }
        }



        public QuoteSummaryReportSettingsViewModel()
        {
            Title = SharedStrings.Report_Show;

            DocumentDetailsItems = new List<ListItemPickerViewModelBase>
            {
                new ListItemPickerViewModelBase((int)QuoteOrderDocumentDetails.GrandTotal, string.Empty, SharedStrings.QuoteInfo_DescriptionTotal),
                new ListItemPickerViewModelBase((int)QuoteOrderDocumentDetails.TotalsAndGrandTotal, string.Empty, SharedStrings.QuoteInfo_DescriptionHoursMaterialsTotal),
                new ListItemPickerViewModelBase((int)QuoteOrderDocumentDetails.AllDetailsAndTotalsAndGrandTotal, string.Empty, SharedStrings.QuoteInfo_AllDetails)
            };
        }

        protected override Task OnInitializeAsync()
        {
            // Initialize the property with the value passed through the Navigation Params
            _selectedDocumentDetails = DocumentDetailsItems.First(item => item.Id == (int)Context.DocumentDetails);
            // The backing field was set directly, so the notification is raised here for bindings
            // to show the preselected item; First throws if the passed level matches none of the
            // three items.
            OnPropertyChanged(nameof(SelectedDocumentDetails));

            // No asynchronous work is done here, so an already completed task is returned.
            return Task.FromResult(false);
        }
    }
}
