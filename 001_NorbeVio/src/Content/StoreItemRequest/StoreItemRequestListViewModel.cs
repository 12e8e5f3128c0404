/*
 * Lists the article query results carried by NavigationData, with one
 * StoreItemRequestItemViewModel per model, and lets the user call or text a row's phone from its
 * menu. The base initialization runs before the rows are built from Context. Each row menu
 * reflects whether the device can dial or send SMS, and choosing an entry passes the row's phone
 * number to the phone messaging service.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Controls;
using NorbeVio.Core.Services.PhoneMessaging;
using NorbeVio.Resource.LocalizedStrings;
using Newtonsoft.Json;
using Plugin.Messaging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;

namespace NorbeVio.Content.StoreItemRequest
{
    public class StoreItemRequestListViewModel
        : ListViewModel<StoreItemRequestItemViewModel, StoreItemRequestListViewModel.NavigationData>
    {
        /// <summary>
        /// JsonIgnore keeps the service out of Newtonsoft serialization of this view model.
        /// </summary>
        [JsonIgnore]
        private readonly IPhoneMessagingService _phoneMessaging;

        public StoreItemRequestListViewModel(ISharedPreferences sharedPreferences, MenuController menuController,
            ISettingsManager settingsManager,
            IPhoneMessagingService phoneMessaging) : base(sharedPreferences, menuController, settingsManager)
        {
            _phoneMessaging = phoneMessaging;
            
            NavigationBarVM.Title = SharedStrings.ArticleQuery_Title;
            NavigationBarVM.CanGoBack = true;
        }

        protected override string ListItemNamePlural { get; }

        protected override string ListItemNameSingular { get; }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();

            await UpdateItemsAsync(false);
        }

        protected override Task UpdateItemsImplAsync()
        {
            // Rebuilds Items wholesale from Context.Items and hands this view model to each row as
            // its menu support; the work is synchronous, so a completed task is returned.
            Items = new ObservableCollection<StoreItemRequestItemViewModel>(Context.Items.Select(model =>
            {
                return new StoreItemRequestItemViewModel(this, model);
            }));

            return Task.FromResult(false);
        }

        protected override MenuParameters GetListItemMenuParameters(StoreItemRequestItemViewModel itemItemViewModel)
        {
            // Both capabilities are read each time a row menu is built, so the menu follows the
            // device's current state.
            var canMakePhoneCall = CrossMessaging.Current.PhoneDialer.CanMakePhoneCall;
            var canSendSms = CrossMessaging.Current.SmsMessenger.CanSendSms;

            return new StoreRequestListItemMenuParameters(canMakePhoneCall, canSendSms);
        }

        protected override List<FieldDescriptor> GetSortingFieldDescriptors(SortingFieldId sortingId,
            SortingOrder direction)
        {
            // An empty list applies no sort fields to this list.
            return new List<FieldDescriptor>();
        }

        public override async Task ProcessListItemMenuAsync(MenuItemViewModel menuItem,
            StoreItemRequestItemViewModel model)
        {
            await base.ProcessListItemMenuAsync(menuItem, model);

            // Menu ids other than these two get only the base handling.
            switch (menuItem.MenuId)
            {
                case MenuItemModelId.ArticleRequestAddressPhoneItem:
                    _phoneMessaging.MakePhoneCall(model.Phone);
                    break;
                case MenuItemModelId.ArticleRequestAddressRequestItem:
                    _phoneMessaging.SendSms(model.Phone);
                    break;
            }
        }

        /// <summary>
        /// Holds the article query results that the list rows are built from.
        /// </summary>
        public class NavigationData
        {
            public List<ArticleQueryItemModel> Items { get; }

            public NavigationData(List<ArticleQueryItemModel> items)
            {
                Items = items;
            }
        }
    }
}
