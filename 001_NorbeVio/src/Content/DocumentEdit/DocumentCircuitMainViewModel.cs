/*
 * Edits a circuit list document whose serialized content and backing record arrive through the
 * navigation context. OnInitializeAsync parses the content into a model and copies the
 * installation fields into bindable properties. If parsing fails, it shows an error and returns to
 * the details screen. The distribution and installation screens get a clone of the model, while
 * the circuits screen gets the live circuit list and a save callback. Models returned through
 * ReactivateAsync replace the current one and are saved at once, and OK writes the bound fields
 * back, saves and navigates back with a save result.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.ExceptionHandling;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;

namespace NorbeVio.Content.DocumentEdit
{
    /// <summary>
    /// Implementing IAcceptsResult for both screen result types lets the distribution and
    /// installation screens hand an edited model back through the two ReactivateAsync overloads.
    /// </summary>
    public class DocumentCircuitMainViewModel : DocumentViewBaseViewModel,
        IAcceptsResult<DocumentCircuitDistributionViewModel.ScreenResult>,
        IAcceptsResult<DocumentCircuitInstallationViewModel.ScreenResult>
    {
        private readonly ISharedPreferences _preferences;
        private readonly IDocumentManager _documentManager;
        private bool _isEditMode;
        /// <summary>
        /// Set by OnInitializeAsync and replaced by returned results; the command handlers and
        /// SaveToDatabase all read it directly.
        /// </summary>
        private Bll.Models.CircuitList.CircuitListDocument _documentModel;
        private string _installationNo;
        private string _meterNo;
        private DateTime? _newInstallationDate;
        private DateTime? _lastModifiedDate;

        public bool IsEditMode
        {
            get => _isEditMode;
            set => SetField(ref _isEditMode, value);
        }
        public string InstallationNo
        {
            get => _installationNo;
            set => SetField(ref _installationNo, value);
        }
        public string MeterNo
        {
            get => _meterNo;
            set => SetField(ref _meterNo, value);
        }
        public DateTime? NewInstallationDate
        {
            get => _newInstallationDate;
            set => SetField(ref _newInstallationDate, value);
        }
        public DateTime? LastModifiedDate
        {
            get => _lastModifiedDate;
            set => SetField(ref _lastModifiedDate, value);
        }

        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }
        public ICommand OpenDistributionFormCommand { get; }
        public ICommand OpenInstallationDataCommand { get; }
        public ICommand OpenCircuitsCommand { get; }

        public DocumentCircuitMainViewModel(
            ISharedPreferences preferences,
            IDocumentManager documentManager)
        {
            _preferences = preferences;
            _documentManager = documentManager;           

            OkCommand = new CustomCommand(ExecuteOkCommand, 
                () => IsValid);
            CancelCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync());

            // Re-raising CanExecuteChanged whenever validity changes keeps the OK command's
            // enabled state in step with IsValid.
            IsValidChanged += (sender, args) => OkCommand.RaiseCanExecuteChanged();
            OpenDistributionFormCommand = new CustomCommand(OpenDistributionFormCommandHandler);
            OpenInstallationDataCommand = new CustomCommand(OpenInstallationDataCommandHandler);
            OpenCircuitsCommand = new CustomCommand(OpenCircuitsCommandHandler);
        }

        
        private async Task OpenCircuitsCommandHandler()
        {
            // The live circuit list is passed, not a clone, so edits in the list screen change
            // this model in place and SaveToDatabase can persist them from there.
            var navigationData =
                new DocumentCircuitsListViewModel.NavigationData(_documentModel.CircuitList, Context.IsLocked, SaveToDatabase);

            await Navigation.NavigateToAsync<DocumentCircuitsListViewModel,
                DocumentCircuitsListViewModel.NavigationData>(navigationData);
        }

        private async Task OpenInstallationDataCommandHandler()
        {
            // The clone isolates the screen's edits; they reach this model only when the screen
            // returns a ScreenResult to ReactivateAsync.
            var navigationData =
                new DocumentCircuitInstallationViewModel.NavigationData(_documentModel.Clone(), Context.IsLocked);

            await Navigation.NavigateToAsync<DocumentCircuitInstallationViewModel,
                DocumentCircuitInstallationViewModel.NavigationData>(navigationData);
        }

        private async Task OpenDistributionFormCommandHandler()
        {
            var navigationData =
                new DocumentCircuitDistributionViewModel.NavigationData(_documentModel.Clone(), Context.IsLocked);

            await Navigation.NavigateToAsync<DocumentCircuitDistributionViewModel,
                DocumentCircuitDistributionViewModel.NavigationData>(navigationData);
        }

        public Task ReactivateAsync(DocumentCircuitDistributionViewModel.ScreenResult result)
        {
            // The bound properties are not re-read from the returned model, so OK later writes the
            // current InstallationNo, MeterNo and dates over its installation data.
            _documentModel = result.DocumentModel;
            SaveToDatabase();
            // The false value is not visible to callers, since the method is typed as a plain
            // Task.
            return Task.FromResult(false);
        }

        public Task ReactivateAsync(DocumentCircuitInstallationViewModel.ScreenResult result)
        {
            _documentModel = result.DocumentModel;
            SaveToDatabase();
            return Task.FromResult(false);
        }

        protected override async Task OnInitializeAsync()
        {
            // A locked context opens the document read-only.
            IsEditMode = !Context.IsLocked;

            try
            {
                _documentModel = _documentManager.DeserializeCircuitListDocument(Context.Content);
            }
            catch (Exception)
            {
                // After the error dialog, navigation returns to the most recent
                // DocumentDetailsViewModel in the stack, skipping screens in between. Last throws
                // if no such entry exists, and the return skips copying fields from a model that
                // was never set.
                await Dialog.ShowErrorMessage<ErrorDialogViewModel>(new Core.Logging.ErrorMessage(
                    SharedStrings.Documents_UnableToParse, true), PopupStyles.AutoModal());
                await Navigation.NavigateBackAsync(null,
                    Navigation.NavigationStack.Last(vm => vm is DocumentDetailsViewModel));
                return;
            }
            
            InstallationNo = _documentModel.Installation.InstallationNo;
            MeterNo = _documentModel.Installation.MeterNo;
            NewInstallationDate = _documentModel.Installation.NewInstallationDate;
            LastModifiedDate = _documentModel.Installation.LastChangedDate;
        }

        private async Task ExecuteOkCommand()
        {
            _documentModel.Installation.InstallationNo = InstallationNo;
            _documentModel.Installation.MeterNo = MeterNo;
            _documentModel.Installation.NewInstallationDate = NewInstallationDate;
            _documentModel.Installation.LastChangedDate = LastModifiedDate;
            // The feed line is stored as a last-used cable only when it is non-empty and GetDouble
            // does not read it as 0.
            if (!string.IsNullOrEmpty(_documentModel.SiteData.FeedLine))
            {
                if (NumberHelper.GetDouble(_documentModel.SiteData.FeedLine) != 0)
                    _preferences.AddLastUsedFeederCable(_documentModel.SiteData.FeedLine);                
            }

            var documentModel = SaveToDatabase();
            // The saved record and its new ContentData go back to the previous screen inside a
            // Save result.
            await Navigation.NavigateBackAsync(
                result: DocumentViewBaseViewModel.ScreenResult.Save(documentModel, documentModel.ContentData, true));

        }
        
        private Bll.Models.DocumentModel SaveToDatabase()
        {
            var ContentData = _documentManager.SerializeCircuitListDocument(_documentModel);
            // Context.Tag must hold a Bll.Models.DocumentModel or the cast throws. That same
            // instance gets the new ContentData, is saved and is returned.
            var documentModel = (Bll.Models.DocumentModel) Context.Tag;
            documentModel.ContentData = ContentData;
            _documentManager.SaveDocument(documentModel, true);
            
            return documentModel;
        }
    }
}
