/*
 * Code-behind for a Grid whose layout is defined in compiled XAML; the constructor only loads that
 * layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NorbeVio.Controls.Form;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Controls;

namespace NorbeVio.Content.Events.ContextDialogs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DismissalView : Grid
    {
        public DismissalView()
        {
            // Builds the children declared in XAML; without this call the grid stays empty.
            InitializeComponent();
        }
    }
}
