/*
 * Lets the user pick up to two preferred technicians for an installation from two employee lists.
 * Each list ends with a "none" entry whose Id is 0, and selecting it stores null. The selection is
 * invalid when both pickers hold the same employee. That validity drives whether OK can run. OK
 * returns the chosen employees, looked up again by Id, to the previous page. Cancel just navigates
 * back.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.SharedListItems;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace NorbeVio.Shared.Equipment
{
	public class EquipmentPreferredTechnicianEditorViewModel : ContentViewModel<EquipmentPreferredTechnicianEditorViewModel.NavigationData>
	{
		[JsonIgnore] private readonly IEmployeeManager _employeeManager;
		[JsonIgnore] private readonly ISettingsManager _settingsManager;
		private ObservableCollection<EmployeeViewModel> _employeeList;

		/// <summary>
		/// False when no navigation context has been set yet.
		/// </summary>
		public bool IsInEditMode { get { return Context?.IsInEditMode ?? false; } }

		/// <summary>
		/// Requires both edit mode and the settings flag that permits changing preferred
		/// technicians.
		/// </summary>
		public bool IsAllowChangePreferredTechnicians { get { return IsInEditMode && _settingsManager.GetSettings().EditEquipmentRules_AllowChangePreferredTechnicians; } }

		public ObservableCollection<EmployeeViewModel> EmployeeList
		{
			get { return _employeeList; }
			set { SetField(ref _employeeList, value); }
		}

		/// <summary>
		/// True only when both selections have positive Ids and they match. For example, Ids 7 and
		/// 7 give true, while 7 and none give false.
		/// </summary>
		public bool ParticipantsAreInValid
		{
			get
			{
				if (SelectedTechnician?.Id > 0)
				{
					if (SelectedTechnician2?.Id > 0)
					{
						return SelectedTechnician?.Id == SelectedTechnician2?.Id;
					}
				}

				return false;
			}
		}

		private EmployeeViewModel _selectedTechnician;
		public EmployeeViewModel SelectedTechnician
		{
			get { return _selectedTechnician; }
			// A selection with Id 0 (the "none" entry) is stored as null. Validity is re-evaluated
			// only when the stored value actually changes.
			set { if (SetField(ref _selectedTechnician, value?.Id != 0 ? value : null)) { OnPropertyChanged(nameof(ParticipantsAreInValid)); EvaluateIsValid(); } }
		}

		private ObservableCollection<EmployeeViewModel> _employeeList2;
		public ObservableCollection<EmployeeViewModel> EmployeeList2
		{
			get { return _employeeList2; }
			set { SetField(ref _employeeList2, value); }
		}

		private EmployeeViewModel _selectedTechnician2;
		public EmployeeViewModel SelectedTechnician2
		{
			get { return _selectedTechnician2; }
			set { if (SetField(ref _selectedTechnician2, value?.Id != 0 ? value : null)) { OnPropertyChanged(nameof(ParticipantsAreInValid)); EvaluateIsValid(); } }
		}

		public CustomCommand CancelCommand { get; }
		public CustomCommand OkCommand { get; }

		public EquipmentPreferredTechnicianEditorViewModel(IEmployeeManager employeeManager, ISettingsManager settingsManager)
		{
			_employeeManager = employeeManager;
			_settingsManager = settingsManager;

			CancelCommand = new CustomCommand(async () =>
			{
				await Navigation.NavigateBackAsync();
			});

			OkCommand = new CustomCommand(OnOkTapped, () => IsValid);

			// Keeps the OK button's enabled state in step with IsValid.
			IsValidChanged += (sender, args) => OkCommand.RaiseCanExecuteChanged();
		}

		void EvaluateIsValid()
		{
			IsValid = !(ParticipantsAreInValid);
		}

		protected override Task OnInitializeAsync()
		{
			// Both lists are built separately so each picker gets its own item instances. The
			// collection initializer appends the "none" entry after all employees.
			EmployeeList = new ObservableCollection<EmployeeViewModel>(_employeeManager.GetEmployees().Select(item => new EmployeeViewModel(item, showEmployeeId: true, machineOwnerDepartment: null))) { new EmployeeViewModel(new Employee { Id = 0, Name = SharedStrings.General_None }, false, null) };
			EmployeeList2 = new ObservableCollection<EmployeeViewModel>(_employeeManager.GetEmployees().Select(item => new EmployeeViewModel(item, showEmployeeId: true, machineOwnerDepartment: null))) { new EmployeeViewModel(new Employee { Id = 0, Name = SharedStrings.General_None }, false, null) };
			// When the installation has no preferred technician, no Id matches, so the selection
			// stays null.
			SelectedTechnician = EmployeeList.FirstOrDefault(item => item.Id == Context.Model.PreferredTechnician?.Id);
			SelectedTechnician2 = EmployeeList2.FirstOrDefault(item => item.Id == Context.Model.PreferredTechnician2?.Id);
			// IsInEditMode is computed from Context, so bindings are notified once the context is
			// available.
			OnPropertyChanged(nameof(IsInEditMode));

			return Task.FromResult(false);
		}

		async Task OnOkTapped()
		{
			// A null selection becomes a null employee in the result.
			await Navigation.NavigateBackAsync<PreferredTechnicianResult>(new PreferredTechnicianResult(
					SelectedTechnician == null ? null : _employeeManager.GetEmployeeById(SelectedTechnician.Id),
					SelectedTechnician2 == null ? null : _employeeManager.GetEmployeeById(SelectedTechnician2.Id)
				)
			);
		}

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

		public class PreferredTechnicianResult
		{
			public Employee SelectedTechnician { get; }
			public Employee SelectedTechnician2 { get; }

			public PreferredTechnicianResult(Employee selectedTechnician, Employee selectedTechnician2)
			{
				SelectedTechnician = selectedTechnician;
				SelectedTechnician2 = selectedTechnician2;
			}
		}
	}

}
