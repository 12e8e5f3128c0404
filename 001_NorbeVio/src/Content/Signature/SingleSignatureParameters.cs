using NorbeVio.Bll.Enums;

namespace NorbeVio.Content.Signature
{
    public class SingleSignatureParameters : SignatureParametersBase
    {
        public SignatureType SignatureType { get; }
        /// <summary>
        /// Settable while the other values are fixed at construction.
        /// </summary>
        public int EntityId { get; set; }
        public string ChecklistName { get; }
        public bool HandleResult { get; }
        public int OrderId { get; }

        /// <summary>
        /// handleResult defaults to true and checklistName to null.
        /// </summary>
        public SingleSignatureParameters(SignatureType signatureType, int entityId, int orderId, string checklistName = null, bool handleResult = true)
        {
            SignatureType = signatureType;
            EntityId = entityId;
            ChecklistName = checklistName;
            HandleResult = handleResult;
            OrderId = orderId;
        }
    }
}
