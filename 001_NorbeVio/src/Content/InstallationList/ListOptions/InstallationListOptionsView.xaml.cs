using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.InstallationList.ListOptions
{
    /// <summary>
    /// Installation list options form
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstallationListOptionsView : Grid
    {
        /// <summary>
        /// Initializes <see cref="InstallationListOptionsView"/>
        /// </summary>
        public InstallationListOptionsView()
        {
            // This must run first: it builds the toolbar and check boxes from the XAML, and their
            // bindings resolve against whatever BindingContext is set later.
            InitializeComponent();
        }
    }
}
