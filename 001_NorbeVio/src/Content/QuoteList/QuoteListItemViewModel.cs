/*
 * Wraps one QuoteModel as a row of the quote list. Every display property is recomputed from the
 * model on each read, so nothing is cached. Private helpers build the identifier text, the first
 * line of the order description, the workplace address, the expiry labels and an approval icon.
 * Menu support goes to the shared list-item base, and Key identifies the row.
 */
using System;
using System.Linq;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using NorbeVio.Content.Shared;
using NorbeVio.Resource.Graphics;
using Graphics = NorbeVio.Resource.Graphics;

namespace NorbeVio.Content.QuoteList
{
    public class QuoteListItemViewModel : BaseListItemViewModel, IListItemWithKey
    {
        public QuoteModel Model { get; }

        public string ApprovalStateIcon => GetApprovalStateIcon();

        public int Id => Model.QuoteId;

        public string QuoteId => GetQuoteId();
        public string Info => GetInfo();

        public string CustomerAddress => GetFormattedAddres();

        public int QuoteNumber => Model.SortQuoteId;

        public string CustomerName => Model.CustomerName;

        public string WorkAddress1 => Model.SortAddress1;

        public string WorkAddress2 => Model.SortAddress2;

        public DateTime? CreationDate => Model.CreateDate;

        public DateTime? ExpiryDate => Model.ValidUntilDate;

        public string ExpiryDateLabel => GetExpiryDateLabel();
        public string ExpiryTimeLabel => GetExpiryTimeLabel();

        public bool IsOverdue
        {
            get
            {
                // A quote with no expiry date is never overdue. Otherwise it is compared with the
                // current local time from DateTime.Now.
                if (ExpiryDate.HasValue)
                    return ExpiryDate.Value < DateTime.Now;
                return false;
            }
        }

        public QuoteListItemViewModel(IListItemMenuSupport menuSupport, QuoteModel model)
            : base(menuSupport)
        {
            Model = model;
        }

        private string GetExpiryDateLabel()
        {
            if (ExpiryDate.HasValue)
                return DateHelper.GetDateStringWithOptionalYear(ExpiryDate.Value, false, true);
            return string.Empty;
        }

        private string GetExpiryTimeLabel()
        {
            // An expiry at exactly midnight counts as date-only and shows no time, so 14:30 gives
            // a time text and 00:00 gives an empty string.
            if (!ExpiryDate.HasValue || ExpiryDate.Value.TimeOfDay == TimeSpan.Zero)
                return string.Empty;
            return ExpiryDate.ToStringOrEmpty("t");
        }

        private string GetQuoteId()
        {
            // Prefers the back-office id and falls back to the internal numeric id, so no
            // back-office id, QuoteId 42 and Name "Roof" give "42 - Roof".
            var quoteId = string.IsNullOrEmpty(Model.IdBackoffice) ? Model.QuoteId.ToString() : Model.IdBackoffice;
            if (!string.IsNullOrEmpty(Model.Name))
                quoteId += (" - " + Model.Name);
            return quoteId;
        }

        private string GetInfo()
        {
            if (string.IsNullOrEmpty(Model.OrderDescriptionLine))
                return string.Empty;
            // Splits on CR or LF and keeps the first piece, so "Fix roof\r\nMore" shows "Fix
            // roof". Text that starts with a line break gives an empty string.
            return Model.OrderDescriptionLine.Split(new char[] {'\r', '\n'}).FirstOrDefault();
        }

        private string GetFormattedAddres()
        {
            return TextFormatters.FormatAddress(Model.WorkplaceAddressName,
                Model.WorkplaceAddress1,
                Model.WorkplaceStreetNo,
                Model.WorkplaceAddress2,
                Model.WorkplaceAddress3,
                Model.WorkplacePostcode,
                Model.WorkplaceTown,
                Model.WorkplaceAddress4,
                false, false, true, true);
        }

        private string GetApprovalStateIcon()
        {
            // Only Pending and Accepted get an icon. Any other status returns an empty string.
            if (Model.AmountLimitExceededStatus == QuoteOrderAmountLimitExceededStatus.Pending)
            {
                return Graphics.Forms.Pricing;
            }

            if (Model.AmountLimitExceededStatus == QuoteOrderAmountLimitExceededStatus.Accepted)
            {
                return Graphics.ListItem.Approved;
            }

            return String.Empty;
        }

        /// <summary>
        /// The key is the internal QuoteId, not the back-office id or the SortQuoteId shown as
        /// QuoteNumber.
        /// </summary>
        public int Key => Id;
    }
}
