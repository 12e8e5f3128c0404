/*
 * Holds one language entry's icon, display name and locale, set by the constructor and left
 * publicly settable afterwards.
 */
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Content.SettingsLanguage
{
    public class SettingsLanguageListItemViewModel : ViewModelBase
    {
        public string LanguageIcon { get; set; }
        public string LanguageName { get; set; }
        public string Locale { get; set; }

        /// <summary>
        /// Arguments are stored exactly as given, with no null, empty or locale-format checks.
        /// </summary>
        public SettingsLanguageListItemViewModel(string icon, string name, string locale)
        {
            LanguageIcon = icon;
            LanguageName = name;
            Locale = locale;
        }
    }
}
