/*
 * Tracks and validates the parent chosen for an installation being edited, shown as a chain of
 * ancestor names. Setting EditedInstallation, at initialization or through SetParent, rebuilds
 * ParentInstallationName by walking parent links through the installation manager. Each name
 * change reruns validation, which feeds IsValid through the validity subscription. The select
 * command opens the installation list as either a site selector or a subtree picker.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.InstallationList;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using NorbeVio.Core.Validation;
using Xamarin.Forms;
using Newtonsoft.Json;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Shared.Equipment {
	public class EquipmentParentEditorViewModel : ContentViewModel<InstallationModel> {
		[JsonIgnore]
		readonly IInstallationManager _installationManager;

		bool _initialized;

		InstallationModel _editedInstallation;
		public InstallationModel EditedInstallation {
			get { return _editedInstallation; }
			set {
				this.SetField (ref _editedInstallation, value);
				// A missing installation or parent passes 0, which starts the name walk from id 0.
				this.SetParentInstallationName (EditedInstallation?.ParentInstallation?.Id ?? 0);
			}
		}

		public Validatable<string> ParentInstallationName { get; }

		public CustomCommand SelectParentEquipmentCommand { get; private set; }

		public bool SiteCreationMode { get; private set; }

		bool _canCommandExecute;
		public bool CanCommandExecute {
			get { return _canCommandExecute; }
			set {
				_canCommandExecute = value;
				SelectParentEquipmentCommand.RaiseCanExecuteChanged ();
			}
		}

		public bool CanCommandExecuteFunc () {
			return CanCommandExecute;
		}

		public EquipmentParentEditorViewModel (IInstallationManager installationManager, bool isMandatory, bool siteCreationMode = false) {
			_installationManager = installationManager;

			this.CanCommandExecute = true;

			SelectParentEquipmentCommand = new CustomCommand (this.OnSelectParentEquipment, _ => CanCommandExecute);
			this.SiteCreationMode = siteCreationMode;

			ParentInstallationName = new Validatable<string> ();
			// Before initialization this rule always passes; afterwards it fails when IsChildOf is
			// true for the parent id and the edited installation's id, with an empty message.
			ParentInstallationName.AddRule (new CustomValidationRule<string> (_ => !_initialized || !_installationManager.IsChildOf (EditedInstallation?.ParentInstallation?.Id ?? 0, EditedInstallation?.Id ?? 0), string.Empty));
			if (isMandatory) {
				ParentInstallationName.AddRule (new IsNotSpecificValueRule<string> (SharedStrings.General_None, EqualityComparer<string>.Default));
			}

			// Any validity change of the name is copied into this view model's IsValid.
			ParentInstallationName.SubscribeValidityChange (() => this.EvaluateIsValid ());
		}

		void EvaluateIsValid () {
			this.IsValid = ParentInstallationName.IsValid;
		}

		protected override Task OnInitializeAsync () {
			// Setting this while _initialized is still false builds the name with the IsChildOf
			// check skipped.
			this.EditedInstallation = this.Context;
			this.EvaluateIsValid ();
			// Only after this line does the IsChildOf rule take effect on later name changes.
			_initialized = true;
			return Task.FromResult (false);
		}

		async Task OnSelectParentEquipment (object paramter) {
			if (SiteCreationMode)
				await Navigation.NavigateToAsync<InstallationListViewModel, InstallationListViewModel.NavigationData> (InstallationListViewModel.NavigationData.SiteSelector ());
			else
				await Navigation.NavigateToAsync<InstallationListViewModel, InstallationListViewModel.NavigationData> (InstallationListViewModel.NavigationData.SubtreePicker (EditedInstallation.Id));
		}

		void SetParentInstallationName (int parentInstallationId) {
			var allNames = "";
			InstallationModel selectedInstallation;
			int breadCrumbCount = 0;
			// Walks upward, nearest parent first, until a lookup returns null.
			while ((selectedInstallation = _installationManager.GetInstallationById (parentInstallationId)) != null) {
				breadCrumbCount++;
				allNames += (!String.IsNullOrEmpty (allNames) ? Environment.NewLine : "") + selectedInstallation.EquipmentName;
				parentInstallationId = selectedInstallation.ParentInstallation?.Id ?? 0;
			}

			// With six or more ancestors the names become one line, such as "A -> B -> C -> D -> E
			// -> F".
			if (breadCrumbCount > 5) {
				allNames = allNames.Replace (Environment.NewLine, " -> ");
			}

			ParentInstallationName.Value = !String.IsNullOrEmpty (allNames) ? allNames : SharedStrings.General_None;
		}

		public void SetParent (int parentInstallationId) {
			// An unknown id stores a null parent, and the name then becomes the None string.
			EditedInstallation.ParentInstallation = _installationManager.GetInstallationById (parentInstallationId);
			SetParentInstallationName (parentInstallationId);
		}
	}
}
