/*
 * Shows one checklist item's details, caps its comment at the checklist comment limit, and lets
 * the user photograph the item to attach to the order as a document. Initialization builds the
 * title from the navigation controller's position and total, collects the item's past states in
 * history mode, and decides whether the picture command is offered. The navigation context must be
 * a NavigationDataChecklist, because both the photo handler and history mode cast it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Constants;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.EquipmentHistory;
using NorbeVio.Content.CommonItemContent;
using NorbeVio.Content.ChecklistItemDetails;
using NorbeVio.Content.DocumentEdit;
using NorbeVio.Controls;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.TakePicture;
using Newtonsoft.Json;

namespace NorbeVio.Content.CommonItemDetails
{
    public class CommonItemChecklistDetailsViewModel : CommonItemDetailsViewModel
    {
        private readonly IOrderManager _orderManager;

        public CommonItemChecklistDetailsViewModel(ITakePictureService takePictureService, IFileManager fileManager,
            IOrderManager orderManager)
            : base(takePictureService, fileManager)
        {
            _orderManager = orderManager;
        }

        public override int InfoMaxLength => MaxLength.ChecklistItemComment;

        /// <summary>
        /// A cancelled photo (null image) ends here. Otherwise the photo, order id and checklist
        /// registration id go to the document editor.
        /// </summary>
        protected override async Task TakePictureCommandHandler()
        {
            var image = await _takePictureService.TakePhoto();
            if (image == null)
            {
                return;
            }
            var parameters = SingleDocumentDetailsParameters.CreateParameters(Context.OrderId, DocumentType.Order, image.Image, ((NavigationDataChecklist)Context).ChecklistRegId);
            // The item title becomes the document comment, plus any extra info: "Oil level" with
            // "low" gives "Oil level, low".
            parameters.Comment = !string.IsNullOrEmpty(AdditionalInfo.Value)
                ? $"{Item.Title}, {AdditionalInfo.Value}"
                : Item.Title;
            await Navigation.NavigateToAsync<DocumentDetailsViewModel, DocumentDetailsParameters>(parameters);
        }

        protected override Task OnInitializeAsync()
        {
            base.OnInitializeAsync();
            Title = $"{_navigationController.ItemPosition} {SharedStrings.ChecklistItemDetails_Title} {_navigationController.ItemsTotal}";

            if (IsHistoryMode)
            {
                List<HistoricalInfo> historicalItems = new List<HistoricalInfo>();

                foreach (ChecklistListHistoryDataModel historyItem in ((NavigationDataChecklist)Context).HistoryItems)
                {
                    // Entries are matched by position, so a historical checklist with no item at
                    // this position adds nothing. When positions repeat, the first match is used.
                    CommonItemContentItemModel item = historyItem.Items.FirstOrDefault(itemModel=>itemModel.Position == this.Item.Position);

                    if (item != null)
                    {
                        historicalItems.Add(new HistoricalInfo
                        {
                            Date = historyItem.Date,
                            Value = item.StateText,
                            MeasuringValue = item.MeasuringValue,
                            Comment = item.AdditionalInfo
                        });
                    }
                }
                HistoryItems = historicalItems;
            }

            // Offered only for an unsigned checklist on a saved (nonzero id), unlocked order. A
            // null item or model also counts as unsigned.
            TakePictureCommandVisible = Item?.Model?.ChecklistModel?.SignatureDateCustomer == null
                                        && Context.OrderId != 0
                                        && !_orderManager.IsOrderLocked(Context.OrderId);
            _initialization = false;

            return Task.FromResult(false);
        }

        public class NavigationDataChecklist : NavigationData
        {
            public int ChecklistRegId { get; set; }

            /// <summary>
            /// Newtonsoft skips this list, so serialized navigation data carries no history.
            /// </summary>
            [JsonIgnore]
            public List<ChecklistListHistoryDataModel> HistoryItems { get; set; }
        }
    }
}
