/*
 * Routes app-level callbacks to shared services. Dialogs go through DialogService and errors
 * through Logger. Database changes go to the time input notification service resolved from
 * _container. Incoming app links go to the URL handling service, and AppStarted decides how that
 * call is made and what happens to its result.
 */
#region Usings

using NorbeVio.Core.Composition;
using NorbeVio.Core.Logging;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Extensions;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.TimeInputNotification;
using NorbeVio.Services.UrlHandlingService;
using System;
using System.Threading.Tasks;
using Application = Xamarin.Forms.Application;

#endregion

namespace NorbeVio
{
    public partial class App : IProcessDatabaseChanges
    {
        public async Task<bool> ShowAddDocumentsQuestion()
        {
            // Asks whether shared files should be processed and returns DialogService's answer
            // unchanged.
            var result =
                await DialogService.ShowMessage(SharedStrings.Share_AddDocumentsQuestion,
                    SharedStrings.Share_ProcessFiles, SharedStrings.Yes, SharedStrings.No);
            return result;
        }

        #region IMessagingService implementation

        public async Task ShowMessage(string title, string message, string buttonText)
        {

            // Arguments go in message, title, button order, as in ShowAddDocumentsQuestion.
            await DialogService.ShowMessage(message, title, buttonText);
        }

        #endregion

        #region IReferenceHolder implementation

        public void LogErrorMessage(string message, Exception e)
        {
            Logger.Error(message, e);
        }

        public async Task ProcessDatabaseChanges()
        {

            // message records which lookup came back null, so the log entry written in the catch
            // block carries that context with the exception.
            String message = String.Empty;

            // Any exception from resolving or processing is logged and swallowed, so callers never
            // see the failure.
            try
            {
                if (_container == null)

                {
                    message = "_container == null";

                }
                var service = _container.Resolve<ITimeInputNotificationService>();
                if (service == null)
                {
                    message = "service == null";
                }
                await service.ProcessDatabaseChanges();
            }
              catch (Exception ex)
            {
                Logger.Error($"App ProcessDatabaseChanges " + message,ex);
              
            }
            
        }

        protected override async void OnAppLinkRequestReceived(Uri uri)
        {

            // After startup the link is handled asynchronously with true. Before it, the call
            // blocks until HandleUrl finishes with false, and the result is kept in
            // _startupUrlParseResult.
            if (AppStarted)
            {
                    // This result is not used further.
                    var redirectionRes = await _container.Resolve<IUrlHandlingService>().HandleUrl(uri, true);
            }
            else
            {
                var redirectionRes = _container.Resolve<IUrlHandlingService>().HandleUrl(uri, false);
                redirectionRes.Wait();
                _startupUrlParseResult = redirectionRes.Result;                
            }
        }
        #endregion

    }
}
