/*
 * Code-behind for a Grid view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.MyTasks
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyTasksSchedulerOptionsView : Grid
    {
        public MyTasksSchedulerOptionsView()
        {
            // Builds the XAML-declared children; named elements stay unset until this call runs.
            InitializeComponent();
        }
    }
}
