/*
 * A radio-button option carrying display text and a CustomerSignatureLockDecision tag, with no
 * behaviour of its own.
 */
using NorbeVio.Dal.Enums;
using NorbeVio.Controls;

namespace NorbeVio.Content.Signature
{
	public class SignatureLockOrderOptionsViewModel : RadioButtonExModel<CustomerSignatureLockDecision>
	{
		public SignatureLockOrderOptionsViewModel(string text, CustomerSignatureLockDecision tag)
			: base(text, tag)
		{
		}
	}
}
