using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.InstallationDetails{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstallationDetailsView : AbsoluteLayout{
        /// <summary>
        /// Loads the XAML and sets the item and content templates built in code; behavior comes
        /// from the bound view model.
        /// </summary>
        public InstallationDetailsView(){
            // Must run first so named elements like Layout and FabGrid exist.
            InitializeComponent();
            ContractList.ItemTemplate = CreateServiceAndRepairItemTemplate();
            EquipmentActionsView.ContentTemplate = CreateEquipmentActionsTemplate();
            CommentsView.ContentTemplate = CreateCommentsTemplate();
        }
    }
}
