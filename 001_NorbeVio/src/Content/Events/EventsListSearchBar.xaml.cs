/*
 * Code-behind for a Grid-based events search bar; the constructor only loads its compiled XAML
 * layout.
 */
using NorbeVio.Resource.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Events
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventsListSearchBar : Grid
    {
        public EventsListSearchBar()
        {
            InitializeComponent();
        }
    }
}
