/*
 * Code-behind for a StackLayout whose XAML is compiled at build time; the constructor only loads
 * that markup.
 */
using NorbeVio.Core.Composition;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.ChecklistName
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChecklistNameView : StackLayout
    {
        public ChecklistNameView()
        {
            // Without this generated call, the children declared in the XAML are never created.
            InitializeComponent();
        }
    }
}
