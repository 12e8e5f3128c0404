using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Services.Device;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms;

namespace NorbeVio.Content.About
{
    internal class AboutViewModel : NavigationContentViewModel<NullContext>
    {
        private readonly IVersionProvider _versionProvider;
        public string Copyright => string.Format(SharedStrings.About_Copyright, DateTime.Today.Year);
        public string AppVersion => _versionProvider.Version;
        public ICommand OpenUriCommand { get; set; }

        /// <summary>
        /// Built once per instance. The http scheme is prefixed here, so About_Url has to hold only
        /// the host and path.
        /// </summary>
        private readonly string _navigateUri = $"http://{SharedStrings.About_Url}";

        public AboutViewModel(MenuController menuController)
            : base(menuController)
        {
            // Resolved through DependencyService, so each platform supplies its own version
            // provider.
            _versionProvider = DependencyService.Get<IVersionProvider>();
            NavigationBarVM.Title = SharedStrings.About_Title;
            NavigationBarVM.CanGoBack = false;
            OpenUriCommand = new CustomCommand(OnOpenUriCommand);
        }

        private Task OnOpenUriCommand()
        {
            // OpenUri is synchronous. The completed task only satisfies the Task-returning
            // delegate that CustomCommand takes.
            Device.OpenUri(new Uri(_navigateUri));
            return Task.CompletedTask;
        }
    }
}
