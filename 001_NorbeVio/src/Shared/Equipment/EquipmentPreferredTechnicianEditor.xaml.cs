/*
 * Code-behind for an AbsoluteLayout whose content is defined in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Shared.Equipment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EquipmentPreferredTechnicianEditor : AbsoluteLayout
    {
        public EquipmentPreferredTechnicianEditor()
        {
            // Named XAML elements stay null until this generated call builds them.
            InitializeComponent();
        }
    }
}
