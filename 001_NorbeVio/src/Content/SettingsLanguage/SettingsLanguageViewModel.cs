/*
 * Backs the language settings screen with a fixed list of twelve locales and stores the chosen one
 * in shared preferences. Initialization sets the title, builds the list and marks the stored
 * locale as selected without triggering the setter's side effects. A later selection from the view
 * saves the new locale, asks the app to change language, refreshes the title and sends a
 * LanguageChangedMessage to other views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Menu;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Composition;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms;

namespace NorbeVio.Content.SettingsLanguage
{
    public class SettingsLanguageViewModel : NavigationContentViewModel<NullContext>
    {
        private readonly ISharedPreferences _sharedPreferences;

        private List<SettingsLanguageListItemViewModel> _items;
        private SettingsLanguageListItemViewModel _selectedItem;

        public List<SettingsLanguageListItemViewModel> Items
        {
            get => _items;
            private set => SetField(ref _items, value);
        }

        public SettingsLanguageListItemViewModel SelectedItem
        {
            get => _selectedItem;
            set
            {
                // The side effects run only when the value actually changes, and the title is
                // refreshed after ChangeLanguage has been called.
                if (SetField(ref _selectedItem, value))
                {
                    _sharedPreferences.ApplicationLanguage = value.Locale;
                    App.Current.ChangeLanguage();

                    RefreshTitle();

                    // Notify all views.
                    Messenger.Send(new LanguageChangedMessage());
                }
            }
        }

        public SettingsLanguageViewModel(MenuController menuController, ISharedPreferences sharedPreferences) : base(menuController)
        {
            _sharedPreferences = sharedPreferences;
        }

        protected override void Dispose(bool disposing)
        {
            // On UWP only, leaving this screen calls SetLanguage on the app before the base
            // disposal runs.
            if (Device.RuntimePlatform == Device.UWP)
            {
                App.Current.SetLanguage();
            }

            base.Dispose(disposing);
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();

            RefreshTitle();

            LoadItems();

            // The backing field is set directly so loading does not re-save the preference, change
            // language or send a message; First throws if the stored language matches none of the
            // twelve codes.
            _selectedItem = Items.First(i => i.Locale == _sharedPreferences.ApplicationLanguage);
            // Raised by hand so the view highlights the stored language.
            OnPropertyChanged(nameof(SelectedItem));
        }

        private void RefreshTitle()
        {
            NavigationBarVM.Title = SharedStrings.Settings_Language;
        }

        private void LoadItems()
        {
            // Each call builds a new list; display names are read from SharedStrings at that
            // moment, while the locale codes are fixed.
            Items = new List<SettingsLanguageListItemViewModel>
            {
                GetLanguageModel(SharedStrings.Settings_LanguageNorwegian, "nb-NO"),
                GetLanguageModel(SharedStrings.Settings_LanguageSwedish, "sv-SE"),
                GetLanguageModel(SharedStrings.Settings_LanguageDanish, "da-DK"),
                GetLanguageModel(SharedStrings.Settings_LanguageGerman, "de-DE"),
                GetLanguageModel(SharedStrings.Settings_LanguageEnglish, "en-GB"),
                GetLanguageModel(SharedStrings.Settings_LanguageFrenchBelgium, "fr-BE"),
                GetLanguageModel(SharedStrings.Settings_LanguageDutchBelgium, "nl-BE"),
                GetLanguageModel(SharedStrings.Settings_LanguageFinnish, "fi-FI"),
                GetLanguageModel(SharedStrings.Settings_LanguageHungarian, "hu-HU"),
                GetLanguageModel(SharedStrings.Settings_LanguageItalian, "it-IT"),
                GetLanguageModel(SharedStrings.Settings_LanguageSpanish, "es-ES"),
                GetLanguageModel(SharedStrings.Settings_LanguageCzech, "cs-CZ")
            };
        }

        /// <summary>
        /// Pairs a display name and locale with the icon LanguageUtility returns for that locale.
        /// </summary>
        private SettingsLanguageListItemViewModel GetLanguageModel(string name, string locale)
        {
            return new SettingsLanguageListItemViewModel(LanguageUtility.GetIcon(locale), name, locale);
        }
    }
}
