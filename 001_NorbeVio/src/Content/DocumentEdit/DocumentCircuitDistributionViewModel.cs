/*
 * Edits the short-circuit values of a circuit list document: distribution, feed source, and four
 * nullable current values (IkMax, IkMin, IjMax, IjMin), each paired with a picker choosing one of
 * three value types. OnInitializeAsync copies these from the navigation context's document into
 * bindable properties. OkCommand writes them back into that same document and navigates back with
 * a ScreenResult that carries it. CancelCommand navigates back without writing, so edits made on
 * screen never reach the document.
 */
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.CircuitList;
using NorbeVio.Resource;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.DocumentEdit
{
    public class DocumentCircuitDistributionViewModel : ContentViewModel<DocumentCircuitDistributionViewModel.NavigationData>
    {
        #region Props
        /// <summary>
        /// Set during initialization to the inverse of the context's IsLocked flag.
        /// </summary>
        private bool _isEditMode;
        public bool IsEditMode
        {
            get => _isEditMode;
            set => SetField(ref _isEditMode, value);
        }

        /// <summary>
        /// Reference to the caller's document, taken from the navigation context. OK mutates it in
        /// place and returns the same instance, so the caller sees the changes even without reading
        /// the result.
        /// </summary>
        private CircuitListDocument _documentModel;

        private string _distribution;
        public string Distribution
        {
            get => _distribution;
            set => SetField(ref _distribution, value);
        }

        private string _feedFrom;
        public string FeedFrom
        {
            get => _feedFrom;
            set => SetField(ref _feedFrom, value);
        }

        private double? _ikMax;
        public double? IkMax
        {
            get => _ikMax;
            set => SetField(ref _ikMax, value);
        }

        /// <summary>
        /// Picker options keyed 1, 2 and 3. On OK the selected key is cast to int and stored in the
        /// document's type fields, so these keys must match the integers the document uses.
        /// </summary>
        public List<PickerItem> CircuitValueTypes { get; }

        private PickerItem _selectedIkMaxType;
        public PickerItem SelectedIkMaxType
        {
            get => _selectedIkMaxType;
            set => SetField(ref _selectedIkMaxType, value);
        }

        private double? _ikMin;
        public double? IkMin
        {
            get => _ikMin;
            set => SetField(ref _ikMin, value);
        }

        private PickerItem _selectedIkMinType;
        public PickerItem SelectedIkMinType
        {
            get => _selectedIkMinType;
            set => SetField(ref _selectedIkMinType, value);
        }

        private double? _ijMax;
        public double? IjMax
        {
            get => _ijMax;
            set => SetField(ref _ijMax, value);
        }

        private PickerItem _selectedIjMaxType;
        public PickerItem SelectedIjMaxType
        {
            get => _selectedIjMaxType;
            set => SetField(ref _selectedIjMaxType, value);
        }

        private double? _ijMin;
        public double? IjMin
        {
            get => _ijMin;
            set => SetField(ref _ijMin, value);
        }

        private PickerItem _selectedIjMinType;
        public PickerItem SelectedIjMinType
        {
            get => _selectedIjMinType;
            set => SetField(ref _selectedIjMinType, value);
        }
        #endregion

        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }

        public DocumentCircuitDistributionViewModel()
        {
            CancelCommand = new CustomCommand(async () => { await Navigation.NavigateBackAsync(); });
            // OK can run only while IsValid is true.
            OkCommand = new CustomCommand(ExecuteOkCommand, () => IsValid);
            // Re-queries CanExecute whenever validity changes, so a bound OK button enables or
            // disables without waiting for another trigger.
            IsValidChanged += (sender, args) => OkCommand.RaiseCanExecuteChanged();
            CircuitValueTypes = new List<PickerItem>()
            {
                new PickerItem(1, SharedStrings.Circuitlist_Measured),
                new PickerItem(2, SharedStrings.Circuitlist_Specified),
                new PickerItem(3, SharedStrings.Circuitlist_Calculated)
            };
        }

        protected override Task OnInitializeAsync()
        {
            IsEditMode = !Context.IsLocked;
            _documentModel = Context.CircuitListDocument;
            Distribution = _documentModel.ShortCircuitValues.Distribution;
            FeedFrom = _documentModel.ShortCircuitValues.FeedFrom;
            // A stored type with no matching key, such as 0 or 4, falls back to the first option
            // (key 1). A later OK then writes 1 back even if the user never touched that picker.
            SelectedIkMaxType = CircuitValueTypes.FirstOrDefault(item => (int)item.Key == _documentModel.ShortCircuitValues.IkMaxType) ??
                                CircuitValueTypes[0];
            SelectedIkMinType = CircuitValueTypes.FirstOrDefault(item => (int)item.Key == _documentModel.ShortCircuitValues.IkMinType) ??
                                CircuitValueTypes[0];
            SelectedIjMaxType = CircuitValueTypes.FirstOrDefault(item => (int)item.Key == _documentModel.ShortCircuitValues.IjMaxType) ??
                                CircuitValueTypes[0];
            SelectedIjMinType = CircuitValueTypes.FirstOrDefault(item => (int)item.Key == _documentModel.ShortCircuitValues.IjMinType) ??
                                CircuitValueTypes[0];
            
            // The values stay nullable, so a document with no value shows an empty field rather
            // than 0.
            IkMax = _documentModel.ShortCircuitValues.IkMax;
            IkMin = _documentModel.ShortCircuitValues.IkMin;
            IjMax = _documentModel.ShortCircuitValues.IjMax;
            IjMin = _documentModel.ShortCircuitValues.IjMin;

            // Nothing here is awaited; the completed Task<bool> satisfies the Task return type.
            return Task.FromResult(false);
        }

        /// <summary>
        /// Copies every edited field back, including the unchanged ones. Each picker selection is
        /// turned back into its int key.
        /// </summary>
        private async Task ExecuteOkCommand()
        {
            _documentModel.ShortCircuitValues.Distribution = Distribution;
            _documentModel.ShortCircuitValues.FeedFrom = FeedFrom;
            _documentModel.ShortCircuitValues.IkMax = IkMax;
            _documentModel.ShortCircuitValues.IkMin = IkMin;
            _documentModel.ShortCircuitValues.IjMax = IjMax;
            _documentModel.ShortCircuitValues.IjMin = IjMin;
            _documentModel.ShortCircuitValues.IkMaxType = (int)SelectedIkMaxType.Key;
            _documentModel.ShortCircuitValues.IkMinType = (int)SelectedIkMinType.Key;
            _documentModel.ShortCircuitValues.IjMaxType = (int)SelectedIjMaxType.Key;
            _documentModel.ShortCircuitValues.IjMinType = (int)SelectedIjMinType.Key;
            // The result wraps the same document instance that was edited, not a copy.
            await Navigation.NavigateBackAsync(new ScreenResult(_documentModel));
        }

        #region Nested type: NavigationData
        /// <summary>
        /// Passed in by the caller and exposed here as Context. It supplies the document to edit
        /// and whether the screen opens locked.
        /// </summary>
        public class NavigationData
        {
            public bool IsLocked { get; set; }
            public CircuitListDocument CircuitListDocument { get; set; }

            public NavigationData(CircuitListDocument circuitListDocument, bool isLocked)
            {
                CircuitListDocument = circuitListDocument;
                IsLocked = isLocked;
            }
        }
        #endregion

        #region Nested type: ScreenResult
        /// <summary>
        /// Returned on OK only; Cancel navigates back with no result.
        /// </summary>
        public class ScreenResult
        {
            public CircuitListDocument DocumentModel { get; }

            public ScreenResult(CircuitListDocument documentModel)
            {
                DocumentModel = documentModel;
            }
        }
        #endregion
    }
}
