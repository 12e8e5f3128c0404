/*
 * Wraps the cross-platform messaging plugin for phone calls, SMS and email. Calls and SMS check
 * the plugin's capability flag and do nothing when it is false. Email goes through the shared
 * service when the plugin can send, and otherwise falls back to opening a mailto URI.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Core.Navigation;
using Plugin.Messaging;
using Xamarin.Forms;

namespace NorbeVio.Core.Services.PhoneMessaging
{
    public class PhoneMessagingService : IPhoneMessagingService
    {
        private IShareService _shareService;
        /// <summary>
        /// Resolved through the Forms dependency service on first use, then cached in the field for
        /// later calls.
        /// </summary>
        private IShareService ShareService => _shareService ?? (_shareService = DependencyService.Resolve<IShareService>());

        public bool CanMakePhoneCall => CrossMessaging.Current.PhoneDialer.CanMakePhoneCall;

        public void MakePhoneCall(string phoneNumber)
        {
            if (CrossMessaging.Current.PhoneDialer.CanMakePhoneCall)
                CrossMessaging.Current.PhoneDialer.MakePhoneCall(phoneNumber);
        }

        public bool CanSendSms => CrossMessaging.Current.SmsMessenger.CanSendSms;

        public void SendSms(string phoneNumber)
        {
            if (CrossMessaging.Current.SmsMessenger.CanSendSms)
                CrossMessaging.Current.SmsMessenger.SendSms(phoneNumber);
        }

        /// <summary>
        /// Also true on iOS when the plugin cannot send, because SendEmailWithExternalClient then
        /// takes the mailto path.
        /// </summary>
        public bool CanSendEmail => CrossMessaging.Current.EmailMessenger.CanSendEmail || Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS;

        public async Task SendEmailWithExternalClient(IDialogService dialog, EmailMessage email, params string[] recipients)
        {
            if (CrossMessaging.Current.EmailMessenger.CanSendEmail)
                await ShareService.SendEmail(dialog, email, recipients);
            else
            {
                // Recipients, cc and bcc are each joined with semicolons, and subject and body are
                // inserted as given.
                Xamarin.Forms.Device.OpenUri(new Uri($"mailto:{string.Join(";", recipients)}?subject={email.Subject}&body={email.Message}&cc={string.Join(";", email.RecipientsCc)}&bcc={string.Join(";", email.RecipientsBcc)}"));
            }
        }
    }
}
