/*
 * Drives a modal signature screen that records either one signature for a single order, checklist
 * or quote, or one shared signature stored for several entities at once. OnInitializeAsync reads
 * the navigation Context, picks a data provider by signature type and preloads any stored
 * signature. Pad strokes, name edits and the delete command then update the shared flags
 * (_hasSignature, _isEdited, the chosen no-signature reason), and IsFormValid, DateIsVisible and
 * the save outcome are computed from these flags. Saving may first pass through a real-start-date
 * dialog. It then resizes the image, stores one SignatureModel per entity and adjusts the order's
 * finished state, and finally either navigates back with a ScreenResult or opens a partial sync.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.ChecklistReport;
using NorbeVio.Content.OrderSummaryReport;
using NorbeVio.Content.SetRealStartDate;
using NorbeVio.Content.Sync;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Services.Device;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Sync.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace NorbeVio.Content.Signature
{
    [Modal(true)]
    public class SignatureViewModel : ContentViewModel<SignatureParametersBase>
    {
        [JsonIgnore]
        private readonly ISignManager _signManager;

        [JsonIgnore]
        private readonly IOrderManager _orderManager;

        /// <summary>
        /// Repository handed to the sign manager when the context carries no in-memory checklist.
        /// </summary>
        [JsonIgnore]
        private IChecklistRepository _checklistRepository;

        private readonly ISyncHelper _syncHelper;
        private readonly IFinishOrderManager _finishOrderManager;
        private readonly ISettingsManager _settingsManager;
        /// <summary>
        /// Taken from DependencyService in the constructor rather than injected; it scales the
        /// drawn image and turns its transparent pixels white before saving.
        /// </summary>
        private readonly IImageService _resizer;

        private SignatureParametersBase _parametersFromPreviousScreen;

        private string _enteredCustomerName = string.Empty;

        /// <summary>
        /// True once a stroke is drawn or a loaded signature has more than one byte; validation,
        /// date visibility and the order's finished state on save all depend on it.
        /// </summary>
        private bool _hasSignature;
        /// <summary>
        /// Only a stroke sets this to true, and the delete command does not reset it, so one stroke
        /// is enough to satisfy a MustBeEdited screen.
        /// </summary>
        private bool _isEdited;

        private List<NoSignatureReasonModel> _noSignatureReasons;
        /// <summary>
        /// Holds only the None placeholder built in OnInitializeAsync; its first item stands for
        /// "no reason chosen" in every validation check.
        /// </summary>
        private List<NoSignatureReasonModel> _topNoSignatureReasons;
        private ImageSource _signatureSource;
        private DateTime _signatureDate;
        private byte[] _signatureBytes;
        private NoSignatureReasonModel _selectedNoSignatureReason;
        /// <summary>
        /// Chosen in OnInitializeAsync from the context; while it is null, IsFormValid,
        /// IsCustomersSign and CanSelectNoSignatureReason all yield false.
        /// </summary>
        private ISignatureViewModelDataProvider _signatureViewModelDataProvider;
        private string _okButtonTitle;
        /// <summary>
        /// The delete command invokes whatever action is assigned here to wipe the drawing pad.
        /// </summary>
        private Action _clearPadAction;
        /// <summary>
        /// SaveSignature sets this when it marks an order finished and auto-sync on signature is
        /// enabled; SaveSignatureModel reads it after all entities are saved to choose between
        /// opening the sync screen and going back.
        /// </summary>
        private bool _startSyncAfterSaveSignature;

        public Action ClearPadAction
        {
            get => _clearPadAction;
            set { _clearPadAction = value; }
        }

        public SignatureParametersBase ParametersFromPreviousScreen
        {
            get => _parametersFromPreviousScreen;
            set => SetField(ref _parametersFromPreviousScreen, value);
        }

        public List<NoSignatureReasonModel> NoSignatureReasons
        {
            get => _noSignatureReasons;
            set => SetField(ref _noSignatureReasons, value);
        }

        public List<NoSignatureReasonModel> TopNoSignatureReasons
        {
            get => _topNoSignatureReasons;
            set => SetField(ref _topNoSignatureReasons, value);
        }

        public NoSignatureReasonModel SelectedNoSignatureReason
        {
            get => _selectedNoSignatureReason;
            set
            {
                // The dependent validation properties are raised only when the value really
                // changes, because both of them read the selected reason.
                if (SetField(ref _selectedNoSignatureReason, value))
                {
                    OnPropertyChanged(nameof(IsCustomerNameValid));
                    OnPropertyChanged(nameof(IsFormValid));
                }
            }
        }

        public string EnteredCustomerName
        {
            get => _enteredCustomerName;
            set
            {
                if (SetField(ref _enteredCustomerName, value))
                {
                    OnPropertyChanged(nameof(IsCustomerNameValid));
                    OnPropertyChanged(nameof(IsFormValid));
                }
            }
        }

        /// <summary>
        /// The report button is offered only for a single-signature context, since ShowReport has
        /// no branch for several entities.
        /// </summary>
        public bool IsShowReportVisible => Context != null && !(Context is MultipleSignatureParameters);

        public ICommand ShowReportCommand => new CustomCommand(ShowReport);

        private async Task ShowReport()
        {
            if (Context is SingleSignatureParameters singleSignature)
            {
                // Checklist signatures open that checklist's report and order work signatures open
                // the order summary; Quote and any other type do nothing.
                switch (singleSignature.SignatureType)
                {
                    case SignatureType.CustomerChecklist:
                    case SignatureType.UserChecklist:
                        await Navigation.NavigateToAsync<ChecklistReportViewModel, ChecklistReportViewModel.NavigationData>(new ChecklistReportViewModel.NavigationData(singleSignature.OrderId, singleSignature.EntityId, singleSignature.ChecklistName));
                        break;

                    case SignatureType.WorkCustomer:
                    case SignatureType.WorkUser:
                        await Navigation.NavigateToAsync<OrderSummaryReportViewModel, OrderSummaryReportViewModel.NavigationData>(new OrderSummaryReportViewModel.NavigationData(singleSignature.OrderId));
                        break;
                }
            }
        }

        public bool IsCustomersSign => _signatureViewModelDataProvider?.IsCustomerSignature ?? false;

        /// <summary>
        /// For example, after a stroke with DateEnabled true the date is shown, but a no-signature
        /// reason alone, with no name and no stroke, keeps it hidden.
        /// </summary>
        public bool DateIsVisible => (_hasSignature || IsCustomerNameEntered) && _signatureViewModelDataProvider.DateEnabled;

        /// <summary>
        /// In effect this means a non-blank name is entered, or a real no-signature reason other
        /// than the None placeholder is chosen.
        /// </summary>
        public bool IsCustomerNameValid => IsCustomerNameEntered || (NoSignatureReasonSelected && !IsCustomerNameEntered);

        /// <summary>
        /// A reason counts as selected only if it is not the None placeholder at the head of
        /// TopNoSignatureReasons; null counts as no reason.
        /// </summary>
        private bool NoSignatureReasonSelected => SelectedNoSignatureReason != null
                ? SelectedNoSignatureReason != TopNoSignatureReasons?.FirstOrDefault()
                : false;

        /// <summary>
        /// True when the user gave nothing: no non-blank name, nothing drawn, and either no reason
        /// or the None placeholder. Saving then stores an empty image with a default date and
        /// returns NotSigned.
        /// </summary>
        private bool AllFieldsEmpty => !IsCustomerNameEntered && !_hasSignature && (SelectedNoSignatureReason == null || SelectedNoSignatureReason == TopNoSignatureReasons?.FirstOrDefault());

        public bool IsCustomerNameEntered => !string.IsNullOrWhiteSpace(_enteredCustomerName);

        public bool HasSignatureBytes => SignatureBytes != null && SignatureBytes.Length > 0;

        public bool CanSelectNoSignatureReason => _signatureViewModelDataProvider?.CanSelectNoSignatureReason(_hasSignature) ?? false;

        public bool IsFormValid => IsFormValidCheck();

        /// <summary>
        /// The checks run in this order. A missing provider fails, and so does an unedited
        /// MustBeEdited single signature. When the provider needs name validation, a real reason
        /// passes, a valid name together with a drawing passes, and a completely empty
        /// single-signature form passes. Every other case under validation fails, such as a name
        /// without a drawing, a drawing without a name, or an empty multiple-signature form.
        /// Without name validation the form is always valid.
        /// </summary>
        private bool IsFormValidCheck()
        {
            if (_signatureViewModelDataProvider == null)
            {
                return false;
            }

            // A signature that must be edited is not valid before a stroke is drawn here.
            if (Context is SingleSignatureParameters parameters && parameters.MustBeEdited && !_isEdited)
            {
                return false;
            }

            if (_signatureViewModelDataProvider.CustomerNameValidationNeeded)
            {
                if (NoSignatureReasonSelected ||
                    (IsCustomerNameValid && _hasSignature))
                {
                    return true;
                }

                if (!IsCustomerNameValid && !_hasSignature && !(Context is MultipleSignatureParameters))
                {
                    //Folgeeinsatz auch ohne Signatur, usw.
                    return true;
                }

                return false;
            }

            return true;
        }

        public byte[] SignatureBytes
        {
            get => _signatureBytes;
            set
            {
                // Null, empty and one-byte arrays are ignored here, so stored bytes can be removed
                // only through ClearSignatureBytes, which writes the field directly.
                if (value != null && value.Length > 1)
                {
                    SetField(ref _signatureBytes, value);
                }
            }
        }

        public DateTime SignatureDate
        {
            get => _signatureDate;
            set
            {
                SetField(ref _signatureDate, value);
                OnPropertyChanged(nameof(SignatureDateString));
            }
        }
        /// <summary>
        /// "g" is the current culture's short date plus short time pattern.
        /// </summary>
        public string SignatureDateString => _signatureDate.ToString("g");

        public ICommand CancelCommand { get; set; }
        public ICommand NameChangedCommand { get; set; }
        public ICommand SaveSignatureCommand { get; set; }
        public ICommand StrokeCompletedCommand { get; set; }
        public ICommand DeleteCommand { get; set; }

        public ImageSource SignatureSource
        {
            get => _signatureSource;
            set => SetField(ref _signatureSource, value);
        }

        public string OkButtonTitle
        {
            get => _okButtonTitle;
            set => SetField(ref _okButtonTitle, value);
        }

        /// <summary>
        /// SaveSignature reuses this same condition to decide whether to write the chosen lock
        /// option onto the order.
        /// </summary>
        public bool SignatureLockOrderOptionsVisible =>
            _settingsManager.GetSettings().KundeSigLaasType == CustomerSignatureLockOptions.ShowWithDefault &&
            Context is SingleSignatureParameters singleSignatureParameters &&
            singleSignatureParameters.SignatureType == SignatureType.WorkCustomer;

        /// <summary>
        /// NotAllowed is listed first, so the constructor makes it the default selection.
        /// </summary>
        public List<SignatureLockOrderOptionsViewModel> SignatureLockOrderOptions { get; } = new List<SignatureLockOrderOptionsViewModel>
        {
            new SignatureLockOrderOptionsViewModel(SharedStrings.SignatureLockOrderOptionsNotAllowed, CustomerSignatureLockDecision.NotAllowed),
            new SignatureLockOrderOptionsViewModel(SharedStrings.SignatureLockOrderOptionsAllowed, CustomerSignatureLockDecision.Allowed)
        };

        public SignatureLockOrderOptionsViewModel SelectedSignatureLockOrderOption { get; set; }
        public string SignatureLabelText { get; set; }

        public SignatureViewModel(ISignManager signManager, IOrderManager orderManager, ISyncHelper syncHelper, IFinishOrderManager finishOrderManager, ISettingsManager settingsManager, IChecklistRepository checklistRepository)
        {
            _resizer = DependencyService.Get<IImageService>();
            _signManager = signManager;
            _orderManager = orderManager;
            _syncHelper = syncHelper;
            _finishOrderManager = finishOrderManager;
            _settingsManager = settingsManager;
            _checklistRepository = checklistRepository;
            CancelCommand = new CustomCommand(async () =>
            {
                // Cancelling stores nothing and returns a Cancelled result that carries the same
                // context.
                await Navigation.NavigateBackAsync(ScreenResult.Cancelled(Context));
            });

            NameChangedCommand = new CustomCommand(ExecuteNameChangedCommand);

            StrokeCompletedCommand = new CustomCommand(OnStrokeCompletedCommand);

            DeleteCommand = new CustomCommand(ExecuteDeleteCommand);

            // The command receives the pad's image bytes; null means there is no new drawing, and
            // saving then falls back to the preloaded bytes.
            SaveSignatureCommand = new CustomCommand<byte[]>(async bytes => await OnSaveSignatureCommand(bytes));

            SelectedSignatureLockOrderOption = SignatureLockOrderOptions.First();
        }

        /// <summary>
        /// Returns the form to its empty state so that AllFieldsEmpty becomes true; _isEdited and
        /// SignatureDate are left unchanged.
        /// </summary>
        private Task ExecuteDeleteCommand()
        {
            ClearSignatureBytes();
            _hasSignature = false;
            EnteredCustomerName = string.Empty;
            SelectedNoSignatureReason = TopNoSignatureReasons?.FirstOrDefault();
            OnPropertyChanged(nameof(IsCustomerNameValid));
            OnPropertyChanged(nameof(DateIsVisible));
            OnPropertyChanged(nameof(IsFormValid));

            ClearPadAction?.Invoke();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Writes the field directly because the SignatureBytes setter would reject null.
        /// </summary>
        private void ClearSignatureBytes()
        {
            _signatureBytes = null;
            OnPropertyChanged(nameof(SignatureBytes));
        }

        /// <summary>
        /// A new stroke discards the preloaded stored bytes, so the save uses the fresh drawing
        /// passed to the save command.
        /// </summary>
        private Task OnStrokeCompletedCommand()
        {
            if (HasSignatureBytes)
            {
                ClearSignatureBytes();
            }

            _hasSignature = true;
            _isEdited = true;
            // _hasSignature must already be true here, otherwise an unnamed form without a reason
            // would get a default date instead of now.
            SetCurrentSignatureDate();
            // Drawing resets the reason to the None placeholder.
            SelectedNoSignatureReason = TopNoSignatureReasons?.FirstOrDefault();
            OnPropertyChanged(nameof(IsCustomerNameValid));
            OnPropertyChanged(nameof(CanSelectNoSignatureReason));
            OnPropertyChanged(nameof(IsFormValid));

            return Task.CompletedTask;
        }

        private async Task OnSaveSignatureCommand(byte[] signatureBytes)
        {
            // A multiple context saves at once. For a single context, the save runs only as the
            // dialog's callback when TrySetRealStartDateForOrderAsync returns true, and runs
            // directly otherwise.
            if (Context is MultipleSignatureParameters multipleSignature)
            {
                await SaveSignatureModel(signatureBytes);
            }
            else if (Context is SingleSignatureParameters parameters)
            {
                if (await _orderManager.TrySetRealStartDateForOrderAsync(parameters.OrderId, true, _syncHelper, Dialog))
                {
                    await SetRealStartDateHelper.ShowSetRealStartDateDialog(Dialog, parameters.OrderId, async () =>
                    {
                        await SaveSignatureModel(signatureBytes);
                    });
                }
                else
                {
                    await SaveSignatureModel(signatureBytes);
                }
            }
        }

        private async Task SaveSignatureModel(byte[] signatureBytes)
        {
            IsBusy = true;
            _startSyncAfterSaveSignature = false;

            byte[] resizedImage;
            if (signatureBytes != null)
            {
                // New drawings are scaled to 460 by 244 and flattened onto white.
                resizedImage = _resizer.ResizeImage(signatureBytes, new ImageDimensions(460F, 244F));
                resizedImage = await _resizer.ReplaceTransparencyWithColor(resizedImage, Color.White);
            }
            else
            {
                // Without new bytes the stored image is reused; otherwise a one-byte array marks
                // "no image", matching the length-above-one test used on load.
                resizedImage = HasSignatureBytes ? SignatureBytes : new byte[1];
            }

            // SetCurrentSignatureDate may still leave the date at its default when the form is
            // empty.
            if (SignatureDate == default)
            {
                SetCurrentSignatureDate();
            }

            // The same image, name, reason and date are stored for each entity.
            if (Context is MultipleSignatureParameters multipleSignature)
            {
                foreach (SignatureData entity in multipleSignature.Entities)
                {
                    SaveSignature(entity.SignatureType, entity.EntityId, resizedImage);
                }
            }
            else if (Context is SingleSignatureParameters singleSignature)
            {
                SaveSignature(singleSignature.SignatureType, singleSignature.EntityId, resizedImage);
            }

            IsBusy = false;

            // The flag reflects the SaveSignature calls just made; when it is set, no ScreenResult
            // is returned and the sync screen opens as the navigation root.
            if (_startSyncAfterSaveSignature)
            {
                _startSyncAfterSaveSignature = false;
                await Navigation.NavigateToRootAsync<SyncViewModel, SyncViewModel.SyncParameters>(new SyncViewModel.SyncParameters(NorbeVio.Sync.Enums.SyncType.Partial));
            }
            else
            {
                ScreenResult screenResult = AllFieldsEmpty ? ScreenResult.NotSigned(Context) : ScreenResult.Signed(Context);
                await Navigation.NavigateBackAsync(screenResult);
            }
        }

        private void SaveSignature(SignatureType signatureType, int entityId, byte[] resizedImage)
        {
            // An empty form is stored with a zero-length image and a default date, whatever bytes
            // were passed in.
            SignatureModel model = new SignatureModel
            {
                SignatureType = signatureType,
                CustomerName = EnteredCustomerName,
                NoSignatureReason = SelectedNoSignatureReason,
                SignatureBytes = AllFieldsEmpty ? new byte[0] : resizedImage,
                SigningDate = AllFieldsEmpty ? default : SignatureDate,
                EntityId = entityId
            };

            _signManager.SaveSignature(model);

            // Order state follow-up applies only to order work signatures, and checklist and quote
            // signatures are simply stored.
            if (signatureType == SignatureType.WorkCustomer)
            {
                // Saving a customer signature without a drawing unfinishes an already finished
                // order whose customer signature is required.
                if (!_hasSignature && _orderManager.IsOrderFinished(entityId)
                    && _orderManager.IsCustomerSignatureRequired(entityId))
                {
                    //Remove here before checkout screen to avoid unnecessary DB updates
                    _finishOrderManager.UnfinishOrder(entityId);
                }

                OrderModel orderModel = _orderManager.GetOrderModel(entityId);

                if (orderModel.FinishedNotSigned)
                {
                    //Checklists to be signed later, unfinish the order only if there are no Checklists to be signed later
                    bool hasChecklistsToBeSignedLater = _orderManager.OrderHasChecklistsToBeSignedLater(entityId);

                    // The FinishedNotSigned flag is cleared unless KundeSignaturNoneReason equals
                    // 1 or checklists still await signing.
                    if (orderModel.KundeSignaturNoneReason != 1 && !hasChecklistsToBeSignedLater)
                    {
                        orderModel.FinishedNotSigned = false;
                        _orderManager.SaveOrderModel(orderModel);
                    }

                    // A drawn signature finishes the order only when no checklists remain to be
                    // signed later.
                    if (_hasSignature && !hasChecklistsToBeSignedLater)
                    {
                        _finishOrderManager.MarkOrderAsFinished(entityId);

                        if (_settingsManager.GetSettings().AutoSyncInnstillinger.HasFlag(AutoSyncInnstillinger.SyncOrderOnSignature))
                        {
                            _startSyncAfterSaveSignature = true;
                        }
                    }
                }

                // The lock decision is saved on the same order model, after any flag change above.
                if (SignatureLockOrderOptionsVisible)
                {
                    orderModel.CustomerSignatureLockDecisionOption = SelectedSignatureLockOrderOption.Tag;
                    _orderManager.SaveOrderModel(orderModel);
                }
            }
            else if (signatureType == SignatureType.WorkUser && !_hasSignature && _orderManager.IsOrderFinished(entityId) && _settingsManager.GetSettings().RettigheterFlags.OrdreSignaturKreves)
            {
                // Saving the user's order signature without a drawing unfinishes a finished order
                // when the OrdreSignaturKreves permission flag is set.
                _finishOrderManager.UnfinishOrder(entityId);
            }
        }

        protected override Task OnInitializeAsync()
        {
            ParametersFromPreviousScreen = Context;
            // This runs before the reason and signature lookups that follow, so those lookups use
            // the chosen repository.
            _signManager.SetChecklistRepository(Context.ChecklistInMemory != null ? Context.ChecklistInMemory.CreateRepository() : _checklistRepository);
            List<NoSignatureReasonModel> topNoSignatureReasons = new List<NoSignatureReasonModel>
            {
                new NoSignatureReasonModel(SharedStrings.Common_OptionNone, 0)
            };

            // The None placeholder is appended after the stored reasons, so it is the last picker
            // entry and also the sole entry of TopNoSignatureReasons; the comparisons elsewhere
            // rely on this same instance.
            List<NoSignatureReasonModel> reasons = new List<NoSignatureReasonModel>(_signManager.GetNoSignatureReasonsForPicker());
            reasons.AddRange(topNoSignatureReasons);

            NoSignatureReasons = reasons;
            TopNoSignatureReasons = topNoSignatureReasons;

            OnPropertyChanged(nameof(IsCustomersSign));

            if (Context is SingleSignatureParameters parameters)
            {
                SignatureModel existingSignature = _signManager.GetSignatureModel(parameters.EntityId, parameters.SignatureType);

                // User-side types share one provider, customer-side types share another, and
                // quotes have their own.
                switch (parameters.SignatureType)
                {
                    case SignatureType.WorkUser:
                    case SignatureType.UserChecklist:
                        _signatureViewModelDataProvider = new BaseUserViewModelDataProvider(existingSignature);
                        break;
                    case SignatureType.WorkCustomer:
                    case SignatureType.CustomerChecklist:
                        _signatureViewModelDataProvider = new BaseCustomerViewModelDataProvider(existingSignature);
                        break;
                    case SignatureType.Quote:
                        _signatureViewModelDataProvider = new QuoteViewModelDataProvider(existingSignature);
                        break;
                }

                if (existingSignature != null)
                {
                    // A stored signature of one byte or fewer counts as no drawing, and the setter
                    // on the next line ignores such bytes too.
                    _hasSignature = existingSignature.SignatureBytes.Length > 1;
                    SignatureBytes = existingSignature.SignatureBytes;
                    SignatureDate = _signatureViewModelDataProvider.SignatureDateTime;
                    EnteredCustomerName = _signatureViewModelDataProvider.CustomerName;
                    SelectedNoSignatureReason = _signatureViewModelDataProvider.NoSignatureReason;
                }
                else
                {
                    // A new signature starts with the None placeholder selected rather than with
                    // null.
                    SelectedNoSignatureReason = TopNoSignatureReasons?.FirstOrDefault();
                }
            }
            else if (Context is MultipleSignatureParameters)
            {
                _signatureViewModelDataProvider = new MultipleCustomerViewModelDataProvider();
            }

            Title = _signatureViewModelDataProvider.NavigationBarTitle;
            OkButtonTitle = _signatureViewModelDataProvider.OkButtonTitle;

            UpdateSignatureLabelText();

            OnPropertyChanged(nameof(IsCustomerNameValid));
            OnPropertyChanged(nameof(DateIsVisible));
            OnPropertyChanged(nameof(CanSelectNoSignatureReason));
            OnPropertyChanged(nameof(IsFormValid));
            return Task.FromResult(false);
        }

        private void UpdateSignatureLabelText()
        {
            // Checklist labels come from the sign manager, which is called with true for the user
            // checklist and false for the customer checklist.
            switch (Context)
            {
                case SingleSignatureParameters singleSignature:
                    switch (singleSignature.SignatureType)
                    {
                        case SignatureType.WorkUser:
                            SignatureLabelText = SharedStrings.Signature_SignatureLabelOrderUser;
                            break;
                        case SignatureType.WorkCustomer:
                            SignatureLabelText = SharedStrings.Signature_SignatureLabelOrderCustomer;
                            break;
                        case SignatureType.UserChecklist:
                            SignatureLabelText = _signManager.GetChecklistSignatureLabel(singleSignature.EntityId, true);
                            break;
                        case SignatureType.CustomerChecklist:
                            SignatureLabelText = _signManager.GetChecklistSignatureLabel(singleSignature.EntityId, false);
                            break;
                        case SignatureType.Quote:
                            SignatureLabelText = SharedStrings.Signature_QuoteTitle;
                            break;
                        default:
                            SignatureLabelText = string.Empty;
                            break;
                    }
                    break;
                case MultipleSignatureParameters _:
                    SignatureLabelText = SharedStrings.Signature_SignatureLabelMultiple;
                    break;
                default:
                    SignatureLabelText = string.Empty;
                    break;
            }

            OnPropertyChanged(nameof(SignatureLabelText));
        }

        private Task ExecuteNameChangedCommand(object obj)
        {
            // Typing a name stamps the current time, and clearing it on an otherwise empty form
            // resets the date.
            SetCurrentSignatureDate();
            OnPropertyChanged(nameof(IsCustomerNameValid));
            OnPropertyChanged(nameof(IsFormValid));
            return Task.CompletedTask;
        }

        private void SetCurrentSignatureDate()
        {
            // This test uses IsNullOrEmpty, so a whitespace-only name still sets the date to now
            // even though IsCustomerNameEntered is false.
            SignatureDate = !string.IsNullOrEmpty(EnteredCustomerName) || _hasSignature || NoSignatureReasonSelected
                ? DateTime.Now
                : default;

            OnPropertyChanged(nameof(DateIsVisible));
        }

        /// <summary>
        /// Returned when navigating back. Signed and NotSigned differ only in IsSigned, and
        /// Cancelled sets only IsCancelled, so a cancelled result also has IsSigned false.
        /// </summary>
        public class ScreenResult
        {
            public SignatureParametersBase Context { get; }
            public bool IsCancelled { get; private set; }
            public bool IsSigned { get; private set; }

            public static ScreenResult Signed(SignatureParametersBase context)
            {
                return new ScreenResult(context) { IsSigned = true };
            }

            public static ScreenResult NotSigned(SignatureParametersBase context)
            {
                return new ScreenResult(context) { IsSigned = false };
            }

            public static ScreenResult Cancelled(SignatureParametersBase context)
            {
                return new ScreenResult(context) { IsCancelled = true };
            }

            private ScreenResult(SignatureParametersBase context)
            {
                Context = context;
            }
        }
    }
}
