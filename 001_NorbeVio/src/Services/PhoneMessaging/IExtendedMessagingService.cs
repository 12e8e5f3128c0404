/*
 * Extends the phone messaging contract with call, SMS and email operations that each take a dialog
 * service. Only the email members return a Task, so callers can await them, while calls and SMS
 * return void.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.Services.PhoneMessaging;

namespace NorbeVio.Services.PhoneMessaging
{
    public interface IExtendedMessagingService : IPhoneMessagingService
    {
        void MakePhoneCall(IDialogService dialog, string phone1, string phone2);
        void SendSms(IDialogService dialog, string phone1, string phone2);
        Task SendEmail(IDialogService dialog, string email, IEnumerable<ContactModel> contacts);

        /// <summary>
        /// Because of params, callers can pass zero or more recipient strings directly or pass an
        /// array.
        /// </summary>
        Task SendEmailWithExternalClient(IDialogService dialog, EmailMessage email, params string[] recipients);

        Task SendEmail(IDialogService dialog, EmailMessage email);
    }
}
