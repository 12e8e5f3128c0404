/*
 * Edits the participants of a stored order. Initialization creates a ParticipantsCommonViewModel
 * and hands it the participants model that the manager loads for the order Id passed in
 * NavigationData. Submit reads the child's refreshed Model, moves changed or new participants into
 * the order model, saves it, and navigates back. Cancel navigates back without saving, so edits
 * kept only in the child are discarded.
 */
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Core.ViewModels;
using System.Linq;
using NorbeVio.Core.Services.PhoneMessaging;

namespace NorbeVio.Content.Participants
{
    public class ParticipantsOrderMenuViewModel : ContentViewModel<ParticipantsOrderMenuViewModel.NavigationData>
    {
        public class NavigationData
        {
            public NavigationData(int orderid)
            {
                OrderId = orderid;
            }

            public int OrderId { get; set; }
        }

        private readonly ISharedPreferences _sharedPreferences;
        private readonly MenuController _menuController;
        private readonly ISettingsManager _settingsManager;
        private readonly IParticipantsManager _participantsManager;
        private readonly IOrderManager _orderManager;
        private readonly IPhoneMessagingService _phoneMessaging;

        /// <summary>
        /// Created fresh on every initialization, and read by SubmitCommandHandler through its
        /// Model getter.
        /// </summary>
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

        public CustomCommand SubmitCommand { get; set; }
        public CustomCommand CancelCommand { get; set; }

        public ParticipantsOrderMenuViewModel(ISharedPreferences sharedPreferences,
            MenuController menuController,
            ISettingsManager settingsManager,
            IParticipantsManager participantsManager, IOrderManager orderManager, IPhoneMessagingService phoneMessaging)
        {
            _sharedPreferences = sharedPreferences;
            _menuController = menuController;
            _settingsManager = settingsManager;
            _participantsManager = participantsManager;
            _orderManager = orderManager;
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

        protected override async Task OnInitializeAsync()
        {
            CommonViewModel = new ParticipantsCommonViewModel(_sharedPreferences, _menuController, _settingsManager,
                _participantsManager, _phoneMessaging);

            var model = _participantsManager.GetParticipantsModel(Context.OrderId);

            // Инициализируем дочернюю модель данных участников.
            await InitializeChildAsync(CommonViewModel, model);
        }

        /// <summary>
        /// Only rows that are changed or not yet stored are passed on. Example: A exists and is
        /// unchanged, B is new, and C exists, is changed and is main. The filter gives [B, C], C
        /// becomes MainParticipant, and NewParticipants is [B]. Removing the main one keeps it from
        /// appearing twice. A main participant that exists but is unchanged is filtered out first,
        /// so MainParticipant is not set.
        /// </summary>
        private async Task SubmitCommandHandler()
        {
            var participantsModel = CommonViewModel.Model;
            var orderModel = _orderManager.GetOrderModel(Context.OrderId);

            // Сохраняем измененные и новые модели заказа.
            var newParticipants = participantsModel.Participants
                .Where(itemModel => itemModel.IsChanged || !itemModel.Exists).ToList();

            // Отмечаем ответственного участника в модели заказа.
            var mainParticipant = newParticipants.FirstOrDefault(model => model.IsMainParticipant);
            if (mainParticipant != null)
            {
                orderModel.MainParticipant = mainParticipant;
                newParticipants.Remove(mainParticipant);
            }

            orderModel.NewParticipants = newParticipants;

            _orderManager.SaveOrderModel(orderModel);

            // The order is only flagged as changed when its Id is positive.
            if (Context.OrderId > 0)
            {
                _orderManager.MarkOrderAsChanged(Context.OrderId);
            }

            await Navigation.NavigateBackAsync();
        }

		private async Task CancelCommandHandler()
		{
			await Navigation.NavigateBackAsync();
		}
    }
}
