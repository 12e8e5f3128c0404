/*
 * Backs an editable list of the participants in one order, where each row is a
 * ParticipantItemViewModel wrapping a ParticipantItemModel from the Context's Participants.
 * UpdateItemsImplAsync builds the rows and a separate AvailableParticipants pool from the
 * participants manager. Picking from the pool through SelectedParticipant moves an entry into
 * Items, and deleting a row moves it back. The Model getter writes Items back into
 * Context.Participants, so the parent screens read Model to get the edited list. The add command
 * does not add anything itself: it only raises SelectEmployee for a listener to handle.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using NorbeVio.Core.Services.PhoneMessaging;

namespace NorbeVio.Content.Participants
{
    public class ParticipantsCommonViewModel : ListViewModel<ParticipantItemViewModel, ParticipantsModel>
    {
        #region Private Fields

        /// <summary>
        /// Keeps the messaging service out of JSON serialization of this view model.
        /// </summary>
        [JsonIgnore]
        private readonly IPhoneMessagingService _phoneMessaging;

        private readonly IParticipantsManager _participantsManager;

        /// <summary>
        /// Set at initialization from settings and the order lock, and forced to false when the
        /// manager returns no available participants; nothing here sets it back to true.
        /// </summary>
        private bool _canAddParticipant;
        private ObservableCollection<ParticipantItemModel> _availableParticipants;

        #endregion

        #region Properties

        /// <summary>
        /// Each read replaces Context.Participants with the models behind the current rows, so
        /// additions, removals and main-participant changes made in the list are included.
        /// </summary>
        public ParticipantsModel Model
        {
            get
            {
                // Актуализируем список участников.
                Context.Participants = Items.Select(model => model.Model).ToList();

                return Context;
            }
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Raised only by AddParticipantCommand, with empty event args.
        /// </summary>
        public event EventHandler SelectEmployee;

        #endregion

        #region Overridden

        protected override string ListItemNamePlural { get; }
        protected override string ListItemNameSingular { get; }

        #endregion

        #region Commands

        public ICommand AddParticipantCommand { get; set; }

        #endregion

        #region Properties

        public bool CanAddParticipant
        {
            get
            {
                return _canAddParticipant;
            }

            set
            {
                SetField(ref _canAddParticipant, value);
            }
        }

        #endregion

        #region Construction

        public ParticipantsCommonViewModel(ISharedPreferences sharedPreferences, MenuController menuController,
            ISettingsManager settingsManager,
            IParticipantsManager participantsManager, IPhoneMessagingService phoneMessaging)
            : base(sharedPreferences, menuController, settingsManager)
        {
            _participantsManager = participantsManager;
            _phoneMessaging = phoneMessaging;

            AddParticipantCommand = new CustomCommand(AddParticipantCommandHandler);
            ReloadOnSortingChanged = true;
        }

        #endregion

        #region Overridden

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();

            // Adding is blocked when the license setting
            // LicenseHoursAndCostsClientWithOrWithoutChecklist is on or the order has
            // FreeOrderLock; either one being true gives false.
            CanAddParticipant = !Settings.LicenseHoursAndCostsClientWithOrWithoutChecklist && !Context.FreeOrderLock;

            // UpdateItemsImplAsync may set CanAddParticipant to false again, so this reload has to
            // come after the assignment above.
            await UpdateItemsAsync(false);
        }

        /// <summary>
        /// Rows are rebuilt from Context.Participants, and each one reads VisAnsNr from the local
        /// settings. The Ids of these rows are passed to GetAllParticipants to get the selectable
        /// pool. The method completes synchronously with an already finished task.
        /// </summary>
        protected override Task UpdateItemsImplAsync()
        {
            // Список участников.
            Items = new ObservableCollection<ParticipantItemViewModel>(Context.Participants.Select(model =>
                new ParticipantItemViewModel(this, model, SettingsManager.GetSettingsLocal().VisAnsNr)));

            var existsedParticipantIds = Items.Select(model => model.Id).ToList();
            var availableParticipants = _participantsManager.GetAllParticipants(existsedParticipantIds);

            if (availableParticipants != null)
            {
                AvailableParticipants = new ObservableCollection<ParticipantItemModel>(availableParticipants
                    .Select(model => new ParticipantItemModel(model, SettingsManager.GetSettingsLocal().VisAnsNr)));
            }
            else
            {
                CanAddParticipant = false;
            }

            return Task.FromResult(false);
        }

        /// <summary>
        /// Menu flags come from the tapped row: an item that does not yet exist is marked as new.
        /// Call and SMS entries are enabled only when the row has a phone number and the device
        /// reports that it supports the action.
        /// </summary>
        protected override MenuParameters GetListItemMenuParameters(ParticipantItemViewModel itemViewViewModel)
        {
            var contextMenu = new ParticipantListItemMenuParameters
            {
                IsMainParticipant = itemViewViewModel.IsMainParticipant,
                OrderId = Context.OrderId,
                IsNewParticipant = !itemViewViewModel.Exists,
                CanCall = itemViewViewModel.HasPhoneNumber && _phoneMessaging.CanMakePhoneCall,
                CanSendSms = itemViewViewModel.HasPhoneNumber && _phoneMessaging.CanSendSms
            };

            return contextMenu;
        }

        public override async Task ProcessListItemMenuAsync(MenuItemViewModel menuItem, ParticipantItemViewModel viewModel)
        {
            await base.ProcessListItemMenuAsync(menuItem, viewModel);

            // The model is captured before the switch because the delete case removes the row and
            // then returns this same model to the available pool.
            var model = viewModel.Model;

            switch ((MenuItemModelId)menuItem.MenuId)
            {
                case MenuItemModelId.ParticipantsListItemSetMainParticipant:
                    {
                        MarkMainParticipant(viewModel);
                        break;
                    }

                case MenuItemModelId.ParticipantsListItemDelete:
                    {
                        await RemoveItem(viewModel);

                        // Relies on AvailableParticipants having been set by a reload; if the
                        // manager returned null it is still unset here and the add is skipped.
                        AvailableParticipants?.Add(new ParticipantItemModel(model,
                            SettingsManager.GetSettingsLocal().VisAnsNr));
                        break;
                    }

                case MenuItemModelId.ParticipantsListItemCall:
                    {
                        _phoneMessaging.MakePhoneCall(viewModel.PhoneNumber);
                        break;
                    }

                case MenuItemModelId.ParticipantsListItemSendSms:
                    {
                        _phoneMessaging.SendSms(viewModel.PhoneNumber);
                        break;
                    }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Completes synchronously, so the command finishes as soon as the event handlers return.
        /// </summary>
        private Task AddParticipantCommandHandler()
        {
            OnSelectEmployee();

            return Task.CompletedTask;
        }

        #endregion

        #region Properties

        public ObservableCollection<ParticipantItemModel> AvailableParticipants
        {
            get { return _availableParticipants; }
            set
            {
                SetField(ref _availableParticipants, value);
            }
        }

        /// <summary>
        /// The getter always returns null. Setting a non-null value adds a row for it, raises a
        /// change so the binding reads null again, and replaces AvailableParticipants with a copy
        /// that lacks that entry. The new collection instance goes through SetField.
        /// </summary>
        public ParticipantItemModel SelectedParticipant
        {
            get { return null; }

            set
            {
                if (value != null)
                {
                    Items.Add(new ParticipantItemViewModel(this, value, SettingsManager.GetSettingsLocal().VisAnsNr));
                    OnPropertyChanged(nameof(SelectedParticipant));

                    var dataSource = new ObservableCollection<ParticipantItemModel>(AvailableParticipants);
                    dataSource.Remove(value);

                    AvailableParticipants = dataSource;
                }
            }
        }
        #endregion

        /// <summary>
        /// Clears the flag on every row before setting it on the chosen one, so at most one row is
        /// main. Only the chosen row is marked IsChanged, and that is what makes the order screen's
        /// submit include it.
        /// </summary>
        private void MarkMainParticipant(ParticipantItemViewModel participantItemModel)
        {
            foreach (var model in Items)
            {
                model.IsMainParticipant = false;
            }

            participantItemModel.IsMainParticipant = true;
            participantItemModel.IsChanged = true;
        }

        protected virtual void OnSelectEmployee()
        {
            SelectEmployee?.Invoke(this, EventArgs.Empty);
        }
    }
}
