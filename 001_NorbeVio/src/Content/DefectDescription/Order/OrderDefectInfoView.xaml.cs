/*
 * Code-behind for a Xamarin.Forms view whose layout comes from XAML compiled at build time.
 */
namespace NorbeVio.Content.DefectDescription.Order
{
    using NorbeVio.Core.Composition;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderDefectInfoView : ContentView
    {
        public OrderDefectInfoView()
        {
            // Builds the children declared in XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
