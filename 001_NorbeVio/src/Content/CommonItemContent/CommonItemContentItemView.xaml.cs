/*
 * A Grid-derived view whose layout is loaded from its compiled XAML when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.CommonItemContent
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommonItemContentItemView : Grid
    {
        public CommonItemContentItemView()
        {
            // Without this call the XAML-declared layout is never loaded.
            InitializeComponent();
        }
    }
}
