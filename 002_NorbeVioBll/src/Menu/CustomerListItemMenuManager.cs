/*
 * Works out which entries of a customer list item's menu are hidden and returns their ids as an
 * array. It combines the order manager's verdict on adding an order for the customer, the
 * equipment-editing setting, the customer's phone numbers and email addresses, and capability
 * flags carried in the parameters. The caller must pass CustomerListItemMenuParameters, because
 * any other MenuParameters type fails the cast. Each check adds ids to the list independently, and
 * the ids that are not added stay visible.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu
{
    public class CustomerListItemMenuManager : AMenuManager
    {
        private readonly IOrderManager _orderManager;

        public CustomerListItemMenuManager(ISettingsManager settings, IOrderManager orderManager) : base(settings)
        {
            _orderManager = orderManager;
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            var items = new List<MenuItemModelId>();

            var parameters = (CustomerListItemMenuParameters) menuParams;
            // The customer id comes from the model, so the parameters must carry a non-null Model
            // before this call.
            if (_orderManager.CanAddNewOrderForCustomer(parameters.Model.CustomerId) == false)
            {
                items.Add(MenuItemModelId.CustomerListItemAddOrder);
            }


            // When adding equipment is not allowed, adding a site is hidden as well, so both
            // entries hang on this one setting.
            if (Settings.EditEquipmentRules_AllowAddEquipment == false)
            {
                items.Add(MenuItemModelId.CustomerListItemAddSite);
                items.Add(MenuItemModelId.CustomerListItemAddEquipment);
            }

            var customerMenuParams = (CustomerListItemMenuParameters) menuParams;
            if (customerMenuParams != null)
            {
                var model = customerMenuParams.Model;
                // If both phone numbers are null or empty, call and SMS are hidden whatever
                // CanCall and CanSendSms say. The flags are consulted only when at least one
                // number exists.
                if (string.IsNullOrEmpty(model.Telephone1) && string.IsNullOrEmpty(model.Telephone2))
                {
                    items.Add(MenuItemModelId.CustomerListItemCall);
                    items.Add(MenuItemModelId.CustomerListItemSendSms);
                }
                else
                {
                    if (customerMenuParams.CanCall == false)
                    {
                        items.Add(MenuItemModelId.CustomerListItemCall);
                    }

                    if (customerMenuParams.CanSendSms == false)
                    {
                        items.Add(MenuItemModelId.CustomerListItemSendSms);
                    }
                }

                // Any contact with a non-empty Email counts, so a customer with no EmailAddress
                // can still offer email through a contact. A null Contacts collection counts as
                // having none.
                var hasContactsEmail = model.Contacts != null && model.Contacts.Any(x => !string.IsNullOrEmpty(x.Email));
                // Since && binds tighter than ||, email is hidden when there is no address at all,
                // or when CanSendEmail is false. For example, an empty EmailAddress plus one
                // contact with an email keeps the item visible unless CanSendEmail is false.
                if (string.IsNullOrEmpty(model.EmailAddress) && !hasContactsEmail ||
                    customerMenuParams.CanSendEmail == false)
                {
                    items.Add(MenuItemModelId.CustomerListItemSendEmail);
                }


                if (customerMenuParams.HasAddresses == false)
                {
                    items.Add(MenuItemModelId.CustomerListItemShowAddress);
                }
            }

            return items.ToArray();
        }
    }
}
