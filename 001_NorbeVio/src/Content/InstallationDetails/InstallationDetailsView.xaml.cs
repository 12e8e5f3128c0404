using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.InstallationDetails{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstallationDetailsView : AbsoluteLayout{
        /// <summary>
        /// Code-behind only loads the XAML; behavior comes from the bound view model.
        /// </summary>
        public InstallationDetailsView(){
            // Must run first so named elements like Layout and FabGrid exist.
            InitializeComponent();
        }
    }
}
