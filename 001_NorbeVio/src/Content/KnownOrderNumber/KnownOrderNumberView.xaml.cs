/*
 * Code-behind for a StackLayout view whose XAML markup is compiled at build time.
 */
using NorbeVio.Core.Composition;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.KnownOrderNumber
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KnownOrderNumberView : StackLayout
    {
        public KnownOrderNumberView()
        {
            // Builds the children declared in the XAML; they do not exist before this call.
            InitializeComponent();
        }
    }
}
