/*
 * Shows an NFC scan screen. On initialization its view model gets the platform NFC service, hands
 * it the dialog and listener, and awaits a scanned tag. A tag with a URL closes the screen and is
 * passed to the app's link handling. Any other tag is returned to the previous screen as the
 * navigation result. Cancel just navigates back with no result.
 */
using NorbeVio.Content.Shared;
using NorbeVio.Core.Validation;
using NorbeVio.Core.ViewModels;
using Newtonsoft.Json;
using static NorbeVio.Resource.LocalizedStrings.SharedStrings;

namespace NorbeVio.Content.NfcReader
{
    using System;
    using System.Threading.Tasks;
    using System.Windows.Input;

    using Services.Nfc;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Xamarin.Essentials;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScanNfcView : ContentView
    {
        public ScanNfcView()
        {
            InitializeComponent();
        }
    }

    public class ScanNfcViewModel : ContentViewModel<NullContext>
    {
        private readonly INfcListenerService _nfcListenerService;

        public ScanNfcViewModel(INfcListenerService nfcListenerService)
        {
            _nfcListenerService = nfcListenerService;
            CancelCommand = new CustomCommand(async () =>
            {
                await OnCancelCommand();
            });
        }

        public ICommand CancelCommand { get; }

        protected override async Task OnInitializeAsync()
        {
            var provider = DependencyService.Get<INfcService>();
            provider.Init(Dialog, _nfcListenerService);

            var tag = await provider.ScanString();

            // The branch depends only on whether Url is null; the tag itself is returned only when
            // it has no URL.
            if (tag.Url != null)
            {
                await Navigation.NavigateBackAsync();
                App.Current.SendOnAppLinkRequestReceived(tag.Url);
            }
            else
            {
                await Navigation.NavigateBackAsync(tag);
            }
        }

        private async Task OnCancelCommand()
        {
            await Navigation.NavigateBackAsync();
        }
    }
}
