/*
 * Hosts the main menu as the master pane and a navigation stack as the detail pane. It broadcasts
 * viewport size changes through the messenger and handles the hardware back button. Back presses
 * are consumed in a fixed order: ignored while anything is busy, then routed to a visible popup,
 * then used to close the menu, and otherwise passed on as a message. Menu open and close changes
 * are forwarded to the menu's view model.
 */
using System;
using NorbeVio.Content.Events.EventNotification;
using NorbeVio.Content.MainMenu;
using NorbeVio.Content.SetRealStartDate;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.Navigation;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Resource.LocalizedStrings.Syncfusion;
using Syncfusion.SfImageEditor.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Layout
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : MasterDetailPage, IMainPage
    {
        private IMessenger Messenger { get; }

        private double _width;
        private double _height;

        public bool IsPortrait
        {
            // A square viewport, and the 0 by 0 state before the first size allocation, count as
            // portrait.
            get { return _height >= _width; }
        }
        public Page CurrentPage => (Detail as NavigationPage)?.CurrentPage;

        /// <summary>
        /// Null when the detail is not a NavigationPage or its top page does not implement
        /// IPopupAwarePage.
        /// </summary>
        public IPopupAwarePage PopupPage => (Detail as NavigationPage)?.CurrentPage as IPopupAwarePage;

        public MainPage(IMessenger messenger)
        {
            InitializeComponent();

            // This global resourcemanager is required due to a bug we face in SfimageEditor
            Syncfusion_SfImageEditor_XForms.ResourceManager.IgnoreCase = true;
            ImageEditorResourceManager.Manager = Syncfusion_SfImageEditor_XForms.ResourceManager;

            Messenger = messenger;

            IsPresentedChanged += OnIsPresentedChanged;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            // Repeated allocations with the same size are ignored, so the base layout and the
            // message run only on a real change.
            if (_width.CompareTo(width) != 0 || _height.CompareTo(height) != 0)
            {
                base.OnSizeAllocated(width, height);

                //Store the dimensions
                _width = width;
                _height = height;

                //Notify rest of the app about the sizes
                Messenger.Send(new ViewportDimensionChangeMessage {Width = width, Height = height });
            }
        }

        /// <summary>
        /// Every branch returns true, so the platform's default back handling never runs; going
        /// back is left to whoever handles BackButtonPressMessage.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // While anything is busy the press is swallowed without effect.
            if (IsBusyListener.IsAnybodyBusy)
            {
                return true;
            }

            if (PopupPage is IPopupAwarePage popupAwarePage && popupAwarePage.IsPopupVisible)
            {
                // Disable backbutton for event notification and real start date popups, and for
                // a popup shown as not cancellable
                if (popupAwarePage.CurrentPopupView is EventNotificationView
                    || popupAwarePage.CurrentPopupView is SetRealStartDateView
                    || popupAwarePage.CurrentPopupSettings?.IsCancellable == false)
                {
                    return true;
                }

                // hide popup page if show
                ThreadHelper.BeginInvokeOnMainThreadAsync(async () =>
                {
                    // Closing is posted to the main thread and not awaited, so the press is
                    // reported handled before the popup has closed.
                    await popupAwarePage.ClosePopupAsync();
                });
                
                return true;
            }

            if (IsPresented)
            {
                // hide main menu if show
                IsPresented = false;
                return true;
            }

            // With nothing left to close here, the press is handed to the rest of the app.
            Messenger.Send(new BackButtonPressMessage());
            return true;
        }

        /// <summary>
        /// Reaches the menu only when the master is a ContentPage whose content is bound to a
        /// MainMenuViewModel; otherwise nothing happens.
        /// </summary>
        private void OnIsPresentedChanged(object sender, EventArgs args)
        {
            ((Master as ContentPage)?.Content.BindingContext as MainMenuViewModel)?.PresentedChanged(IsPresented);
        }
    }
}
