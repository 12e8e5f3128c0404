/*
 * Shows localized release notes in a web view and marks the view model offline when the page fails
 * to load. The view clears cookies when it is built. The view model sets IsOnline true and assigns
 * the localized URL during initialization. The view's Navigated handler sets IsOnline back to
 * false after a failed or timed-out navigation.
 */
using NorbeVio.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.ReleaseNotes
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ReleaseNotesView : ReportViewBase
	{
		public ReleaseNotesView()
        {
            InitializeComponent();
            // The null-conditional call skips clearing when no cookie service is registered for
            // the platform.
            DependencyService.Get<Core.Services.Device.ICookieService>()?.ClearCookies();
        }
       

        private void CustomWebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            if(e.Result == WebNavigationResult.Failure || e.Result == WebNavigationResult.Timeout)
            {
                // A binding context of any other type is left unchanged, so the failure is
                // ignored.
                if(BindingContext is ReleaseNotesViewModel vm)
                {
                    vm.IsOnline = false;
                }
            }
        }

        /// <summary>
        /// Passes the web view declared in XAML to the base class through its override.
        /// </summary>
        public override CustomWebView VebView => CustomWebView1;
    }

    public class ReleaseNotesViewModel : Shared.NavigationContentViewModel<Core.ViewModels.NullContext>
    {
        public ReleaseNotesViewModel(Shared.MenuController menuController) : base(menuController)
        {
            this.NavigationBarVM.Title = Resource.LocalizedStrings.SharedStrings.ReleaseNotes_Title;
        }


        protected override async System.Threading.Tasks.Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();
            // Each initialization starts in the online state; only a failed or timed-out
            // navigation sets it false again.
            IsOnline = true;
            ReleaseNotesUrl = Resource.LocalizedStrings.SharedStrings.ReleaseNotes_URL;
        }

        private string _ReleaseNotesUrl;
        public string ReleaseNotesUrl
        {
            get { return _ReleaseNotesUrl; }
            set
            {
                SetField(ref _ReleaseNotesUrl, value);
            }
        }

        private bool _IsOnline;
        public bool IsOnline
        {
            get { return _IsOnline; }
            set
            {
                SetField(ref _IsOnline, value);
            }
        }
    }
}
