/*
 * Defines the order wizard's defect description step as a compiled XAML view and a view model
 * wrapping a defect info child. The view model copies the child's validity into its own IsValid,
 * starts the child with the wizard context's order and selected equipments, and writes the chosen
 * contract and defect details back into that context on save.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Content.DefectDescription.Base;
using NorbeVio.Content.DefectDescription.Order;
using NorbeVio.Core.Validation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Wizards.OrderWizard.Steps
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderWizardDefectDescriptionStepView
    {
        public OrderWizardDefectDescriptionStepView()
        {
            InitializeComponent();
        }
    }

    public class OrderWizardDefectDescriptionStepViewModel : WizardStepViewModel<OrderWizardController>
    {
        public OrderWizardDefectDescriptionStepViewModel(OrderWizardDefectInfoViewModel defectInfo)
        {
            DefectInfo = defectInfo;

            // IsValid is reassigned from the child each time the child reports a validity change.
            DefectInfo.SubscribeValidityChange(
                () => IsValid = DefectInfo.IsValid);
        }

        public OrderWizardDefectInfoViewModel DefectInfo { get; }

        public override void SaveDataToContext()
        {
            Context.WizardContext.SelectedContract = DefectInfo.SelectedContract;
            DefectInfo.SaveToOrder(Context.WizardContext.Order);
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();

            // The child receives the same order object that SaveDataToContext later writes into.
            await InitializeChildAsync(DefectInfo, new DefectInfoViewModelBase.NavigationData()
            {
                Order = Context.WizardContext.Order,
                OrderInstallations = Context.WizardContext.SelectedEquipments
            });
        }
    }
}
