/*
 * Plain data holders for an outgoing email. Recipients carry a name and an address, while CC, BCC
 * and attachments are bare strings. Both constructors leave every list non-null, so callers can
 * add items without checking.
 */
using System;
using System.Collections.Generic;

namespace NorbeVio.Core.Services.PhoneMessaging
{
    public class EmailRecipient
    {
        public string FullName;
        public string EmailAddress;

        public string DisplayName
        {
            get
            {
                if (!String.IsNullOrEmpty(FullName)) return FullName;
                else return EmailAddress;
            }
        }

        /// <summary>
        /// When a name is given, FullName is stored in the combined "name &lt;address&gt;" form, so
        /// DisplayName returns that whole string; with a null or empty name, DisplayName falls back
        /// to the bare address.
        /// </summary>
        public EmailRecipient(string emailAddress, string name)
        {
            EmailAddress = emailAddress;
            if (!String.IsNullOrEmpty(name)) FullName = name + " <" + emailAddress + ">";
        }
    }

    public class EmailMessage
    {
        public string Subject { get; set; }
        public string Message { get; set; }
        public List<EmailRecipient> Recipients { get; set; }
        public List<string> RecipientsCc { get; set; }
        public List<string> RecipientsBcc { get; set; }
        public List<string> Attachments { get; set; }

        public EmailMessage()
        {
            Recipients = new List<EmailRecipient>();
            RecipientsBcc = new List<string>();
            RecipientsCc = new List<string>();
            Attachments = new List<string>();
        }

        /// <summary>
        /// Copies the given recipients into the list the default constructor creates; a null
        /// argument makes List.AddRange throw ArgumentNullException.
        /// </summary>
        public EmailMessage(List<EmailRecipient> recipients) : this()
        {
            Recipients.AddRange(recipients);
        }
    }
}
