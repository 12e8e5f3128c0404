/*
 * Code-behind for a XAML-compiled RadioGroup of RadioButtonModel items, set up entirely by its
 * markup.
 */
using NorbeVio.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabHeaderControl : RadioGroup<RadioButtonModel>
    {
        public TabHeaderControl()
        {
            // Builds the elements declared in the paired XAML file.
            InitializeComponent();
        }
    }
}
