/*
 * Provides the shared base for finish-order validation rules. It holds the injected services,
 * exposes settings and menu-visibility helpers, and wraps each subclass action in ActionCommand.
 * Calls must come in order: construct, then Init with the order and finish-order model, then
 * Validate. Validate stores the subclass result in IsActive, while subclasses set Severity and
 * Text themselves.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;

namespace NorbeVio.Content.FinishOrder.ValidationRules
{
    public abstract class OrderBaseValidationRuleViewModel : ViewModelBase
    {
        /// <summary>
        /// Protected so that subclasses can call GetSettings directly, as some rules do.
        /// </summary>
        protected readonly ISettingsManager _settingsManager;
        private ValidationRuleSeverity _severity;

        protected INavigationService Navigation { get; }
        protected IDialogService Dialog { get; }
        protected OrderModel Order { get; set; }
        /// <summary>
        /// Fetched from the manager on every access, not cached, so each read sees the manager's
        /// current settings.
        /// </summary>
        protected Settings Settings => _settingsManager.GetSettings();
        protected IFinishOrderManager FinishOrderManager { get; }
        protected IOrderMenuItemVisibilityProvider MenuItemVisibilityProvider { get; }
        protected FinishOrderModel Model { get; set; }

        /// <summary>
        /// Gates the material and purchase-order rules, which apply only when this license is off.
        /// </summary>
        protected bool IsHoursAndCostsLicense => Settings.LicenseHoursAndCostsClientWithOrWithoutChecklist;
        /// <summary>
        /// Each visibility helper inverts the hidden check for Order, so it can only be used after
        /// Init has set Order.
        /// </summary>
        protected bool HoursAndCostsMenuVisible => !MenuItemVisibilityProvider.IsMenuItemHidden(MenuItemModelId.OrderMenuHoursAndCosts, Order);
        protected bool MaterialMenuVisible => !MenuItemVisibilityProvider.IsMenuItemHidden(MenuItemModelId.OrderMenuMaterial, Order);
        protected bool ChecklistMenuVisible => !MenuItemVisibilityProvider.IsMenuItemHidden(MenuItemModelId.OrderMenuCheckLists, Order);

        protected OrderBaseValidationRuleViewModel(INavigationService navigation, IDialogService dialog, ISettingsManager settingsManager, IFinishOrderManager finishOrderManager, IOrderMenuItemVisibilityProvider menuItemVisibilityProvider)
        {
            _settingsManager = settingsManager;
            Navigation = navigation;
            Dialog = dialog;
            FinishOrderManager = finishOrderManager;
            MenuItemVisibilityProvider = menuItemVisibilityProvider;
            // Created once per rule; the lambda awaits the subclass handler that each rule
            // overrides.
            ActionCommand = new CustomCommand(async () =>await ActionCommandHandler());
        }

        public ICommand ActionCommand { get; }

        public ValidationRuleSeverity Severity
        {
            get => _severity;
            // Subclasses set severity either in their constructor or during validation. Only
            // IsHighSeverity is announced here, because that is the derived value a view would
            // bind to.
            protected set
            {
                _severity = value;
                OnPropertyChanged(nameof(IsHighSeverity));
            }
        }

        public string Text { get; set; }
        public bool IsHighSeverity => Severity == ValidationRuleSeverity.High;
        public bool IsActive { get; set; }

        protected abstract Task ActionCommandHandler();

        /// <summary>
        /// Virtual so that subclasses can compute extra state after the base assignments. A null
        /// order throws before Model is assigned.
        /// </summary>
        public virtual void Init(OrderModel orderModel, FinishOrderModel finishOrderModel)
        {
            Order = orderModel ?? throw new ArgumentNullException(nameof(orderModel));
            Model = finishOrderModel ?? throw new ArgumentNullException(nameof(finishOrderModel));
        }

        /// <summary>
        /// Records the outcome in IsActive so callers can read it later, and also returns it.
        /// </summary>
        public bool Validate()
        {
            IsActive = ValidateImpl();
            return IsActive;
        }

        protected abstract bool ValidateImpl();
    }
}
