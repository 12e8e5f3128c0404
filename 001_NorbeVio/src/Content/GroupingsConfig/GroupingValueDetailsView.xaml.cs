/*
 * Code-behind for a StackLayout whose child views are declared in the paired XAML and built by the
 * constructor.
 */
using NorbeVio.Converters;
using NorbeVio.Core.Composition;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.GroupingsConfig
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroupingValueDetailsView : StackLayout
    {
        public GroupingValueDetailsView()
        {
            // Named XAML elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
