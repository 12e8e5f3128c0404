/*
 * Wraps one VSignLater record as a row of the sign-later list, choosing icon and texts by whether
 * it is an order or a checklist. Ticking the row calls a callback supplied by its creator, and
 * tapping it passes the row to the parent list's command.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Dal.Models;
using NorbeVio.Resource;
using System;
using System.Threading.Tasks;
using Graphics = NorbeVio.Resource.Graphics;

namespace NorbeVio.Content.SignLaterItems
{
    public class SignLaterItemViewModel : BaseListItemViewModel
    {
        private readonly SignLaterListViewModel _parent;
        private readonly Action _changeSignButtonVisibilityAction;

        public bool IsOrder { get; set; }
        public string ItemName { get; }
        public string CheckListTypeName { get; }
        public string AdditionalText { get; }
        public string TypeIcon { get; }
        public int OrderId { get; }
        public int CheckListId { get; }
        public bool RushOrder { get; }
        /// <summary>
        /// For a checklist row ItemName holds the checklist name, so sorting by name mixes order
        /// and checklist names.
        /// </summary>
        public int SortOrderNumber => OrderId;
        public string SortOrderName => ItemName;

        private bool _isCheckedToSign;
        public bool IsCheckedToSign
        {
            get => _isCheckedToSign;
            set
            {
                // The callback runs only when SetField reports a change, so assigning the current
                // value again does not trigger it.
                if (SetField(ref _isCheckedToSign, value))
                {
                    _changeSignButtonVisibilityAction?.Invoke();
                }
            }
        }

        public SignLaterItemViewModel(SignLaterListViewModel parent, VSignLater model, Action changeSignButtonVisibilityAction) : base(parent)
        {
            _parent = parent;
            _changeSignButtonVisibilityAction = changeSignButtonVisibilityAction;

            // Only Type 0 counts as an order; any other value is shown as a checklist, with
            // IsOrder left false.
            if (model.Type == 0)
            {
                IsOrder = true;
                TypeIcon = Graphics.Menu.Order;
                ItemName = model.OrderName;
                AdditionalText = TextFormatters.FormatAddress(model.AddressName, model.Workplace, model.StreetNo, model.Address2, model.Address3, model.PostalNo, "", model.Address4);
            }
            else
            {
                TypeIcon = Graphics.Controls.CheckGreen;
                ItemName = model.ChecklistName;
                CheckListTypeName = model.ChecklistTypeName;
                AdditionalText = model.OrderName;
            }

            // Both ids are copied for either type, so a checklist row still carries its order id.
            OrderId = model.OrderId;
            CheckListId = model.ChecklistID;
        }

        protected override async Task ProcessTappedAsync()
        {
            await base.ProcessTappedAsync();

            // Runs after the base tap handling completes; with a null command the tap goes no
            // further.
            _parent.ItemTappedCommand?.Execute(this);
        }
    }
}
