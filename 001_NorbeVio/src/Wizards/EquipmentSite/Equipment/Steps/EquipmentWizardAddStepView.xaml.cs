/*
 * A StackLayout view whose layout is compiled from its XAML markup, with a constructor that does
 * nothing beyond building that markup.
 */
using NorbeVio.Controls;
using NorbeVio.Controls.Form;
using NorbeVio.Core.Composition;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared.Equipment;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Wizards.EquipmentSite.Equipment.Steps
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EquipmentWizardAddStepView : StackLayout
    {
        public EquipmentWizardAddStepView()
        {
            // Creates the child elements declared in the XAML; without this call the StackLayout
            // stays empty.
            InitializeComponent();
        }
    }
}
