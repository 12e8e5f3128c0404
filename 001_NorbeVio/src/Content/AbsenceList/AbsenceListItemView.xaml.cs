/*
 * Code-behind for a Grid view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.AbsenceList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AbsenceListItemView : Grid
    {
        public AbsenceListItemView()
        {
            // Builds the elements declared in the XAML; without this call the grid stays empty.
            this.InitializeComponent();
        }
    }
}
