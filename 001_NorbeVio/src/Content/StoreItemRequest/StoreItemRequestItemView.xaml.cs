/*
 * Code-behind for a compiled-XAML Grid whose constructor just loads the layout defined in markup.
 */
using System.Runtime.CompilerServices;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.StoreItemRequest
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StoreItemRequestItemView : Grid
    {
        public StoreItemRequestItemView()
        {
            // Named XAML elements stay null until this call creates them.
            InitializeComponent();
        }
    }
}
