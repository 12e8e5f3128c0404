/*
 * Builds the detail screen for one hours-and-costs entry as a three-row Xamarin.Forms grid: a
 * toolbar, a status bar and the form. Every control is bound by property name to
 * HoursAndCostDetailsViewModel, and view model flags decide which controls are visible and
 * enabled. Form() runs once in the constructor and keeps the multi-employee picker in a field.
 * OnBindingContextChanged uses that field to connect the view model's SelectMultipleEmployees
 * event to opening the picker. Each new binding context drops the previous connection before
 * creating a new one.
 */
using NorbeVio.Bll;
using NorbeVio.Content.SharedListItems;
using NorbeVio.Controls;
using NorbeVio.Controls.Form;
using NorbeVio.Controls.Form.Groupings;
using NorbeVio.Controls.Form.ValuePicker;
using NorbeVio.Converters;
using NorbeVio.Resource;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;
using NorbeVio.Shared.Pricing;
using Xamarin.Forms;
using Constants = NorbeVio.Bll.Constants;
using Graphics = NorbeVio.Resource.Graphics;

namespace NorbeVio.Content.HoursAndCostsDetails
{
	public class HoursAndCostsDetailsView : Grid
	{
        /// <summary>
        /// Connection between the current view model's SelectMultipleEmployees event and the
        /// multi-employee picker. It is replaced on every binding context change, and the old
        /// instance is unsubscribed first. It stays null until a HoursAndCostDetailsViewModel
        /// context arrives.
        /// </summary>
        private BindingsWaitAllEventSync _bindingSync;
        /// <summary>
        /// Kept as a field, unlike the other controls, because OnBindingContextChanged must reach
        /// this picker after Form() has built it.
        /// </summary>
        private ListItemPicker _multipleEmployeePicker;
		public HoursAndCostsDetailsView()
		{
		    // The explicit cast needs the resource to exist and to be a Color; other lookups in
		    // this class use "as" and yield null instead.
		    BackgroundColor = (Color) Application.Current.Resources["GrayBackgroundColor"];
		    RowSpacing = 0;
			// Toolbar and status bar take only their natural height, and the star row gives all
			// remaining height to the form.
			RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = GridLength.Auto }, new RowDefinition { Height = GridLength.Auto }, new RowDefinition { Height = GridLength.Star } };

            ButtonToolbar toolbar = new ButtonToolbar();
		    toolbar.SetBinding(ButtonToolbar.TitleProperty, nameof(HoursAndCostDetailsViewModel.Title));
		    // The left button's text comes from the general enabled flag through the shared
		    // CancelTextConverter, so the wording changes between editable and read-only states.
		    toolbar.SetBinding(ButtonToolbar.LeftButtonTextProperty, nameof(HoursAndCostDetailsViewModel.IsEnabledGeneral), converter: CancelTextConverter);
		    toolbar.SetBinding(ButtonToolbar.LeftButtonCommandProperty, nameof(HoursAndCostDetailsViewModel.CancelCommand));
		    toolbar.SetBinding(ButtonToolbar.RightButtonTextProperty, nameof(HoursAndCostDetailsViewModel.SubmitCommandText));
		    toolbar.SetBinding(ButtonToolbar.RightButtonCommandProperty, nameof(HoursAndCostDetailsViewModel.SubmitCommand));

            Controls.Form.StatusBar statusBar = new Controls.Form.StatusBar();
		    statusBar.SetBinding(Controls.Form.StatusBar.TextProperty, nameof(HoursAndCostDetailsViewModel.StatusText));

            // Form() also assigns _multipleEmployeePicker, so it must run here, before any binding
            // context change looks at that field.
            View form = Form();

            // Children.Add(view, column, row) puts all three views in column 0, each in its own
            // row as defined above.
            Children.Add(toolbar, 0, 0);
            Children.Add(statusBar, 0, 1);
            Children.Add(form, 0, 2);
        }
        /// <summary>
        /// Runs whenever BindingContext is set or replaced. It rebuilds the event sync so that only
        /// the current view model can open the multi-employee picker.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Unsubscribing first stops a previous view model's event from still opening the
            // picker. The field is not cleared, so it may keep an already unsubscribed instance
            // when the new context is not the expected view model.
            _bindingSync?.Unsubscribe();

            // A null context or one of another type creates no new sync, so the picker then cannot
            // be opened by any event.
            if (BindingContext is HoursAndCostDetailsViewModel viewModel)
            {
                if (_multipleEmployeePicker != null)
                {
                    // Passes the picker, the names of its ItemsSource, TopItemsSource and
                    // SelectedItems properties, and add/remove delegates for the view model's
                    // SelectMultipleEmployees event. The last argument is the action run when the
                    // sync fires, which opens the picker.
                    _bindingSync = new BindingsWaitAllEventSync(_multipleEmployeePicker, new[]
                        {ListItemPicker.ItemsSourceProperty.PropertyName, ListItemPicker.TopItemsSourceProperty.PropertyName, ListItemPicker.SelectedItemsProperty.PropertyName},
                        trigger => viewModel.SelectMultipleEmployees += trigger,
                        trigger => viewModel.SelectMultipleEmployees -= trigger,
                        () =>
                        {
                            _multipleEmployeePicker.OpenPicker();
                        });
                }
            }
        }

        /// <summary>
        /// Each of these getters looks up the application resources on every access. The "as" cast
        /// yields null if the key is missing or holds another type.
        /// </summary>
        private BooleanSwitchConverter CancelTextConverter => Application.Current.Resources["CancelTextConverter"] as BooleanSwitchConverter;
        private InverseBooleanConverter BooleanInverter => Application.Current.Resources["BooleanInverter"] as InverseBooleanConverter;
        private Style MediumIconStyle => Application.Current.Resources["MediumIconSizeStyle"] as Style;

        private Style BaseButtonStyle => Application.Current.Resources["BaseButton"] as Style;

		/// <summary>
		/// Creates every control and its bindings first, then adds them all to a FormLayout in the
		/// region at the end. Several controls are alternatives selected by view model flags and
		/// never toggled here, for example single versus multiple employee, numeric versus time
		/// amount, and numeric versus time travel duration.
		/// </summary>
		private View Form()
		{
			FormLayout result = new FormLayout();

            // Disabled and with no command bound, so the button only shows the selected order's
            // name. It is shown or hidden by IsSelectOrderVisible.
            SubformButton selectOrder = new SubformButton { IsEnabled = false, Image = Graphics.Forms.Order };
		    selectOrder.SetBinding(SubformButton.TextProperty, nameof(HoursAndCostDetailsViewModel.SelectedOrderName));
		    selectOrder.SetBinding(IsVisibleProperty, nameof(HoursAndCostDetailsViewModel.IsSelectOrderVisible));

            // Date-only, non-nullable editor that checks the date against the bound DateMinimum
            // and DateMaximum.
            var dateStart = new DateEditor
            {
                IsTimeSupported = false,
                IsNullable = false,
                ValidatesDateRange = true
            };
            dateStart.SetBinding(DateEditor.DateProperty, nameof(HoursAndCostDetailsViewModel.Date));
            dateStart.SetBinding(IsEnabledProperty, nameof(HoursAndCostDetailsViewModel.IsEnabledGeneral));
            dateStart.SetBinding(DateEditor.WarningPredicateProperty, nameof(HoursAndCostDetailsViewModel.DateWarningLogic));
            dateStart.SetBinding(DateEditor.MinimumDateProperty, nameof(HoursAndCostDetailsViewModel.DateMinimum));
            dateStart.SetBinding(DateEditor.MaximumDateProperty, nameof(HoursAndCostDetailsViewModel.DateMaximum));
            // The inverse converter hides this editor whenever IsTravelDateVisible is true. For
            // any value of that flag, exactly one of this editor and travelDate is shown.
            dateStart.SetBinding(IsVisibleProperty, nameof(HoursAndCostDetailsViewModel.IsTravelDateVisible), converter: BooleanInverter);
            // OneWayToSource reverses the usual direction: the editor reports its own invalid
            // state to the view model instead of the view model setting it.
            dateStart.SetBinding(DateEditor.IsInvalidProperty, nameof(HoursAndCostDetailsViewModel.IsDateInvalid), mode: BindingMode.OneWayToSource);

            // Single-selection employee picker. Its item bindings map EmployeeViewModel fields to
            // display text, number, name and details. The selection is written back TwoWay to
            // SelectedEmployee.
            var employee = new ListItemPicker
		    {
		        Label = SharedStrings.HoursAndCost_Employee,
                IconSource = Graphics.Forms.Participant,
                Placeholder = SharedStrings.Common_OptionNone,
		        ItemDisplayBinding = new Binding(nameof(EmployeeViewModel.DisplayName)),
                ItemNumberBinding = new Binding(nameof(EmployeeViewModel.Id)),
                ItemNameBinding = new Binding(nameof(EmployeeViewModel.Name)),
		        ItemDetailsBinding = new Binding(nameof(EmployeeViewModel.Department))
		    };
		    employee.SetBinding(IsVisibleProperty, nameof(HoursAndCostDetailsViewModel.IsEmployeeModeVisible));
		    employee.SetBinding(IsEnabledProperty, nameof(HoursAndCostDetailsViewModel.IsEnabledGeneral));
		    // OneWay is stated explicitly here, so the picker never writes filter parameters back
		    // to the view model.
		    employee.SetBinding(ListItemPicker.FilterPickerParamsExtensionProperty, nameof(HoursAndCostDetailsViewModel.EmployeePickerParamsExtension), BindingMode.OneWay);
		    employee.SetBinding(ListItemPicker.TopItemsSourceProperty, nameof(HoursAndCostDetailsViewModel.EmployeeTopItem));
		    employee.SetBinding(ListItemPicker.SelectedItemProperty, nameof(HoursAndCostDetailsViewModel.SelectedEmployee), BindingMode.TwoWay);
		    employee.SetBinding(ListItemPicker.ItemsSourceProperty, nameof(HoursAndCostDetailsViewModel.Employees));
		    employee.SetBinding(CustomPicker.IsInvalidProperty, nameof(HoursAndCostDetailsViewModel.ShowEmployeeWarning));

            // Same items, top items and filter as the single picker, but it writes a
            // multi-selection TwoWay to SelectedEmployees. It hides its label and has no
            // placeholder. This instance is also the one opened from OnBindingContextChanged.
            _multipleEmployeePicker = new ListItemPicker
            {
                Label = SharedStrings.Common_Participants,
                IconSource = Graphics.Forms.Participant,
                ItemDisplayBinding = new Binding(nameof(EmployeeViewModel.DisplayName)),
                ItemNumberBinding = new Binding(nameof(EmployeeViewModel.Id)),
                ItemNameBinding = new Binding(nameof(EmployeeViewModel.Name)),
                ItemDetailsBinding = new Binding(nameof(EmployeeViewModel.Department)),
                IsLabelVisible = false
            };
            _multipleEmployeePicker.SetBinding(IsVisibleProperty, nameof(HoursAndCostDetailsViewModel.IsMultipleEmployeeModeVisible));
            _multipleEmployeePicker.SetBinding(IsEnabledProperty, nameof(HoursAndCostDetailsViewModel.IsEnabledGeneral));
            _multipleEmployeePicker.SetBinding(ListItemPicker.FilterPickerParamsExtensionProperty, nameof(HoursAndCostDetailsViewModel.EmployeePickerParamsExtension), BindingMode.OneWay);
            _multipleEmployeePicker.SetBinding(ListItemPicker.TopItemsSourceProperty, nameof(HoursAndCostDetailsViewModel.EmployeeTopItem));
            _multipleEmployeePicker.SetBinding(ListItemPicker.SelectedItemsProperty, nameof(HoursAndCostDetailsViewModel.SelectedEmployees), BindingMode.TwoWay);
            _multipleEmployeePicker.SetBinding(ListItemPicker.ItemsSourceProperty, nameof(HoursAndCostDetailsViewModel.Employees));
            _multipleEmployeePicker.SetBinding(CustomPicker.IsInvalidProperty, nameof(HoursAndCostDetailsViewModel.IsMultipleEmployeeInvalid));

            // Header label with the travel-time caption. It is shown only when IsGpsTravelLogMode
            // is true.
            var employeeLabel = new SimpleLabel
		    {
		        Label = SharedStrings.HoursAndCost_TravelTime,
		        Padding = new Thickness(0, 8, 0, 0)
		    };
		    employeeLabel.SetBinding(IsVisibleProperty, nameof(HoursAndCostDetailsViewModel.IsGpsTravelLogMode));

            // Cost element picker. FieldDescriptors come from SalaryCodeFieldDescriptors, and
            // travelDistanceSalaryCode below uses the same descriptors.
            var salaryCode = new ListItemPicker
		    {
		        Label = SharedStrings.HoursAndCost_CostElement,
		        IconSource = Graphics.Forms.HoursAndCosts,
                Placeholder = SharedStrings.Common_OptionNone,
                ItemNameBinding = new Binding(nameof(SalaryCodeViewModel.Name)),
		        ItemDisplayBinding = new Binding(nameof(SalaryCodeViewModel.DisplayName))
		    };
		    salaryCode.SetBinding(IsVisibleProperty, nameof(HoursAndCostDetailsViewModel.IsSalaryVisible));
		    salaryCode.SetBinding(CustomPicker.IsInvalidProperty, nameof(HoursAndCostDetailsViewModel.IsSalaryInvalid));
		    salaryCode.SetBinding(IsEnabledProperty, nameof(HoursAndCostDetailsViewModel.IsEnabledGeneral));
		    salaryCode.SetBinding(ListItemPicker.FieldDescriptorsProperty, nameof(HoursAndCostDetailsViewModel.SalaryCodeFieldDescriptors));
		    salaryCode.SetBinding(ListItemPicker.ItemsSourceProperty, nameof(HoursAndCostDetailsViewModel.SalaryCodes));
		    salaryCode.SetBinding(ListItemPicker.SelectedItemProperty, nameof(HoursAndCostDetailsViewModel.SelectedSalaryCode), BindingMode.TwoWay);

		    // Income category picker. Unlike the other pickers it sets no placeholder.
		    ListItemPicker incomeCategoryPicker = new ListItemPicker
		    {
		        Label = SharedStrings.HoursAndCost_IncomeCategory,
		        IconSource = Graphics.Forms.IncomeCategory,
		        ItemDisplayBinding = new Binding(nameof(IncomeCategoryViewModel.DisplayName))
		    };
            incomeCategoryPicker.SetBinding(ListItemPicker.ItemsSourceProperty, nameof(HoursAndCostDetailsViewModel.IncomeCategories));
		    incomeCategoryPicker.SetBinding(ListItemPicker.SelectedItemProperty, nameof(HoursAndCostDetailsViewModel.SelectedIncomeCategory), BindingMode.TwoWay);
		    incomeCategoryPicker.SetBinding(IsEnabledProperty, nameof(HoursAndCostDetailsViewModel.IsEnabledGeneral));
		    incomeCategoryPicker.SetBinding(CustomPicker.IsInvalidProperty, nameof(HoursAndCostDetailsViewModel.IsIncomeCategoryInvalid));
		    incomeCategoryPicker.SetBinding(IsVisibleProperty, nameof(HoursAndCostDetailsViewModel.IsIncomeVisible));

		    // Always disabled and not bound to any enabled flag, so the travel date is
		    // display-only. It takes the place of dateStart when IsTravelDateVisible is true.
		    var travelDate = new DateEditor
            {
                Label = SharedStrings.Common_Date,
		        IsEnabled = false,
		        IsNullable = false
            };
            travelDate.SetBinding(DateEditor.DateProperty, nameof(HoursAndCostDetailsViewModel.TravelDate));
            travelDate.SetBinding(IsVisibleProperty, nameof(HoursAndCostDetailsViewModel.IsTravelDateVisible));

            // Start and stop readings share IsStartStopVisible and the general enabled flag. Only
            // the stop reading has an invalid binding, IsStopKmInvalid.
            var amountCustomerKm = new LongEditor
            {
                Text = SharedStrings.HoursAndCost_ReadingStart
            };
            amountCustomerKm.SetBinding(ValueEditor.ValueProperty, nameof(HoursAndCostDetailsViewModel.StartKm), mode: BindingMode.TwoWay);
            amountCustomerKm.SetBinding(IsVisibleProperty, nameof(HoursAndCostDetailsViewModel.IsStartStopVisible));
            amountCustomerKm.SetBinding(IsEnabledProperty, nameof(HoursAndCostDetailsViewModel.IsEnabledGeneral));

            var amountCompanyKm = new LongEditor
			{
				Text = SharedStrings.HoursAndCost_ReadingStop
			};
			amountCompanyKm.SetBinding(ValueEditor.ValueProperty, nameof(HoursAndCostDetailsViewModel.StopKm), mode: BindingMode.TwoWay);
			amountCompanyKm.SetBinding(IsVisibleProperty, nameof(HoursAndCostDetailsViewModel.IsStartStopVisible));
			amountCompanyKm.SetBinding(IsEnabledProperty, nameof(HoursAndCostDetailsViewModel.IsEnabledGeneral));
			amountCompanyKm.SetBinding(ValueEditor.IsInvalidProperty, nameof(HoursAndCostDetailsViewModel.IsStopKmInvalid));

			// Both amount editors are bound TwoWay to the same Amount and display AmountText.
			// Their visibility flags decide which one is shown; if both were visible, both would
			// edit the same value.
			var amountNumeric = new DoubleEditor();
			amountNumeric.SetBinding(ValueEditor.TextProperty, nameof(HoursAndCostDetailsViewModel.AmountText));
			// The numeric editor takes its increment buttons from the view model.
			amountNumeric.SetBinding(ValueEditor.IncrementButtonsProperty, nameof(HoursAndCostDetailsViewModel.AmountNumericButtonSet));
            amountNumeric.SetBinding(IsVisibleProperty, nameof(HoursAndCostDetailsViewModel.IsAmountNumericPickerVisible));
			amountNumeric.SetBinding(ValueEditor.ValueProperty, nameof(HoursAndCostDetailsViewModel.Amount), mode: BindingMode.TwoWay);
			// The amount editors use IsAmountEnabled instead of IsEnabledGeneral, so the amount
			// can be locked on its own.
			amountNumeric.SetBinding(IsEnabledProperty, nameof(HoursAndCostDetailsViewModel.IsAmountEnabled));

		    // The time editor always uses the fixed WorkHoursTime button set.
		    TimeEditor amountTime = new TimeEditor
		    {
                IncrementButtons = ValuePickerButtonSet.WorkHoursTime,
            };
		    amountTime.SetBinding(ValueEditor.TextProperty, nameof(HoursAndCostDetailsViewModel.AmountText));
		    amountTime.SetBinding(ValueEditor.ValueProperty, nameof(HoursAndCostDetailsViewModel.Amount), mode: BindingMode.TwoWay);
		    amountTime.SetBinding(IsVisibleProperty, nameof(HoursAndCostDetailsViewModel.IsAmountTimePickerVisible));
		    amountTime.SetBinding(IsEnabledProperty, nameof(HoursAndCostDetailsViewModel.IsAmountEnabled));

            // Numeric travel duration editor. It shares TravelDuration with travelTime below, and
            // the two visibility flags choose between them. Its right icon runs
            // OpenCalculateDistanceScreenCommand, and the icon image comes from the view model.
            var travelDistance = new DoubleEditor
			{
				Text = SharedStrings.HoursAndCost_Duration,
				RightIconStyle = MediumIconStyle,
				IsExpandIconVisible = false
			};
			travelDistance.SetBinding(IsVisibleProperty, nameof(HoursAndCostDetailsViewModel.IsTravelNumericPickerVisible));
			travelDistance.SetBinding(IsEnabledProperty, nameof(HoursAndCostDetailsViewModel.IsEnabledGeneral));
			travelDistance.SetBinding(ValueEditor.ValueProperty, nameof(HoursAndCostDetailsViewModel.TravelDuration), mode: BindingMode.TwoWay);
			travelDistance.SetBinding(ValueEditor.RightIconSourceProperty, nameof(HoursAndCostDetailsViewModel.CalculateDistanceIconSource));
			travelDistance.SetBinding(ValueEditor.RightIconCommandProperty, nameof(HoursAndCostDetailsViewModel.OpenCalculateDistanceScreenCommand));

			// Time-based counterpart of the editor above. It uses the same value, icon and command
			// bindings and differs only in editor type and visibility flag.
			var travelTime = new TimeEditor
			{
				Text = SharedStrings.HoursAndCost_Duration,
				RightIconStyle = MediumIconStyle,
				IsExpandIconVisible = false
			};
			travelTime.SetBinding(IsVisibleProperty, nameof(HoursAndCostDetailsViewModel.IsTravelTimePickerVisible));
			travelTime.SetBinding(IsEnabledProperty, nameof(HoursAndCostDetailsViewModel.IsEnabledGeneral));
			travelTime.SetBinding(ValueEditor.ValueProperty, nameof(HoursAndCostDetailsViewModel.TravelDuration), mode: BindingMode.TwoWay);
			travelTime.SetBinding(ValueEditor.RightIconSourceProperty, nameof(HoursAndCostDetailsViewModel.CalculateDistanceIconSource));
			travelTime.SetBinding(ValueEditor.RightIconCommandProperty, nameof(HoursAndCostDetailsViewModel.OpenCalculateDistanceScreenCommand));
			
		    // Distance section header, shown when IsDistanceLabelVisible is true.
		    var travelDistanceLabel = new SimpleLabel
		    {
		        Label = SharedStrings.HoursAndCost_Distance,
		        Padding = new Thickness(0, 8, 0, 0)
		    };
		    travelDistanceLabel.SetBinding(IsVisibleProperty, nameof(HoursAndCostDetailsViewModel.IsDistanceLabelVisible));

		    // Salary code picker for the distance part. It has no label or placeholder and uses
		    // its own list, DistanceSalaryCodes. Its enabled state comes from
		    // IsDistanceSalaryPickerEnabled rather than the general flag.
		    var travelDistanceSalaryCode = new ListItemPicker
		    {
                IconSource = Graphics.Forms.HoursAndCosts,
                ItemNameBinding = new Binding(nameof(SalaryCodeViewModel.Name)),
                ItemDisplayBinding = new Binding(nameof(SalaryCodeViewModel.DisplayName))
            };
		    travelDistanceSalaryCode.SetBinding(IsVisibleProperty, nameof(HoursAndCostDetailsViewModel.IsDistanceSalaryPickerVisible));
		    travelDistanceSalaryCode.SetBinding(CustomPicker.IsInvalidProperty, nameof(HoursAndCostDetailsViewModel.IsDistanceSalaryInvalid));
		    travelDistanceSalaryCode.SetBinding(IsEnabledProperty, nameof(HoursAndCostDetailsViewModel.IsDistanceSalaryPickerEnabled));
		    travelDistanceSalaryCode.SetBinding(ListItemPicker.FieldDescriptorsProperty, nameof(HoursAndCostDetailsViewModel.SalaryCodeFieldDescriptors));
		    travelDistanceSalaryCode.SetBinding(ListItemPicker.ItemsSourceProperty, nameof(HoursAndCostDetailsViewModel.DistanceSalaryCodes));
		    travelDistanceSalaryCode.SetBinding(ListItemPicker.SelectedItemProperty, nameof(HoursAndCostDetailsViewModel.SelectedDistanceSalaryCode), BindingMode.TwoWay);

		    // Distance amount editor. Its caption is bound to DistanceUnitText, and its right icon
		    // opens the same distance calculation screen as the duration editors.
		    var travelDistanceEditor = new DoubleEditor
            {
				RightIconStyle = MediumIconStyle,
				IsExpandIconVisible = false
            };
			travelDistanceEditor.SetBinding(ValueEditor.TextProperty, nameof(HoursAndCostDetailsViewModel.DistanceUnitText));
		    travelDistanceEditor.SetBinding(ValueEditor.ValueProperty, nameof(HoursAndCostDetailsViewModel.DistanceAmount), mode: BindingMode.TwoWay);
		    travelDistanceEditor.SetBinding(IsVisibleProperty, nameof(HoursAndCostDetailsViewModel.IsDistanceEditorVisible));
		    travelDistanceEditor.SetBinding(IsEnabledProperty, nameof(HoursAndCostDetailsViewModel.IsEnabledGeneral));
		    travelDistanceEditor.SetBinding(ValueEditor.RightIconSourceProperty, nameof(HoursAndCostDetailsViewModel.CalculateDistanceIconSource));
		    travelDistanceEditor.SetBinding(ValueEditor.RightIconCommandProperty, nameof(HoursAndCostDetailsViewModel.OpenCalculateDistanceScreenCommand));

            // Separator that shares IsStartStopVisibleOnMain with the start and finish editors, so
            // it appears and disappears together with them.
            var amountLine = new SeparatorLine();
		    amountLine.SetBinding(IsVisibleProperty, nameof(HoursAndCostDetailsViewModel.IsStartStopVisibleOnMain));

            // Start timestamp with time. InitialDate comes from InitialStartDate, and ForceInvalid
            // lets the view model mark the field invalid.
            var dateStartTime = new DateEditor
            {
                Label = SharedStrings.Common_Start,
                IsTimeSupported = true
            };
            dateStartTime.SetBinding(IsVisibleProperty, nameof(HoursAndCostDetailsViewModel.IsStartStopVisibleOnMain));
            dateStartTime.SetBinding(DateEditor.DateProperty, nameof(HoursAndCostDetailsViewModel.StartDate));
            dateStartTime.SetBinding(DateEditor.InitialDateProperty, nameof(HoursAndCostDetailsViewModel.InitialStartDate));
            dateStartTime.SetBinding(IsEnabledProperty, nameof(HoursAndCostDetailsViewModel.IsEnabledGeneral));
            dateStartTime.SetBinding(DateEditor.ForceInvalidProperty, nameof(HoursAndCostDetailsViewModel.IsStartDateInvalid));

            // Finish timestamp, built the same way as the start editor but bound to the finish
            // properties.
            var dateEndTime = new DateEditor
            {
                Label = SharedStrings.Common_Finish,
                IsTimeSupported = true
            };
            dateEndTime.SetBinding(IsVisibleProperty, nameof(HoursAndCostDetailsViewModel.IsStartStopVisibleOnMain));
            dateEndTime.SetBinding(DateEditor.DateProperty, nameof(HoursAndCostDetailsViewModel.FinishDate));
            dateEndTime.SetBinding(DateEditor.InitialDateProperty, nameof(HoursAndCostDetailsViewModel.InitialEndDate));
            dateEndTime.SetBinding(IsEnabledProperty, nameof(HoursAndCostDetailsViewModel.IsEnabledGeneral));
            dateEndTime.SetBinding(DateEditor.ForceInvalidProperty, nameof(HoursAndCostDetailsViewModel.IsFinishDateInvalid));

            var infoLine = new SeparatorLine();
		    infoLine.SetBinding(IsVisibleProperty, nameof(HoursAndCostDetailsViewModel.IsInfoVisibleOnMain));

            // Free-text info editor. Its length is capped by Constants.MaxLength.Info and it uses
            // the HoursAndCosts dictionary type. Its label text and whether dictionary support is
            // on are both bound from the view model.
            var info = new MultilineTextEditor
			{
				MaxLength = Bll.Constants.MaxLength.Info,
				VerticalOptions = LayoutOptions.Start,
                DictionaryType = Core.Enums.DictionaryType.HoursAndCosts
            };
			info.SetBinding(MultilineTextEditor.LabelProperty, nameof(HoursAndCostDetailsViewModel.InfoTextLabel));
			info.SetBinding(IsVisibleProperty, nameof(HoursAndCostDetailsViewModel.IsInfoVisibleOnMain));
			info.SetBinding(MultilineTextEditor.TextProperty, nameof(HoursAndCostDetailsViewModel.InfoText), BindingMode.TwoWay);
			info.SetBinding(IsEnabledProperty, nameof(HoursAndCostDetailsViewModel.IsEnabledGeneral));
			info.SetBinding(MultilineTextEditor.IsInvalidProperty, nameof(HoursAndCostDetailsViewModel.IsInfoTextInvalid));
			info.SetBinding(MultilineTextEditor.DictionarySupportProperty, nameof(HoursAndCostDetailsViewModel.DictionarySupport));

		    // Button that runs CreateOrderDescriptionCommand. It has no enabled binding, only a
		    // visibility flag.
		    CustomButton createOrderDescriptionButton = new CustomButton { Text = SharedStrings.HoursAndCost_CreateOrderDescription, Style = BaseButtonStyle };
		    createOrderDescriptionButton.SetBinding(CustomButton.CommandProperty, nameof(HoursAndCostDetailsViewModel.CreateOrderDescriptionCommand));
            createOrderDescriptionButton.SetBinding(IsVisibleProperty, nameof(HoursAndCostDetailsViewModel.IsCreateDescriptionVisible));

		    // Binding the BindingContext to PricingInfoSettings makes the PricingInfo control's
		    // own bindings resolve against that sub-object instead of this view model.
		    var pricing = new PricingInfo();
		    pricing.SetBinding(BindingContextProperty, nameof(HoursAndCostDetailsViewModel.PricingInfoSettings));

            var rateLine = new SeparatorLine();
		    rateLine.SetBinding(IsVisibleProperty, nameof(HoursAndCostDetailsViewModel.IsRateVisible));
		    // The minimum is fixed at 0, with IsMinEqualityAllowed set to false, while the maximum
		    // is bound from RateMaxValue. The rate editor and its separator share IsRateVisible.
		    var rate = new DoubleEditor
			{
				Text = SharedStrings.HoursAndCost_Rate,
				MinValue = 0,
                IsMinEqualityAllowed = false
			};
			rate.SetBinding(ValueEditor.ValueProperty, nameof(HoursAndCostDetailsViewModel.Rate), mode: BindingMode.TwoWay);
			rate.SetBinding(ValueEditor.MaxValueProperty, nameof(HoursAndCostDetailsViewModel.RateMaxValue));
			rate.SetBinding(IsVisibleProperty, nameof(HoursAndCostDetailsViewModel.IsRateVisible));
			rate.SetBinding(IsEnabledProperty, nameof(HoursAndCostDetailsViewModel.IsEnabledGeneral));

		    SeparatorLine otherCostsLine = new SeparatorLine();
		    otherCostsLine.SetBinding(IsVisibleProperty, nameof(HoursAndCostDetailsViewModel.IsOtherCostsButtonVisible));

		    // Opens the other-costs sublayout. Its text shows the summed amount from
		    // OtherCostSumAmountText.
		    SubformButton otherCostsButton = new SubformButton
		    {
                Title = SharedStrings.HoursAndCost_OtherCosts,
            };

		    otherCostsButton.SetBinding(SubformButton.TextProperty, nameof(HoursAndCostDetailsViewModel.OtherCostSumAmountText));
		    otherCostsButton.SetBinding(SubformButton.CommandProperty, nameof(HoursAndCostDetailsViewModel.OpenOtherCostsSublayoutCommand));
		    otherCostsButton.SetBinding(IsVisibleProperty, nameof(HoursAndCostDetailsViewModel.IsOtherCostsButtonVisible));

            SeparatorLine driverLogButtonLine = new SeparatorLine();
		    driverLogButtonLine.SetBinding(IsVisibleProperty, nameof(HoursAndCostDetailsViewModel.IsDriverLogButtonVisible));

            // Driver's log button. It binds no text, only a command, visibility, and an invalid
            // flag from IsDriverLogInvalid.
            SubformButton driverLogButton = new SubformButton
            {
                Title = SharedStrings.HoursAndCost_DriversLog,
            };

		    driverLogButton.SetBinding(SubformButton.CommandProperty, nameof(HoursAndCostDetailsViewModel.OpenDriverLogSublayout));
            driverLogButton.SetBinding(IsVisibleProperty, nameof(HoursAndCostDetailsViewModel.IsDriverLogButtonVisible));
		    driverLogButton.SetBinding(SubformButton.IsInvalidProperty, nameof(HoursAndCostDetailsViewModel.IsDriverLogInvalid));

		    SeparatorLine infoButtonLine = new SeparatorLine();
		    infoButtonLine.SetBinding(IsVisibleProperty, nameof(HoursAndCostDetailsViewModel.IsInfoButtonVisible));

            // The title is fixed; the shown text comes from InfoButtonText, and tapping runs
            // OpenHoursAndCostsInfo.
            SubformButton infoButton = new SubformButton
            {
                Title = SharedStrings.HoursAndCost_DriversLog,
                Image = Graphics.Forms.Info
            };

		    infoButton.SetBinding(SubformButton.TextProperty, nameof(HoursAndCostDetailsViewModel.InfoButtonText));
		    infoButton.SetBinding(SubformButton.CommandProperty, nameof(HoursAndCostDetailsViewModel.OpenHoursAndCostsInfo));
		    infoButton.SetBinding(IsVisibleProperty, nameof(HoursAndCostDetailsViewModel.IsInfoButtonVisible));

		    // External voucher checkbox. It has no visibility binding, so it is always shown and
		    // is only disabled through the general flag.
		    CheckBoxEditor voucher = new CheckBoxEditor
		    {
		        Label = SharedStrings.HoursAndCost_ExternalVoucherExists
		    };
		    voucher.SetBinding(CheckBoxEditor.IsCheckedProperty, nameof(HoursAndCostDetailsViewModel.VoucherExists), BindingMode.TwoWay);
		    voucher.SetBinding(IsEnabledProperty, nameof(HoursAndCostDetailsViewModel.IsEnabledGeneral));

		    // Groupings editor. Its validity comes from IsGroupingValid, and its model is
		    // exchanged TwoWay through GroupingsBindableModel.
		    GroupingsEditor grouping = new GroupingsEditor();
		    grouping.SetBinding(GroupingsEditor.IsValidProperty, nameof(HoursAndCostDetailsViewModel.IsGroupingValid));
		    grouping.SetBinding(GroupingsEditor.BindableModelProperty, nameof(HoursAndCostDetailsViewModel.GroupingsBindableModel), BindingMode.TwoWay);
		    grouping.SetBinding(GroupingsEditor.IsEnabledProperty, nameof(HoursAndCostDetailsViewModel.IsEnabledGeneral));

		    SeparatorLine groupingVisibilityLine = new SeparatorLine();
            // This separator is bound to the grouping editor's own IsVisible rather than to a view
            // model property, so it follows whatever makes that editor visible.
            groupingVisibilityLine.SetBinding(IsVisibleProperty, new Binding(nameof(GroupingsEditor.IsVisible), source: grouping));

		    // The equipment picker gets the view model's EquipmentPicker object as its
		    // BindingContext and binds against it.
		    EquipmentPicker equipmentPicker = new EquipmentPicker();
		    equipmentPicker.SetBinding(BindingContextProperty, nameof(HoursAndCostDetailsViewModel.EquipmentPicker));

		    #region Layout

            // Children are added in the order of these calls. Each bound separator is added
            // directly before the control or group whose visibility flag it shares.
            result.Children.Add(selectOrder);
            result.Children.Add(dateStart);
			result.Children.Add(employee);
		    result.Children.Add(_multipleEmployeePicker);
            result.Children.Add(employeeLabel);
            result.Children.Add(salaryCode);
            result.Children.Add(incomeCategoryPicker);
            result.Children.Add(travelDate);
            result.Children.Add(amountCustomerKm);
            result.Children.Add(amountCompanyKm);
            result.Children.Add(amountNumeric);
            result.Children.Add(amountTime);
            result.Children.Add(travelDistance);
            result.Children.Add(travelTime);
            result.Children.Add(travelDistanceLabel);
            result.Children.Add(travelDistanceSalaryCode);
            result.Children.Add(travelDistanceEditor);
            result.Children.Add(amountLine);
            result.Children.Add(dateStartTime);
            result.Children.Add(dateEndTime);
            result.Children.Add(infoLine);
            result.Children.Add(info);
            result.Children.Add(createOrderDescriptionButton);
            result.Children.Add(pricing);
            result.Children.Add(rateLine);
            result.Children.Add(rate);
            result.Children.Add(otherCostsLine);
            result.Children.Add(otherCostsButton);
            result.Children.Add(driverLogButtonLine);
            result.Children.Add(driverLogButton);
		    result.Children.Add(infoButtonLine);
		    result.Children.Add(infoButton);
            // The two unbound separators are always shown, around the voucher checkbox.
            result.Children.Add(new SeparatorLine());
            result.Children.Add(voucher);
            result.Children.Add(new SeparatorLine());
            result.Children.Add(grouping);
            result.Children.Add(groupingVisibilityLine);
            result.Children.Add(equipmentPicker);
            
            #endregion

            // The caller puts this layout into the star row of the grid.
            return result;
		}
	}
}
