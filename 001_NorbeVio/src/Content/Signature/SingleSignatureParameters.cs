/*
 * Carries the navigation data for signing one entity: its signature type, entity and order ids, an
 * optional checklist name, and two flags.
 */
using NorbeVio.Bll.Enums;

namespace NorbeVio.Content.Signature
{
    public class SingleSignatureParameters : SignatureParametersBase
    {
        public SignatureType SignatureType { get; }
        /// <summary>
        /// The only property with a public setter, so EntityId can change after construction.
        /// </summary>
        public int EntityId { get; set; }
        public string ChecklistName { get; }
        public bool HandleResult { get; }
        public int OrderId { get; }
        /// <summary>
        /// OK stays disabled until something is drawn on the pad.
        /// </summary>
        public bool MustBeEdited { get; }

        /// <summary>
        /// The optional arguments default to no checklist name, HandleResult true and no required
        /// stroke.
        /// </summary>
        public SingleSignatureParameters(SignatureType signatureType, int entityId, int orderId, string checklistName = null, bool handleResult = true, bool mustBeEdited = false)
        {
            MustBeEdited = mustBeEdited;
            SignatureType = signatureType;
            EntityId = entityId;
            ChecklistName = checklistName;
            HandleResult = handleResult;
            OrderId = orderId;
        }
    }
}
