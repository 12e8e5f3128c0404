/*
 * Code-behind for a Grid view whose layout is defined in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace NorbeVio.Wizards.DeliveryNoteWizard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeliveryNoteTypeItemView : Grid
    {
        public DeliveryNoteTypeItemView()
        {
            // Builds the XAML-defined children; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
