/*
 * Backs a form that adds, edits or copies a checklist, depending on the mode in its NavigationData
 * context. OnInitializeAsync copies ids and the name from the context, then builds the equipment
 * picker and the groupings editor and validates the name. From then on, each change of Name reruns
 * the duplicate check, which sets IsNameValid, then IsValid, and so enables or disables
 * SaveCommand. On save, the installation id is taken from the picked equipment, the manager call
 * for the mode is made, the grouping values are stored as last used for the order, and the
 * caller's callback is invoked with the checklist id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.ChecklistList;
using NorbeVio.Controls.Form.Groupings;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;
using Newtonsoft.Json;

namespace NorbeVio.Content.ChecklistName
{
    public class ChecklistNameViewModel : ContentViewModel<ChecklistNameViewModel.NavigationData>
    {
        [JsonIgnore]
        private readonly ISettingsManager _settingsManager;

        [JsonIgnore]
        private readonly IChecklistManager _checklistManager;

        [JsonIgnore]
        private readonly IInstallationManager _installationManager;

        [JsonIgnore]
        private readonly IOrderManager _orderManager;

        [JsonIgnore]
        private ISharedPreferences _sharedPreferences;

        [JsonIgnore]
        private readonly ITerminologyManager _terminologyManager;

        /// <summary>
        /// These three ids stay zero until OnInitializeAsync copies them from the context, and
        /// ValidateName reads them.
        /// </summary>
        private int _typeId = 0;
        private int _orderId = 0;
        private int _checklistId = 0;
        private string _name;
        private string _comment;
        private bool _isNameValid;
        private bool _isCommentAvailable;
        private string _nameValidationErrorMessage;
        /// <summary>
        /// This callback is supplied by the caller through NavigationData. Dispose clears it.
        /// </summary>
        private Func<List<int>, NavigationMode, Task> _notifyListOnItemsChanged;
        private EquipmentPickerViewModel _equipmentPickerViewModel;
        private GroupingsEditorPropertyModel _groupingsBindableModel;

        public ChecklistNameViewModel(IChecklistManager checklistManager,
            IInstallationManager installationManager,
            IOrderManager orderManager,
            ISharedPreferences sharedPreferences,
            ISettingsManager settingsManager,
            ITerminologyManager terminologyManager)
        {
            // Save is only executable while IsValid is true. The handler below re-queries
            // CanExecute whenever IsValid changes.
            SaveCommand = new CustomCommand(async () => await OnSaveCommand(), () => IsValid);
            CancelCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync());
            IsValidChanged += (sender, args) => SaveCommand.RaiseCanExecuteChanged();

            _checklistManager = checklistManager;
            _installationManager = installationManager;
            _orderManager = orderManager;
            _sharedPreferences = sharedPreferences;
            _settingsManager = settingsManager;
            _terminologyManager = terminologyManager;
        }

        public string Name
        {
            get => _name;
            set
            {
                // The name is revalidated only when SetField reports a change. OnInitializeAsync
                // therefore also calls ValidateName explicitly.
                if (SetField(ref _name, value))
                    ValidateName();
            }
        }

        public string Comment
        {
            get => _comment;
            set => SetField(ref _comment, value);
        }

        public bool IsNameValid
        {
            get => _isNameValid;
            set
            {
                // IsValid is derived from IsNameValid only here and in OnInitializeAsync.
                if (SetField(ref _isNameValid, value))
                    EvaluateIsValid();
            }
        }

        public bool IsCommentAvailable
        {
            get => _isCommentAvailable;
            set
            {
                SetField(ref _isCommentAvailable, value);
            }
        }

        public string NameValidationErrorMessage
        {
            get => _nameValidationErrorMessage;
            set => SetField(ref _nameValidationErrorMessage, value);
        }

        public GroupingsEditorPropertyModel GroupingsBindableModel
        {
            get => _groupingsBindableModel;
            set => SetField(ref _groupingsBindableModel, value);
        }

        public ICommand SaveCommand { get; set; }
        public ICommand CancelCommand { get; set; }

        public EquipmentPickerViewModel EquipmentPickerViewModel
        {
            get => _equipmentPickerViewModel;
            set => SetField(ref _equipmentPickerViewModel, value);
        }

        protected override Task OnInitializeAsync()
        {
            // Only Edit mode shows and preloads the comment. In Add and Copy modes the comment
            // stays unavailable and unset.
            var isEditMode = Context.Mode == NavigationMode.Edit;
            if (isEditMode)
            {
                IsCommentAvailable = true;
                Comment = Context.ChecklistComment;
            }

            Title = isEditMode
                ? SharedStrings.ChecklistName_EditTitle
                : SharedStrings.ChecklistName_AddTitle;

            // The ids must be set before Name, because the Name setter runs ValidateName, which
            // queries the manager with these fields.
            _orderId = Context.OrderId;
            _typeId = Context.TypeId;
            _checklistId = Context.ChecklistId;
            _notifyListOnItemsChanged = Context.NotifyListOnItemsChanged;
            Name = Context.ChecklistName;

            EquipmentPickerViewModel = new EquipmentPickerViewModel(_installationManager, _sharedPreferences, Context.OrderId, Context.InstallationId);
            
            // The last argument passed to BuildGroupingsSetting is true in Add and Copy modes and
            // false in Edit mode.
            var groupingsBuilder = new GroupingsSettingsBuilder(_settingsManager, true, _terminologyManager, _sharedPreferences);
            GroupingsBindableModel = new GroupingsEditorPropertyModel()
            {
                GroupingsSettings = groupingsBuilder.BuildGroupingsSetting(_orderManager.GetOrderModel(Context.OrderId), !isEditMode),
                Level1Value = Context.Grouping1,
                Level2Value = Context.Grouping2,
                Level3Value = Context.Grouping3
            };

            // This call is needed even though the Name setter validates. In Add mode the context
            // name is null, the same as _name, so SetField reports no change and the setter's
            // validation would not run.
            ValidateName();
            // IsNameValid starts out false. If validation leaves it false, its setter never calls
            // EvaluateIsValid, so IsValid is set here explicitly.
            EvaluateIsValid();

            return Task.FromResult(false);
        }

        private void ValidateName()
        {
            // In Copy mode the name is checked within the order and type without passing a
            // checklist id. In Add and Edit modes _checklistId is passed as well, and it is zero
            // in Add mode because AddMode sets no ChecklistId.
            var nameExists = Context.Mode == NavigationMode.Copy
                ? _checklistManager.ChecklistExists(_orderId, _typeId, name: _name)
                : _checklistManager.ChecklistExists(_orderId, _typeId, _checklistId, _name);

            // The name is valid only when it is not empty and the manager reports no match.
            IsNameValid = !string.IsNullOrEmpty(_name) && !nameExists;

            // For an empty name the message is the required-name error. For a name that the
            // manager reports as existing, it is the already-exists error. Otherwise the message
            // is empty.
            NameValidationErrorMessage = string.IsNullOrEmpty(Name)
                ? SharedStrings.ChecklistAdd_Error_RequiredName
                : IsNameValid
                    ? string.Empty
                    : SharedStrings.ChecklistAdd_Error_AlreadyExists;
        }

        private void EvaluateIsValid()
        {
            IsValid = IsNameValid;
        }

        private async Task OnSaveCommand(object obj = null)
        {
            // This guard repeats the CanExecute check in case the command is invoked directly.
            if (!IsNameValid)
            {
                return;
            }

            // Installation choice: with no equipment picked, the context's InstallationId is kept.
            // Picked equipment with Id 42 gives 42, which is also saved as the last used equipment
            // for this order. Picked equipment with Id 0 falls back to the order's InstallationID,
            // or to the context value if the order model is null.
            var installationId = Context.InstallationId;
            if (EquipmentPickerViewModel.SelectedEquipment.Value != null)
            {
                if (EquipmentPickerViewModel.SelectedEquipment.Value.Id != 0)
                {
                    installationId = EquipmentPickerViewModel.SelectedEquipment.Value.Id;
                    _sharedPreferences.LastUsedEquipmentId = new LastUsedEquipmentModel(installationId, _orderId);
                }
                else
                {
                    var currentOrderModel = _orderManager.GetOrderModel(Context.OrderId);
                    if (currentOrderModel != null)
                    {
                        installationId = currentOrderModel.InstallationID;
                    }
                }
            }

            // Grouping levels that are unset are saved as empty strings rather than null.
            var grouping1 = GroupingsBindableModel.Level1Value ?? String.Empty;
            var grouping2 = GroupingsBindableModel.Level2Value ?? String.Empty;
            var grouping3 = GroupingsBindableModel.Level3Value ?? String.Empty;

            switch (Context.Mode)
            {
                case NavigationMode.Add:
                    // Add and Copy replace Context.ChecklistId with the id the manager returns, so
                    // the callback below receives the new checklist's id. Edit keeps the existing
                    // id.
                    Context.ChecklistId = _checklistManager.CreateNewChecklist(_orderId, _typeId, _name, installationId, grouping1, grouping2, grouping3);
                    break;
                case NavigationMode.Edit:
                    _checklistManager.SaveChecklistInfo(Context.ChecklistId, Name, Comment, installationId, grouping1, grouping2, grouping3);
                    break;
                case  NavigationMode.Copy:
                    Context.ChecklistId = _checklistManager.CopyChecklist(Context.ChecklistId, Name, installationId, grouping1, grouping2, grouping3);
                    break;
            }

            GroupingsBindableModel.SaveLastUsedGroupingValuesForOrder(_sharedPreferences, Context.OrderId);

            // The caller receives a one-element list holding the affected checklist id, together
            // with the mode.
            if (_notifyListOnItemsChanged != null)
            {
                await _notifyListOnItemsChanged.Invoke(new List<int> { Context.ChecklistId }, Context.Mode);
            }

            // Only Edit mode navigates back here. After Add or Copy the view model leaves
            // navigation to the callback or to the user.
            if (Context.Mode == NavigationMode.Edit)
            {
                await Navigation.NavigateBackAsync();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Dropping the callback releases the reference to the caller's handler.
            _notifyListOnItemsChanged = null;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each of the three factories fills a different subset of fields. Edit carries the comment
        /// and the three groupings. Copy carries a caller-generated name and the source checklist's
        /// id, but no groupings. Add carries only the order and type ids, which leaves ChecklistId
        /// at 0 and ChecklistName null.
        /// </summary>
        public class NavigationData
        {
            public static NavigationData EditMode(ChecklistListItemModel model,
                string checklistComment,
                Func<List<int>, NavigationMode, Task> onItemsChange)
            {
                return new NavigationData
                {
                    NotifyListOnItemsChanged = onItemsChange,
                    ChecklistName = model.ChecklistName,
                    OrderId = model.OrderId,
                    TypeId = model.TypeId,
                    ChecklistId = model.Id,
                    ChecklistComment = checklistComment,
                    InstallationId = model.InstallationId,
                    Grouping1 = model.Grouping1,
                    Grouping2 = model.Grouping2,
                    Grouping3 = model.Grouping3,
                    Mode = NavigationMode.Edit
                };
            }

            public static NavigationData CopyMode(ChecklistListItemModel model,
                string generatedChecklistName,
                Func<List<int>, NavigationMode, Task> onItemsChanged)
            {
                // ChecklistId here is the source checklist's id. CopyChecklist receives it and
                // returns the new copy's id.
                return new NavigationData
                {
                    NotifyListOnItemsChanged = onItemsChanged,
                    ChecklistName = generatedChecklistName,
                    OrderId = model.OrderId,
                    TypeId = model.TypeId,
                    ChecklistId = model.Id,
                    InstallationId = model.InstallationId,
                    Mode = NavigationMode.Copy
                };
            }

            public static NavigationData AddMode(int orderId,
                int typeId,
                Func<List<int>, NavigationMode, Task> onItemsChanged)
            {
                return new NavigationData
                {
                    NotifyListOnItemsChanged = onItemsChanged,
                    OrderId = orderId,
                    TypeId = typeId,
                    Mode = NavigationMode.Add
                };
            }

            public int OrderId { get; set; }
            public int TypeId { get; set; }
            public int ChecklistId { get; set; }
            public string ChecklistName { get; set; }
            public string ChecklistComment { get; set; }
            public int InstallationId { get; set; }
            public NavigationMode Mode { get; set; }
            public string Grouping1 { get; set; } 
            public string Grouping2 { get; set; }
            public string Grouping3 { get; set; }

            public Func<List<int>, NavigationMode, Task> NotifyListOnItemsChanged;
        }

        public enum NavigationMode
        {
            Add,
            Edit,
            Copy
        }
    }
}
