using NorbeVio.Bll.Models;
using NorbeVio.Content.Shared;
using NorbeVio.Content.SharedListItems;
using NorbeVio.Resource.LocalizedStrings;
using System.Collections.Generic;

namespace NorbeVio.Content.HoursAndCostsList
{
    /// <summary>
    /// Manages search-related properties and behaviors specific to the Hours and Costs List.
    /// Extends the base search bar view model to include employee and salary code filtering.
    /// </summary>
    public class HoursAndCostListSearchBarViewModel : SearchBarViewModelBase
    {
        #region Private fields
        /// <summary>
        /// Currently selected salary code
        /// </summary>
        private PickerItemModel _selectedSalaryCode;

        /// <summary>
        /// List of available salary codes
        /// </summary>
        private List<PickerItemModel> _salaryCodes;

        /// <summary>
        /// Currently selected employee
        /// </summary>
        private PickerItemModel _selectedEmployee;

        /// <summary>
        /// List of available employees
        /// </summary>
        private List<PickerItemModel> _employees;

        /// <summary>
        /// List of available income categories for quotes
        /// </summary>
        private List<IncomeCategoryViewModel> _incomeCategories;

        /// <summary>
        /// Flag to indicate whether the search bar is in quote filter mode
        /// </summary>
        private bool _quoteFilterMode;

        /// <summary>
        /// Flag to control whether entries with quantity equal to zero should be displayed
        /// </summary>
        private bool _checkboxStatus;

        /// <summary>
        /// Currently selected income category for quotes
        /// </summary>
        private IncomeCategoryViewModel _selectedIncomeCategory;
        #endregion

        #region Properties
        /// <summary>
        ///      
        /// Get or sets the list of available employees.
        ///      
        /// </summary>
        public List<PickerItemModel> Employees
        {
            get => _employees;
            set
            {
                SetField(ref _employees, value);
                // The picker's visibility depends on the list size, so the binding must be told to
                // re-read it whenever the list is replaced.
                OnPropertyChanged(nameof(EmployeesPickerIsVisible));
            }
        }

        /// <summary>
        ///      
        /// Get or sets the currently selected employee.
        ///      
        /// </summary>
        /// <remarks>
        ///      
        /// Setting a new value triggers a search execution when different from current value.
        ///      
        /// </remarks>
        public PickerItemModel SelectedEmployee
        {
            get => _selectedEmployee;
            set
            {
                // SetField returns true only when the value actually changed, so re-selecting the
                // same employee does not re-run the search.
                if (SetField(ref _selectedEmployee, value)) 
                    OnExecuteSearch();
            }
        }

        /// <summary>
        ///      
        /// Get or sets the list of available salary codes.
        ///      
        /// </summary>
        public List<PickerItemModel> SalaryCodes
        {
            get => _salaryCodes;
            set
            {
                SetField(ref _salaryCodes, value);
                // Visibility follows the list's count, so it is re-raised on every assignment,
                // even when SetField reports no change.
                OnPropertyChanged(nameof(SalaryCodesIsVisible));
            }
        }

        /// <summary>
        ///      
        /// Get or sets the currently selected salary code.
        ///      
        /// </summary>
        /// <remarks>
        ///      
        /// Setting a new value triggers a search execution when different from current value.
        ///      
        /// </remarks>
        public PickerItemModel SelectedSalaryCode
        {
            get => _selectedSalaryCode;
            set
            {
                // A search runs only on a real change of salary code; assigning the current value
                // again is a no-op.
                if (SetField(ref _selectedSalaryCode, value))
                    OnExecuteSearch();
            }
        }

        /// <summary>
        /// Gets or sets the list of available income categories for quote filtering.
        /// </summary>
        public List<IncomeCategoryViewModel> IncomeCategories
        {
            get => _incomeCategories;
            set
            {
                // Both quote pickers depend on this list: a null list shows the salary code picker
                // instead, and more than one category shows the income category picker.
                SetField(ref _incomeCategories, value);
                OnPropertyChanged(nameof(QuoteIncomeCategoriesIsVisible));
                OnPropertyChanged(nameof(QuoteSalaryCodesIsVisible));
            }
        }

        /// <summary>
        /// Gets or sets the currently selected income category for quote filtering.
        /// </summary>
        public IncomeCategoryViewModel SelectedIncomeCategory
        {
            get => _selectedIncomeCategory;
            set
            {
                // Re-running the search only on change keeps a repeated assignment of the same
                // income category from issuing a duplicate search.
                if (SetField(ref _selectedIncomeCategory, value))
                    OnExecuteSearch();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the search bar is in quote filter mode.
        /// </summary>
        public bool QuoteFilterMode
        {
            get => _quoteFilterMode;
            set
            {
                // Mode switches the checkbox label and flips which pickers show, so every property
                // derived from the mode is re-raised. No search runs here, even though the
                // checkbox meaning changes.
                SetField(ref _quoteFilterMode, value);
                OnPropertyChanged(nameof(CheckboxText));
                OnPropertyChanged(nameof(QuoteIncomeCategoriesIsVisible));
                OnPropertyChanged(nameof(QuoteSalaryCodesIsVisible));
                // Outside quote mode the employee and salary code pickers need more than two
                // entries to show; with two or fewer, the visibility properties report false. A
                // null list also reports false, since the lifted comparison with null is false.
                OnPropertyChanged(nameof(EmployeesPickerIsVisible));
                OnPropertyChanged(nameof(SalaryCodesIsVisible));
            }
        }

        /// <summary>
        /// Gets the text to display for the checkbox.
        /// </summary>
        public string CheckboxText => QuoteFilterMode
            ? SharedStrings.HoursAndCostList_DisplayNotMovedOnly
            : SharedStrings.HoursAndCostList_DisplayEntriesWith0Quantity;

        /// <summary>
        ///      
        /// Gets or sets the status of the checkbox that controls whether entries with Quantity==0 are displayed.
        ///      
        /// </summary>
        /// <remarks>
        ///      
        /// Setting a new value triggers a search execution when different from current value.
        ///      
        /// </remarks>
        public bool CheckboxStatus
        {
            get => _checkboxStatus;
            // Toggling the checkbox changes what the search returns (zero-quantity entries, or
            // only unmoved entries in quote mode), so a change re-runs the search.
            set { if (SetField(ref _checkboxStatus, value)) OnExecuteSearch(); }
        }

        /// <summary>
        /// Gets a value indicating whether the employee picker should be visible.
        /// </summary>
        public bool EmployeesPickerIsVisible => !QuoteFilterMode && Employees?.Count > 2;

        /// <summary>
        /// Gets a value indicating whether the salary code picker should be visible.
        /// </summary>
        public bool SalaryCodesIsVisible => !QuoteFilterMode && SalaryCodes?.Count > 2;

        /// <summary>
        /// Gets a value indicating whether the income category picker should be visible.
        /// </summary>
        public bool QuoteIncomeCategoriesIsVisible => QuoteFilterMode && IncomeCategories?.Count > 1;

        /// <summary>
        /// Gets a value indicating whether the salary code picker should be visible for quotes.
        /// </summary>
        public bool QuoteSalaryCodesIsVisible => QuoteFilterMode && IncomeCategories == null;
        #endregion

        /// <summary>
        /// Determines whether the search has been altered by the user from its default state.
        /// This includes the base search criteria and the checkbox status.
        /// </summary>
        /// <returns>
        /// True if any search criteria have been modified from their default values; otherwise, false.
        /// </returns>
        public override bool IsSearchAlteredByUser()
        {
            // Any picker selection counts as altered only if the base check covers it; here only
            // the checkbox is added, so turning it on alone makes the search count as
            // user-altered.
            return base.IsSearchAlteredByUser()||CheckboxStatus;
        }
    }
}
