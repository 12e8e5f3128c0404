/*
 * Wraps one checklist list-item model for display in a list. The constructor stores the model and
 * then picks the two status icon paths from the model's finished, mandatory-points, locked and
 * signed flags. Those icon paths are fixed at construction, while the other properties, including
 * the icon visibility flags, read the model again on every access.
 */
using System;
using NorbeVio.Bll.Models;
using NorbeVio.Content.Shared;
using NorbeVio.Resource;
using Graphics = NorbeVio.Resource.Graphics;

namespace NorbeVio.Content.ChecklistList
{
    public class ChecklistItemViewModel : BaseListItemViewModel, IListItemWithKey
    {
        public ChecklistItemViewModel(IListItemMenuSupport menuSupport, ChecklistListItemModel model)
            : base(menuSupport)
        {
            // Model must be assigned before the two Fill calls, because both read its flags
            // through the pass-through properties below.
            Model = model;
            TopIcon = FillTopIcon();
            BottomIcon = FillBottomIcon();
        }

        public ChecklistListItemModel Model { get; }

        public int Id => Model.Id;
        public int TypeId => Model.TypeId;
        public string ChecklistName => Model.ChecklistName;
        public int OrderId => Model.OrderId;
        public string Title => Model.Title;
        public bool IsFinished => Model.IsFinished;
        public bool HasUnfinishedMandatoryPoints => Model.HasUnfinishedMandatoryPoints;
        public bool IsLocked => Model.IsLocked;
        public bool IsSigned => Model.IsSigned;
        public bool IsLinkedToEquipment => Model.IsLinkedToEquipment;
        public string EmployeeChecklistName => Model.EmployeeChecklistName;
        public string OrderName => Model.OrderName;

        public DateTime SignatureDateAsDateTime => Model.SignatureDateAsDateTime;
        public string SignatureDateText => Model.SignatureDateText;
        
        /// <summary>
        /// A null or empty date text counts as no signature date, whatever SignatureDateAsDateTime
        /// holds.
        /// </summary>
        public bool HasSignatureDate => !String.IsNullOrEmpty(SignatureDateText);
        public bool HasUserSignature => Model.IsSignedByUser;
        public bool HasCustomerSignature => Model.IsSignedByCustomer;
        public bool HasNoSignatureReason => Model.HasNoSignatureReason;
        /// <summary>
        /// Uses the same two conditions as FillTopIcon, so the top icon is visible whenever
        /// FillTopIcon would pick a non-empty path.
        /// </summary>
        public bool IsTopIconVisible => IsFinished 
                                        || HasUnfinishedMandatoryPoints;
        public bool IsBottomIconVisible => IsLocked
                                           || IsSigned;

        public string TopIcon { get; set; }
        public string BottomIcon { get; set; }

        public int InstallationId => Model.InstallationId;

        /// <summary>
        /// Lock takes precedence over signature: a checklist that is both locked and signed shows
        /// only the lock icon, and one that is neither gets an empty string.
        /// </summary>
        private string FillBottomIcon()
        {
            if (IsLocked)
            {
                return Graphics.ListItem.ListItemHCLock;
            }

            if (IsSigned)
            {
                return Graphics.Menu.Signature;
            }

            return string.Empty;
        }

        /// <summary>
        /// Finished takes precedence, so a finished checklist that still reports unfinished
        /// mandatory points shows only the finished icon.
        /// </summary>
        private string FillTopIcon()
        {
            if (IsFinished)
            {
                return Graphics.ListItem.ListItemOrderStatusIsFinished;
            }

            if (HasUnfinishedMandatoryPoints)
            {
                return Graphics.ListItem.ListItemChecklistHasMandatoryPoints;
            }

            return string.Empty;
        }

        /// <summary>
        /// The key required by IListItemWithKey is the checklist Id.
        /// </summary>
        public int Key => Id;
    }
}
