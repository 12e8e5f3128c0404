/*
 * Holds the state a navigation bar binds to: the title, commands, custom buttons and input flags,
 * plus three read-only visibility flags derived from them. Setters for CanGoBack,
 * ForceHideHamburger and ShowTimerButton re-run the matching Evaluate method only when SetField
 * reports a change. ApplyLayoutChange supplies the other inputs, the host role and a modal hide
 * flag, and then re-runs all three evaluations. Until ApplyLayoutChange is first called, the host
 * place is Single and the modal flag is false.
 */
using NorbeVio.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace NorbeVio.Shared
{
    public class NavigationBarViewModel : ViewModelBase
    {
        /// <summary>
        /// Internal copy of the ContentViewRole a page is hosted in; only the hamburger rule reads
        /// it.
        /// </summary>
        public enum HostPlaceType
        {
            Single, Master, Details
        }

        private string _title;
        private bool _canGoBack;
        private bool _searchActivated;
        private bool _forceHideHamburger = false;
        private bool _showSearchButton;
        private bool _showPageMenuButton;
        private bool _showTimerButton;
        private bool _showFastNavButton;
        private IEnumerable<CustomButtonInfo> _customButtons;

        /// <summary>
        /// Defaults to Single, the first enum member, until ApplyLayoutChange sets it.
        /// </summary>
        private HostPlaceType _hostPlace;
        private bool _modalHideHamburger;

        /// <summary>
        /// Starts true because the defaults (Single host, nothing forced or modally hidden)
        /// evaluate to a visible hamburger, so the flag is correct before any evaluation runs.
        /// </summary>
        private bool _isHamburgerButtonVisible = true;
        private bool _isBackButtonVisible;
        private bool _isTimerButtonVisible;


        public ICommand HamburgerCommand { get; set; }
        public ICommand BackCommand { get; set; }
        public ICommand ShowFastNavMenuCommand { get; set; }
        public ICommand ShowTimerCommand { get; set; }
        public ICommand ShowPageMenuCommand { get; set; }
        public ICommand SearchActivatedCommand { get; set; }

        public string Title
        {
            get { return _title; }
            set { SetField(ref _title, value); }
        }

        public bool CanGoBack
        {
            get { return _canGoBack; }
            set
            {
                if (SetField(ref _canGoBack, value))
                {
                    EvaluateIsBackButtonVisible();
                }
            }
        }

        public bool SearchActivated
        {
            get { return _searchActivated; }
            set { SetField(ref _searchActivated, value); }
        }

        public bool ForceHideHamburger
        {
            get { return _forceHideHamburger; }
            set
            {
                if (SetField(ref _forceHideHamburger, value))
                {
                    EvaluateIsHamburgerButtonVisible();
                }
            }
        }

        public bool ShowSearchButton
        {
            get { return _showSearchButton; }
            set { SetField(ref _showSearchButton, value); }
        }

        public bool ShowPageMenuButton
        {
            get { return _showPageMenuButton; }
            set { SetField(ref _showPageMenuButton, value); }
        }

        public bool ShowTimerButton
        {
            get { return _showTimerButton; }
            set
            {
                if (SetField(ref _showTimerButton, value))
                {
                    EvaluateIsTimerButtonVisible();
                }
            }
        }

        public bool ShowFastNavButton
        {
            get { return _showFastNavButton; }
            set { SetField(ref _showFastNavButton, value); }
        }

        public IEnumerable<CustomButtonInfo> CustomButtons
        {
            get { return _customButtons; }
            set { SetField(ref _customButtons, value); }
        }


        /// <summary>
        /// Read-only outside the class; its value comes only from EvaluateIsHamburgerButtonVisible.
        /// </summary>
        public bool IsHamburgerButtonVisible
        {
            get { return _isHamburgerButtonVisible; }
            private set { SetField(ref _isHamburgerButtonVisible, value); }
        }

        public bool IsBackButtonVisible
        {
            get { return _isBackButtonVisible; }
            private set { SetField(ref _isBackButtonVisible, value); }
        }

        public bool IsTimerButtonVisible
        {
            get { return _isTimerButtonVisible; }
            private set { SetField(ref _isTimerButtonVisible, value); }
        }


        /// <summary>
        /// The role is converted before either field is assigned. If the conversion throws, the
        /// previous layout state is left untouched.
        /// </summary>
        public void ApplyLayoutChange(ContentViewRole viewRole, bool disableHamburgerButton)
        {
            _hostPlace = ConvertToHostPlaceType(viewRole);
            _modalHideHamburger = disableHamburgerButton;

            EvaluateIsHamburgerButtonVisible();
            EvaluateIsBackButtonVisible();
            EvaluateIsTimerButtonVisible();
        }

        /// <summary>
        /// Maps the three known roles one to one. Any other enum value throws
        /// ArgumentOutOfRangeException rather than picking a default.
        /// </summary>
        private HostPlaceType ConvertToHostPlaceType(ContentViewRole viewRole)
        {
            switch (viewRole)
            {
                case ContentViewRole.Single: return HostPlaceType.Single;
                case ContentViewRole.Master: return HostPlaceType.Master;
                case ContentViewRole.Details: return HostPlaceType.Details;
                default:
                    throw new ArgumentOutOfRangeException("viewRole", viewRole.ToString());
            }
        }

        private void EvaluateIsHamburgerButtonVisible()
        {
            // All three conditions must hold. For example,
            // ApplyLayoutChange(ContentViewRole.Details, false) hides the button even when
            // ForceHideHamburger is false, and a Master role with disableHamburgerButton true also
            // hides it.
            IsHamburgerButtonVisible = !ForceHideHamburger && !_modalHideHamburger
                && (_hostPlace == HostPlaceType.Single || _hostPlace == HostPlaceType.Master);
        }

        private void EvaluateIsBackButtonVisible()
        {
            // The back button simply mirrors CanGoBack and is not affected by the layout role.
            IsBackButtonVisible = CanGoBack;
        }

        private void EvaluateIsTimerButtonVisible()
        {
        }
    }
}
