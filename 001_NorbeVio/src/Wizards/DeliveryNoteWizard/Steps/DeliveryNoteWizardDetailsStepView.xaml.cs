/*
 * Code-behind for a wizard step view laid out as an AbsoluteLayout; its XAML is compiled ahead of
 * time and the constructor just loads that markup.
 */
using NorbeVio.Bll;
using NorbeVio.Bll.Constants;
using NorbeVio.Bll.Models;
using NorbeVio.Content.Templates;
using NorbeVio.Controls;
using Unity;
using Unity.Resolution;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Wizards.DeliveryNoteWizard.Steps
{
    using NorbeVio.Controls.Form;
    using NorbeVio.Resource.LocalizedStrings;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeliveryNoteWizardDetailsStepView : AbsoluteLayout
    {
        public DeliveryNoteWizardDetailsStepView()
        {
            // Builds the elements declared in this partial class's XAML; named elements stay null
            // until it has run.
            InitializeComponent();
        }
    }
}
