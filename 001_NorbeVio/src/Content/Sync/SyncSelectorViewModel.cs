/*
 * Shows a picker of names taken from the navigation context, takes a password, and returns the
 * result by navigating back with the same context object. Initialization turns each name into a
 * picker item keyed by its position, preselects the first one, and resets the context's selection
 * to id -1 with an empty password. OK writes the chosen id and password and sets IsSuccess; Cancel
 * returns without writing either.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NorbeVio.Bll.Models;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Sync.BufferObjects;
using System.Linq;
using System.Windows.Input;

namespace NorbeVio.Content.Sync
{
    public class SyncSelectorViewModel : ContentViewModel<SyncSelectorContext>
    {
        #region Fields

        private List<PickerItemModel> _nameList;
        private PickerItemModel _selectedName;
        private string _password;

        #endregion

        #region Bindable Properties

        public List<PickerItemModel> NameList
        {
            get => _nameList;
            set => SetField(ref _nameList, value);
        }

        public PickerItemModel SelectedName
        {
            get => _selectedName;
            set => SetField(ref _selectedName, value);
        }

        public string Password
        {
            get => _password;
            set => SetField(ref _password, value);
        }

        /// <summary>
        /// Each read of this property creates a new command instance.
        /// </summary>
        public ICommand OkCommand => new CustomCommand(OnOkCommandExecuted);

        public ICommand CancelCommand => new CustomCommand(OnCancelCommandExecuted);

        #endregion

        #region Life Cycle

        protected override Task OnInitializeAsync()
        {
            Title = Context.IsCompanySelector ? SharedStrings.Sync_SelectCompany : SharedStrings.Sync_SelectUser;
            var nameList = new List<PickerItemModel>();
            // If the context list is null, the lifted comparison is false, so the loop never runs
            // and the picker stays empty.
            for (int i = 0; i < Context.NameList?.Count; i++)
            {
                var item = Context.NameList[i];
                nameList.Add(new PickerItemModel(i, item));
            }
            NameList = nameList;
            // On an empty list FirstOrDefault gives null, which OK later turns into id -1.
            SelectedName = (NameList?.FirstOrDefault());
            Context.SelectedName = new HandymanUser(-1, string.Empty);

            return Task.FromResult(false);
        }

        #endregion

        #region Tasks

        private async Task OnOkCommandExecuted()
        {
            // The id is the picker index, plus 2 in company mode: the third entry (index 2) gives
            // 4 for a company and 2 for a user; no selection gives -1.
            var id = SelectedName != null ? (Context.IsCompanySelector) ? (int)SelectedName.Id + 2 : (int)SelectedName.Id : -1;
            Context.SelectedName = new HandymanUser(id, Password);
            Context.IsSuccess = true;
            await Navigation.NavigateBackAsync(Context);
        }

        private async Task OnCancelCommandExecuted()
        {
            // Cancel leaves the id -1 selection set during initialization and does not touch
            // IsSuccess.
            await Navigation.NavigateBackAsync(Context);
        }

        #endregion
    }
}
