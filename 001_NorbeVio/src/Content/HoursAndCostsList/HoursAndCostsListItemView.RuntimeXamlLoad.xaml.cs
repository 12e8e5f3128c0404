/*
 * Loads this Grid's XAML at runtime and then looks up the element named ContextMenuButton, so that
 * field stays null until LoadFromXaml has built the visual tree.
 */
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.HoursAndCostsList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HoursAndCostsListItemView : Grid
    {
        SvgCachedImage ContextMenuButton;
        
        private void __InitComponentRuntime()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::NorbeVio.Content.HoursAndCostsList.HoursAndCostsListItemView));
            ContextMenuButton = this.FindByName<global::FFImageLoading.Svg.Forms.SvgCachedImage>("ContextMenuButton");
        }
    }
}
