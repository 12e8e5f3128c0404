/*
 * Builds the hours-and-costs screen in code as a three-row grid holding a toolbar, a status bar
 * and a form, all bound to the auto-wired view model. Most form sections are LazyLoadContentView
 * instances whose IsActive follows a view-model flag and whose template comes from a Load method.
 * Two sections combine flags through a MultiBinding.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NorbeVio.Bll.Constants;
using NorbeVio.Controls.Form;
using NorbeVio.Controls.Form.Groupings;
using NorbeVio.Converters;
using NorbeVio.Core.Composition;
using NorbeVio.Extensions;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;
using NorbeVio.Shared.Pricing;
using Xamarin.Essentials;
using MultiBinding = NorbeVio.Extensions.MultiBinding;
using IMultiValueConverter = NorbeVio.Extensions.IMultiValueConverter;

namespace NorbeVio.Content.HoursAndCostsDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HoursAndCostDetailsView : AbsoluteLayout
    {
        private HoursAndCostDetailsView Layout;
        private GroupingsEditor GroupingsEditor;

        public HoursAndCostDetailsView()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Form children are added in display order. The first two grid rows size to their content
        /// and the form takes the remaining height.
        /// </summary>
        private void InitializeComponent()
        {
            Layout = this;
            if (StyleId == null)
            {
                StyleId = "Layout";
            }

            var groupingsEditor = new GroupingsEditor();
            if (groupingsEditor.StyleId == null)
            {
                groupingsEditor.StyleId = "GroupingsEditor";
            }
            GroupingsEditor = groupingsEditor;

            BackgroundColor = GetResource<Color>("GrayBackgroundColor");
            SetValue(ViewModelLocator.AutoWireViewModelProperty, true);

            var grid = new Grid { RowSpacing = 0d };
            AbsoluteLayout.SetLayoutBounds(grid, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(grid, AbsoluteLayoutFlags.SizeProportional);
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1d, GridUnitType.Star) });

            var toolbar = new ButtonToolbar();
            toolbar.SetBinding(ButtonToolbar.TitleProperty, new Binding("Title"));
            toolbar.SetBinding(ButtonToolbar.LeftButtonTextProperty,
                new Binding("IsEnabledGeneral", converter: GetResource<IValueConverter>("CancelTextConverter")));
            toolbar.SetBinding(ButtonToolbar.LeftButtonCommandProperty, new Binding("CancelCommand"));
            toolbar.SetBinding(ButtonToolbar.RightButtonTextProperty, new Binding("SubmitCommandText"));
            toolbar.SetBinding(ButtonToolbar.RightButtonCommandProperty, new Binding("SubmitCommand"));
            grid.Children.Add(toolbar);

            var statusBar = new StatusBar();
            Grid.SetRow(statusBar, 1);
            statusBar.SetBinding(StatusBar.TextProperty, new Binding("StatusText"));
            grid.Children.Add(statusBar);

            var form = new FormLayout();
            Grid.SetRow(form, 2);

            form.Children.Add(CreateLazyView(new Binding("IsSelectOrderVisible"), LoadSelectOrderTemplate));
            form.Children.Add(CreateLazyView(
                new Binding("IsTravelDateVisible", converter: GetResource<IValueConverter>("BooleanInverter")),
                LoadDateTemplate));
            form.Children.Add(CreateLazyView(new Binding("IsEmployeeModeVisible"), LoadEmployeeTemplate));
            form.Children.Add(CreateLazyView(new Binding("IsMultipleEmployeeModeVisible"), LoadMultipleEmployeesTemplate));

            var gpsTravelLogView = new LazyLoadContentView();
            gpsTravelLogView.SetBinding(LazyLoadContentView.IsActiveProperty,
                CreateMultiBinding(gpsTravelLogView, "and", "IsGpsTravelLogMode", "IsSalaryVisible"));
            gpsTravelLogView.ContentTemplate = new DataTemplate(LoadGpsTravelLogTemplate);
            form.Children.Add(gpsTravelLogView);

            form.Children.Add(CreateLazyView(new Binding("IsSalaryVisible"), LoadSalaryTemplate));
            form.Children.Add(CreateLazyView(new Binding("IsIncomeVisible"), LoadIncomeTemplate));
            form.Children.Add(CreateLazyView(new Binding("IsTravelDateVisible"), LoadTravelDateTemplate));
            form.Children.Add(CreateLazyView(new Binding("IsStartStopVisible"), LoadStartStopFirstTemplate));
            form.Children.Add(CreateLazyView(new Binding("IsStartStopVisible"), LoadStartStopSecondTemplate));
            form.Children.Add(CreateLazyView(new Binding("IsAmountNumericPickerVisible"), LoadAmountNumericPickerTemplate));
            form.Children.Add(CreateLazyView(new Binding("IsAmountTimePickerVisible"), LoadAmountTimePickerTemplate));
            form.Children.Add(CreateLazyView(new Binding("IsTravelNumericDurationVisible"), LoadTravelNumericDurationTemplate));
            form.Children.Add(CreateLazyView(new Binding("IsTravelTimeDurationVisible"), LoadTravelTimeDurationTemplate));

            var distanceView = new LazyLoadContentView();
            distanceView.SetBinding(LazyLoadContentView.IsActiveProperty,
                CreateMultiBinding(distanceView, "or", "IsDistanceSalaryPickerVisible", "IsDistanceEditorVisible"));
            distanceView.ContentTemplate = new DataTemplate(LoadDistanceTemplate);
            form.Children.Add(distanceView);

            form.Children.Add(CreateLazyView(new Binding("IsDistanceSalaryPickerVisible"), LoadDistanceSalaryPickerTemplate));
            form.Children.Add(CreateLazyView(new Binding("IsDistanceEditorVisible"), LoadDistanceEditorTemplate));
            form.Children.Add(CreateLazyView(new Binding("IsStartStopVisibleOnMain"), LoadStartStopOnMainFirstTemplate));
            form.Children.Add(CreateLazyView(new Binding("IsStartStopVisibleOnMain"), LoadStartStopOnMainSecondTemplate));
            form.Children.Add(CreateLazyView(new Binding("IsStartStopVisibleOnMain"), LoadStartStopOnMainThirdTemplate));
            form.Children.Add(CreateLazyView(new Binding("IsInfoVisibleOnMain"), LoadInfoOnMainFirstTemplate));
            form.Children.Add(CreateLazyView(new Binding("IsInfoVisibleOnMain"), LoadInfoOnMainSecondTemplate));
            form.Children.Add(CreateLazyView(new Binding("IsCreateDescriptionVisible"), LoadCreateDescriptionTemplate));
            form.Children.Add(CreateLazyView(new Binding("IsVisible"), LoadPricingInfoTemplate, "PricingInfoSettings"));
            form.Children.Add(CreateLazyView(new Binding("IsRateVisible"), LoadRateFirstTemplate));
            form.Children.Add(CreateLazyView(new Binding("IsRateVisible"), LoadRateSecondTemplate));
            form.Children.Add(CreateLazyView(new Binding("IsOtherCostsButtonVisible"), LoadOtherCostsFirstTemplate));
            form.Children.Add(CreateLazyView(new Binding("IsOtherCostsButtonVisible"), LoadOtherCostsSecondTemplate));
            form.Children.Add(CreateLazyView(new Binding("IsDriverLogButtonVisible"), LoadDriverLogFirstTemplate));
            form.Children.Add(CreateLazyView(new Binding("IsDriverLogButtonVisible"), LoadDriverLogSecondTemplate));
            form.Children.Add(CreateLazyView(new Binding("IsInfoButtonVisible"), LoadInfoButtonFirstTemplate));
            form.Children.Add(CreateLazyView(new Binding("IsInfoButtonVisible"), LoadInfoButtonSecondTemplate));

            form.Children.Add(new SeparatorLine());

            var voucherCheckBox = new CheckBoxEditor();
            voucherCheckBox.SetBinding(CheckBoxEditor.IsCheckedProperty, new Binding("VoucherExists", BindingMode.TwoWay));
            voucherCheckBox.SetValue(CheckBoxEditor.LabelProperty, SharedStrings.HoursAndCost_ExternalVoucherExists);
            voucherCheckBox.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEnabledGeneral"));
            form.Children.Add(voucherCheckBox);

            form.Children.Add(new SeparatorLine());

            groupingsEditor.SetBinding(GroupingsEditor.IsValidProperty, new Binding("IsGroupingValid"));
            groupingsEditor.SetBinding(GroupingsEditor.BindableModelProperty, new Binding("GroupingsBindableModel", BindingMode.TwoWay));
            groupingsEditor.SetBinding(GroupingsEditor.IsEnabledProperty, new Binding("IsEnabledGeneral"));
            form.Children.Add(groupingsEditor);

            var groupingsSeparator = new SeparatorLine();
            groupingsSeparator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisible", source: groupingsEditor));
            form.Children.Add(groupingsSeparator);

            form.Children.Add(CreateLazyView(new Binding("HasMoreThenOneEquipment"), LoadEquipmentPickerTemplate, "EquipmentPicker"));

            grid.Children.Add(form);
            Children.Add(grid);
        }

        private static LazyLoadContentView CreateLazyView(BindingBase isActiveBinding, Func<object> loadTemplate, string bindingContextPath = null)
        {
            var view = new LazyLoadContentView();
            // With a path such as PricingInfoSettings, the view's BindingContext becomes that
            // sub-object. The isActive path IsVisible then reads PricingInfoSettings.IsVisible.
            if (bindingContextPath != null)
            {
                view.SetBinding(BindableObject.BindingContextProperty, new Binding(bindingContextPath));
            }
            view.SetBinding(LazyLoadContentView.IsActiveProperty, isActiveBinding);
            view.ContentTemplate = new DataTemplate(loadTemplate);
            return view;
        }

        private static BindingBase CreateMultiBinding(BindableObject target, string converterParameter, params string[] paths)
        {
            var multiBinding = new MultiBinding
            {
                Converter = GetResource<IMultiValueConverter>("MultiBoolConverter"),
                ConverterParameter = converterParameter
            };
            foreach (var path in paths)
            {
                multiBinding.Bindings.Add(new Binding(path));
            }
            // ProvideValue needs a service provider that exposes IProvideValueTarget. ValueTarget
            // supplies the target object and the IsActive property.
            return ((IMarkupExtension<Binding>)multiBinding).ProvideValue(
                new ValueTarget(target, LazyLoadContentView.IsActiveProperty));
        }

        private static T GetResource<T>(string key)
        {
            // Requires Application.Current to be set and the resource to be of type T.
            return (T)Application.Current.Resources[key];
        }

        private sealed class ValueTarget : IServiceProvider, IProvideValueTarget
        {
            public ValueTarget(object targetObject, object targetProperty)
            {
                TargetObject = targetObject;
                TargetProperty = targetProperty;
            }

            public object TargetObject { get; }

            public object TargetProperty { get; }

            public object GetService(Type serviceType)
            {
                // Only IProvideValueTarget is served; every other request gets null.
                return serviceType == typeof(IProvideValueTarget) ? this : null;
            }
        }
	}
}
