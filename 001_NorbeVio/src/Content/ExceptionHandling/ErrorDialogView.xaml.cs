/*
 * Code-behind for a Xamarin.Forms ContentView whose layout comes entirely from its paired XAML.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.ExceptionHandling {
    
    
    public partial class ErrorDialogView : global::Xamarin.Forms.ContentView {
        public ErrorDialogView() {
            // Loads the elements declared in the XAML; without this call the view stays empty.
            this.InitializeComponent();
        }
    }
}
