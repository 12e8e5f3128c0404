/*
 * Adjusts the participant list item menu. GetHiddenItems casts the parameters to
 * ParticipantListItemMenuParameters and hides actions based on settings, the order id, an order
 * lock lookup and the participant's flags. GetMenuItems rewrites the set-main-participant label
 * with the Hovedansvarlig terminology, then hands the model to the base implementation.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Interfaces;

namespace NorbeVio.Bll.Menu
{
    public class ParticipantsListItemMenuManager : AMenuManager
    {
        private readonly ITerminologyManager _terminologyManager;
        private readonly IOrderLockViewRepository _orderLockViewRepository;

        public ParticipantsListItemMenuManager(ISettingsManager settings, ITerminologyManager terminologyManager, IOrderLockViewRepository orderLockViewRepository) : base(settings)
        {
            _terminologyManager = terminologyManager;
            _orderLockViewRepository = orderLockViewRepository;
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            var hiniItems = new List<MenuItemModelId>();

            var menuParameters = (ParticipantListItemMenuParameters)menuParams;

            var orderId = menuParameters.OrderId;
            // Hidden when the license setting is on, when the order id is positive, or for the
            // main participant. The else-if branch therefore only sees order ids of zero or less,
            // so its lock lookup runs only for a negative id and hides the item when that order's
            // FreeOrderLock is set.
            if (Settings.LicenseHoursAndCostsClientWithOrWithoutChecklist || orderId > 0 || menuParameters.IsMainParticipant)
            {
                hiniItems.Add(MenuItemModelId.ParticipantsListItemSetMainParticipant);
            }
            else if (orderId != 0 && _orderLockViewRepository.FindById(orderId).FreeOrderLock)
            {
                hiniItems.Add(MenuItemModelId.ParticipantsListItemSetMainParticipant);
            }

            // Delete stays only for a new participant who is not the main one.
            if (!menuParameters.IsNewParticipant || menuParameters.IsMainParticipant)
            {
                hiniItems.Add(MenuItemModelId.ParticipantsListItemDelete);
            }

            if (!menuParameters.CanCall)
            {
                hiniItems.Add(MenuItemModelId.ParticipantsListItemCall);
            }

            if (!menuParameters.CanSendSms)
            {
                hiniItems.Add(MenuItemModelId.ParticipantsListItemSendSms);
            }
            return hiniItems.ToArray();
        }

        public override MenuItemInfo[] GetMenuItems(MenuParameters menuParams, MenuModel menuModel)
        {
            var terminology = _terminologyManager.GetTerminology();
            // Null terminology or an empty Hovedansvarlig leaves the configured label as it is.
            if (!string.IsNullOrEmpty(terminology?.Hovedansvarlig))
            {
                var hovedansvarligSubtitle = string.Format(Resource.LocalizedStrings.SharedStrings.ParticipantsList_SetMainParticipantPattern, terminology.Hovedansvarlig);
                // First throws if the menu model has no set-main-participant item, so this path
                // needs that item in the configured menu.
                var menuItem = menuModel.MenuItems.First(info => info.Id == MenuItemModelId.ParticipantsListItemSetMainParticipant);
                menuItem.LargeText = hovedansvarligSubtitle;
            }

            return base.GetMenuItems(menuParams, menuModel);
        }
    }
}
