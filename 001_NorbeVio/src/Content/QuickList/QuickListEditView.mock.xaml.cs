/*
 * Code-behind for a Grid-based editing view whose XAML is compiled ahead of time and loaded by the
 * constructor.
 */
using NorbeVio.Controls.Form;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.QuickList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuickListEditView : Grid
    {
        public QuickListEditView()
        {
            InitializeComponent();
        }
    }
}
