/*
 * Backs a Grid whose layout is defined in XAML, compiled ahead at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.GroupingsConfig
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroupingConfigListItemView : Grid
    {
        public GroupingConfigListItemView ()
        {
            // Builds the children declared in markup; without this call the grid stays empty.
            InitializeComponent ();
        }
    }
}
