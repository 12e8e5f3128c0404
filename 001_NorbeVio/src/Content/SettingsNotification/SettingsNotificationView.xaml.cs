/*
 * A Xamarin.Forms view whose content comes entirely from its compiled XAML markup, with no
 * code-behind logic.
 */
using NorbeVio.Shared;
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.SettingsNotification
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsNotificationView : ContentView
    {
        public SettingsNotificationView()
        {
            // Creates the elements declared in the XAML; they don't exist until this call returns.
            InitializeComponent();
        }
    }
}
