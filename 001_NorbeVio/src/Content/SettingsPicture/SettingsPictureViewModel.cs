/*
 * Lets the user pick a picture size from a fixed default list and saves the chosen entry's key in
 * shared preferences. OnInitializeAsync fills PictureSizes first and then sets a selection. It
 * picks the entry whose key matches the stored preference, or the first entry when nothing is
 * stored. That assignment goes through the SelectedPictureSize setter, so the selected key is
 * written back to preferences.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace NorbeVio.Content.SettingsPicture
{
    public class SettingsPictureViewModel : NavigationContentViewModel<NullContext>
    {
        private readonly ISharedPreferences _sharedPreferences;

        private PictureSize _SelectedPictureSize;
        public PictureSize SelectedPictureSize
        {
            get { return _SelectedPictureSize; }
            set
            {
                if (SetField(ref _SelectedPictureSize, value))
                {
                    // A stored key that matches no entry leaves the selection null, and this check
                    // keeps that null from overwriting the stored preference.
                    if (_SelectedPictureSize != null)
                        _sharedPreferences.PictureSize = _SelectedPictureSize.Key;
                }
            }
        }

        private ObservableCollection<PictureSize> _PictureSizes;
        public ObservableCollection<PictureSize> PictureSizes
        {
            get => _PictureSizes;
            set => SetField(ref _PictureSizes, value);
        }

        public SettingsPictureViewModel(
            MenuController menuController,
            ISharedPreferences sharedPreferences
            ) : base(menuController)
        {
            NavigationBarVM.Title = SharedStrings.Settings_Picture_Title;
            _sharedPreferences = sharedPreferences;
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();

            PictureSizes = new ObservableCollection<PictureSize>(PictureSize.DefaultPictureSizes);
            if (_sharedPreferences.PictureSize != null)
            {
                SelectedPictureSize = PictureSizes.FirstOrDefault(x => x.Key == _sharedPreferences.PictureSize);
            }
            else
            {
                // With no stored size, the first default becomes selected and, through the setter,
                // is saved as the preference.
                SelectedPictureSize = PictureSizes.FirstOrDefault();
            }
        }

    }
}
