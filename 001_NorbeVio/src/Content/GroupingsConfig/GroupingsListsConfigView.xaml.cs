/*
 * Code-behind for an AbsoluteLayout whose content is declared in compiled XAML, with no logic of
 * its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.GroupingsConfig
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroupingsListsConfigView : AbsoluteLayout
    {
        public GroupingsListsConfigView()
        {
            // Loads the children declared in XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
