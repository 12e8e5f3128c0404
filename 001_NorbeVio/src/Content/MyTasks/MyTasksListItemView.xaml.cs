/*
 * Code-behind for a Grid list item whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.MyTasks
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyTasksListItemView : Grid
    {
        public MyTasksListItemView ()
        {
            // Loads the XAML-declared children; without it the grid stays empty.
            InitializeComponent ();
        }
    }
}
