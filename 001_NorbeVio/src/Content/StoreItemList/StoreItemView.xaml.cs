/*
 * Code-behind for a Grid-based view whose layout is declared in XAML, which is compiled at build
 * time.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.StoreItemList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public partial class StoreItemView : Grid
    {
        public StoreItemView()
        {
            // Builds the child elements from the XAML; named elements are unset until this call
            // runs.
            InitializeComponent();
        }
    }
}
