/*
 * Code-behind for a details view built from content sections declared in markup, each given a data
 * template in the constructor. The multiple-employee section keeps the picker it creates in a
 * field. That picker is wired to the view model's SelectMultipleEmployees event through a
 * BindingsWaitAllEventSync. The wiring is rebuilt both when the picker is created and when the
 * binding context changes, so it ends up attached whichever of the two happens last.
 */
using NorbeVio.Controls;
using NorbeVio.Controls.Form;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.HoursAndCostsDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HoursAndCostDetailsView : AbsoluteLayout
    {
        /// <summary>
        /// Holds the current wait so it can be unsubscribed before a new one replaces it; stays
        /// null while there is no matching view model or picker.
        /// </summary>
        private BindingsWaitAllEventSync _bindingSync;
        /// <summary>
        /// Null until the MultipleEmployeesSection template builds its content.
        /// </summary>
        private ListItemPicker _multipleEmployeePicker;

        public HoursAndCostDetailsView()
        {
            // Must run before the section assignments, since the sections come from markup and are
            // only set by this call.
            InitializeComponent();

            SelectOrderSection.ContentTemplate = CreateOrderTemplate();
            DateSection.ContentTemplate = CreateDateTemplate();
            EmployeeSection.ContentTemplate = CreateEmployeeTemplate();
            // Each time this template creates content, the field is pointed at the new picker and
            // the wait is rebuilt, so the wait always targets the newest picker.
            MultipleEmployeesSection.ContentTemplate = new DataTemplate(() =>
            {
                _multipleEmployeePicker = (ListItemPicker)CreateMultipleEmployeeTemplate().CreateContent();
                AttachMultipleEmployeePicker();
                return _multipleEmployeePicker;
            });
            GpsTravelLogSection.ContentTemplate = CreateTravelTimeLabelTemplate();
            SalarySection.ContentTemplate = CreateSalaryCodePickerTemplate();
            IncomeSection.ContentTemplate = CreateIncomeCategoryPickerTemplate();
            TravelDateSection.ContentTemplate = CreateTravelDateEditorTemplate();
            StartKmSection.ContentTemplate = CreateStartKmEditorTemplate();
            StopKmSection.ContentTemplate = CreateStopKmEditorTemplate();
            // Method groups act as factories, so each created content gets its own editor
            // instance.
            AmountNumericSection.ContentTemplate = new DataTemplate(CreateAmountDoubleEditor);
            AmountTimeSection.ContentTemplate = new DataTemplate(CreateAmountTimeEditor);
            TravelNumericDurationSection.ContentTemplate = new DataTemplate(CreateTravelDurationDoubleEditor);
            TravelTimeDurationSection.ContentTemplate = new DataTemplate(CreateTravelDurationTimeEditor);
            DistanceSection.ContentTemplate = new DataTemplate(CreateDistanceLabel);
            InfoSection.ContentTemplate = CreateInfoTextEditorTemplate();
            CreateDescriptionSection.ContentTemplate = CreateOrderDescriptionButtonTemplate();
            PricingInfoSection.ContentTemplate = CreatePricingInfoTemplate();
            // Each separator section gets its own template from a separate call.
            RateSeparatorSection.ContentTemplate = CreateSeparatorLineTemplate();
            RateSection.ContentTemplate = CreateRateEditorTemplate();
            OtherCostsSeparatorSection.ContentTemplate = CreateSeparatorLineTemplate();
            OtherCostsSection.ContentTemplate = CreateOtherCostsButtonTemplate();
            DriverLogSeparatorSection.ContentTemplate = CreateSeparatorLineTemplate();
            DriverLogSection.ContentTemplate = CreateDriversLogButtonTemplate();
            InfoButtonSeparatorSection.ContentTemplate = CreateSeparatorLineTemplate();
            InfoButtonSection.ContentTemplate = CreateInfoButtonTemplate();
            EquipmentPickerSection.ContentTemplate = CreateEquipmentPickerTemplate();
        }

        protected override void OnBindingContextChanged()
        {
            // The picker's wait is attached first, so it sees the bindings the base call passes on
            // to the child elements declared in markup.
            AttachMultipleEmployeePicker();
            base.OnBindingContextChanged();
        }

        /// <summary>
        /// The view model asks for the multiple-employee picker through its SelectMultipleEmployees
        /// event; the picker opens once its items, top items and selection are bound.
        /// </summary>
        private void AttachMultipleEmployeePicker()
        {
            // Dropping the old wait first keeps a previous view model's event from still opening
            // the picker, and stops double subscriptions when both attach paths run.
            _bindingSync?.Unsubscribe();
            _bindingSync = null;
            // If either condition fails, no wait remains after this method.
            if (BindingContext is HoursAndCostDetailsViewModel viewModel && _multipleEmployeePicker != null)
            {
                // The local copy makes the open action target the picker this wait was built for,
                // even if the field is later replaced.
                var picker = _multipleEmployeePicker;
                _bindingSync = new BindingsWaitAllEventSync(picker, new[]
                    {ListItemPicker.ItemsSourceProperty.PropertyName, ListItemPicker.TopItemsSourceProperty.PropertyName, ListItemPicker.SelectedItemsProperty.PropertyName},
                    trigger => viewModel.SelectMultipleEmployees += trigger,
                    trigger => viewModel.SelectMultipleEmployees -= trigger,
                    () => picker.OpenPicker());
            }
        }
    }
}
