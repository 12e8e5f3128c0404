/*
 * Grid-based view whose contents come from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.MyTasks
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyTasksListFilterView : Grid
    {
        public MyTasksListFilterView()
        {
            // Without this call the XAML-defined children are never created.
            InitializeComponent();
        }
    }
}
