/*
 * Bundles an email message, a text and a delegate that takes an email and returns a task.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Core.Services.PhoneMessaging;

namespace NorbeVio.Content.Mail
{
	public class MailParams
	{
		public EmailMessage Email { get; set; }

		public string Message { get; set; }

		public Func<EmailMessage, Task> SendSmtpMail { get; set; }
	}
}
