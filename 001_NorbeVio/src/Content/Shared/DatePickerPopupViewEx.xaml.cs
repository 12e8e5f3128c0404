/*
 * Code-behind for a Grid whose content comes entirely from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Shared {
    
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DatePickerPopupViewEx : Grid {
        
        public DatePickerPopupViewEx() {
            // Builds the XAML-declared children, so they exist as soon as construction returns.
            this.InitializeComponent();
        }
    }
}
