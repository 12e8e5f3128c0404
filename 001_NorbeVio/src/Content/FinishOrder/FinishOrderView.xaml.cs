using NorbeVio.Controls;
using NorbeVio.Controls.Form;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.FinishOrder
{
    /// <summary>
    /// View for finishing an order.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FinishOrderView : StackLayout
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FinishOrderView" /> class.
        /// </summary>
        public FinishOrderView() 
        { 
            // Builds the compiled XAML tree; the toolbar, rule list, picker and finish button
            // exist only after this call.
            InitializeComponent(); 
        }
    }
}
