/*
 * Code-behind for an AbsoluteLayout whose XAML markup is compiled at build time and loaded when
 * constructed.
 */
namespace NorbeVio.Wizards.EquipmentSite.Equipment.Steps
{
    using NorbeVio.Core.Composition;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EquipmentWizardGeneralStepView : AbsoluteLayout
    {
        public EquipmentWizardGeneralStepView()
        {
            // Builds the child elements from the compiled XAML; named elements stay null until
            // this call runs.
            this.InitializeComponent();
        }
    }
}
