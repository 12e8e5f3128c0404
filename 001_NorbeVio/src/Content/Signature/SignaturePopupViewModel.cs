/*
 * Shows the signature menu taken from SignaturePopupParameters and forwards each tapped entry,
 * together with the model id, to the caller's SignatureSelected callback.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Content.Shared;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Content.Signature
{
    public class SignaturePopupViewModel : ContentViewModel<SignaturePopupParameters>
	{
		private MenuItemViewModel[] _items;
		public MenuItemViewModel[] Items
		{
			get => _items;
			set => SetField(ref _items, value);
		}

		public ICommand MenuItemTappedCommand { get; set; }

		public SignaturePopupViewModel()
		{
			MenuItemTappedCommand = new CustomCommand<MenuItemViewModel>(OnMenuTemTappedCommand);
		}

		private async Task OnMenuTemTappedCommand(MenuItemViewModel value)
		{
			// With no callback set, a tap does nothing.
			if (Context.SignatureSelected != null)
			{
				await Context.SignatureSelected(this, value.MenuId, Context.ModelId);
			}
		}

		protected override  Task OnInitializeAsync()
		{
			Items = Context.MenuItems;

			// The user unsign entry shows its icon only when the user has signed; the customer
			// unsign entry shows it when the customer has signed or a no-signature reason is
			// recorded.
			var item = Items.FirstOrDefault(model => model.MenuId == MenuItemModelId.UnsignSignatureForUser);
			item.IsIconVisible = Context.IsSignedByUser;

			item = Items.FirstOrDefault(model => model.MenuId == MenuItemModelId.UnsignSignatureForCustomer);
			item.IsIconVisible = Context.IsSignedByCustomer || Context.HasNoSignatureReason;

			return Task.FromResult(false);
		}
	}
}
