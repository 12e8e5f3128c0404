/*
 * Checks that tapping each item in the main menu and the order menu calls navigation with the
 * expected view model. RecordingNavigation.Install hands every ContentViewModel new navigation and
 * dialog services through a private static method. It then records the last generic navigation
 * call, which each test compares with a method name and view model type. The main menu is built
 * with null managers; the order menu gets Defaults proxies that answer every call with an empty
 * value. Dispose unsubscribes the last main menu built from the message types it listens to.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.ChecklistList;
using NorbeVio.Content.Contacts.ContactList;
using NorbeVio.Content.DescriptionList;
using NorbeVio.Content.Documents;
using NorbeVio.Content.Events;
using NorbeVio.Content.HoursAndCostsList;
using NorbeVio.Content.AbsenceList;
using NorbeVio.Content.InstallationList;
using NorbeVio.Content.MainMenu;
using NorbeVio.Content.MaterialList;
using NorbeVio.Content.MyTasks;
using NorbeVio.Content.OrderDetails.Order;
using NorbeVio.Content.OrderList;
using NorbeVio.Content.OrderMenu;
using NorbeVio.Content.OrderMessage;
using NorbeVio.Content.OrderWorkLocation;
using NorbeVio.Content.Participants;
using NorbeVio.Content.PurchaseOrders;
using NorbeVio.Content.QuickList;
using NorbeVio.Content.QuoteList;
using NorbeVio.Content.Shared;
using NorbeVio.Content.StockTaking;
using NorbeVio.Content.StoreItemList;
using NorbeVio.Content.Timer;
using NorbeVio.Services.TakePicture;
using NorbeVio.Shared;
using NorbeVio.Wizards.OrderWizard;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using Xunit;

namespace NorbeVio.Tests.UI
{
    /// <summary>
    /// The main menu dispatches on the item ids that 002's MenuConfiguration builds for the main
    /// menu; a tap on each must open its screen.
    /// </summary>
    [Collection("Droid")]
    public class MenuNavigationTests : IDisposable
    {
        /// <summary>
        /// The last main menu a test built; each test that builds one stores it here so Dispose can
        /// unsubscribe it.
        /// </summary>
        private MainMenuViewModel _mainMenu;

        /// <summary>The menu made without its managers stops listening to app-wide messages.</summary>
        public void Dispose()
        {
            if (_mainMenu == null)
                return;
            // Each message type is unsubscribed separately, so a menu from one test does not go on
            // reacting to messages sent in later ones.
            var messenger = new Messenger();
            messenger.Unsubscribe<SyncFinishedMessage>(_mainMenu);
            messenger.Unsubscribe<MenuItemsChangedMessage>(_mainMenu);
            messenger.Unsubscribe<LanguageChangedMessage>(_mainMenu);
            messenger.Unsubscribe<PurchaseOrderListViewModel.ItemsCountChangedMessage>(_mainMenu);
            messenger.Unsubscribe<NorbeVio.Bll.Messages.AppLockStateChangedMessage>(_mainMenu);
        }

        /// <summary>
        /// Theory data: a menu id and the view model its tap must open. Orders and RushOrders share
        /// OrderListViewModel, as do MatPurchaseOrders and MatReceipts. The method and type alone
        /// cannot tell such a pair apart, which is why RushOrders also has its own test.
        /// </summary>
        public static IEnumerable<object[]> MainMenuItems => new[]
        {
            new object[] { MenuItemModelId.Orders, typeof(OrderListViewModel) },
            new object[] { MenuItemModelId.RushOrders, typeof(OrderListViewModel) },
            new object[] { MenuItemModelId.Equipment, typeof(InstallationListViewModel) },
            new object[] { MenuItemModelId.MyTasks, typeof(MyTasksListViewModel) },
            new object[] { MenuItemModelId.Absence, typeof(AbsenceListViewModel) },
            new object[] { MenuItemModelId.Quotes, typeof(QuoteListViewModel) },
            new object[] { MenuItemModelId.MatPurchaseOrders, typeof(PurchaseOrderListViewModel) },
            new object[] { MenuItemModelId.MatReceipts, typeof(PurchaseOrderListViewModel) },
            new object[] { MenuItemModelId.MatStockControl, typeof(StoreItemListViewModel) },
            new object[] { MenuItemModelId.MatStocktaking, typeof(StockTakingListViewModel) },
            new object[] { MenuItemModelId.SettingsEditQuicklists, typeof(QuickListListViewModel) },
        };

        [Theory]
        [MemberData(nameof(MainMenuItems))]
        public async Task MainMenuItemOpensItsScreen(MenuItemModelId item, Type expectedViewModel)
        {
            var navigation = RecordingNavigation.Install();
            // All six managers are null, so the tap must navigate without calling any of them.
            var mainMenu = _mainMenu = new MainMenuViewModel(null, null, null, null, null, null);

            await mainMenu.MenuItemTappedCommand.ExecuteAwaitable(new MenuItemViewModel(item));

            // Main menu items must open their screen through NavigateToRootAsync, not a pushed
            // NavigateToAsync.
            Assert.Equal(("NavigateToRootAsync", expectedViewModel), navigation.Last);
        }

        [Fact]
        public async Task RushOrdersOpensTheOrderListInRushMode()
        {
            var navigation = RecordingNavigation.Install();
            var mainMenu = _mainMenu = new MainMenuViewModel(null, null, null, null, null, null);

            await mainMenu.MenuItemTappedCommand.ExecuteAwaitable(new MenuItemViewModel(MenuItemModelId.RushOrders));

            // LastContext is the first argument of the navigation call, here the order list's
            // navigation data.
            Assert.True(((OrderListViewModel.NavigationData)navigation.LastContext).IsRushMode);
        }

        public static IEnumerable<object[]> OrderMenuItems => new[]
        {
            new object[] { MenuItemModelId.OrderMenuHoursAndCosts, typeof(HoursAndCostsListViewModel) },
            new object[] { MenuItemModelId.OrderMenuMaterial, typeof(MaterialListViewModel) },
            new object[] { MenuItemModelId.OrderMenuCheckLists, typeof(ChecklistListViewModel) },
            new object[] { MenuItemModelId.OrderMenuDescriptions, typeof(DescriptionListViewModel) },
            new object[] { MenuItemModelId.OrderMenuDocuments, typeof(DocumentsListViewModelOrder) },
            new object[] { MenuItemModelId.OrderMenuMessages, typeof(OrderMessageViewModel) },
            new object[] { MenuItemModelId.OrderMenuParticipants, typeof(ParticipantsOrderMenuViewModel) },
            new object[] { MenuItemModelId.OrderMenuContacts, typeof(ContactListViewModel) },
            new object[] { MenuItemModelId.OrderMenuGeneral, typeof(OrderGeneralViewModel) },
            new object[] { MenuItemModelId.OrderMenuWorkLocation, typeof(OrderWorkLocationViewModel) },
            new object[] { MenuItemModelId.OrderMenuEvents, typeof(EventsListViewModel) },
            new object[] { MenuItemModelId.OrderMenuMyTasks, typeof(MyTasksListViewModel) },
        };

        /// <summary>
        /// The order menu dispatches on the ids of MenuConfiguration's OrderMenuScreenContent.
        /// </summary>
        [Theory]
        [MemberData(nameof(OrderMenuItems))]
        public async Task OrderMenuItemOpensItsScreen(MenuItemModelId item, Type expectedViewModel)
        {
            var navigation = RecordingNavigation.Install();
            // One MenuController is shared by the order menu and its TimerMenuController. Every
            // interface argument is a Defaults proxy.
            var menuController = new MenuController(null);
            var orderMenu = new OrderMenuViewModel(
                Defaults.Of<ISharedPreferences>(), menuController,
                new TimerMenuController(Defaults.Of<IDialogService>(), menuController),
                Defaults.Of<IOrderManager>(), Defaults.Of<ITakePictureService>(), Defaults.Of<IInstallationManager>(),
                Defaults.Of<IFinishOrderManager>(), Defaults.Of<IChecklistManager>(), Defaults.Of<ISettingsManager>(),
                Defaults.Of<ICustomerManager>(), Defaults.Of<IOrderMenuItemVisibilityProvider>(), Defaults.Of<ICategoryManager>(),
                Defaults.Of<IOrderWizardLauncher>());

            await orderMenu.MenuItemTappedCommand.ExecuteAwaitable(new MenuItemViewModel(item));

            Assert.Equal(("NavigateToAsync", expectedViewModel), navigation.Last);
        }

        /// <summary>
        /// Answers every call with an empty value: a new object where the type has a parameterless
        /// constructor, otherwise the default.
        /// </summary>
        public class Defaults : DispatchProxy
        {
            /// <summary>
            /// DispatchProxy.Create builds an object that implements T, so T must be an interface.
            /// </summary>
            public static T Of<T>() => Create<T, Defaults>();

            protected override object Invoke(MethodInfo targetMethod, object[] args)
            {
                return Empty(targetMethod.ReturnType);
            }

            /// <summary>
            /// Recurses into Task&lt;T&gt;: Task&lt;List&lt;int&gt;&gt; becomes a completed task
            /// holding a new List&lt;int&gt;, while Task&lt;int&gt; holds 0. Interfaces and
            /// abstract types give null.
            /// </summary>
            private static object Empty(Type type)
            {
                if (type == typeof(void) || type == typeof(string))
                    return null;
                if (type == typeof(Task))
                    return Task.CompletedTask;
                // Task.FromResult is generic, so it is closed over the result type by reflection
                // and given the recursively built empty value.
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
                    return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(type.GetGenericArguments()[0])
                        .Invoke(null, new[] { Empty(type.GetGenericArguments()[0]) });
                // A value type gets its default, e.g. 0 for int and false for bool.
                if (type.IsValueType)
                    return Activator.CreateInstance(type);
                // GetConstructor(Type.EmptyTypes) finds only a public parameterless constructor.
                // Types without one, and interfaces, give null.
                return !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : null;
            }
        }

        public class RecordingNavigation : DispatchProxy
        {
            public (string Method, Type ViewModel) Last { get; private set; }
            public object LastContext { get; private set; }

            public static RecordingNavigation Install()
            {
                // The navigation proxy is the object whose calls get recorded. The dialog service
                // is a NotCalled proxy.
                var navigation = Create<INavigationService, RecordingNavigation>();
                var dialog = Create<IDialogService, NorbeVio.Tests.Bll.BusinessLogicRegistrationTests.NotCalled>();
                // StaticInitialize is private and static, so it is reached by reflection. It
                // receives the navigation and dialog proxies and a new Messenger, in that order.
                typeof(ContentViewModel)
                    .GetMethod("StaticInitialize", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new object[] { navigation, dialog, new Messenger() });
                // The proxy is typed as INavigationService, so it is cast through object to reach
                // its recording properties.
                return (RecordingNavigation)(object)navigation;
            }

            protected override object Invoke(MethodInfo targetMethod, object[] args)
            {
                // Only generic calls are recorded, with their first type argument as the target
                // view model. Non-generic calls leave Last and LastContext unchanged.
                if (targetMethod.IsGenericMethod)
                {
                    Last = (targetMethod.Name, targetMethod.GetGenericArguments()[0]);
                    LastContext = args.Length > 0 ? args[0] : null;
                }
                // Task-returning methods get a completed task so the awaited tap finishes; every
                // other return type gets null.
                return targetMethod.ReturnType == typeof(Task) ? Task.CompletedTask : null;
            }
        }
    }
}
