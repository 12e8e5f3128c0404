/*
 * Common base for signature navigation parameters, holding a ChecklistInMemory that callers may
 * set.
 */
using NorbeVio.Bll.Managers;

namespace NorbeVio.Content.Signature
{
	public abstract class SignatureParametersBase
	{
		public ChecklistInMemory ChecklistInMemory { get; set; }
	}
}
