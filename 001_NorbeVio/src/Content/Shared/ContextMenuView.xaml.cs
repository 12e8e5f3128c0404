/*
 * Code-behind for a XAML-compiled context menu view built on MenuViewBase.
 */
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Shared
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContextMenuView : MenuViewBase
    {
        public ContextMenuView()
        {
            // Builds the view's content and elements from its compiled XAML markup.
            InitializeComponent();
        }
    }
}
