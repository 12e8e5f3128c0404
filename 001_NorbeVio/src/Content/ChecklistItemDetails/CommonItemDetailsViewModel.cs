/*
 * Backs the details screen of one checklist item. OnInitializeAsync pulls the item, navigation
 * controller, save callback and state-change handler from the navigation data, builds a state view
 * model through a factory, and copies the item's measuring value and additional info into editable
 * fields. Edits flow back into the item, and EvaluateIsValid recomputes IsValid, which gates
 * Submit, Next and Prev through their CanExecute delegates. Next and Prev save through the
 * callback and then step through the controller, navigating back when it cannot move. Cancel
 * restores the values captured at initialization, and OnUnsubscribe detaches state events and, in
 * landscape, saves or resets the item if the user left without pressing a button.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.CommonItemContent;
using NorbeVio.Content.CommonItemContent.StateBehaviors;
using NorbeVio.Content.CommonItemDetails;
using NorbeVio.Content.ChecklistItemDetails.States;
using NorbeVio.Content.DocumentEdit;
using NorbeVio.Content.Signature;
using NorbeVio.Content.Test;
using NorbeVio.Controls;
using NorbeVio.Controls.Form;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Logging;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Core.Validation;
using NorbeVio.Services.TakePicture;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource.LocalizedStrings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NorbeVio.Content.ChecklistItemDetails
{
    /// <summary>
    /// Also receives signature screen results and picks the slide direction when the screen is
    /// replaced by another item's details.
    /// </summary>
    public class CommonItemDetailsViewModel : ContentViewModel<CommonItemDetailsViewModel.NavigationData>, IAcceptsResult<SignatureViewModel.ScreenResult>, IAutoReplaceNavigationAnimationStyleResolver
    {
        protected readonly ITakePictureService _takePictureService;
        private readonly IFileManager _fileManager;
        protected CommonItemNavigationController _navigationController;
        /// <summary>
        /// Taken from the navigation data; every save in this class calls it with the item model
        /// and true.
        /// </summary>
        private Func<CommonItemContentItemModel, bool, Task> _saveCurrentItemCallback;
        private CommmonItemContentItemViewModel _item;
        protected BaseChecklistItemStateViewModel _stateViewModel;
        private readonly StateViewModelFactory _stateViewModelFactory;
        private bool _measuringRequired;
        private double? _measuringValue;
        private string _measuringUnits;
        private bool _isAdditionalInfoInvalid;
        private Validatable<string> _additionalInfo;
        /// <summary>
        /// Snapshot taken in OnInitializeAsync and written back by ResetValues when the user
        /// cancels or leaves with invalid data.
        /// </summary>
        private double? _initialMeasuringValue;
        private string _initialAdditionalInfo;
        private List<RadioButtonModel> _checklistItemDetailsTabs;
        private RadioButtonModel _currentTabVm;
        private bool _isHistoryMode;
        private List<HistoricalInfo> _historyItems;
        /// <summary>
        /// Set in the constructor and read by UpdateMasterListItemSize, which skips the master list
        /// refresh while this is true.
        /// </summary>
        protected bool _initialization;
        /// <summary>
        /// Set by Cancel, Submit, Next and Prev so that OnUnsubscribe does not auto-save or reset
        /// an item the user already handled.
        /// </summary>
        private bool _userPressedOKOrCancel;
        private bool _isEditable;
        private ImageSource _instructionImage;
        private bool _takePictureCommandVisible;
        public CommonItemDicrepancyViewModel DiscrepancyViewModel { get; set; }
        /// <summary>
        /// True only when the discrepancy option is chosen and the discrepancy view model both has
        /// discrepancies and reports none set.
        /// </summary>
        public bool IsDiscrepancyRequired => IsDiscrepancyOptionSelected && DiscrepancyViewModel.DiscrepancyNotSet && DiscrepancyViewModel.HasDiscrepancies;
        /// <summary>
        /// Requires an OkDiscrepancy item whose state view model is the radio variant with a
        /// selected state value of 2; it reads Context.CommonItemContent, not Context.Model.
        /// </summary>
        protected bool IsDiscrepancyOptionSelected => Context.CommonItemContent.Type == ChecklistItemType.OkDiscrepancy && _stateViewModel is RadioChecklistItemStateViewModel radioVm && radioVm.SelectedStateModel?.State == 2;

        public bool HasPicture => Context?.CommonItemContent?.Model?.ServiceTaskHasPicture == true;
        public virtual bool ServiceTaskPictureVisible => false;
        /// <summary>
        /// Starts true, but the constructor's CurrentTabVm assignment immediately recomputes it to
        /// false because the first tab is tagged Current.
        /// </summary>
        private bool _isHistoryTab = true;

        public CommonItemDetailsViewModel(ITakePictureService takePictureService, IFileManager fileManager)
        {
            _initialization = true;
            _takePictureService = takePictureService;
            _fileManager = fileManager;
            CancelCommand = new CustomCommand(async () =>
                await OnCancelCommand());

            // Submit, Next and Prev can run only while IsValid holds; the IsValidChanged handlers
            // make bound controls re-query that.
            SubmitCommand = new CustomCommand(async () =>
                    await OnSubmitCommand(), () => IsValid);

            IsValidChanged += (sender, args) => SubmitCommand.RaiseCanExecuteChanged();

            ImageCommandHandler = new CustomCommand(async () =>
                    await OnImageCommandHandler());

            // Saves without the finish check, then moves to the next item; when the controller
            // reports it could not move, the screen closes and tells the caller whether the item
            // is done.
            NextCommand = new CustomCommand(async () =>
            {
                _userPressedOKOrCancel = true;
                await SaveItemData(false);

                if (!await _navigationController.GoNext())
                {
                    await Navigation.NavigateBackAsync(Item.IsDone
                        ? ScreenResult.ItemsFinished()
                        : ScreenResult.ItemsNotFinished());
                }
            },
                        () => IsValid);
            IsValidChanged += (sender, args) => NextCommand.RaiseCanExecuteChanged();

            // Same as Next but in the other direction; when the controller cannot move back, the
            // screen just navigates back with no result.
            PrevCommand = new CustomCommand(async () =>
            {
                _userPressedOKOrCancel = true;
                await SaveItemData(false);

                if (!await _navigationController.GoPrev())
                {
                    await Navigation.NavigateBackAsync();
                }
            },
                        () => IsValid);

            IsValidChanged += (sender, args) => PrevCommand.RaiseCanExecuteChanged();

            OpenInstructionUrlCommand = new CustomCommand(async () =>
            {
                try
                {
                    // Any failure here, such as no handler for the URL, ends in a message that
                    // shows the URL.
                    await Launcher.OpenAsync(InstructionUrl);
                }
                catch (Exception)
                {
                    // An unexpected problem occurred. No browser may be installed on the device.
                    await Dialog.ShowMessage(string.Format(SharedStrings.Instructions_CantOpenUri, InstructionUrl));
                }
            });

            _stateViewModelFactory = new StateViewModelFactory();

            ValidateAdditionalInfoCommand = new CustomCommand(OnValidateAdditionalInfoCommand);
            TakePictureCommand = new CustomCommand(TakePictureCommandHandler);

            DiscrepancyViewModel = new CommonItemDicrepancyViewModel();

            // The Tag of each tab is a DetailsTabs value; the CurrentTabVm setter casts it to
            // decide IsHistoryTab.
            ChecklistItemDetailsTabs = new List<RadioButtonModel>()
            {
                new RadioButtonModel(SharedStrings.Details_Tabs_Current){Tag = DetailsTabs.Current},
                new RadioButtonModel(SharedStrings.Details_Tabs_Historical){Tag = DetailsTabs.Historical},
            };
            CurrentTabVm = ChecklistItemDetailsTabs.First();
        }

        public ICommand CancelCommand { get; set; }
        public ICommand SubmitCommand { get; set; }
        public ICommand TakePictureCommand { get; set; }

        public CommmonItemContentItemViewModel Item
        {
            get => _item;
            set => SetField(ref _item, value);
        }

        public bool IsEditable
        {
            get => _isEditable;
            set => SetField(ref _isEditable, value);
        }

        public bool MeasuringRequired
        {
            get => _measuringRequired;
            set => SetField(ref _measuringRequired, value);
        }

        public double? MeasuringValue
        {
            get => _measuringValue;
            set
            {
                // Runs the chain only when the value actually changes: the item gets the value,
                // the state view model reloads it, dependent flags are raised and validity is
                // recomputed.
                if (SetField(ref _measuringValue, value))
                {
                    Item.MeasuringValue = value;
                    StateViewModel.ReloadMeasuringValue();
                    OnPropertyChanged(nameof(IsMeasuringValueInvalid));
                    OnPropertyChanged(nameof(IsDiscrepancyRequired));

                    EvaluateIsValid();
                }
            }
        }

        public bool IsHistoryMode
        {
            get => _isHistoryMode;
            set => SetField(ref _isHistoryMode, value);
        }

        /// <summary>
        /// True when any instruction source exists: text, URL, image path, or non-empty image
        /// bytes. For example, an item with only a URL set gives true.
        /// </summary>
        public bool HasInstructions => !(string.IsNullOrEmpty(Item?.Instructions)
                                        && string.IsNullOrEmpty(Item?.InstructionsURL)
                                        && string.IsNullOrEmpty(Item?.InstructionsImagePath)
                                        && !(Item?.InstructionsImage?.Length > 0));

        public string InstructionText => Item?.Instructions;

        public ImageSource InstructionImage
        {
            get => _instructionImage;
            set => SetField(ref _instructionImage, value);
        }

        /// <summary>
        /// Reads the item's value, not the backing field, and ignores MeasuringRequired;
        /// EvaluateIsValid combines the two.
        /// </summary>
        public bool IsMeasuringValueInvalid => (Item?.MeasuringValue == null);

        public Validatable<string> AdditionalInfo
        {
            get => _additionalInfo;
            set => SetField(ref _additionalInfo, value);
        }

        public bool IsHistoryTab
        {
            get => _isHistoryTab;
            set => SetField(ref _isHistoryTab, value);
        }

        public string MeasuringUnits
        {
            get => _measuringUnits;
            set => SetField(ref _measuringUnits, value);
        }

        public ICommand NextCommand { get; set; }

        public ICommand PrevCommand { get; set; }
        public ICommand ImageCommandHandler { get; set; }

        public List<RadioButtonModel> ChecklistItemDetailsTabs
        {
            get => _checklistItemDetailsTabs;
            set => SetField(ref _checklistItemDetailsTabs, value);
        }

        public RadioButtonModel CurrentTabVm
        {
            get => _currentTabVm;
            set
            {
                if (SetField(ref _currentTabVm, value))
                {
                    // With the Historical tab selected this gives true; with the Current tab it
                    // gives false.
                    IsHistoryTab = (DetailsTabs)CurrentTabVm.Tag == DetailsTabs.Historical;
                }
            }
        }
        public ICommand ValidateAdditionalInfoCommand { get; set; }

        public BaseChecklistItemStateViewModel StateViewModel
        {
            get => _stateViewModel;
            set => SetField(ref _stateViewModel, value);
        }

        public List<HistoricalInfo> HistoryItems
        {
            get => _historyItems;
            set => SetField(ref _historyItems, value);
        }

        /// <summary>
        /// With units "mm" the label becomes the localized measuring text followed by " (mm)"; with
        /// no units it is the bare text.
        /// </summary>
        public string MeasuringUnitsText => !string.IsNullOrEmpty(MeasuringUnits) ?
                SharedStrings.ChecklistItemDetails_MeasuringValue + " (" + MeasuringUnits + ")" :
                SharedStrings.ChecklistItemDetails_MeasuringValue;

        public string InstructionUrl => Item.InstructionsURL;
        public bool HasInstructionUrl => !string.IsNullOrEmpty(InstructionUrl);

        public ICommand OpenInstructionUrlCommand { get; } //opens browser with instructionurl
        /// <summary>
        /// A new DictionarySupport wrapping the current Navigation is created on every read.
        /// </summary>
        public IDictionarySupport DictionarySupport => new DictionarySupport(Navigation);
        public bool TakePictureCommandVisible
        {
            get => _takePictureCommandVisible;
            set => SetField(ref _takePictureCommandVisible, value);
        }

        /// <summary>
        /// Virtual, so derived screens can change the additional info length limit.
        /// </summary>
        public virtual int InfoMaxLength => 8192;
        protected override Task OnInitializeAsync()
        {
            // The controller and save callback must be captured before any command runs, since
            // Next, Prev, Cancel and SaveItemData all use them.
            _navigationController = Context.NavigationController;
            _saveCurrentItemCallback = Context.SaveCurrentItem;

            IsHistoryMode = Context.IsHistoryMode;
            Item = Context.Model;
            IsEditable = !Context.IsReadOnly;
            //State handling
            StateViewModel = _stateViewModelFactory.GetStateViewModel(Item.Model, !IsEditable, Context.HandleModelStateChange, this);

            MeasuringRequired = Item.MeasuringValueRequired;
            _initialMeasuringValue = Item.MeasuringValue;
            // The backing fields are written directly because the MeasuringValue setter runs
            // EvaluateIsValid, which reads AdditionalInfo before it is created below; the change
            // notifications are raised by hand afterwards.
            _measuringValue = Item.MeasuringValue;
            _measuringUnits = Item.Units;
            // The image is built from the file path or the embedded bytes on a background task; if
            // that throws, InstructionImage keeps its previous value, and the change notification
            // is raised in either case.
            Task.Run(() =>
            {
                try
                {
                    InstructionImage = ChecklistSpecial.GetImageSourceFromPath(Item.InstructionsImagePath, Item.InstructionsImage, _fileManager);
                }
                catch (Exception)
                {
                }
                OnPropertyChanged(nameof(InstructionImage));

            });

            OnPropertyChanged(nameof(IsMeasuringValueInvalid));
            OnPropertyChanged(nameof(MeasuringValue));
            OnPropertyChanged(nameof(MeasuringUnits));
            OnPropertyChanged(nameof(InstructionText));
            OnPropertyChanged(nameof(HasInstructions));
            OnPropertyChanged(nameof(MeasuringUnitsText));
            OnPropertyChanged(nameof(HasPicture));


            AdditionalInfo = new Validatable<string>();
            // The not-empty rule is added only for items that require additional info, so for
            // other items any text, including none, passes.
            if (Item.AdditionalInfoRequired)
            {
                AdditionalInfo.AddRule(new IsNotNullOrEmptyRule<string>());
            }

            _initialAdditionalInfo = Item.AdditionalInfo;
            // The initial value is set before the validity subscription, so the subscription's
            // handler does not run for this first assignment.
            AdditionalInfo.Value = Item.AdditionalInfo;

            AdditionalInfo.SubscribeValidityChange(EvaluateIsValid);

            // Both handlers are removed again in OnUnsubscribe.
            _stateViewModel.StateChanged += OnItemStateChanged;
            _stateViewModel.Scanned += Scanned;
            return Task.FromResult(false);
        }

        /// <summary>
        /// Pushes the edited text into the item only when it differs, so the state view model
        /// reloads only on a real change; exceptions are logged, not rethrown.
        /// </summary>
        private Task OnValidateAdditionalInfoCommand()
        {
            try
            {
                if (Item.AdditionalInfo != AdditionalInfo.Value)
                {
                    Item.AdditionalInfo = AdditionalInfo.Value;
                    StateViewModel.ReloadAdditionalInfo();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Values are restored first and all item properties re-raised so bound views show the
        /// original data before the screen closes and the controller checks whether all items are
        /// done.
        /// </summary>
        private async Task OnCancelCommand()
        {
            _userPressedOKOrCancel = true;
            ResetValues();
            DiscrepancyViewModel?.RestoreState();
            Item.RaiseAllPropertiesChanged();
            await OnNavigateBack();
            await _navigationController.FinishIfAllItemsDone();
        }

        /// <summary>
        /// MeasuringValue goes through its setter so the item and state view model follow. Picture
        /// fields are reset from the stored path: if ServiceTaskPicturePath is set, HasPicture
        /// stays true; otherwise it becomes false.
        /// </summary>
        private void ResetValues()
        {
            MeasuringValue = _initialMeasuringValue;
            AdditionalInfo.Value = _initialAdditionalInfo;
            Item.Model.ServiceTaskPicture = null;
            Item.Model.ServiceTaskPictureChanged = false;
            Item.Model.ServiceTaskHasPicture = !string.IsNullOrEmpty(Item.Model.ServiceTaskPicturePath);
            DiscrepancyViewModel.RestoreState();
            StateViewModel.RestoreState();
        }

        /// <summary>
        /// Navigates back first, then saves and asks the controller to finish if all items are
        /// done.
        /// </summary>
        private async Task OnSubmitCommand()
        {
            _userPressedOKOrCancel = true;
            await OnNavigateBack();

            await SaveItemData(true);
        }

        private async Task OnImageCommandHandler()
        {
            // Bytes come from the image path or the embedded image, and the picture viewer opens
            // locked.
            byte[] point = ChecklistSpecial.GetImageBytesFromPath(Item.InstructionsImagePath, Item.InstructionsImage, _fileManager);
            await Navigation.NavigateToAsync<DocumentPictureContentViewModel, DocumentViewBaseViewModel.NavigationData>(new DocumentViewBaseViewModel.NavigationData(point) { IsLocked = true });
        }

        /// <summary>
        /// No-op here; TakePictureCommand is bound to it and derived screens override it.
        /// </summary>
        protected virtual Task TakePictureCommandHandler()
        {

            return Task.CompletedTask;
        }

        private async Task SaveItemData(bool finishIfAllItemsDone)
        {
            // A non-radio item that has a state but lacks its required additional info is cleared
            // instead of saved. For example, a state set with empty info clears the item, while
            // the same item with info "abc" is saved.
            if (Item.AdditionalInfoRequired &&
                string.IsNullOrEmpty(AdditionalInfo.Value) &&
                !string.IsNullOrEmpty(Item.State) &&
                !CommonItemContentItemModel.IsRadiobuttonType(Item.Type))
            {
                ClearValues();
            }
            else
            {
                await _saveCurrentItemCallback(Item.Model, true);

                if (finishIfAllItemsDone)
                {
                    await _navigationController.FinishIfAllItemsDone();
                }
            }
        }

        /// <summary>
        /// Detaches from the state view model, then handles the case of leaving in landscape
        /// without pressing a button while the master pane still shows the item list.
        /// </summary>
        protected override async void OnUnsubscribe()
        {
            base.OnUnsubscribe();
            if (_stateViewModel != null)
            {
                _stateViewModel.OnUnsubscribe();
                _stateViewModel.StateChanged -= OnItemStateChanged;
                _stateViewModel.Scanned -= Scanned;
            }

            if (IsLandscape && !_userPressedOKOrCancel && Navigation?.Model?.CurrentMasterModel is CommonItemContentViewModel)
            {
                await ThreadHelper.BeginInvokeOnMainThread(async () =>
                {
                    // Valid data is saved through the callback; invalid data is rolled back to the
                    // initial snapshot.
                    if (IsValid)
                    {
                        await _saveCurrentItemCallback(Item.Model, true);
                    }
                    else
                    {
                        ResetValues();
                    }
                });
            }
        }

        /// <summary>
        /// Empties the measuring value, additional info and state; MeasuringValue again goes
        /// through its setter so the item is updated.
        /// </summary>
        private void ClearValues()
        {
            MeasuringValue = null;
            AdditionalInfo.Value = string.Empty;
            StateViewModel.ClearState();
        }

        private async Task OnNavigateBack()
        {
            await Navigation.NavigateBackAsync();
        }

        /// <summary>
        /// Runs when the state view model reports a change. With goToNextItem set, it moves on only
        /// if Next can run, the info is valid or the discrepancy option is selected, and the
        /// measuring value is present or not required.
        /// </summary>
        protected virtual void OnItemStateChanged(object sender, bool goToNextItem)
        {
            EvaluateIsValid();

            bool isValid = AdditionalInfo.IsValid || IsDiscrepancyOptionSelected;

            if (goToNextItem && NextCommand.CanExecute(null) && isValid)
            {
                if (!MeasuringRequired || !IsMeasuringValueInvalid)
                {
                    NextCommand.Execute(null);
                }
            }
        }

        /// <summary>
        /// Opens the barcode scanner; its result comes back through OnReactivateAsyncPagePresented.
        /// </summary>
        private async Task Scanned(object sender, EventArgs e)
        {
            await Navigation.NavigateToAsync<ScanBarcodeViewModel, NullContext>();
        }

        protected override async Task OnReactivateAsyncPagePresented(object result)
        {
            await base.OnReactivateAsyncPagePresented(result);

            if (result != null && result is ScanResult scanResult)
            {
                // The scan result is passed to the state view model on the main thread.
                ThreadHelper.BeginInvokeOnMainThread(() =>
                    _stateViewModel.ScanCompleted(scanResult));
            }
        }

        /// <summary>
        /// In landscape the master list stays visible, so its selected row is refreshed to show
        /// this item's new data; this is skipped while _initialization is true.
        /// </summary>
        protected void UpdateMasterListItemSize()
        {
            //From the master detail ChecklistItemDetailsView landscape mode: navigating to different commonitems from the same view model.
            if (!_initialization && IsLandscape)
            {
                if (Navigation?.Model?.CurrentMasterModel is CommonItemContentViewModel viewModel)
                {
                    ThreadHelper.BeginInvokeOnMainThread(() =>
                    {
                        var collectionEstimationMasterView = Navigation?.Model?.CurrentMasterModel as CommonItemContentViewModel;
                        collectionEstimationMasterView.ListViewItemUpdater.RefreshListViewItem(collectionEstimationMasterView.SelectedItem);
                    });
                }
            }
        }

        private void EvaluateIsValid()
        {

            // Radio-type items and items not yet filled are always valid, so Next, Prev and Submit
            // stay enabled for them.
            if (CommonItemContentItemModel.IsRadiobuttonType(Item.Type) || !Item.Model.ItemIsFilled)
            {
                IsValid = true;
                return;
            }

            // Example: measuring required and the item has no value gives false even when the
            // additional info is valid.
            IsValid = AdditionalInfo.IsValid && (!MeasuringRequired || !IsMeasuringValueInvalid);
        }

        public async Task ReactivateAsync(SignatureViewModel.ScreenResult signatureResult)
        {
            // Acts only when the signature was made, the parameters ask for the result to be
            // handled, and the context is SingleSignatureParameters; the screen then closes with a
            // Signed result.
            if (signatureResult.Context is SingleSignatureParameters parameters && parameters.HandleResult && signatureResult.IsSigned)
            {
                await Navigation.NavigateBackAsync(ScreenResult.Signed(parameters.SignatureType));

            }
        }
        /// <summary>
        /// Context passed when opening this screen. CommonItemContent is read by the discrepancy
        /// check and the animation resolver, and Model is read during initialization.
        /// </summary>
        public class NavigationData
        {
            public CommmonItemContentItemViewModel CommonItemContent { get; set; }
            public CommonItemNavigationController NavigationController { get; set; }
            public bool IsReadOnly { get; set; }
            public Func<CommonItemUpdateResponseModel, CommonItemContentItemModel, Task<bool>> HandleModelStateChange { get; set; }
            public bool IsHistoryMode { get; set; }
            /// <summary>
            /// Declared as a field, not a property; OnInitializeAsync copies it into
            /// _saveCurrentItemCallback.
            /// </summary>
            public Func<CommonItemContentItemModel, bool, Task> SaveCurrentItem;
            public int OrderId { get; set; }

            public CommmonItemContentItemViewModel Model { get ; set ; }
        }

        /// <summary>
        /// Compares positions in the controller's item list. For example, going from index 3 to
        /// index 5 slides right to left, going from 5 to 3 slides left to right, and the same index
        /// uses the default style.
        /// </summary>
        public NavigationAnimationStyle ResolveAutoReplaceNavigationAnimationStyle(object newContext)
        {
            int currentItemIndex = _navigationController.GetItemIndex(Item);
            int newItemIndex = _navigationController.GetItemIndex((newContext as NavigationData)?.CommonItemContent);

            if (newItemIndex > currentItemIndex)
            {
                return NavigationAnimationStyle.RightToLeft;
            }

            if (newItemIndex < currentItemIndex)
            {
                return NavigationAnimationStyle.LeftToRight;
            }

            return NavigationAnimationStyle.Default;
        }

        /// <summary>
        /// Result returned to the caller when the screen closes; it can only be built through the
        /// static factories below.
        /// </summary>
        public class ScreenResult
        {
            private ScreenResult(bool allItemsFinished)
            {
                AllItemsFinished = allItemsFinished;
            }

            public bool AllItemsFinished { get; }

            public SignatureType SignatureType { get; set; }

            public bool ChecklistSigned { get; set; }

            public static ScreenResult Signed(SignatureType type)
            {
                // A signed result also counts as all items finished.
                return new ScreenResult(allItemsFinished: true) { ChecklistSigned = true, SignatureType = type };
            }

            public static ScreenResult ItemsFinished()
            {
                return new ScreenResult(true);
            }

            public static ScreenResult ItemsNotFinished()
            {
                return new ScreenResult(false);
            }
        }
    }
}
