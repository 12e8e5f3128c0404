/*
 * Shows the locations passed in through navigation data as a list of ArticleListItemViewModel
 * rows, with a per-row context menu to call or text the location's phone. On initialisation the
 * base list machinery rebuilds the items through UpdateItemsImplAsync. Choosing a menu entry goes
 * through ProcessListItemMenuAsync. The phone service decides whether the call and SMS entries are
 * enabled and also carries them out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Services.PhoneMessaging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using Newtonsoft.Json;

namespace NorbeVio.Content.ArticleList
{
    public class ArticleListViewModel : ListViewModel<ArticleListItemViewModel,
        ArticleListViewModel.NavigationData>
    {
        #region Fields

        /// <summary>
        /// Marked so Newtonsoft.Json skips this service when the view model is serialized.
        /// </summary>
        [JsonIgnore]
        private readonly IPhoneMessagingService _phoneMessaging;

        #endregion

        #region Properties

        public ICommand BackCommand { get; }

        #endregion

        #region Constructor

        public ArticleListViewModel(ISharedPreferences sharedPreferences,
                                    MenuController menuController,
                                    ISettingsManager settingsManager,
                                    IPhoneMessagingService phoneMessaging)
            : base(
                sharedPreferences,
                menuController,
                settingsManager)
        {
            _phoneMessaging = phoneMessaging;

            BackCommand = new CustomCommand(async () =>
            {
                await Navigation.NavigateBackAsync();
            });
        }

        #endregion

        #region ContentViewmodel impl.

        protected override async Task OnInitializeAsync()
        {
            await UpdateItemsAsync(false);
        }

        #endregion

        #region ListViewModel impl.

        /// <summary>
        /// Replaces Items with a fresh collection holding one row per entry in Context.Locations.
        /// It then returns an already completed task, since nothing here is awaited.
        /// </summary>
        protected override Task UpdateItemsImplAsync()
        {
            var items = Context.Locations.Select(location => new
                ArticleListItemViewModel(
                    this,
                    location));

            Items = new ObservableRangeCollection<ArticleListItemViewModel>(items);

            return Task.FromResult(false);
        }

        protected override string ListItemNamePlural => SharedStrings.ArticleList_ListItemName_Pl;
        protected override string ListItemNameSingular => SharedStrings.ArticleList_ListItemName_Si;

        /// <summary>
        /// Base handling runs first, and menu ids other than the call and SMS entries are left to
        /// it alone.
        /// </summary>
        public override async Task ProcessListItemMenuAsync(MenuItemViewModel menuItem, ArticleListItemViewModel model)
        {
            await base.ProcessListItemMenuAsync(menuItem, model);

            switch (menuItem.MenuId)
            {
                case Bll.Enums.MenuItemModelId.ArticleListCall:
                    _phoneMessaging.MakePhoneCall(model.PhoneNumber);
                    break;
                case Bll.Enums.MenuItemModelId.ArticleListSendSms:
                    _phoneMessaging.SendSms(model.PhoneNumber);
                    break;
            }
        }

        /// <summary>
        /// Each action needs a non-empty phone number and the matching device capability. For
        /// example, an empty phone disables both, while a phone on a device that cannot send SMS
        /// enables only calling.
        /// </summary>
        protected override MenuParameters GetListItemMenuParameters(ArticleListItemViewModel itemViewModel)
        {
            var isCallEnabled = !string.IsNullOrEmpty(itemViewModel.Model.Phone) &&
                                _phoneMessaging.CanMakePhoneCall;

            var isSendSmsEnabled = !string.IsNullOrEmpty(itemViewModel.Model.Phone) &&
                                   _phoneMessaging.CanSendSms;

            return new ArticleQueryContextMenuParameters(Bll.Enums.MenuId.ArticleQueryContextMenu,
                itemViewModel.Model, isCallEnabled, isSendSmsEnabled);
        }

        #endregion

        /// <summary>
        /// Navigation payload carrying the locations that the list displays.
        /// </summary>
        public class NavigationData
        {
            public List<ArticleLocationModel> Locations { get; set; }
        }
    }
}
