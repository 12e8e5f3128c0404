using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.InstallationList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstallationListItemView : Grid
    {
        /// <summary>
        /// Row view for one installation or site; its layout and bindings come from the compiled
        /// XAML, and this class only loads it.
        /// </summary>
        public InstallationListItemView()
        {
            this.InitializeComponent();
        }
    }
}
