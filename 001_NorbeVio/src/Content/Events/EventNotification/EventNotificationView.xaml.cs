/*
 * Code-behind for a stack layout whose children are declared in XAML, compiled at build time;
 * construction only loads that markup.
 */
using NorbeVio.Controls.Form;
using NorbeVio.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ResX = NorbeVio.Resource.LocalizedStrings;
using SharedGraficResx = NorbeVio.Resource.Graphics;

namespace NorbeVio.Content.Events.EventNotification
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventNotificationView : StackLayout
    {
        public EventNotificationView()
        {
            // Builds the child elements declared in the XAML; without this call the layout stays
            // empty.
            InitializeComponent();
        }
    }
}
