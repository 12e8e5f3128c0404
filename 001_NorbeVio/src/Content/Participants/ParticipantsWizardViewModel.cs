/*
 * Edits a participants model inside a wizard without saving anything itself. The caller passes the
 * model and a save callback in NavigationData, and the model goes straight to a new
 * ParticipantsCommonViewModel. Submit reads the child's Model, which holds the current list, hands
 * it to the callback, and navigates back. Cancel navigates back without calling the callback.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Core.ViewModels;
using System;
using NorbeVio.Core.Services.PhoneMessaging;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorbeVio.Content.Participants
{
    public class ParticipantsWizardViewModel : ContentViewModel<ParticipantsWizardViewModel.NavigationData>
    {
        private readonly ISharedPreferences _sharedPreferences;
        private readonly MenuController _menuController;
        private readonly ISettingsManager _settingsManager;
        private readonly IParticipantsManager _participantsManager;
        private readonly IPhoneMessagingService _phoneMessaging;

        private ParticipantsCommonViewModel _commonViewModel;

        public ParticipantsCommonViewModel CommonViewModel
        {
            get
            {
                return _commonViewModel;
            }
            set
            {
                SetField(ref _commonViewModel, value);
            }
        }

        /// <summary>
        /// Model becomes the child's Context. SaveParticipantModelHandler receives the edited model
        /// on submit and may be null.
        /// </summary>
        public class NavigationData
        {
            public NavigationData(ParticipantsModel model, Action<ParticipantsModel> saveParticipantModelHandler)
            {
                Model = model;
                SaveParticipantModelHandler = saveParticipantModelHandler;
            }

            public ParticipantsModel Model { get; }
            public Action<ParticipantsModel> SaveParticipantModelHandler { get; }
        }

        public ICommand CancelCommand { get; set; }
        public ICommand SubmitCommand { get; set; }

        public ParticipantsWizardViewModel(ISharedPreferences sharedPreferences,
            MenuController menuController,
            ISettingsManager settingsManager,
            IParticipantsManager participantsManager, IPhoneMessagingService phoneMessaging)
        {
            _sharedPreferences = sharedPreferences;
            _menuController = menuController;
            _settingsManager = settingsManager;
            _participantsManager = participantsManager;
            _phoneMessaging = phoneMessaging;

            CancelCommand = new CustomCommand(async () =>
            {
                await CancelCommandHandler();
            });

            SubmitCommand = new CustomCommand(async () =>
            {
                await SubmitCommandHandler();
            });
        }

        /// <summary>
        /// Unlike the order screen, no data is loaded here: the child works on the model supplied
        /// by the caller.
        /// </summary>
        protected override async Task OnInitializeAsync()
        {
            CommonViewModel = new ParticipantsCommonViewModel(_sharedPreferences, _menuController, _settingsManager,
                _participantsManager, _phoneMessaging);

            await InitializeChildAsync(CommonViewModel, Context.Model);
        }

        private async Task CancelCommandHandler()
        {
            await Navigation.NavigateBackAsync();
        }

		/// <summary>
		/// Reading Model copies the current rows into the participants list first. A null callback
		/// is skipped, so the edits are dropped and navigation still happens.
		/// </summary>
		public async Task SubmitCommandHandler()
		{
			var participantsModel = CommonViewModel.Model;

			// Сохраняем текущее состояние.
			Context.SaveParticipantModelHandler?.Invoke(participantsModel);

			await Navigation.NavigateBackAsync();
		}
	}
}
