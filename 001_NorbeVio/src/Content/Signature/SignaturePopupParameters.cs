/*
 * Holds what the signature popup needs: its menu items, the id of the model being signed, flags
 * for existing user and customer signatures or a no-signature reason, and the callback run when an
 * entry is chosen. The flags are set after construction and read when the popup initializes.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Content.Shared;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Content.Signature
{
	public class SignaturePopupParameters
	{
		public MenuItemViewModel[] MenuItems { get; }

		public bool IsSignedByUser { get; set; }
		public bool IsSignedByCustomer { get; set; }
		public bool HasNoSignatureReason { get; set; }
		public int ModelId { get; }

		public Func<ContentViewModel, MenuItemModelId, int, Task> SignatureSelected;

		public SignaturePopupParameters(MenuItemViewModel[] menuItems, Func<ContentViewModel, MenuItemModelId, int, Task> signatureSelected, int modelId)
		{
			MenuItems = menuItems;
			ModelId = modelId;
			SignatureSelected = signatureSelected;
		}
	}
}
