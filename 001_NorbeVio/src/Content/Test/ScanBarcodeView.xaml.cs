/*
 * Code-behind for a XAML-compiled view whose constructor only loads the components defined in
 * XAML.
 */
using NorbeVio.Content.Test;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Test
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScanBarcodeView
    {
        public ScanBarcodeView()
        {
            InitializeComponent();
        }
    }
}
