/*
 * Carries the orders and checklists to sign in one pass; each SignatureData pairs an entity id
 * with whether it is an order or a checklist.
 */
using System.Collections.Generic;

namespace NorbeVio.Content.Signature
{
	public class MultipleSignatureParameters : SignatureParametersBase
	{
		public List<SignatureData> Entities { get; }

		public MultipleSignatureParameters(List<SignatureData> entities)
		{
			Entities = entities;
		}
	}

	public class SignatureData
	{
		public int EntityId { get; set; }
		public Bll.Enums.SignatureType SignatureType { get; }

		public SignatureData(int entityId, Bll.Enums.SignatureType signatureType)
		{
			EntityId = entityId;
			SignatureType = signatureType;
		}
	}
}
