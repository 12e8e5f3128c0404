/*
 * Declares sharing operations: a share dialog for FileData items, sending an EmailMessage, and
 * clearing attachments.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.Services.PhoneMessaging;

namespace NorbeVio.Core.Services
{
	public interface IShareService
	{
		Task ShowShareDialog(IEnumerable<FileData> files);
		/// <summary>
		/// Because recipients is params, callers can pass any number of them, including none.
		/// </summary>
		Task SendEmail(IDialogService dialog, EmailMessage email, params string[] recipients);
		void ClearAttachmentFolder();
	}
}
