/*
 * Supplies the quote menu's per-item texts and chooses which items to hide, all from the quote in
 * QuoteMenuParameters. GetAdditionalInfoForItem counts related rows in the repositories for the
 * quote or its installation and turns each count into SmallText through GetNumberEntries or the
 * numeric resolver. GetHiddenItems hides the equipment and defect description items by quote order
 * type, and picks between the two contract items using the contract and service level ids. Both
 * methods cast the parameters directly, so other parameter types throw.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Bll.Menu
{
    public class QuoteMenuManager : AMenuManager
    {
        private readonly IQuoteOrderHoursAndCostsRepository _quoteOrderHoursAndCostsRepository;
        private readonly IQuoteOrderMaterialRepository _quoteOrderMaterialRepository;
        private readonly IDescriptionListViewRepository _descriptionListViewRepository;
        private readonly IDocumentRepository _documentRepository;
        private readonly IInstallationRepository _installationRepository;
        /// <summary>
        /// Created here rather than injected; every count text in this class goes through this one
        /// resolver.
        /// </summary>
        private readonly ILingvoNumericResolver _lingvoResolver = new LingvoNumericResolver();

        public QuoteMenuManager(
            ISettingsManager settings,
            IQuoteOrderHoursAndCostsRepository quoteOrderHoursAndCostsRepository,
            IQuoteOrderMaterialRepository quoteOrderMaterialRepository,
            IDescriptionListViewRepository descriptionListViewRepository,
            IDocumentRepository documentRepository,
            IInstallationRepository installationRepository) : base(settings)
        {
            _quoteOrderHoursAndCostsRepository = quoteOrderHoursAndCostsRepository;
            _quoteOrderMaterialRepository = quoteOrderMaterialRepository;
            _descriptionListViewRepository = descriptionListViewRepository;
            _documentRepository = documentRepository;
            _installationRepository = installationRepository;
        }

        public override MenuItemInfo GetAdditionalInfoForItem(MenuItemModelId itemId, MenuParameters menuParams)
        {
            var menuParameters = (QuoteMenuParameters)menuParams;
            // Every count filters on this quote order id, except equipment, which uses the
            // installation id.
            var quoteId = menuParameters.Quote.QuoteOrderId;
            var installationId = menuParameters.Quote.InstallationId;

            // A fresh MenuItemInfo with nothing assigned here; it is returned unchanged for
            // PurchaseOrders, CheckLists and any id not in the switch.
            var additionalInfo = new MenuItemInfo();

            switch (itemId)
            {
                // Hours and costs, material and documents pass true, so their patterns get the
                // "{0} " prefix; descriptions use their patterns as they are.
                case MenuItemModelId.OrderMenuHoursAndCosts:
                    additionalInfo = GetNumberEntries(
                        _quoteOrderHoursAndCostsRepository.Count(q => q.FR_QuoteOrder == quoteId),
                        SharedStrings.MaterialList_Info_Entry_Si,
                        SharedStrings.MaterialList_Info_Entry_Pl, true);
                    break;
                case MenuItemModelId.OrderMenuMaterial:
                    additionalInfo = GetNumberEntries(
                        _quoteOrderMaterialRepository.Count(q => q.FR_QuoteOrder == quoteId),
                        SharedStrings.Common_Header_Article_Si,
                        SharedStrings.Common_Header_Article_Pl, true);
                    break;
                case MenuItemModelId.OrderMenuDescriptions:
                    additionalInfo = GetNumberEntries(
                        _descriptionListViewRepository.Count(q => q.FR_QuoteOrder == quoteId),
                        SharedStrings.MenuItem_OrderMenu_Description_Si,
                        SharedStrings.MenuItem_OrderMenu_Description_Pl);
                    break;
                case MenuItemModelId.OrderMenuDocuments:
                    additionalInfo = GetNumberEntries(
                        _documentRepository.Count(q => q.FR_QuoteOrder == quoteId),
                        SharedStrings.DocumentsList_Info_Si,
                        SharedStrings.DocumentsList_Info_Pl, true);
                    break;
                case MenuItemModelId.OrderMenuEquipment:
                    additionalInfo = new MenuItemInfo();
                    // Counts installations whose id matches the quote's installation id; a count
                    // of zero shows the not-available text instead of a resolved count.
                    var equipmentsCount = _installationRepository.Count(i => i.ID_Installation == installationId);
                    additionalInfo.SmallText = equipmentsCount > 0
                        ? _lingvoResolver.Resolve(equipmentsCount, SharedStrings.MenuItem_InstallationsNumber_Si,
                            SharedStrings.MenuItem_InstallationsNumber_Pl)
                        : SharedStrings.MenuItem_OrderMenu_Equipment_NotAvailable;
                    break;
                case MenuItemModelId.OrderMenuDefectDescription:
                    additionalInfo = new MenuItemInfo();
                    // SmallText is set only for a non-empty defect description; otherwise the new
                    // item is returned with nothing assigned.
                    if (!string.IsNullOrEmpty(menuParameters.Quote.CustomerDefectDescription))
                    {
                        additionalInfo.SmallText = menuParameters.Quote.CustomerDefectDescription;
                    }

                    break;
                case MenuItemModelId.OrderMenuPurchaseOrders:
                    break;
                case MenuItemModelId.OrderMenuCheckLists:
                    break;
            }

            return additionalInfo;
        }

        /// <summary>
        /// Builds SmallText from a count and the Si and Pl patterns; for a count of zero or less,
        /// the item is returned with nothing assigned. For example, count 3 with addCountToStr true
        /// calls Resolve(3, "{0} " + strSi, "{0} " + strPl), and with false it calls Resolve(3,
        /// strSi, strPl).
        /// </summary>
        private MenuItemInfo GetNumberEntries(int count, string strSi, string strPl, bool addCountToStr = false)
        {
            var additionalInfo = new MenuItemInfo();
            if (count > 0)
            {
                additionalInfo.SmallText = _lingvoResolver.Resolve(
                    count,
                    addCountToStr ? "{0} " + strSi : strSi,
                    addCountToStr ? "{0} " + strPl : strPl);
            }

            return additionalInfo;
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            var hiddenItems = new List<MenuItemModelId>();

            var menuParameters = (QuoteMenuParameters)menuParams;
            var isRepairOrder = menuParameters.Quote.QuoteOrderType == QuoteOrderOrderType.ForRepairOrder;
            var isInstallationOrder = menuParameters.Quote.QuoteOrderType == QuoteOrderOrderType.ForInstallationOrder;
            // Equipment stays only for repair and installation quotes; a quote of any other order
            // type hides it.
            if (!isRepairOrder && !isInstallationOrder)
            {
                hiddenItems.Add(MenuItemModelId.OrderMenuEquipment);
            }

            // Defect description is shown only for repair quotes.
            if (!isRepairOrder)
            {
                hiddenItems.Add(MenuItemModelId.OrderMenuDefectDescription);
            }

            // When a contract exists, exactly one contract item stays: ContractId 0 hides both, a
            // non-zero InstallationServiceLevelId hides plain Contract, and otherwise
            // ContractAndServiceLevel is hidden.
            if (menuParameters.Quote.ContractId == 0)
            {
                hiddenItems.Add(MenuItemModelId.QuoteMenuContract);
                hiddenItems.Add(MenuItemModelId.QuoteMenuContractAndServiceLevel);
            }
            else if (menuParameters.Quote.InstallationServiceLevelId != 0)
            {               
                hiddenItems.Add(MenuItemModelId.QuoteMenuContract);
            }
            else
            {
                hiddenItems.Add(MenuItemModelId.QuoteMenuContractAndServiceLevel);
            }

            return hiddenItems.ToArray();
        }
    }
}
