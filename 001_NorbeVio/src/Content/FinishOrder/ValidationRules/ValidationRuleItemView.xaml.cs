/*
 * Code-behind for a Grid whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.FinishOrder.ValidationRules
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ValidationRuleItemView : Xamarin.Forms.Grid
    {
        public ValidationRuleItemView()
        {
            // Loads the XAML-declared children; without this call the grid stays empty.
            InitializeComponent();
        }
    }
}
