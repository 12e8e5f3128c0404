/*
 * Builds the income-category picker for a form. It loads categories from the manager, appends a
 * placeholder entry, and picks the first selection from the explicit id, then the settings
 * default, then the locally stored last-used id, then the placeholder. The selection is wrapped in
 * a Validatable whose rule asks for a real category only while the picker is visible. Visibility
 * changes revalidate and call the owner's evaluate callback. Selection changes raise IsICInvalid
 * and call the owner's change callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Core.Validation;
using NorbeVio.Content.SharedListItems;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Models;
using NorbeVio.Resource;
using LocalizedStrings = NorbeVio.Resource.LocalizedStrings;
using Newtonsoft.Json;

namespace NorbeVio.Shared.IncomeCategory
{
    public class IncomeCategoryPickerViewModel : ViewModelBase
    {
        [JsonIgnore]
        private readonly ISettingsManager _settingsManager;
        /// <summary>
        /// Placeholder entry built with ID_IncomeCategory 0 and the localized null-date text. It is
        /// listed in IncomeCategoriesTopItems and at the end of IncomeCategories, and selecting it
        /// counts as invalid while the picker is visible.
        /// </summary>
        private readonly IncomeCategoryViewModel _nullIncomeCategory;

        private Action _evaluateIsValidAction;
        private Action _selectedIncomeCategoryChanged;

        private bool _isIncomeVisible;

        public List<IncomeCategoryViewModel> IncomeCategories { get; }

        public ReadOnlyCollection<IncomeCategoryViewModel> IncomeCategoriesTopItems { get; }

        public Validatable<IncomeCategoryViewModel> SelectedIncomeCategory { get; }

        /// <summary>
        /// Reports 0 while the picker is hidden, whatever the current selection holds.
        /// </summary>
        public int SelectedIncomeCategoryId
        {
            get
            {
                if (!IsICVisible)
                {
                    return 0;
                }
                return SelectedIncomeCategory.Value?.Id ?? 0;
            }
        }

        private bool _isICEnabled = true;
        public bool IsICEnabled
        {
            get
            {
                return _isICEnabled;
            }

            set
            {
                SetField(ref _isICEnabled, value);
            }
        }

        public bool IsICVisible
        {
            get
            {
                return _isIncomeVisible;
            }

            set
            {
                // Acts only on a real change. The null check matters because the constructor sets
                // this before SelectedIncomeCategory exists, and _evaluateIsValidAction is still
                // unset then, so no owner callback fires during construction.
                if (SetField(ref _isIncomeVisible, value))
                {
                    SelectedIncomeCategory?.Validate();
                    _evaluateIsValidAction?.Invoke();
                    OnPropertyChanged(nameof(IsICInvalid));
                }
            }
        }

        public bool IsICInvalid
        {
            get
            {
                return IsICVisible && (SelectedIncomeCategory?.Value == null || SelectedIncomeCategory.Value.Id == _nullIncomeCategory.Id);
            }
        }
        public IncomeCategoryPickerViewModel(IIncomeCategoryManager incomeCategoryManager, ISettingsManager settingsManager,
            int selectedIncomeCategory, bool isICEnabled, Action selectedIncomeCategoryChanged, Action evaluateIsValid)
        {
            this._settingsManager = settingsManager;
            IsICEnabled = isICEnabled;
            _selectedIncomeCategoryChanged = selectedIncomeCategoryChanged;

            _nullIncomeCategory = new IncomeCategoryViewModel(new NorbeVio.Dal.Models.IncomeCategory
            {
                Name = LocalizedStrings.SharedStrings.Common_Date_Null,
                ID_IncomeCategory = 0,
                IdBaksystem = null
            });

            IncomeCategoriesTopItems = new ReadOnlyCollection<IncomeCategoryViewModel>(
                new List<IncomeCategoryViewModel>()
                {
                    _nullIncomeCategory
                });

            List<IncomeCategoryViewModel> incomeCategoryViewModels = incomeCategoryManager.GetIncomeCategories()
                .Select(x => new IncomeCategoryViewModel(x))
                .ToList();

            // Counted before the placeholder is appended, so an empty category list hides the
            // picker.
            IsICVisible = incomeCategoryViewModels.Any();

            incomeCategoryViewModels.Add(_nullIncomeCategory);

            IncomeCategories = incomeCategoryViewModels;

            SelectedIncomeCategory = new Validatable<IncomeCategoryViewModel>()
            {
                Value = GetSelectedIncomeCategory(selectedIncomeCategory),
            }.AddRule(new IncomeCategoryValidationRule(() => IsICVisible));

            SelectedIncomeCategory.SubscribeValidityChange(evaluateIsValid);
            // Attached after the initial Value is assigned in the initializer, so the starting
            // selection does not reach the change handler.
            SelectedIncomeCategory.ValueChanged += SelectedIncomeCategoryChanged;

            _evaluateIsValidAction = evaluateIsValid;

        }

        private void SelectedIncomeCategoryChanged(object sender, IncomeCategoryViewModel value)
        {
            OnPropertyChanged(nameof(IsICInvalid));

            // The owner callback is skipped when the selection becomes null, but IsICInvalid is
            // refreshed either way.
            if (_selectedIncomeCategoryChanged != null && SelectedIncomeCategory.Value != null)
            {
                _selectedIncomeCategoryChanged.Invoke();
            }
        }

        public void Setup_IncomeCategory(bool icVisible)
        {
            // Ignores the placeholder, so the picker shows only when at least one real category
            // exists, even if the caller asks for it.
            IsICVisible = icVisible && IncomeCategories.Where(x => x.Id != _nullIncomeCategory.Id).Any();
        }

        /// <summary>
        /// Falls back in order: the given id, then settings DefaultIncomeCategory, then local
        /// LastUsedIncomeCategory, then the placeholder. A zero id, or one not in the list, moves
        /// on to the next step. Example: id 7 absent and default 3 present returns category 3.
        /// </summary>
        private IncomeCategoryViewModel GetSelectedIncomeCategory(int incomeCategoryId)
        {
            if (incomeCategoryId != 0)
            {
                var incomeCategoryViewModel = IncomeCategories.FirstOrDefault(m => m.Id == incomeCategoryId);
                if (incomeCategoryViewModel != null) return incomeCategoryViewModel;
            }

            if (_settingsManager.GetSettings().DefaultIncomeCategory != 0)
            {
                var incomeCategoryViewModel = IncomeCategories.FirstOrDefault(m => m.Id == _settingsManager.GetSettings().DefaultIncomeCategory);
                if (incomeCategoryViewModel != null) return incomeCategoryViewModel;
            }

            if (_settingsManager.GetSettingsLocal().LastUsedIncomeCategory != 0)
            {
                var incomeCategoryViewModel = IncomeCategories.FirstOrDefault(m => m.Id == _settingsManager.GetSettingsLocal().LastUsedIncomeCategory);
                if (incomeCategoryViewModel != null) return incomeCategoryViewModel;
            }

            return IncomeCategories.FirstOrDefault(m => m.Id == _nullIncomeCategory.Id);
        }

        private class IncomeCategoryValidationRule : IValidationRule<IncomeCategoryViewModel>
        {
            private Func<bool> _incomeCategoryExists;
            public string ValidationMessage { get; set; }

            public IncomeCategoryValidationRule(Func<bool> incomeCategoryExists)
            {
                _incomeCategoryExists = incomeCategoryExists;
            }

            public bool Check(IncomeCategoryViewModel value)
            {
                // Passes whenever the supplied predicate, bound to IsICVisible, is false.
                // Otherwise it needs a non-null value with an Id above 0.
                return !_incomeCategoryExists() || (value != null && value.Id > 0);
            }
        }
    }
}
