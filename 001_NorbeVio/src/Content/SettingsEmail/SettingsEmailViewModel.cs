/*
 * Backs the email settings page, which offers a choice between the device mail client and a custom
 * SMTP server, along with the SMTP host, port, SSL, sender and credential fields. The constructor
 * seeds both radio models and the backing fields from ISharedPreferences. After that, most
 * property setters write their value straight back to the same preferences, so edits are stored as
 * they happen and there is no separate save step. Selecting a radio model puts the other one in
 * the opposite state and records the choice as IsSmtpActive. On UWP, with the mail client chosen,
 * a command clears the share service's attachment folder.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Controls;
using NorbeVio.Core.Services;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace NorbeVio.Content.SettingsEmail
{
    public class SettingsEmailViewModel : NavigationContentViewModel<NullContext>
    {
        /// <summary>
        /// Marked so Json.NET leaves the preferences service out if the view model is serialized.
        /// </summary>
        [JsonIgnore]
        private readonly ISharedPreferences _sharedPreferences;
        private bool _isSmtpClient;
        private string _smtpAddress;
        private int _smtpPort;
        private bool _isSslEnabled;
        private bool _isDefaultCredential;
        private bool _credentialsShouldBeHidden;
        private string _emailAddress;
        private string _password;
        private string _userId;
        private RadioButtonModel _selectedPurchaseOrderType;
        private ObservableRangeCollection<RadioButtonModel> _purchaseOrderTypeCollection;

        /// <summary>
        /// These two are plain auto-properties with no change notification, and each is set once in
        /// the constructor.
        /// </summary>
        public bool IsPurchaseOrderTypeVisible { get; set; }

        public bool IsPurchaseOrderTypeEnabled { get; set; }

        public RadioButtonModel SelectedPurchaseOrderType
        {
            get { return _selectedPurchaseOrderType; }
            // The setter reads the Checked state of the selected model, not the value argument
            // itself. Example: selecting the mail client model while it is Checked gives
            // IsSmtpActive false and unchecks the SMTP model. Selecting the SMTP model while it is
            // Checked gives IsSmtpActive true and unchecks the mail client. Any selection other
            // than the mail client model takes the SMTP branch.
            set
            {
                SetField(ref _selectedPurchaseOrderType, value);
                if (_selectedPurchaseOrderType == EmailClientRadioButtonModel)
                {
                    _sharedPreferences.IsSmtpActive = !EmailClientRadioButtonModel.Checked;
                    SmtpRadioButtonModel.Checked = !EmailClientRadioButtonModel.Checked;
                }
                else
                {
                    _sharedPreferences.IsSmtpActive = SmtpRadioButtonModel.Checked;
                    EmailClientRadioButtonModel.Checked = !SmtpRadioButtonModel.Checked;
                }

                // ClearAttachmentFolderCommandVisible depends on
                // EmailClientRadioButtonModel.Checked, which may have just changed, so bound views
                // are told to read it again.
                OnPropertyChanged(nameof(ClearAttachmentFolderCommandVisible));
            }
        }

        public ObservableRangeCollection<RadioButtonModel> PurchaseOrderTypeCollection
        {
            get { return _purchaseOrderTypeCollection; }
            set
            {
                SetField(ref _purchaseOrderTypeCollection, value);
            }
        }

        /// <summary>
        /// For using email client/intent
        /// </summary>
        public RadioButtonModel EmailClientRadioButtonModel { get; set; }

        /// <summary>
        /// For using your own SMTP client
        /// </summary>
        public RadioButtonModel SmtpRadioButtonModel { get; set; }

        /// <summary>
        /// Gets or sets whether SSL is enabled.
        /// </summary>
        /// <value>True if SSL is enabled.</value>
        public bool IsSslEnabled
        {
            get
            {
                return _isSslEnabled;
            }

            set
            {
                SetField(ref _isSslEnabled, value);

                // Stored on every assignment, so a bound switch updates the preference
                // immediately.
                _sharedPreferences.IsSslEnabled = _isSslEnabled;
            }
        }

        /// <summary>
        /// Gets or sets the send option.
        /// </summary>
        /// <value>True if the SMTP client is used.</value>
        public bool IsSmtpClient
        {
            get
            {
                return _isSmtpClient;
            }

            set
            {
                // Unlike its neighbours, this setter writes nothing to preferences. The stored
                // SMTP choice changes through SelectedPurchaseOrderType instead.
                SetField(ref _isSmtpClient, value);
            }
        }

        /// <summary>
        /// Gets or sets whether the default credentials are used.
        /// </summary>
        /// <value>True if the default credentials are used.</value>
        public bool IsDefaultCredential
        {
            get
            {
                return _isDefaultCredential;
            }

            set
            {
                SetField(ref _isDefaultCredential, value);

                _sharedPreferences.IsSmtpDefaultCredentialsActive = _isDefaultCredential;
                // Choosing default credentials sets this to false, whose setter empties UserId and
                // Password. Those setters in turn store empty strings in preferences.
                CredentialsShouldBeHidden = !value;
            }
        }

        /// <summary>
        /// Gets or sets whether the credential fields are shown.
        /// </summary>
        /// <value>False clears the user id and password.</value>
        public bool CredentialsShouldBeHidden
        {
            get
            {
                return _credentialsShouldBeHidden;
            }

            set
            {
                SetField(ref _credentialsShouldBeHidden, value);

                // Only the false case acts; setting true leaves the user id and password as they
                // are.
                if (value == false)
                {
                    UserId = "";
                    Password = "";
                }
            }
        }

        /// <summary>
        /// Gets or sets the SMTP address.
        /// </summary>
        /// <value>The SMTP address.</value>
        public string SmtpAddress
        {
            get
            {
                return _smtpAddress;
            }

            set
            {
                SetField(ref _smtpAddress, value);

                _sharedPreferences.SmtpAddress = _smtpAddress;
            }
        }

        /// <summary>
        /// Gets or sets the SMTP port.
        /// </summary>
        /// <value>The SMTP port.</value>
        public int SmtpPort
        {
            get
            {
                return _smtpPort;
            }

            set
            {
                SetField(ref _smtpPort, value);

                // No range check is made, so any integer the binding supplies, including 0 or a
                // negative number, is stored unchanged.
                _sharedPreferences.SmtpPort = _smtpPort;
            }
        }

        /// <summary>
        /// Gets or sets the sender email address.
        /// </summary>
        /// <value>The sender email address.</value>
        public string EmailAddress
        {
            get
            {
                return _emailAddress;
            }

            set
            {
                SetField(ref _emailAddress, value);

                _sharedPreferences.SmtpMailAddress = _emailAddress;
            }
        }

        /// <summary>
        /// Gets or sets the SMTP user id.
        /// </summary>
        /// <value>The SMTP user id.</value>
        public string UserId
        {
            get
            {
                return _userId;
            }

            set
            {
                SetField(ref _userId, value);

                _sharedPreferences.SmtpUserId = _userId;
            }
        }

        /// <summary>
        /// Gets or sets the SMTP password.
        /// </summary>
        /// <value>The SMTP password.</value>
        public string Password
        {
            get
            {
                return _password;
            }

            set
            {
                SetField(ref _password, value);

                _sharedPreferences.SmtpPassword = _password;
            }
        }

        public SettingsEmailViewModel(
            MenuController menuController,
            ISharedPreferences sharedPreferences) : base(menuController)
        {
            _sharedPreferences = sharedPreferences;
            AllowNullContext = true;

            NavigationBarVM.Title = SharedStrings.ContactList_Email;

            // Both models are seeded from the same IsSmtpActive flag with opposite values, so
            // exactly one starts checked.
            EmailClientRadioButtonModel = new RadioButtonModel(SharedStrings.SettingsEmail_UseMailClient) { IsEnabled = true, Visible = true, Checked = !_sharedPreferences.IsSmtpActive };
            SmtpRadioButtonModel = new RadioButtonModel(SharedStrings.SettingsEmail_SpecifySMTPSettings) { IsEnabled = true, Visible = true, Checked = _sharedPreferences.IsSmtpActive };

            // Collection order is display order: mail client first, then SMTP.
            PurchaseOrderTypeCollection = new ObservableRangeCollection<RadioButtonModel>
            {
                EmailClientRadioButtonModel,
                SmtpRadioButtonModel,
            };

            IsPurchaseOrderTypeEnabled = true;
            IsPurchaseOrderTypeVisible = true;

            // Backing fields are assigned directly so that loading does not run setters that would
            // write the same values back to preferences.
            _isSslEnabled = _sharedPreferences.IsSslEnabled;
            _isSmtpClient = _sharedPreferences.IsSmtpActive;
            _smtpPort = _sharedPreferences.SmtpPort;
            // Unlike the lines around it, this goes through the setter, so it writes the flag back
            // and sets CredentialsShouldBeHidden. When the flag is true, that path stores empty
            // strings for the user id and password, and the two reads below pick up whatever
            // preferences return after that.
            IsDefaultCredential = _sharedPreferences.IsSmtpDefaultCredentialsActive;

            _emailAddress = _sharedPreferences.SmtpMailAddress;
            _smtpAddress = _sharedPreferences.SmtpAddress;
            _password = _sharedPreferences.SmtpPassword;
            _userId = _sharedPreferences.SmtpUserId;
        }

        /// <summary>
        /// True only on UWP while the mail client option is checked. In this class, change
        /// notification for it is raised only from SelectedPurchaseOrderType.
        /// </summary>
        public bool ClearAttachmentFolderCommandVisible => Device.RuntimePlatform == Device.UWP && EmailClientRadioButtonModel.Checked;
        /// <summary>
        /// Being expression-bodied, each read builds a new CustomCommand, and the share service is
        /// resolved on each execution. The delegate returns Task.CompletedTask because the work
        /// itself is synchronous.
        /// </summary>
        public ICommand ClearAttachmentFolderCommand => new CustomCommand(() =>
        {
            var shareService = DependencyService.Resolve<IShareService>();
            shareService.ClearAttachmentFolder();

            return Task.CompletedTask;
        });
    }
}
