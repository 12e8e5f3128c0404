/*
 * Holds the display and interaction state of one menu entry and of a tree of nested entries
 * beneath it. Setters announce the derived visibility flags that depend on them, so bindings see
 * indicator, expansion and small-text changes. A tap goes through ItemTappedCommand: entries with
 * nested items toggle their expansion, and leaves raise MenuItemTap after a per-item debounce.
 * Each parent re-raises its children's MenuItemTap and ExpandedChanged as its own, so a listener
 * on the root hears events from any depth, with the originating item as the argument.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource;
using Newtonsoft.Json;
using Xamarin.Forms;
using Graphics = NorbeVio.Resource.Graphics;

namespace NorbeVio.Content.Shared
{
    public class MenuItemViewModel : ViewModelBase
    {
        /// <summary>
        /// Minimum gap between two taps that both raise MenuItemTap; this value is shared by all
        /// instances, while the time of the last tap is kept per item.
        /// </summary>
        private static TimeSpan _minClickInterval = TimeSpan.FromMilliseconds(500);
        private string _icon;
        private string _largeText;
        private string _smallText;
        private bool _isContextMenu;
        private string _additionalIndicationText;
        private string _indicatorGreen;
        private string _indicatorRed;
        private string _indicatorGray;
        private bool _isSubitem;
        private bool _isExpanded;
        private bool _showIndicators;
        private bool _isIconVisible;
        private bool _isEnabled = false;
        private bool _isVisible = true;
        private IReadOnlyCollection<MenuItemViewModel> _nestedItems = new List<MenuItemViewModel>();
        /// <summary>
        /// Time of the last tap that got through the debounce; MinValue makes the first tap always
        /// pass, since the gap from it is far above the interval.
        /// </summary>
        private DateTime _lastSuccessfulClick = DateTime.MinValue;

        [JsonIgnore]
        public bool IsVisible { get => _isVisible; set => SetField(ref _isVisible, value); }

        [JsonIgnore]
        public string LargeText { get => _largeText; set => SetField(ref _largeText, value); }

        [JsonIgnore]
        public string Icon { get => _icon; set => SetField(ref _icon, value); }

        [JsonIgnore]
        public bool IsIconVisible { get => _isIconVisible; set => SetField(ref _isIconVisible, value); }

        [JsonIgnore]
        public string SmallText
        {
            get => _smallText;
            set
            {
                // ShowSmallText depends on SmallText, so it is announced on every set, even when
                // SetField reports no change.
                SetField(ref _smallText, value);
                OnPropertyChanged(nameof(ShowSmallText));
            }
        }
        [JsonIgnore]
        public bool IsContextMenu { get => _isContextMenu; set => SetField(ref _isContextMenu, value); }
        [JsonIgnore]
        public string AdditionalIndicationText { get => _additionalIndicationText; set => SetField(ref _additionalIndicationText, value); }
        [JsonIgnore]
        public bool IsEnabled { get => _isEnabled; set => SetField(ref _isEnabled, value); }
        [JsonIgnore]
        public string IndicatorGreen
        {
            get => _indicatorGreen;
            set
            {
                // Dependent flags are announced only when SetField reports that the value changed;
                // the gray and red setters below follow the same pattern.
                if (SetField(ref _indicatorGreen, value))
                {
                    OnPropertyChanged(nameof(GreenVisible));
                    OnPropertyChanged(nameof(GrayOverlapped));
                    OnPropertyChanged(nameof(RedOverlapped));
                    OnPropertyChanged(nameof(ShowColorIndicators));
                }
            }
        }
        [JsonIgnore]
        public string IndicatorGray
        {
            get => _indicatorGray;
            set
            {
                if (SetField(ref _indicatorGray, value))
                {
                    OnPropertyChanged(nameof(GrayVisible));
                    OnPropertyChanged(nameof(GrayOverlapped));
                    OnPropertyChanged(nameof(RedOverlapped));
                    OnPropertyChanged(nameof(ShowColorIndicators));
                }
            }
        }
        [JsonIgnore]
        public string IndicatorRed
        {
            get => _indicatorRed;
            set
            {
                if (SetField(ref _indicatorRed, value))
                {
                    OnPropertyChanged(nameof(RedVisible));
                    OnPropertyChanged(nameof(GrayOverlapped));
                    OnPropertyChanged(nameof(RedOverlapped));
                    OnPropertyChanged(nameof(ShowColorIndicators));
                }
            }
        }
        [JsonIgnore]
        public bool RedVisible => !string.IsNullOrEmpty(IndicatorRed);
        [JsonIgnore]
        public bool GrayVisible => !string.IsNullOrEmpty(IndicatorGray);
        [JsonIgnore]
        public bool GreenVisible => !string.IsNullOrEmpty(IndicatorGreen);
        /// <summary>
        /// Red counts as overlapped when either other indicator is shown, and gray only when green
        /// is shown: with Gray set and Green empty, RedOverlapped is true and GrayOverlapped false.
        /// </summary>
        [JsonIgnore]
        public bool RedOverlapped => GrayVisible || GreenVisible;
        [JsonIgnore]
        public bool GrayOverlapped => GreenVisible;

        [JsonIgnore]
        public MenuItemModelId MenuId { get; }
        /// <summary>
        /// Gate for ShowIndicators: set this to true before assigning ShowIndicators, or that
        /// assignment is ignored.
        /// </summary>
        [JsonIgnore]
        public bool HasIndicators { get; set; }
        [JsonIgnore]
        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                // The expand and collapse flags and the icon derive from IsExpanded, so they are
                // announced with it, and ExpandedChanged fires only on a real change.
                if (SetField(ref _isExpanded, value))
                {
                    OnPropertyChanged(nameof(ShowCollapse));
                    OnPropertyChanged(nameof(ShowExpand));
                    OnPropertyChanged(nameof(ExpandCollapseIcon));
                    OnExpandedChanged();
                }
            }
        }
        public string AutomationId
        {
            get
            {
                // Yields the enum member's name, for example "WorkingHours"; Enum.GetName returns
                // null if MenuId holds an undefined value.
                return Enum.GetName(typeof(MenuItemModelId), MenuId);
            }
        }

        public event EventHandler<MenuItemViewModel> ExpandedChanged;
        public event EventHandler<MenuItemViewModel> MenuItemTap;
        public ICommand ItemTappedCommand { get; set; }
        [JsonIgnore]
        public bool ShowExpand => IsExpandable && !IsExpanded;
        [JsonIgnore]
        public bool ShowCollapse => IsExpandable && IsExpanded;
        /// <summary>
        /// A null collection counts as not expandable, because a lifted comparison of null with 0
        /// is false.
        /// </summary>
        [JsonIgnore]
        public bool IsExpandable => NestedItems?.Count > 0;
        [JsonIgnore]
        public bool ShowSmallText => !string.IsNullOrEmpty(SmallText) && ShowIndicators;
        public bool ShowColorIndicators => ShowIndicators && (RedVisible || GrayVisible || GreenVisible);
        [JsonIgnore]
        public bool IsSubitem { get => _isSubitem; set => _isSubitem = value; }
        /// <summary>
        /// Collapsed expandable items get the collapsed graphic, expanded ones the expanded
        /// graphic, and leaves get null, which hides the icon through IsExpandCollapseIconVisible.
        /// </summary>
        [JsonIgnore]
        public string ExpandCollapseIcon => ShowExpand ? Graphics.Controls.MenuViewCollapsed : ShowCollapse ? Graphics.Controls.MenuViewExapanded : null;
        [JsonIgnore]
        public bool IsExpandCollapseIconVisible => ExpandCollapseIcon != null;
        [JsonIgnore]
        public IReadOnlyCollection<MenuItemViewModel> NestedItems
        {
            get => _nestedItems;
            set
            {
                // Detaching from the previous children first means that replacing the collection
                // leaves no old item forwarding events to this parent.
                foreach (var item in _nestedItems)
                {
                    item.MenuItemTap -= NestedMenuItemTap;
                    item.ExpandedChanged -= NestedItemExpandedChanged;
                }

                // The new value is enumerated below, so it must not be null; the collection is
                // stored as given, not copied.
                _nestedItems = value;

                foreach (var item in value)
                {
                    item.MenuItemTap += NestedMenuItemTap;
                    item.ExpandedChanged += NestedItemExpandedChanged;

                    // Children of the WorkingHours entry keep their IsSubitem value, and every
                    // other parent marks its children as subitems.
                    if (MenuId != MenuItemModelId.WorkingHours)
                    {
                        item.IsSubitem = true;
                    }
                }
            }
        }
        [JsonIgnore]
        public bool ShowIndicators
        {
            get => _showIndicators;
            set
            {
                // Without HasIndicators, the assignment is dropped and no notifications are
                // raised.
                if (HasIndicators)
                {
                    SetField(ref _showIndicators, value);
                    OnPropertyChanged(nameof(ShowSmallText));
                    OnPropertyChanged(nameof(ShowColorIndicators));
                }
            }
        }

        public MenuItemViewModel(MenuItemModelId menuId)
        {
            MenuId = menuId;
            IsIconVisible = true;
            IsEnabled = true;
            // CanExecute reads IsEnabled each time it is queried, so a disabled item reports that
            // the tap command cannot run.
            ItemTappedCommand = new CustomCommand(ItemTappedCommandHandler,
                                                  () => IsEnabled);
        }

        public MenuItemViewModel(MenuItemModelId menuId, string icon, string largeText, string smallText) : this(menuId)
        {
            // These fields are written directly, so no change notifications are raised for the
            // initial values.
            _icon = icon;
            _largeText = largeText;
            _smallText = smallText;
        }

        private void NestedItemExpandedChanged(object sender, MenuItemViewModel e)
        {
            // Re-raised with this parent as the sender and the original item as the argument, so
            // the event climbs one level per ancestor.
            ExpandedChanged?.Invoke(this, e);
        }

        private void NestedMenuItemTap(object sender, MenuItemViewModel e)
        {
            MenuItemTap?.Invoke(this, e);
        }

        private Task ItemTappedCommandHandler()
        {
            // Expandable items only toggle and never raise MenuItemTap. The work is synchronous,
            // so a completed task is returned.
            if (IsExpandable)
            {
                IsExpanded = !IsExpanded;
            }
            else
            {
                OnMenuItemTap(this);
            }

            return Task.CompletedTask;
        }

        protected virtual void OnExpandedChanged()
        {
            ExpandedChanged?.Invoke(this, this);
        }

        protected virtual void OnMenuItemTap(MenuItemViewModel e)
        {
            // Debounce: if a tap passes at 0 ms, a tap at 300 ms is dropped and one at 600 ms
            // passes; dropped taps do not move the reference time.
            if (DateTime.Now - _lastSuccessfulClick < _minClickInterval)
            {
                return;
            }

            _lastSuccessfulClick = DateTime.Now;

            MenuItemTap?.Invoke(this, e);
        }
    }
}
