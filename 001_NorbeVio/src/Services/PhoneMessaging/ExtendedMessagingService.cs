/*
 * Extends the base phone messaging with calls, SMS and email that ask the user to choose when
 * there are several numbers or addresses. Calls and SMS go through MakePhoneAction, which shows a
 * single-choice item picker when two numbers exist. Email is gathered into an EmailMessage,
 * narrowed by a multi-select picker when it has several recipients, and then sent in one of two
 * ways chosen by the shared preferences. One way is an in-app mail popup that uses SendSmtpMail,
 * and the other is the external mail client. SendSmtpMail builds the message from the preferences'
 * SMTP settings and sends it on a background thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Threading.Tasks;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Mail;
using NorbeVio.Controls.Form.ItemPicker;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.Services.PhoneMessaging;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;
using Xamarin.Forms;

namespace NorbeVio.Services.PhoneMessaging
{
    public class ExtendedMessagingService : PhoneMessagingService, IExtendedMessagingService
    {
        private readonly ISharedPreferences _sharedPreferences;

        public ExtendedMessagingService(ISharedPreferences sharedPreferences)
        {
            _sharedPreferences = sharedPreferences;
        }

        public void MakePhoneCall(IDialogService dialog, string phone1, string phone2)
        {
            // Passes the single-argument MakePhoneCall overload as the action that receives the
            // chosen number.
            MakePhoneAction(dialog, phone1, phone2, MakePhoneCall);
        }

        public void SendSms(IDialogService dialog, string phone1, string phone2)
        {
            MakePhoneAction(dialog, phone1, phone2, SendSms);
        }
        
        /// <summary>
        /// With both numbers present, the user picks one. Otherwise the action gets phone1 if it is
        /// non-empty, else phone2, even when phone2 is empty too.
        /// </summary>
        private void MakePhoneAction(IDialogService dialog, string phone1, string phone2, Action<string> phoneAction)
        {
            if (!string.IsNullOrEmpty(phone1) && !string.IsNullOrEmpty(phone2))
            {
                var numbers = new[]
                {
                    new SelectOption(phone1),
                    new SelectOption(phone2)
                };

                // The picker runs fire-and-forget, so this method returns before the user chooses.
                // The phone action runs later from the selection callback.
                ThreadHelper.FireAndForget(() => SelectItemAsync(dialog, numbers, null, false, SharedStrings.CustomerList_SelectPhoneNumber, (obj) =>
                {
                    // A selection that is not a SelectOption, including null, runs no action.
                    if (!(obj is SelectOption item))
                    {
                        return;
                    }

                    phoneAction.Invoke(item.Value);
                }));
            }
            else
            {
                var number = !string.IsNullOrEmpty(phone1) ? phone1 : phone2;
                phoneAction.Invoke(number);
            }
        }

        /// <summary>
        /// Puts the explicit address first, then every non-empty contact email. Distinct drops
        /// exact duplicates, so an address given directly and also stored on a contact yields one
        /// recipient.
        /// </summary>
        public async Task SendEmail(IDialogService dialog, string email, IEnumerable<ContactModel> contacts)
        {
            var mailList = new List<string>();

            if (!string.IsNullOrEmpty(email))
            {
                mailList.Add(email);
            }

            var mailsFromContacts = contacts.Where(x => !string.IsNullOrEmpty(x.Email)).Select(x => x.Email);
            mailList.AddRange(mailsFromContacts);

            await SendEmail(dialog, new EmailMessage(mailList.Distinct().Select(item => new EmailRecipient(item, null)).ToList()));
        }

        /// <summary>
        /// Does nothing when CanSendEmail is false. With more than one recipient, a multi-select
        /// picker opens with every option preselected before sending. With one or none, the mail is
        /// sent directly.
        /// </summary>
        public async Task SendEmail(IDialogService dialog, EmailMessage email)
        {
            async Task SendMail(EmailMessage e)
            {
                // IsSmtpActive picks the route. When set, the in-app mail popup receives
                // SendSmtpMail as its send delegate. Otherwise the external client gets the
                // recipients' addresses.
                if (_sharedPreferences.IsSmtpActive)
                { // Use internal smtp
                    var mailParams = new MailParams()
                    {
                        Email = email,
                        SendSmtpMail = SendSmtpMail
                    };

                    await dialog.ShowPopupAsync<MailViewModel, MailParams>(mailParams, PopupStyles.FullModal());
                }
                else
                { // Use external app
                    await SendEmailWithExternalClient(dialog, email, email.Recipients.Select(item => item.EmailAddress).ToArray());
                }
            }

            if (CanSendEmail)
            {
                if (email.Recipients.Count > 1)
                {
                    var options = email.Recipients.Select(x => new SelectOption(x.DisplayName)).ToList();
                    var selectedMails = new ObservableCollection<object>(options);

                    await SelectItemAsync(dialog, options, selectedMails,
                        true, SharedStrings.CustomerList_SelectEmailAddress, obj =>
                        {
                            if (selectedMails.Any()) //user has selected electeMails again
                            {
                                var emails = selectedMails.Select(x => ((SelectOption) x).Value).ToList();

                                // Recipients are matched by DisplayName because the picker options
                                // were built from DisplayName.
                                email.Recipients = email.Recipients.Where(item => emails.Any(selectedMail => selectedMail == item.DisplayName)).ToList();
                            }
                            else
                            {
                                // Deselecting everything still sends, but with an empty recipient
                                // list.
                                email.Recipients = new List<EmailRecipient>();
                            }

                            // The callback is a plain Action, so the send is started without being
                            // awaited.
                            _ = SendMail(email);
                        });
                }
                else
                {
                    await SendMail(email);
                }
            }
        }

        /// <summary>
        /// The busy indicator spans the whole send. An exception thrown by client.Send on the
        /// background thread is captured and rethrown in finally, after the indicator is cleared,
        /// so the caller still sees the failure.
        /// </summary>
        private async Task SendSmtpMail(EmailMessage email)
        {
            Exception exceptionWhileSending = null;
            try
            {
                IsBusyListener.IsBusyStart(this, false);

                // The SMTP host, port, credentials and SSL flag all come from shared preferences,
                // and the timeout of 30000 ms is 30 seconds.
                using (var client = new SmtpClient(_sharedPreferences.SmtpAddress, _sharedPreferences.SmtpPort)
                {
                    UseDefaultCredentials = _sharedPreferences.IsSmtpDefaultCredentialsActive,
                    Credentials = new NetworkCredential(_sharedPreferences.SmtpUserId, _sharedPreferences.SmtpPassword),
                    EnableSsl = _sharedPreferences.IsSslEnabled,
                    DeliveryMethod = SmtpDeliveryMethod.Network,
                    Timeout = 30000
                })
                using (var mailMessage = new MailMessage
                {
                    From = new MailAddress(_sharedPreferences.SmtpMailAddress)
                })
                {
                    // A null body or subject is sent as an empty string.
                    mailMessage.Body = email.Message ?? string.Empty;
                    if (email.Attachments != null && email.Attachments.Count > 0)
                    {
                        foreach (var attachment in email.Attachments)
                        {
                            // Each entry goes to the Attachment(string) constructor, which treats
                            // it as a file name.
                            mailMessage.Attachments.Add(new Attachment(attachment));
                        }
                    }

                    foreach (var recipient in email.Recipients)
                    {
                        mailMessage.To.Add(recipient.EmailAddress);
                    }

                    foreach (var cc in email.RecipientsCc)
                    {
                        mailMessage.CC.Add(cc);
                    }

                    mailMessage.Subject = email.Subject ?? string.Empty;
                    
                    // The synchronous Send runs off the UI thread, and the using blocks dispose
                    // the client and message only after it finishes.
                    await ThreadHelper.BeginInvokeOnBackgroundThreadAsync(() =>
                    {
                        try
                        {
                            client.Send(mailMessage);
                        }
                        catch (Exception e)
                        {
                            exceptionWhileSending = e;
                        }
                    });
                }
            }
            finally
            {
                IsBusyListener.IsBusyFinished(this);
                if (exceptionWhileSending != null)
                {
                    throw exceptionWhileSending;
                }
            }
        }

        /// <summary>
        /// The picker displays each item's Value. The preselected collection is passed only in
        /// multi-select mode, and the picker then fills it with the user's choices.
        /// </summary>
        private async Task SelectItemAsync(IDialogService dialog, IEnumerable<SelectOption> items, ObservableCollection<object> selectedItems,
            bool isMultiselect, string title, Action<object> onSelectAction)
        {
            var itemsCount = items.Count();
            var itemPickerParams = new ItemPickerParams(SelectOption.ValueProperty.PropertyName, null, title, null, 
                                                        isMultiselect, itemsCount, items, isMultiselect ? selectedItems : null, null, 
                                                        onSelectAction, null);
            await dialog.ShowPopupAsync<ItemPickerPopupViewModel, ItemPickerParams>(itemPickerParams, PopupStyles.Auto());
        }

        /// <summary>
        /// Explicit interface implementation that exposes the base class's external-client sending
        /// through IExtendedMessagingService.
        /// </summary>
        Task IExtendedMessagingService.SendEmailWithExternalClient(IDialogService dialog, EmailMessage email, string[] recipients)
        {
            return base.SendEmailWithExternalClient(dialog, email, recipients);
        }

        /// <summary>
        /// Wraps a string so the picker can bind to it. ValueProperty is used here only for its
        /// property name "Value", which the picker receives as its display path.
        /// </summary>
        private class SelectOption
        {
            public string Value { get; }

            public SelectOption(string value)
            {
                Value = value;
            }

            public static readonly BindableProperty ValueProperty = BindableProperty.Create(
                "Value", typeof(string), typeof(SelectOption), string.Empty, BindingMode.OneWay);
        }
    }
}
