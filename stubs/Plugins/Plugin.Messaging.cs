// Stand-in for Plugin.Messaging: the device is a phone that can call, text and mail; each request is carried out
// by printing it, as the host prints the intents the app starts.
using System;
using System.Collections.Generic;

namespace Plugin.Messaging
{
	public interface IEmailMessage
	{
		string Subject { get; }
		string Message { get; }
		List<string> Recipients { get; }
		List<string> RecipientsCc { get; }
		List<string> RecipientsBcc { get; }
		List<string> Attachments { get; }
	}

	public class EmailMessageBuilder
	{
		private class EmailMessage : IEmailMessage
		{
			public string Subject { get; set; }
			public string Message { get; set; }
			public List<string> Recipients { get; } = new List<string>();
			public List<string> RecipientsCc { get; } = new List<string>();
			public List<string> RecipientsBcc { get; } = new List<string>();
			public List<string> Attachments { get; } = new List<string>();
		}

		private readonly EmailMessage _message = new EmailMessage();

		public EmailMessageBuilder Subject(string subject)
		{
			_message.Subject = subject;
			return this;
		}

		public EmailMessageBuilder Body(string body)
		{
			_message.Message = body;
			return this;
		}

		public EmailMessageBuilder To(IEnumerable<string> to)
		{
			_message.Recipients.AddRange(to ?? new string[0]);
			return this;
		}

		public EmailMessageBuilder Cc(IEnumerable<string> cc)
		{
			_message.RecipientsCc.AddRange(cc ?? new string[0]);
			return this;
		}

		public EmailMessageBuilder Bcc(IEnumerable<string> bcc)
		{
			_message.RecipientsBcc.AddRange(bcc ?? new string[0]);
			return this;
		}

		public EmailMessageBuilder WithAttachment(string filePath)
		{
			_message.Attachments.Add(filePath);
			return this;
		}

		public IEmailMessage Build() => _message;
	}

	public interface IPhoneCallTask
	{
		bool CanMakePhoneCall { get; }
		void MakePhoneCall(string number, string name = null);
	}

	public interface ISmsTask
	{
		bool CanSendSms { get; }
		void SendSms(string recipient = null, string message = null);
	}

	public interface IEmailTask
	{
		bool CanSendEmail { get; }
		void SendEmail(IEmailMessage email);
	}

	public interface IMessaging
	{
		IPhoneCallTask PhoneDialer { get; }
		ISmsTask SmsMessenger { get; }
		IEmailTask EmailMessenger { get; }
	}

	public static class CrossMessaging
	{
		public static IMessaging Current { get; } = new HostMessaging();

		private class HostMessaging : IMessaging, IPhoneCallTask, ISmsTask, IEmailTask
		{
			public IPhoneCallTask PhoneDialer => this;
			public ISmsTask SmsMessenger => this;
			public IEmailTask EmailMessenger => this;

			/// <summary>
			/// These are fixed to true, so every call, text and mail is reported as possible; the
			/// plug-in checks what the device can do.
			/// </summary>
			public bool CanMakePhoneCall => true;
			public bool CanSendSms => true;
			public bool CanSendEmail => true;

			public void MakePhoneCall(string number, string name = null)
			{
				Console.WriteLine($"[Phone] call {number}");
			}

			public void SendSms(string recipient = null, string message = null)
			{
				Console.WriteLine($"[SMS] to {recipient} \"{message}\"");
			}

			public void SendEmail(IEmailMessage email)
			{
				// Only the To recipients, the subject and the attachments are printed. The body,
				// Cc and Bcc are dropped, whereas the plug-in hands all of them to the mail app.
				Console.WriteLine($"[Mail] to {string.Join(";", email.Recipients)} \"{email.Subject}\"" + (email.Attachments.Count > 0 ? $" attachments {string.Join(";", email.Attachments)}" : ""));
			}
		}
	}
}
