/*
 * View model for the installation search bar, which chooses the field the search text applies to:
 * Id, Name, SerialNo or All. The four buttons are registered with a RadioGroupController, so only
 * one can be toggled at a time. The constructor preselects All and then listens for selection
 * changes, calling the base class's OnExecuteSearch when the selection changes.
 * SelectedSearchField converts between the selected button and the SearchField value stored in its
 * Tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Models.SearchParameters;
using NorbeVio.Content.Shared;
using NorbeVio.Controls;
using NorbeVio.Core;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms;

namespace NorbeVio.Content.InstallationList
{
    public class InstallationListSearchBarViewModel : SearchBarViewModelBase
    {
        /// <summary>
        /// This controller holds the selection state; SelectedSearchField and SearchInRadioItem
        /// both read from it instead of keeping their own copy.
        /// </summary>
        private readonly RadioGroupController _radioGroupController;
        private ICommand _scanCommand;
        private ICommand _clearSearchCommand;
        private List<ToggleButtonViewModel> _searchFileds;

        #region Commands

        public ICommand ScanCommand
        {
            get => _scanCommand;
            set => SetField(ref _scanCommand, value);
        }
        
        /// <summary>
        /// The command is created on first access and cached, so the same instance is returned from
        /// then on.
        /// </summary>
        public ICommand ClearSearchCommand => _clearSearchCommand ?? (_clearSearchCommand = new CustomCommand(ClearSearch));

        #endregion

        #region Commands implementations

        private Task ClearSearch()
        {
            // Only SearchText is reset here; the method finishes at once with a completed task.
            SearchText = String.Empty;
            return Task.CompletedTask;
        }

        #endregion

        #region Properties

        public List<ToggleButtonViewModel> SearchFileds
        {
            get => _searchFileds;
            set => SetField(ref _searchFileds, value);
        }
        
        public InstallationSearchParameters.SearchField SelectedSearchField
        {
            // If no item is selected, the result falls back to All. The cast assumes every Tag is
            // a SearchField.
            get => (InstallationSearchParameters.SearchField) (_radioGroupController.SelectedItem?.Tag ?? InstallationSearchParameters.SearchField.All);
            // The setter toggles the first radio item whose Tag equals the value. First throws
            // InvalidOperationException if no item has that tag.
            set => _radioGroupController.RadioItems.First(item => (InstallationSearchParameters.SearchField) item.Tag == value).IsToggled = true;
        }
        
        public IRadioItemModel SearchInRadioItem => _radioGroupController.SelectedItem;

        #endregion

        public ToggleButtonViewModel IdButton { get; }
        public ToggleButtonViewModel NameButton { get; }
        public ToggleButtonViewModel SerialNoButton { get; }
        public ToggleButtonViewModel AllButton { get; }

        public InstallationListSearchBarViewModel()
        {
            _radioGroupController = new RadioGroupController();
            
            _radioGroupController.AddRadioItem(IdButton = new ToggleButtonViewModel
            {
                Text = SharedStrings.InstallationListSearch_Button_Id,
                Tag = InstallationSearchParameters.SearchField.Id
            });
            
            _radioGroupController.AddRadioItem(NameButton = new ToggleButtonViewModel
            {
                Text = SharedStrings.InstallationListSearch_Button_Name,
                Tag = InstallationSearchParameters.SearchField.Name
            });
            
            _radioGroupController.AddRadioItem(SerialNoButton = new ToggleButtonViewModel
            {
                Text = SharedStrings.InstallationListSearch_Button_SerialNo,
                Tag = InstallationSearchParameters.SearchField.SerialNo
            });
            
            _radioGroupController.AddRadioItem(AllButton = new ToggleButtonViewModel
            {
                Text = SharedStrings.InstallationListSearch_Button_All,
                Tag = InstallationSearchParameters.SearchField.All
            });

            // All is selected before the listener below is attached, so this initial selection
            // does not start a search.
            _radioGroupController.SelectedItem = AllButton;

            // Each later change of SelectedItem, made by a user toggle or the SelectedSearchField
            // setter, runs the search again.
            _radioGroupController.ListenTo<ToggleButtonViewModel>(this, nameof(RadioGroupController.SelectedItem), item => OnExecuteSearch());
        }
    }
}
