/*
 * Carries one captured signature: the entity it belongs to, its type, raw bytes, signing date,
 * signer name and the reason when no signature was given.
 */
namespace NorbeVio.Bll.Models
{
    using System;
    using Enums;

    public class SignatureModel
    {
        public int EntityId { get; set; }

        public SignatureType SignatureType { get; set; }

        public byte[] SignatureBytes { get; set; }

        public DateTime SigningDate { get; set; }

        public NoSignatureReasonModel NoSignatureReason { get; set; }

        public string CustomerName { get; set; }
    }
}
