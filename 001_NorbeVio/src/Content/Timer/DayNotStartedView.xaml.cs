/*
 * Code-behind for a stack layout whose child elements are declared in its XAML markup.
 */
using NorbeVio.Controls.Form;
using NorbeVio.Resource.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Timer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DayNotStartedView : StackLayout
    {
        public DayNotStartedView()
        {
            // Builds the children from the compiled XAML, so they exist only after this call.
            InitializeComponent ();
        }
    }
}
