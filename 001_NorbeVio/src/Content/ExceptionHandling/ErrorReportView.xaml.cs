/*
 * Code-behind for a view whose XAML is compiled at build time; its constructor only loads that
 * markup.
 */
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.ExceptionHandling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ErrorReportView : ContentView
    {
        public ErrorReportView ()
        {
            // Builds the child elements declared in the XAML, so named elements exist only after
            // this call.
            InitializeComponent ();
        }
    }
}
