/*
 * Lists the contacts of one order and lets the user call, text or email them from each item's
 * menu. When editing is allowed and no main contact exists yet, the add command opens the edit
 * screen with a new main contact. That screen's result comes back through ReactivateAsync, and a
 * modified result reloads the list. The contact models come from the order manager and are keyed
 * by the context's order id.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Content.ContactEdit;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.PhoneMessaging;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Services.PhoneMessaging;
using NorbeVio.Core.ViewModels;
using Newtonsoft.Json;

namespace NorbeVio.Content.Contacts.ContactList
{
	public class ContactListViewModel : ContactListViewModelBase, IAcceptsResult<ContactEditViewModel.ScreenResult>
	{
		[JsonIgnore]
		private readonly IOrderManager _orderManager;

		[JsonIgnore]
		private readonly IExtendedMessagingService _phoneMessaging;

		protected override bool IsPicker => false;
		/// <summary>
		/// A null Context makes the lifted comparison null != 0 true, so editing is allowed then;
		/// only an order id of exactly 0 turns it off.
		/// </summary>
		protected override bool CanEditContacts => Context?.OrderId != 0;

		public override bool IsAddButtonVisible
		{
			get
			{
				if (!CanEditContacts)
				{
					return false;
				}
				// For example, three contacts with none marked as main show the button, and one
				// main contact hides it, so an order gets at most one main contact from here.
				return Items?.Count == 0 || Items.Any(item => item.IsMainOrderContact) == false;
			}
		}

		public ICommand AddNewContactCommand { get; set; }

		public ContactListViewModel(
			ISharedPreferences sharedPreferences,
			MenuController menuController,
			ISettingsManager settingsManager,
			IOrderManager orderManager,
			IExtendedMessagingService phoneMessaging) : base(sharedPreferences, menuController, settingsManager)
		{
			_orderManager = orderManager;
			_phoneMessaging = phoneMessaging;

			AddNewContactCommand = new CustomCommand(AddNewContactCommandHandler);
		}

		private async Task AddNewContactCommandHandler()
		{
			// The new contact is preset with the current order id and flagged as main, and the
			// edit flag travels with it to the edit screen.
			await Navigation.NavigateToAsync<ContactEditViewModel, ContactEditViewModel.NavigationData>(
				new ContactEditViewModel.NavigationData(new ContactModel()
					{ OrderId = Context.OrderId, IsMainContact = true }, CanEditContacts));
		}

		protected override async Task OnInitializeAsync()
		{
			await base.OnInitializeAsync();

			NavigationBarVM.Title = SharedStrings.ContactList_ListTitle;
			NavigationBarVM.ShowSearchButton = true;
			NavigationBarVM.CanGoBack = true;
		}

		public override async Task ProcessListItemMenuAsync(MenuItemViewModel menuItem, ContactListItemTemplateViewModel model)
		{
			// The base class handles the item first, then this switch acts on the three messaging
			// menu ids and ignores any other id.
			await base.ProcessListItemMenuAsync(menuItem, model);

			switch (menuItem.MenuId)
			{
				case MenuItemModelId.ContactListItemCall:
					_phoneMessaging.MakePhoneCall(Dialog, model.Model.Telephone, model.Model.Mobile);
					break;
				case MenuItemModelId.ContactListItemSendSms:
					_phoneMessaging.SendSms(Dialog, model.Model.Telephone, model.Model.Mobile);
					break;
				case MenuItemModelId.ContactListItemSendEmail:
					// The email menu entry is enabled by capability alone and not by whether an
					// address exists, so an empty address is caught here with a toast.
					if (string.IsNullOrEmpty(model.Model.Email))
					{
						await Dialog.ShowToast(SharedStrings.Contact_MissingEmail);
						return;
					}
					await _phoneMessaging.SendEmail(Dialog,
						new EmailMessage(
							new List<EmailRecipient> { new EmailRecipient(model.Model.Email, null) }
						));
					break;
			}
		}

		protected override MenuParameters GetListItemMenuParameters(ContactListItemTemplateViewModel itemViewModel)
		{
			var contactModel = itemViewModel.Model;
			// Either number is enough, and the messaging service then decides whether calling and
			// SMS are actually available.
			bool hasPhoneNumber = !string.IsNullOrEmpty(contactModel.Mobile) || !string.IsNullOrEmpty(contactModel.Telephone);
			bool callsEnabled = hasPhoneNumber && _phoneMessaging.CanMakePhoneCall;
			bool smsEnabled = hasPhoneNumber && _phoneMessaging.CanSendSms;

			return new ContactListItemMenuParameters(MenuId.ContactListItemContextMenu, contactModel,
				callsEnabled, smsEnabled, _phoneMessaging.CanSendEmail);
		}

		public async Task ReactivateAsync(ContactEditViewModel.ScreenResult result)
		{
			// Any result other than a true IsModified, including a null result, leaves the list as
			// it is.
			if (result == null || result.IsModified != true)
			{
				return;
			}
			await UpdateItemsAsync(true);
		}

		protected override void UpdateContactModels()
		{
			// With an order id of 0 there is no order to query, so the existing Context.Contacts
			// stays untouched.
			if (Context.OrderId != 0)
			{
				Context.Contacts = _orderManager.GetOrderContacts(Context.OrderId);
			}
		}
	}
}
