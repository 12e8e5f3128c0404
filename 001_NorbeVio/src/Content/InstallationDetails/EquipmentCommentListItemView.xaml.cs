/*
 * Code-behind for a Grid-based list item whose layout is defined in XAML and compiled at build
 * time.
 */
using NorbeVio.Extensions;
using NorbeVio.Resource.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.InstallationDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EquipmentCommentListItemView : Grid
    {
        public EquipmentCommentListItemView()
        {
            // Builds the children declared in the XAML; without this call the grid stays empty.
            InitializeComponent();
        }
    }
}
