/*
 * Code-behind for a service-tasks view that inherits CommonItemContentView behavior and only adds
 * loading of its compiled XAML layout.
 */
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.CommonItemContent
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommonItemContentServiceTasksView : CommonItemContentView
    {
        public CommonItemContentServiceTasksView()
        {
            InitializeComponent();
        }
    }
}
