/*
 * An editor screen for extra equipment details. The partial layout loads its XAML, and the view
 * model copies an installation model's fields into bindable properties on initialization. It lets
 * the user edit them and returns them in a result object when OK is pressed. Two scan commands
 * open a barcode screen and record which field is waiting. When that screen returns,
 * ReactivateAsync writes non-blank text into the recorded field.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using NorbeVio.Content.Test;
using NorbeVio.Core.ViewModels;
using NorbeVio.Bll.Interfaces;
using System.Threading.Tasks;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Enums;

namespace NorbeVio.Content.InstallationDetails
{
    public partial class InstallationAdditionalInfoEditor : AbsoluteLayout
    {
		private void __InitComponentRuntime()
		{
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this,typeof(InstallationAdditionalInfoEditor));
			// The lookup has to follow LoadFromXaml, because the named element only exists once
			// the XAML has been loaded.
			Layout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.AbsoluteLayout>(this, "Layout");
		}
	}
	public class InstallationAdditionalInfoEditorViewModel : ContentViewModel<InstallationAdditionalInfoEditorViewModel.NavigationData>,IAcceptsResult<ScanResult>
	{
		/// <summary>
		/// The navigation context that seeds the editor: OnInitializeAsync reads the model's fields
		/// from it, along with the edit-mode flag.
		/// </summary>
		public class NavigationData
        {
            public InstallationModel Model { get; }
            public bool IsInEditMode { get; }
            public NavigationData(InstallationModel model, bool isInEditMode)
            {
                Model = model;
                IsInEditMode = isInEditMode;
            }
		}

		/// <summary>
		/// Immutable snapshot handed back to the previous page by OK. It carries no equipment type,
		/// which the editor only shows.
		/// </summary>
		public class InfoDetailsResult
		{
			public string Manufacturer { get; }
			public string Model { get; }
			public string SerialNumber { get; }
			public string ScanningValue { get; }
			public string Placed { get; }
			public string Serves { get; }
			public DateTime? ManufacturingDate { get; }

			public InfoDetailsResult(
				string manufacturer,
				string model,
				string serialNumber,
				string scanningValue,
				string placed,
				string serves,
				DateTime? manufacturingDate)
			{
				Manufacturer = manufacturer;
				Model = model;
				SerialNumber = serialNumber;
				ScanningValue = scanningValue;
				Placed = placed;
				Serves = serves;
				ManufacturingDate = manufacturingDate;
			}
		}

		[Newtonsoft.Json.JsonIgnore]
		private readonly ISettingsManager _settingsManager;
		/// <summary>
		/// Markers stored in _doScanFor; nameof gives each constant its own name as its value, so
		/// the two compare as distinct.
		/// </summary>
		private const string ScanForScanningValue = nameof(ScanForScanningValue);
		private const string ScanForSerialnumber = nameof(ScanForSerialnumber);

		/// <summary>
		/// Null until a scan command runs; while it is null, ReactivateAsync ignores any scan
		/// result.
		/// </summary>
		private string _doScanFor;

		private bool _isInEditMode;
        public bool IsInEditMode
        {
			get { return _isInEditMode; }
			set { SetField(ref _isInEditMode, value); }
        }

		/// <summary>
		/// Both permissions are false outside edit mode whatever the settings say. The settings are
		/// fetched again on every get.
		/// </summary>
		public bool IsAllowChangeDatesAndWarranty => IsInEditMode && _settingsManager.GetSettings().EditEquipmentRules_AllowChangeDatesAndWarranty;
		public bool IsAllowChangeAdditionalInfo => IsInEditMode && _settingsManager.GetSettings().EditEquipmentRules_AllowChangeOtherInfo;

		private InstallationType _equipmentType;

		public InstallationType EquipmentType
		{
			get { return _equipmentType; }
			set { SetField(ref _equipmentType, value); }
		}


		private string _manufacturer;
		public string Manufacturer
        {
			get { return _manufacturer; }
			set { SetField(ref _manufacturer, value); }
        }

		private string _model;
		public string Model
		{
			get { return _model; }
			set { SetField(ref _model, value); }
		}

		private string _serialNumber;
		public string SerialNumber
		{
			get { return _serialNumber; }
			set { SetField(ref _serialNumber, value); }
		}

		private string _scanningValue;
		public string ScanningValue
		{
			get { return _scanningValue; }
			set { SetField(ref _scanningValue, value); }
		}

		private string _placed;
		public string Placed
		{
			get { return _placed; }
			set { SetField(ref _placed, value); }
		}

		private string _serves;
		public string Serves
		{
			get { return _serves; }
			set { SetField(ref _serves, value); }
		}

		private DateTime? _manufacturingDate;
		public DateTime? ManufacturingDate
		{
			get { return _manufacturingDate; }
			set { SetField(ref _manufacturingDate, value); }
		}

		public CustomCommand CancelCommand { get; }
		public CustomCommand OkCommand { get; }
		public CustomCommand ScanCommand { get; }
		public CustomCommand ScanSerialNumberCommand { get; }

		public InstallationAdditionalInfoEditorViewModel(ISettingsManager settingsManager)
		{
			// Cancel navigates back without passing a result, so the edited values are dropped.
			CancelCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync());
			OkCommand = new CustomCommand(OnOkCommandExecuted);
			ScanCommand = new CustomCommand(OnScanExecuted);
			ScanSerialNumberCommand = new CustomCommand(OnScanSerialNumberExecuted);

			_settingsManager = settingsManager;
		}

		protected override Task OnInitializeAsync()
		{
			// Values are copied, not bound to the model, so edits touch only this view model until
			// OK returns them.
			Manufacturer = Context.Model.Manufacturer;
			Model = Context.Model.Model;
			SerialNumber = Context.Model.SerialNumber;
			ScanningValue = Context.Model.ScanningValue;
			Placed = Context.Model.EquipmentPlaced;
			Serves = Context.Model.EquipmentServes;
			ManufacturingDate = Context.Model.ManufacturingDate;
			EquipmentType = Context.Model.EquipmentType;
			IsInEditMode = Context.IsInEditMode;

			// A completed task is enough here, since all the copying above is synchronous.
			return Task.FromResult(false);
		}

		private async Task OnOkCommandExecuted(object obj)
		{
			// The result uses the current property values, so it includes anything written in by a
			// scan.
			await Navigation.NavigateBackAsync(new InfoDetailsResult(
				Manufacturer,
				Model,
				SerialNumber,
				ScanningValue,
				Placed,
				Serves,
				ManufacturingDate));
		}

		private async Task OnScanExecuted()
		{
			// The marker must be set before navigating, because the scanned text arrives later
			// through ReactivateAsync, which reads it.
			_doScanFor = ScanForScanningValue;
			await Navigation.NavigateToAsync<Test.ScanBarcodeViewModel, NullContext>(null);
		}

		private async Task OnScanSerialNumberExecuted()
		{
			// Same flow as the scanning-value scan, but the returned text goes to SerialNumber
			// instead.
			_doScanFor = ScanForSerialnumber;
			await Navigation.NavigateToAsync<Test.ScanBarcodeViewModel, NullContext>(null);
		}

		public Task ReactivateAsync(ScanResult result)
		{
			// Empty or whitespace-only text leaves both fields unchanged. For example, a Text of "
			// " with the serial-number marker set changes nothing.
			if(!string.IsNullOrWhiteSpace(result.Text))
            {
				if(_doScanFor == ScanForScanningValue)
                {
					ScanningValue = result.Text;
                }
				else if(_doScanFor == ScanForSerialnumber)
                {
					SerialNumber = result.Text;
                }
            }

			return Task.FromResult(false);
		}
	}
}
