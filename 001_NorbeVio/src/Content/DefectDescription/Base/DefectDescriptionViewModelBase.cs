/*
 * Shared base for a page that edits a single free-text defect description. Submit stays disabled
 * until IsValid is true: every change to IsValid re-queries SubmitCommand's can-execute state, and
 * every change to the description re-evaluates IsValid. Cancel navigates back without saving,
 * while derived classes supply the submit step through ExecuteSubmitCommand. Callers address the
 * page with NavigationData, built for either an order or a quote.
 */
using NorbeVio.Content.DefectDescription.Order;
using NorbeVio.Content.DefectDescription.Quote;
using NorbeVio.Controls.Form;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorbeVio.Content.DefectDescription.Base
{
    public abstract class DefectDescriptionViewModelBase : ContentViewModel<DefectDescriptionViewModelBase.NavigationData>
    {
        #region Commands

        public ICommand CancelCommand { get; }
        public ICommand SubmitCommand { get; }

        #endregion
        #region Variables

        private string _defectDescription;

        #endregion
        #region Properties

        public string DefectDescription
        {
            get => _defectDescription;
            set
            {
                // Validity is re-evaluated only when SetField reports a change, and the
                // IsDefectDescriptionValid notification is raised first.
                if (SetField(ref _defectDescription, value))
                {
                    OnPropertyChanged(nameof(IsDefectDescriptionValid));
                    EvaluateIsValid();
                }
            }
        }
        public bool DefectDescriptionIsEnabled { get; set; }

        public bool IsDefectDescriptionValid => !DefectDescriptionIsEnabled || true;
        /// <summary>
        /// A new DictionarySupport is built on every read of this property.
        /// </summary>
        public IDictionarySupport DictionarySupport => new DictionarySupport(Navigation);

        #endregion

        #region Constructor

        public DefectDescriptionViewModelBase()
        {
            CancelCommand = new CustomCommand(async () =>
            {
                await Navigation.NavigateBackAsync();
            });

            SubmitCommand = new CustomCommand(async () =>
            {
                await ExecuteSubmitCommand();
            }, () => IsValid);

            // Without this handler the submit button would keep its initial enabled state after
            // IsValid changes.
            IsValidChanged += (sender, args) => SubmitCommand.RaiseCanExecuteChanged();
        }

        #endregion
        #region Base Methods

        protected abstract Task ExecuteSubmitCommand();

        #endregion
        #region NavigationData

        public class NavigationData
        {
            public int OrderId { get; }
            public int QuoteId { get; }
            public NavigationData(int orderId, int quoteId)
            {
                OrderId = orderId;
                QuoteId = quoteId;
            }

            /// <summary>
            /// An order context leaves QuoteId at 0; CreateQuoteContext does the reverse, leaving
            /// OrderId at 0.
            /// </summary>
            public static NavigationData CreateOrderContext(int orderId)
            {
                return new NavigationData(orderId, 0);
            }

            public static NavigationData CreateQuoteContext(int quoteId)
            {
                return new NavigationData(0, quoteId);
            }
        }

        #endregion

        private void EvaluateIsValid()
        {
            IsValid = IsDefectDescriptionValid;
        }
    }
}
