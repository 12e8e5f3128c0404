/*
 * Code-behind for the list options grid view; its constructor only builds the compiled XAML
 * layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Events.ListOptions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventListOptionsView : Grid
    {
        public EventListOptionsView()
        {
            InitializeComponent();
        }
    }
}
