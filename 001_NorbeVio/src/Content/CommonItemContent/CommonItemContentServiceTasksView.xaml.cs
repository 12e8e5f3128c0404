using Syncfusion.XForms.Buttons;
using Xamarin.Forms;

namespace NorbeVio.Content.CommonItemContent
{
    /// <summary>
    /// Service-task view reuses the shared item view unchanged; it exists as a separate type to be
    /// referenced on its own.
    /// </summary>
    public class CommonItemContentServiceTasksView : CommonItemContentView
    {
        public CommonItemContentServiceTasksView()
        {
        }
    }
}
