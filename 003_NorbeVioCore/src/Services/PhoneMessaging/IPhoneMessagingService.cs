/*
 * Pairs capability flags with actions for calls and SMS; email has only a flag.
 */
namespace NorbeVio.Core.Services.PhoneMessaging
{
	public interface IPhoneMessagingService
	{
		bool CanMakePhoneCall { get; }
		void MakePhoneCall(string phoneNumber);

		bool CanSendSms  { get; }
		void SendSms(string phoneNumber);

		bool CanSendEmail { get; }
    }
}
