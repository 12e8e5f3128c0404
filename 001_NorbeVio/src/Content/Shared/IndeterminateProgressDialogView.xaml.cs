/*
 * Code-behind for the indeterminate progress dialog; its constructor only loads the compiled XAML
 * layout.
 */
using NorbeVio.Controls;
using NorbeVio.Core.Composition;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Shared
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IndeterminateProgressDialogView
    {
        public IndeterminateProgressDialogView()
        {
            InitializeComponent();
        }
    }
}
