/*
 * Runs the participants step of an order wizard. On initialization it sets visibility from
 * settings and restores earlier choices from the shared wizard context, building a participants
 * model from the order when the context has none. The office-planning and free-order switches
 * control whether participants can be edited and what the participants title says, and turning
 * office planning on clears the free and exclude flags. SaveDataToContext writes the choices back
 * to the wizard context and then onto the order model. When an external order number service is
 * configured, PreSave asks the sync manager for a backoffice order number, and on failure it shows
 * a message and returns false.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.AddressLocation;
using NorbeVio.Content.Participants;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Logging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Sync;
using NorbeVio.Sync.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml;
using System.Xml.Serialization;
using LocalizedStrings = NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Wizards.OrderWizard.Steps
{
    public class OrderWizardParticipantsStepViewModel : WizardStepViewModel<OrderWizardController>
    {
        #region Fields

        /// <summary>
        /// Marked JsonIgnore so that Json.NET serialization of this view model leaves the injected
        /// services out.
        /// </summary>
        [JsonIgnore]
        private readonly ISettingsManager _settingsManager;

        [JsonIgnore]
        private readonly ISyncManager _syncManager;

        [JsonIgnore]
        private readonly IParticipantsManager _participantsManager;

        private string _participantsTitle;
        private bool _isCreateConfirmationOnSyncVisisble;
        private bool _isExcludeFromPlanningVisible;
        private bool _isFreeOrderVisible;
        private bool _planAtOffice;
        private bool _isFreeOrder;
        private bool _excludeFromPlanning;
        private bool _createConfirmation;

        #endregion

        #region Commands

        public ICommand ShowParticipantsCommand { get; set; }

        #endregion

        #region Properties

        public bool IsCreateConfirmationOnSyncVisisble
        {
            get => _isCreateConfirmationOnSyncVisisble;
            set
            {
                SetField(ref _isCreateConfirmationOnSyncVisisble, value);
            }
        }

        public bool IsExcludeFromPlanningVisible
        {
            get => _isExcludeFromPlanningVisible;
            set
            {
                SetField(ref _isExcludeFromPlanningVisible, value);
            }
        }

        public bool IsFreeOrderVisible
        {
            get => _isFreeOrderVisible;
            set
            {
                SetField(ref _isFreeOrderVisible, value);
            }
        }

        /// <summary>
        /// This is the command's can-execute predicate, so the setters of PlanAtOffice and
        /// IsFreeOrder must call RaiseCanExecuteChanged when they change.
        /// </summary>
        public bool CanAddParticipants => !PlanAtOffice && !IsFreeOrder;

        public bool IsFreeOrderEnabled => !this.PlanAtOffice;

        public bool IsExcludeFromPlanningEnabled => !this.PlanAtOffice;

        public bool PlanAtOffice
        {
            get { return _planAtOffice; }
            set
            {
                // The dependent notifications run only when SetField reports a change, so setting
                // the same value again does nothing.
                if (SetField(ref _planAtOffice, value))
                {

                    // Both Enabled properties are computed from PlanAtOffice and have no backing
                    // field, so they need explicit notifications.
                    OnPropertyChanged(nameof(IsExcludeFromPlanningEnabled));
                    OnPropertyChanged(nameof(IsFreeOrderEnabled));
                    ShowParticipantsCommand.RaiseCanExecuteChanged();

                    // Office planning rules out a free order and exclusion from planning. Clearing
                    // them through their setters also raises their notifications, and setting
                    // IsFreeOrder to false never reaches the person-in-charge check.
                    if (_planAtOffice)
                    {
                        IsFreeOrder = false;
                        ExcludeFromPlanning = false;
                    }

                    RefreshParticipantsTitle();
                }
            }
        }

        public bool IsFreeOrder
        {
            get => _isFreeOrder;
            set
            {
                // A free order needs a person in charge. With OfficialInChargeId 0, a true value
                // is refused: a message is shown and PropertyChanged is raised without changing
                // the field, so a bound switch reads back false.
                if (value && this.Context.WizardContext.Order.OfficialInChargeId == 0)
                {
                    this.Dialog.ShowMessage(LocalizedStrings.SharedStrings.OrderWizardParticipansStep_PersonInChargeEmptyWarning);
                    OnPropertyChanged(nameof(IsFreeOrder));
                    return;
                }

                if (SetField(ref _isFreeOrder, value))
                {
                    ShowParticipantsCommand.RaiseCanExecuteChanged();
                    RefreshParticipantsTitle();
                }
            }
        }

        public bool ExcludeFromPlanning
        {
            get => _excludeFromPlanning;
            set => SetField(ref _excludeFromPlanning, value);
        }

        public bool CreateConfirmation
        {
            get => _createConfirmation;
            set => SetField(ref _createConfirmation, value);
        }

        public string ParticipantsTitle
        {
            get => _participantsTitle;
            set
            {
                SetField(ref _participantsTitle, value);
            }
        }

        public ParticipantsModel Participants { get; set; }

        #endregion

        #region Ctor

        /// <summary>
        /// The command runs the async navigation handler, and CanAddParticipants decides whether it
        /// can execute.
        /// </summary>
        public OrderWizardParticipantsStepViewModel(ISettingsManager settingsManager, IParticipantsManager participantsManager, ISyncManager syncManager)
        {
            this._settingsManager = settingsManager;
            this._participantsManager = participantsManager;
            this._syncManager = syncManager;

            ShowParticipantsCommand = new CustomCommand(async () =>
            {
                await ShowParticipantsHandler();
            },
                () => CanAddParticipants);
        }

        #endregion

        #region Methods

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();

            IsFreeOrderVisible = _settingsManager.GetSettings().LedigeVis;
            // Exclude-from-planning is offered only when the rights include the calendar flag and
            // the calendar setting is also allowed.
            IsExcludeFromPlanningVisible = _settingsManager.GetSettings().Rettigheter.HasFlag(SettingsRights.None_showInCalendar) && _settingsManager.GetSettings().ShowInCalendarAllowed;
            IsCreateConfirmationOnSyncVisisble = _settingsManager.GetSettings().OrdrebekreftelseTilatt;

            var ctx = this.Context.WizardContext;
            // Restores the free flag only when a person in charge exists, so the setter is never
            // given true with id 0 and no warning appears during initialization.
            IsFreeOrder = ctx.IsFreeOrder && this.Context.WizardContext.Order.OfficialInChargeId != 0;
            ExcludeFromPlanning = ctx.ExcludeFromPlanning;
            CreateConfirmation = ctx.CreateConfirmation;

            // The model is built only on the first visit. Later visits reuse the one stored by
            // SaveDataToContext.
            if (ctx.ParticipantsModel == null)
            {
                ctx.ParticipantsModel = GetParticipantsModel(this.Context.WizardContext.Order);
            }

            this.Participants = ctx.ParticipantsModel;

            // Set last, after Participants, so that a true value clears the restored free and
            // exclude flags and its title refresh sees the participants. If the value is
            // unchanged, the explicit refresh below still sets the title.
            PlanAtOffice = ctx.PlanAtTheOffice;

            RefreshParticipantsTitle();
        }

        private void RefreshParticipantsTitle()
        {
            if (null != this.Participants)
            {
                // isOther is true when the participant flagged as main has the same Id as the
                // settings' IdAns.
                bool isOther = this.Participants?.Participants?.FirstOrDefault(participant => participant.IsMainParticipant)?.Id == _settingsManager.GetSettings().IdAns;

                ParticipantsTitle =  _participantsManager.GetParticipantsMenuItemTitle(PlanAtOffice, Participants.Participants.Count, isOther);
            }
        }

        private async Task ShowParticipantsHandler()
        {
            // Passes the current model and a callback. The callback swaps in the saved model when
            // the participants wizard saves.
            await this.Navigation.NavigateToAsync<ParticipantsWizardViewModel, ParticipantsWizardViewModel.NavigationData>(new ParticipantsWizardViewModel.NavigationData(Participants, OnParticipantsModelSaved));
        }

        private ParticipantsModel GetParticipantsModel(OrderModel wizardContextOrder)
        {
            // Takes the order's AllParticipants as the model's list, so the default participant
            // added below goes into that same list object.
            List<ParticipantItemModel> participants = wizardContextOrder.AllParticipants;

            ParticipantsModel participantsModel = new ParticipantsModel
            {
                Participants = participants,
                OrderId = wizardContextOrder.Id
            };

            // Only an empty list gets the current machine participant as a default. A null list
            // gives false here and is left as it is.
            if (participants?.Count == 0)
            {
                participantsModel.Participants.Add(this._participantsManager.GetCurrentMachineParticipant());
            }

            return participantsModel;
        }

        private void OnParticipantsModelSaved(ParticipantsModel model)
        {
            // Only updates this step. The context and order see the new model when
            // SaveDataToContext runs.
            Participants = model;

            RefreshParticipantsTitle();
        }

        private void SaveDataToOrderModel()
        {
            OrderModel orderModel = this.Context.WizardContext.Order;
            var participantsModel = Participants;

            // Sets the free flags from the switch, so clearing it resets a flag set by an
            // earlier save.
            if (IsFreeOrder)
            {
                orderModel.IsFree = true;
                orderModel.CreateFreeOrder = true;
            }
            else
            {
                orderModel.IsFree = false;
                orderModel.CreateFreeOrder = false;
            }

            orderModel.PlannedAtOffice = PlanAtOffice;

            // Free and office-planned orders carry no participants, so the participant fields are
            // cleared.
            if (IsFreeOrder || PlanAtOffice)
            {
                orderModel.MainParticipant = null;
                orderModel.NewParticipants = null;
                orderModel.IsMainParticipant = false;
            }
            else
            {
                // Needs at least one participant flagged as main, otherwise First throws
                // InvalidOperationException.
                var mainParticipant = participantsModel.Participants.First(model => model.IsMainParticipant);

                orderModel.MainParticipant = mainParticipant;
                // Except works as a set operation, so the remaining participants come out without
                // duplicates and without the main one.
                orderModel.NewParticipants = participantsModel.Participants.Except(new[] { mainParticipant }).ToList();

                orderModel.IsMainParticipant = _settingsManager.GetSettings().IdAns == orderModel.MainParticipant.Id;
            }

            // The order stores the opposite of the switch: ExcludeFromPlanning true gives
            // ShowInCalendar false.
            orderModel.ShowInCalendar = !ExcludeFromPlanning;

            orderModel.MakeOrderConfirmation = CreateConfirmation;
        }

        public override void SaveDataToContext()
        {
            var ctx = this.Context.WizardContext;
            ctx.PlanAtTheOffice = this.PlanAtOffice;
            ctx.CreateConfirmation = this.CreateConfirmation;
            ctx.IsFreeOrder = this.IsFreeOrder;
            ctx.ExcludeFromPlanning = this.ExcludeFromPlanning;
            ctx.ParticipantsModel = this.Participants;

            SaveDataToOrderModel();
        }

        public override async Task<bool> PreSave()
        {
            ExternalNumberServiceTypeEnum externalNumberServiceType = _settingsManager.GetSettings().ExternalOrderNumberServiceType;

            // With no external number service configured, saving goes ahead without a sync call.
            if (externalNumberServiceType == ExternalNumberServiceTypeEnum.Undefined)
            {
                return true;
            }

            // IsBusy stays true while the backoffice request and parsing run, and it is cleared
            // before any message is shown.
            IsBusy = true;

            SyncResult result = await this._syncManager.GetOrderIdBackoffice(this.Context.WizardContext.Order.Extra1Category, this.Context.WizardContext.Customer.BackofficeId);

            bool success = false;
            string errorMessage = string.Empty;

            // Only an OK result is parsed. Its ResultText is read as XML with root element
            // GetErpOrderNumber, with DTDs prohibited and no resolver.
            if (result.GetSyncResultCode().Equals(SyncResultEnum.ResultIsOk))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(GetErpOrderNumberResultXML), new XmlRootAttribute("GetErpOrderNumber"));

                using (System.IO.TextReader reader = new System.IO.StringReader(result.ResultText))
                using (XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    try
                    {
                        GetErpOrderNumberResultXML responseObject = (GetErpOrderNumberResultXML)serializer.Deserialize(xmlReader);

                        // An empty ErrorMessage in the response means success. The returned order
                        // number then becomes the context's BackofficeId.
                        if (string.IsNullOrEmpty(responseObject.ErrorMessage))
                        {
                            this.Context.WizardContext.BackofficeId = responseObject.OrderNumber;

                            success = true;
                        }
                        else
                        {
                            errorMessage = responseObject.ErrorMessage;
                            success = false;
                        }
                    }
                    catch
                    {
                        // A parse failure leaves success false and errorMessage empty, so the
                        // generic sync failure message is shown below.
                        Logger.Warning("Could not deserialize GetErpOrderNumberResultXML: " + result.ResultText);
                    }
                }
            }
            else
            {
                // For a non-OK result, the formatted error text becomes the message shown to the
                // user, or an empty string if there is none.
                errorMessage = result.GetFormattedErrorText() ?? string.Empty;
                Logger.Info("GetErpOrderNumberResultXML failed (Error : " + errorMessage + ", " + result.ErrorText);
            }

            IsBusy = false;

            if (!success)
            {
                // For example, a response that could not be parsed reaches here with an empty
                // message and falls back to Sync_FailedMessage.
                if (string.IsNullOrEmpty(errorMessage))
                {
                    errorMessage = LocalizedStrings.SharedStrings.Sync_FailedMessage;
                }

                await this.Dialog.ShowMessage(errorMessage);
            }

            return success;
        }
        #endregion
    }
}
