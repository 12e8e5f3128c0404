/*
 * Signature popup view that adds no behaviour to MenuPopupView.
 */
using NorbeVio.Content.Shared;

namespace NorbeVio.Content.Signature
{
	public class SignaturePopupView : MenuPopupView
	{
		public SignaturePopupView()
		{
		}
	}
}
