/*
 * Lets the user edit text against a dictionary by opening DictionaryInfoViewModel, either as a
 * navigation page or as a popup depending on which service this instance was built with, and
 * returns the text that the view model reports back.
 */
using System.Threading.Tasks;
using NorbeVio.Content.Dictionary;
using NorbeVio.Core.Enums;
using NorbeVio.Core.Navigation;
using NorbeVio.Shared;

namespace NorbeVio.Controls.Form
{
    public class DictionarySupport : IDictionarySupport
    {
        private readonly INavigationService _navigation;
        private readonly IDialogService _dialogService;

        /// <summary>
        /// An instance built with this constructor opens the dictionary screen through page
        /// navigation.
        /// </summary>
        public DictionarySupport(INavigationService navigation)
        {
          _navigation = navigation;
        }

        /// <summary>
        /// An instance built with this constructor opens the dictionary screen as a popup instead.
        /// </summary>
        public DictionarySupport(IDialogService dialogService)
        {
            _dialogService = dialogService;
        }

        public async Task<string> BuildText(DictionaryType dictionaryType, string initialText, int maxLength)
        {
            // The returned text comes only from the SetText callback completing this source, not
            // from the result of the navigation or popup call.
            var tcs = new TaskCompletionSource<string>();

            if (_navigation != null)
            {
                await _navigation.NavigateToAsync<DictionaryInfoViewModel, DictionaryInfoViewModel.NavigationData>(new DictionaryInfoViewModel.NavigationData()
                {
                    Text = initialText,
                    MaxLength = maxLength,
                    Type = dictionaryType,
                    PickerMode = false,
                    SetText = s => tcs.SetResult(s)
                });
            }
            else if (_dialogService != null)
            {
                await _dialogService.ShowPopupAsync<DictionaryInfoViewModel, DictionaryInfoViewModel.NavigationData>(new DictionaryInfoViewModel.NavigationData()
                {
                    Text = initialText,
                    MaxLength = maxLength,
                    Type = dictionaryType,
                    PickerMode = true,
                    SetText = s => tcs.SetResult(s)
                }, PopupStyles.Auto(), true);
        }

            // Stays pending until the view model invokes SetText.
            return await tcs.Task;
        }
    }
}
