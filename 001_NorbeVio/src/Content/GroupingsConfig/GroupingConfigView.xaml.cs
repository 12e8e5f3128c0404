/*
 * Code-behind for a Xamarin.Forms StackLayout whose content is declared in XAML that is compiled
 * at build time.
 */
namespace NorbeVio.Content.GroupingsConfig 
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroupingConfigView : StackLayout
    {
        
        public GroupingConfigView()
        {
            // Loads the XAML-declared children; without this call the layout has no content.
            this.InitializeComponent();
        }
    }
}
