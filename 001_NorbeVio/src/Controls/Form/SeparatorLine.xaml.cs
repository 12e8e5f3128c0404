/*
 * Code-behind for a XAML-compiled separator view whose constructor only loads its XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Controls.Form
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SeparatorLine : View
    {
        public SeparatorLine()
        {
            InitializeComponent();
        }
    }
}
