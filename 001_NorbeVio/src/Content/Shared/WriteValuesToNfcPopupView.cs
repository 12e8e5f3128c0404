/*
 * Grid-based view that builds its content by calling InitializeComponent on construction.
 */
namespace NorbeVio.Content.Shared
{
    using Xamarin.Forms;

    public partial class WriteValuesToNfcPopupView : Grid
    {
        public WriteValuesToNfcPopupView()
        {
            InitializeComponent();
        }
    }
}
