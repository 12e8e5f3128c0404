/*
 * Code-behind for a Grid-based view whose XAML is compiled at build time; the constructor only
 * builds the markup-defined content.
 */
using NorbeVio.Controls.Form;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.DefectDescription.Order
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderMenuDefectDescriptionView : Grid
    {
        #region Constructors

        public OrderMenuDefectDescriptionView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
