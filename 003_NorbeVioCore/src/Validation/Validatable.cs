/*
 * Holds a value together with its validation rules and keeps Errors and IsValid in step with it.
 * Setting Value, adding rules or clearing them re-runs every rule against the current value.
 * IsValid raises HasErrors and IsValidChanged only when validity actually flips, so subscribers
 * see transitions rather than every re-check.
 */
using NorbeVio.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorbeVio.Core.Validation
{
	public class Validatable<T> : ViewModelBase, IValidity
	{
		private readonly List<IValidationRule<T>> _validations;
		private List<string> _errors;
		private T _value;
		private bool _isValid;

		public IEnumerable<IValidationRule<T>> Validations => _validations;

		public List<string> Errors { get => _errors; private set => SetField(ref _errors, value); }

		public T Value
		{
			get { return _value; }
			set
			{
				// Validate runs before ValueChanged fires, so handlers already see the new IsValid
				// and Errors. Assigning an equal value does neither.
				if (SetField(ref _value, value))
				{
					Validate();
					ValueChanged?.Invoke(this, value);
				}
			}
		}

		public bool IsValid
		{
			get { return _isValid; }
			private set
			{
				if (SetField(ref _isValid, value))
				{
					OnPropertyChanged(nameof(HasErrors));
					IsValidChanged?.Invoke(this, EventArgs.Empty);
				}
			}
		}

		public event EventHandler<T> ValueChanged;
		public event EventHandler IsValidChanged;

		public bool HasErrors => !IsValid;

		public Validatable()
		{
			_isValid = true;
			_errors = new List<string>();
			_validations = new List<IValidationRule<T>>();
		}

		public void Validate()
		{
			// Rules run in the order they were added, and each failing rule adds its message,
			// which may be null. Errors gets a fresh list on every run, so the reference-based
			// equality in SetField always sees a change and raises PropertyChanged.
			var brokenRules = _validations.Where(v => !v.Check(Value)).Select(v => v.ValidationMessage);
			Errors = brokenRules.ToList();
			IsValid = !Errors.Any();
		}

		/// <summary>
		/// Validates immediately, so the new rule takes effect against the current value. Returns
		/// this so calls can be chained.
		/// </summary>
		public Validatable<T> AddRule(IValidationRule<T> validationRule)
		{
			if (validationRule == null)
				throw new ArgumentNullException(nameof(validationRule));

			_validations.Add(validationRule);

			Validate();

			return this;
		}

		public Validatable<T> AddRule(Func<T, bool> validationFunc, string validationMessage = null)
		{
			if (validationFunc == null)
				throw new ArgumentNullException(nameof(validationFunc));

			_validations.Add(new CustomValidationRule<T>(validationFunc, validationMessage));

			Validate();

			return this;
		}

		/// <summary>
		/// With no rules left, Validate yields no errors, and IsValid becomes true.
		/// </summary>
		public void ClearRules()
		{
			_validations.Clear();

			Validate();
		}
	}
}
