/*
 * Code-behind for a build-time-compiled XAML view with no added logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.MyTasks
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyTaskFormView
    {
        public MyTaskFormView()
        {
            // Creates the controls declared in the paired XAML.
            InitializeComponent();
        }
    }
}
