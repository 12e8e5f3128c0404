/*
 * Popup view model that edits and sends an email held in the context. OnInitializeAsync copies the
 * context email's recipients, CC list, subject and message into bindable properties, and the To
 * and Subject setters flag empty values and recompute CanSend. The send command writes the edited
 * fields back to the context email and sends it over SMTP. It then shows a toast and closes the
 * popup, or shows an error dialog if sending throws.
 */
namespace NorbeVio.Content.Mail
{
	using System;
	using System.Linq;
	using System.Threading.Tasks;
	using System.Windows.Input;
	using NorbeVio.Core.Navigation;
	using NorbeVio.Core.Services.PhoneMessaging;
	using NorbeVio.Core.ViewModels;
	using Shared;
	using Syncfusion.ListView.XForms;
	using Syncfusion.XForms.Buttons;
	using ExceptionHandling;
	using NorbeVio.Resource.LocalizedStrings;

	public class MailViewModel : ContentViewModel<MailParams>
    {        
        #region Fields

        private readonly IDialogService _dialogService;

        private string _toAddress;
	    private string _subject;

        #endregion

        #region Properties

		/// <summary>
		/// Each read of this property builds a new command; it sets Cancelled before closing, which
		/// the send path does not.
		/// </summary>
		public ICommand BackCommand => new CustomCommand(async () =>
		{
			Cancelled = true;
		    await ClosePopup();
		});

        public ICommand SendCommand => new CustomCommand(async () =>
		{
			this.Context.Email.Recipients = ToAddress.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(str => new EmailRecipient(str.Trim(), null)).ToList();
			this.Context.Email.RecipientsCc = CcAddress.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(str => str.Trim()).ToList();
			this.Context.Email.Subject = Subject;
			this.Context.Email.Message = Message;

			try
			{
				await this.Context.SendSmtpMail(this.Context.Email);
                await _dialogService.ShowToast(SharedStrings.EmailSentSuccessfully);
			    await ClosePopup();
			}
			catch (Exception ex)
			{
				// Shows the inner exception's message when there is one, otherwise the outer
				// message.
				var errorMessage = ex.InnerException != null ? ex.InnerException.Message : ex.Message;
				await _dialogService.ShowErrorMessage<ErrorDialogViewModel>(new Core.Logging.ErrorMessage(SharedStrings.ErrorSendingMail, errorMessage), NorbeVio.Shared.PopupStyles.AutoModal());
			}
		});

        public String ToAddress
        {
            get => _toAddress;
            set
            {
                _toAddress = value;
                // Only null or empty text marks the field invalid, so whitespace-only text still
                // counts as valid.
                ToAddresIsInvalid = string.IsNullOrEmpty(_toAddress);
                OnPropertyChanged(nameof(ToAddresIsInvalid));
                ValidateCanSend();
            }
        }

        public String Subject { 
            get => _subject;
            set
            {
                _subject = value;
                SubjectIsInvalid = string.IsNullOrEmpty(_subject);
                OnPropertyChanged(nameof(SubjectIsInvalid));
                ValidateCanSend();
            } 
        }

        public String CcAddress { get; set; }

        public String Message { get; set; }

        public Boolean CanSend { get; set; }

        public Boolean Cancelled { get; set; }

        public Boolean MessageEnabled { get; set; }

        public bool SubjectIsInvalid { get; set; }

        public bool ToAddresIsInvalid { get; set; }

        #endregion

        public MailViewModel(IDialogService dialogService)
        {
            _dialogService = dialogService;
        }

	    protected override Task OnInitializeAsync()
	    {
            Cancelled = false;
            // Joins the existing addresses with "; ", which SendCommand splits on again; a null
            // list gives an empty string and so marks the field invalid.
            ToAddress = string.Join("; ", this.Context.Email.Recipients?.Select(recipient => recipient.EmailAddress) ?? new System.Collections.Generic.List<string>());
            // The setter raises changes for the flags but not for ToAddress itself, so it is
            // raised here.
            OnPropertyChanged(nameof(ToAddress));
            CcAddress = string.Join("; ", this.Context.Email.RecipientsCc ?? new System.Collections.Generic.List<string>());
            OnPropertyChanged(nameof(CcAddress));
            Subject = this.Context.Email.Subject ?? "";
            OnPropertyChanged(nameof(Subject));
            Message = this.Context.Email.Message ?? "";
            OnPropertyChanged(nameof(Message));
            // The body is editable only when Context.Message is empty; this checks Context.Message
            // rather than Context.Email.Message.
            MessageEnabled = string.IsNullOrEmpty(this.Context.Message);
            OnPropertyChanged(nameof(MessageEnabled));
	        ValidateCanSend();
	        // All the setup above runs synchronously, so an already completed task is returned.
	        return Task.FromResult(false);
        }

        private void ValidateCanSend()
        {
			// Repeats the two setters' empty checks and reruns on every change to ToAddress or
			// Subject.
			CanSend = !string.IsNullOrEmpty(ToAddress) && !string.IsNullOrEmpty(Subject);
	        OnPropertyChanged(nameof(CanSend));
		}

		private async Task ClosePopup() 
		{
			await this.Dialog.ClosePopupAsync();
		}
	}
}
