/*
 * XAML-compiled repeater view of PairedStatusItems whose constructor just loads its markup through
 * InitializeComponent.
 */
using NorbeVio.Content.StatusBar;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultilineStatusBar : RepeaterView<PairedStatusItems>
    {
        public MultilineStatusBar()
        {
            InitializeComponent();
        }
    }
}
