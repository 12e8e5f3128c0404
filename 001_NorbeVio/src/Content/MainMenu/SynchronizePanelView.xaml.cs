/*
 * Shows how long ago data was last synchronized and which of the sync, log-in and log-out buttons
 * apply, as a panel driven by bindable properties. A change to LastSynchronization, MultiDevice or
 * IsForcefullyLoggedOut calls RefreshState. RefreshState rebuilds SyncLabel from the largest
 * nonzero unit of the elapsed time and re-announces the three computed visibility flags. Setting
 * SyncLabel also announces SyncLabelLong, so text bound to either one updates together.
 */
using NorbeVio.Core;
using NorbeVio.Core.Navigation;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource.LocalizedStrings;
using System;
using System.Windows.Input;
using Unity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.MainMenu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SynchronizePanelView : StackLayout
    {
        private string syncLabel;

        public ICommand startSyncCommand;

        public string SyncLabel
        {
            set
            {
                syncLabel = value;
                OnPropertyChanged(nameof(SyncLabel));
                // SyncLabelLong has no setter and is built from this value, so its change must be
                // raised here or bindings to it keep the old text.
                OnPropertyChanged(nameof(SyncLabelLong));
            }
            
            get
            {
                return syncLabel;
            }
        }

        public string SyncLabelLong
        {
            get
            {
                // When SyncLabel is empty or null, the result is the last-sync text followed by a
                // trailing space.
                return SharedStrings.Sync_LastSync + " " + SyncLabel;
            }
        }            

        public static readonly BindableProperty LastSynchronizationProperty
            = BindableProperty.Create(
                nameof(LastSynchronization),
                typeof(TimeSpan),
                typeof(SynchronizePanelView),
                default(TimeSpan),
                BindingMode.OneWay,
                propertyChanged: LastSynchronizationPropertyChanged);

        /// <summary>
        /// Xamarin.Forms calls this only when the stored value actually changes, so the initial
        /// default of zero does not trigger a refresh.
        /// </summary>
        private static void LastSynchronizationPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (bindable is SynchronizePanelView view)
                view.RefreshState();
        }

        public TimeSpan LastSynchronization
        {
            get => (TimeSpan)GetValue(LastSynchronizationProperty);
            set => SetValue(LastSynchronizationProperty, value);
        }

        public static readonly BindableProperty MultiDeviceProperty
            = BindableProperty.Create(
                nameof(MultiDevice),
                typeof(MultideviceEnum),
                typeof(SynchronizePanelView),
                default(MultideviceEnum),
                BindingMode.OneWay,
                propertyChanged: MultiDevicePropertyChanged);

        private static void MultiDevicePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (bindable is SynchronizePanelView view)
                view.RefreshState();
        }

        public MultideviceEnum MultiDevice
        {
            get => (MultideviceEnum)GetValue(MultiDeviceProperty);
            set => SetValue(MultiDeviceProperty, value);
        }

        public static readonly BindableProperty IsForcefullyLoggedOutProperty
        = BindableProperty.Create(
            nameof(IsForcefullyLoggedOut),
            typeof(bool),
            typeof(SynchronizePanelView),
            false,
            BindingMode.OneWay,
            propertyChanged: IsForcefullyLoggedOutChanged);

        private static void IsForcefullyLoggedOutChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (bindable is SynchronizePanelView view)
                view.RefreshState();
        }

        public bool IsForcefullyLoggedOut
        {
            get => (bool)GetValue(IsForcefullyLoggedOutProperty);
            set => SetValue(IsForcefullyLoggedOutProperty, value);
        }

        public static readonly BindableProperty SyncCommandProperty = BindableProperty.Create(
            nameof(SyncCommand),
            typeof(ICommand),
            typeof(SynchronizePanelView),
            null,
            BindingMode.OneWay);

        public ICommand SyncCommand
        {
            get => (ICommand)GetValue(SyncCommandProperty);
            set => SetValue(SyncCommandProperty, value);
        }

        public static readonly BindableProperty LogOutCommandProperty = BindableProperty.Create(
            nameof(LogOutCommand),
            typeof(ICommand),
            typeof(SynchronizePanelView),
            null,
            BindingMode.OneWay);

        public ICommand LogOutCommand
        {
            get => (ICommand)GetValue(LogOutCommandProperty);
            set => SetValue(LogOutCommandProperty, value);
        }

        /// <summary>
        /// Picks the largest unit with a nonzero count. For 1 day 3 hours it passes 1 with the day
        /// strings, for 2 hours 45 minutes it passes 2 with the hour strings, and for 30 seconds it
        /// falls through with a minute count of 0.
        /// </summary>
        public void RefreshState()
        {
            if (LastSynchronization < TimeSpan.MaxValue)
            {
                if (LastSynchronization.Days > 0)
                    SyncLabel = _lingvoResolver.Resolve(
                        LastSynchronization.Days,
                        SharedStrings.Sync_DaysAgo_Si,
                        SharedStrings.Sync_DaysAgo_Pl);
                else if (LastSynchronization.Hours > 0)
                    SyncLabel = _lingvoResolver.Resolve(
                        LastSynchronization.Hours,
                        SharedStrings.Sync_HoursAgo_Si,
                        SharedStrings.Sync_HoursAgo_Pl);
                else
                    SyncLabel =_lingvoResolver.Resolve(
                        LastSynchronization.Minutes,
                        SharedStrings.Sync_MinutesAgo_Si,
                        SharedStrings.Sync_MinutesAgo_Pl);
            }
            else
            {
                // TimeSpan.MaxValue is the one value that blanks the label instead of producing an
                // elapsed-time text.
                SyncLabel = String.Empty;
            }

            // The visibility properties are computed and raise no change notification of their
            // own, so they are announced here after any of their inputs changes.
            OnPropertyChanged(nameof(SyncButtonVisible));
            OnPropertyChanged(nameof(LogInButtonVisible));
            OnPropertyChanged(nameof(LogOutButtonVisible));
        }

        /// <summary>
        /// When IsForcefullyLoggedOut is true, only the log-in button shows. SyncButtonVisible and
        /// LogInButtonVisible are always opposites.
        /// </summary>
        public bool SyncButtonVisible => MultiDevice != MultideviceEnum.DeviceLoggedOut && !IsForcefullyLoggedOut;

        public bool LogInButtonVisible => MultiDevice == MultideviceEnum.DeviceLoggedOut || IsForcefullyLoggedOut;

        /// <summary>
        /// Log-out needs DeviceActive specifically, so a MultiDevice value that is neither
        /// DeviceActive nor DeviceLoggedOut shows sync without log-out.
        /// </summary>
        public bool LogOutButtonVisible => MultiDevice == MultideviceEnum.DeviceActive && !IsForcefullyLoggedOut;

        /// <summary>
        /// Initialised before the constructor body runs, so it is ready for any property callback.
        /// </summary>
        readonly ILingvoNumericResolver _lingvoResolver = new LingvoNumericResolver();

        /// <summary>
        /// RefreshState is not called here, so SyncLabel stays null until one of the three state
        /// properties changes.
        /// </summary>
        public SynchronizePanelView()
        {
            InitializeComponent();
        }

    }
}
