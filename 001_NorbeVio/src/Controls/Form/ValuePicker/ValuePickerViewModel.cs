/*
 * Drives a popup editor for a single value in Number, Double, NumericWithUnits or Time mode.
 * OnInitializeAsync reads the ValuePickerConfig from the navigation data. It sets the mode and
 * bounds, applies the start value, raises it to the minimum if needed and picks the increment
 * buttons. Typed text goes through ValueString, which normalises, validates and parses it into
 * Value, or in Time mode into packed minutes. The Value setter reformats the text when the value
 * is set from code. SetCommand is enabled only while IsInRange holds; it closes the popup and then
 * calls ResultCallback.
 */
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Services;
using NorbeVio.Core.ViewModels;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorbeVio.Controls.Form.ValuePicker
{
	public class ValuePickerViewModel : ContentViewModel<ValuePickerViewModel.NavigationData>
	{
		#region Nested types

		/// <summary>
		/// Received as Context. The result object is created once here, and SetCommand fills in
		/// that same instance.
		/// </summary>
		public class NavigationData
		{
			public ValuePickerConfig ValuePickerConfig { get; set; }
			public ValuePickerResult ValuePickerResult { get; }
			public Action<ValuePickerResult> ResultCallback { get; set; }
			public Action CancelCallback { get; set; }

			public NavigationData()
			{
				ValuePickerResult = new ValuePickerResult();
			}
		}

		#endregion

		#region Variables

		/// <summary>
		/// Captures the leading zeros of an optionally negative run of digits: "-007" captures
		/// "00". A lone "0" does not match, because a second digit is required.
		/// </summary>
		private readonly Regex _leadingZeroPattern = new Regex(@"^-?(0+)\d+$");
		/// <summary>
		/// Time mode packs the value as hours * 100 + minutes, so 7.5 hours is 730 and -0.5 hours
		/// is -30. Typed time text updates only this field, not Value.
		/// </summary>
		private long _valueForTime;
		/// <summary>
		/// Double and NumericWithUnits keep the bounds as raw doubles. Other modes convert them
		/// with SetLongFromValue, so in Time mode they are packed like _valueForTime. long.MinValue
		/// and long.MaxValue mean there is no bound.
		/// </summary>
		private double _minValue;
		private double _maxValue;
		/// <summary>
		/// True only while SetNumberFromString assigns Value, so that the Value setter leaves the
		/// typed text as it is.
		/// </summary>
		private bool _setFromString;
		private string _stringValue;
		private double? _value;
		private double _incrementValue;
		private string _minMaxText;

		#endregion

		#region Properties

		private bool IsInTimeMode { get => Mode == ValuePickerMode.Time; }

		/// <summary>
		/// If the text is invalid, _stringValue stays unchanged, but the change is still announced
		/// so the bound editor reads back the previous text. Time text is parsed and then
		/// re-rendered, so "730" is shown as "7:30".
		/// </summary>
		public string ValueString
		{
			get => _stringValue;
			set
			{
				var valueToCheck = NormaliseStringValue(value);

				if (IsValidStringValue(valueToCheck))
				{
					if (IsInTimeMode)
					{
						SetTimeFromString(valueToCheck);
						_stringValue = GetStringValue(Mode, _value, _valueForTime);
					}
					else
					{
						_stringValue = valueToCheck;
						SetNumberFromString(valueToCheck);
					}
				}

				OnPropertyChanged(nameof(ValueString));
				SetCommand.RaiseCanExecuteChanged();
			}
		}

		/// <summary>
		/// Time text passes through unchanged. Blank text becomes "0". A lone "-" flips between
		/// "-0" and "0" based on the current text. A trailing "-" toggles the sign and a trailing
		/// "+" makes the value positive ("12-" → "-12", "-12-" → "12", "-12+" → "12"). Leading
		/// zeros are dropped ("-007" → "-7"). Number mode also strips "," and "." ("1,500" →
		/// "1500").
		/// </summary>
		private string NormaliseStringValue(string value)
		{
			if (Mode == ValuePickerMode.Time)
			{
				return value;
			}

			value = value?.Trim();

			if (string.IsNullOrEmpty(value))
			{
				return "0";
			}

			if ("-".Equals(value))
			{
				return _stringValue == "-0" ? "0" : "-0";
			}

			if (value.EndsWith("-") || value.EndsWith("+"))
			{
				var valueStartsWithMinus = value.EndsWith("-");
				value = value.TrimEnd('-', '+');

				if (value.StartsWith("-"))
				{
					value = value.TrimStart('-');
				}
				else if (valueStartsWithMinus)
				{
					value = "-" + value;
				}
			}

			var match = _leadingZeroPattern.Match(value);

			if (match.Success)
			{
				return ReplaceFirst(value, match.Groups[1].Value, "");
			}

			return Mode == ValuePickerMode.Number ? value.Replace(",", "").Replace(".", "") : value;
		}

		/// <summary>
		/// Replaces only the first occurrence: "0100" becomes "100", whereas replacing every "0"
		/// would leave "1".
		/// </summary>
		private string ReplaceFirst(string text, string search, string replace)
		{
			var index = text.IndexOf(search);

			if (index < 0)
			{
				return text;
			}

			return text.Substring(0, index) + replace + text.Substring(index + search.Length);
		}

		/// <summary>
		/// Time text is always accepted. Number text must parse as a long, so overflow or any
		/// non-digit rejects it. Other modes accept a value that NumberHelper.GetDouble yields and
		/// that is unchanged by rounding to two places, so 1.25 passes and 1.255 fails.
		/// </summary>
		private bool IsValidStringValue(string value)
		{
			switch (Mode)
			{
				case ValuePickerMode.Time:
					return true;

				case ValuePickerMode.Number:
					if (long.TryParse(value, out _))
					{
						return true;
					}

					break;

				default:
					var numberValue = NumberHelper.GetDouble(value);
					if (numberValue.HasValue)
					{
						if (NumberHelper.Round(numberValue.Value, 2) == numberValue)
						{
							return true;
						}
						return false;
					}
					break;
			}
			return false;
		}

		/// <summary>
		/// Serves as the CanExecute of SetCommand, and allows the command while Context is still
		/// null. Time mode compares packed minutes with the packed bounds. Other modes compare
		/// Value, and a null Value fails every lifted comparison. For bounds 0 to 10 with an
		/// inclusive minimum and an exclusive maximum, 0 passes and 10 fails.
		/// </summary>
		private bool IsInRange()
		{
			if (Context == null)
			{
				return true;
			}

			if (IsInTimeMode)
			{
				return ((_valueForTime > _minValue) || (Context.ValuePickerConfig.IsMinEqualityAllowed && (_valueForTime == _minValue)))
						&& ((_valueForTime < _maxValue) || (Context.ValuePickerConfig.IsMaxEqualityAllowed && (_valueForTime == _maxValue)));
			}
			else
			{
				return ((Value > _minValue) || (Context.ValuePickerConfig.IsMinEqualityAllowed && (Value == _minValue))) && ((Value < _maxValue) || (Context.ValuePickerConfig.IsMaxEqualityAllowed && (Value == _maxValue)));
			}
		}

		/// <summary>
		/// When the value is set from code, this re-derives _valueForTime and the text, with null
		/// packed as 0. Every set re-checks SetCommand.
		/// </summary>
		public double? Value
		{
			get => _value;
			set
			{
				SetField(ref _value, value);
				if (!_setFromString)
				{
					_valueForTime = SetLongFromValue(value == null ? 0 : value.Value);
					_stringValue = GetStringValue(Mode, _value, _valueForTime);
					OnPropertyChanged(nameof(ValueString));
				}
				SetCommand.RaiseCanExecuteChanged();
			}
		}

		public double IncrementValue
		{
			get => _incrementValue;
			set
			{
				SetField(ref _incrementValue, value);
			}
		}

		public ICommand Increment { get; }
		public ICommand Decrement { get; }

		/// <summary>
		/// The parameter must be a boxed double, the step value of a button. It becomes the new
		/// step and is added once right away. Each read of this property builds a new command.
		/// </summary>
		public ICommand SetIncrementValue => new CustomCommand(param =>
		{
			IncrementValue = (double)param;
			Increment.Execute(null);
			return Task.CompletedTask;
		});

		public ICommand SetCommand { get; }
		public ICommand CancelCommand { get; }
		public ICommand ToolbarBeforeClickCommand { get; }
		public ValuePickerButtonSet IncrementButtons { get; set; }
		public int DefaultIncrementButtonIndex { get; set; }
		private ValuePickerMode Mode { get; set; }
		public string MinMaxText
		{
			get => _minMaxText;
			private set => SetField(ref _minMaxText, value);
		}
		public bool EditorKeepFocus { get; set; }

		#endregion
		
		#region Constructors

		public ValuePickerViewModel()
		{
			EditorKeepFocus = true;

			Increment = new CustomCommand(AddValue);
			Decrement = new CustomCommand(SubstractValue);
			CancelCommand = new CustomCommand(async () =>
			{
				await Dialog.ClosePopupAsync();
				Context.CancelCallback?.Invoke();
			});
			SetCommand = new CustomCommand(async () =>
			{
				// Time mode returns hours derived from the packed minutes (745 → 7.75). A null
				// Value is returned as 0.
				var valueToSet = IsInTimeMode ? GetValueFromTime(_valueForTime) : Value.GetValueOrDefault();

				Context.ValuePickerResult.Value = valueToSet;
				Context.ValuePickerResult.Successed = true;
				// The popup is awaited closed before ResultCallback runs.
				await Dialog.ClosePopupAsync();
				Context.ResultCallback?.Invoke(Context.ValuePickerResult);

			}, IsInRange);
			ToolbarBeforeClickCommand = new CustomCommand(() =>
			{
				// Clears the flag that the constructor set to true and announces the change, so
				// the editor can give up focus before a toolbar action.
				EditorKeepFocus = false;
				OnPropertyChanged(nameof(EditorKeepFocus));
				return Task.CompletedTask;
			});
		}

		#endregion

		#region Overrides of ViewModelBase

		protected override Task OnInitializeAsync()
		{
			// Must be set first, because IsInTimeMode and SetLongFromValue read Mode while the
			// bounds are converted below.
			Mode = Context.ValuePickerConfig.Mode;

			if (Context.ValuePickerConfig.Mode == ValuePickerMode.Double || Context.ValuePickerConfig.Mode == ValuePickerMode.NumericWithUnits)
			{
				_minValue = Context.ValuePickerConfig.MinValue == double.MinValue ? double.MinValue : Context.ValuePickerConfig.MinValue;
				_maxValue = Context.ValuePickerConfig.MaxValue == double.MaxValue ? double.MaxValue : Context.ValuePickerConfig.MaxValue;
			}
			else
			{
				// An unset bound maps to long.MinValue or long.MaxValue. A Time maximum of 12.5
				// hours becomes 1230.
				_minValue = Context.ValuePickerConfig.MinValue == double.MinValue ? long.MinValue : SetLongFromValue(Context.ValuePickerConfig.MinValue);
				_maxValue = Context.ValuePickerConfig.MaxValue == double.MaxValue ? long.MaxValue : SetLongFromValue(Context.ValuePickerConfig.MaxValue);
			}

			Title = Context.ValuePickerConfig.Title;
			Value = Context.ValuePickerConfig.Value;

			// Moves the value to the minimum when it starts below it, or when Value is null and a
			// real minimum exists. Time mode turns the packed minimum back into hours first, so
			// 130 becomes 1.5.
			if ((IsInTimeMode ? (double?)_valueForTime : Value) < _minValue || ((Context.ValuePickerConfig.Mode == ValuePickerMode.Double || Context.ValuePickerConfig.Mode == ValuePickerMode.NumericWithUnits ? (_minValue != double.MinValue) : (_minValue != long.MinValue)) && Value == null))
			{
				Value = IsInTimeMode ? GetValueFromTime((long)_minValue) : _minValue;
			}

			SetupLayout();
			SetupMinMaxText();
			return Task.FromResult(false);
		}

		public void SetupLayout()
		{
			SetIncrementButtons();
			OnPropertyChanged(nameof(ValueString));
		}

		/// <summary>
		/// Time bounds are packed, so GetStringValue shows them as h:mm. When both bounds are
		/// inclusive the text is "min - max"; otherwise the Title goes between them, so 0
		/// inclusive, 100 exclusive and Title "Qty" give "0 &lt;= Qty &lt; 100". With only one
		/// bound, just that side is shown. With no bounds, MinMaxText is left as it was.
		/// </summary>
		public void SetupMinMaxText()
		{
			string minText, maxText;

			if (Context.ValuePickerConfig.Mode == ValuePickerMode.Double || Context.ValuePickerConfig.Mode == ValuePickerMode.NumericWithUnits)
			{
				minText = _minValue != double.MinValue ? GetStringValue(Mode, _minValue, _minValue) : null;
				maxText = _maxValue != double.MaxValue ? GetStringValue(Mode, _maxValue, _maxValue) : null;
			}
			else
			{
				minText = _minValue != long.MinValue ? GetStringValue(Mode, _minValue, _minValue) : null;
				maxText = _maxValue != long.MaxValue ? GetStringValue(Mode, _maxValue, _maxValue) : null;
			}

			var isMinEqualityAllowed = Context.ValuePickerConfig.IsMinEqualityAllowed;
			var isMaxEqualityAllowed = Context.ValuePickerConfig.IsMaxEqualityAllowed;

			if (minText != null && maxText != null)
			{
				if (isMinEqualityAllowed && isMaxEqualityAllowed)
				{
					MinMaxText = $"{minText} - {maxText}";
					return;
				}

				if (isMinEqualityAllowed)
				{
					MinMaxText = $"{minText} <= {Title} < {maxText}";
					return;
				}

				if (isMaxEqualityAllowed)
				{
					MinMaxText = $"{minText} < {Title} <= {maxText}";
					return;
				}

				MinMaxText = $"{minText} < {Title} < {maxText}";
				return;
			}

			if (minText != null)
			{
				MinMaxText = isMinEqualityAllowed ? $"{minText} <=" : $"{minText} <";
				return;
			}

			if (maxText != null)
			{
				MinMaxText = isMaxEqualityAllowed ? $"<= {maxText}" : $"< {maxText}";
			}
		}

		/// <summary>
		/// The config can supply the set and the index; the index must fall within the five
		/// entries, or the list indexer throws. By default Time uses WorkHoursTime index 2 (1
		/// hour), and Number uses DefaultLong, which falls to the final list, index 4 (step 1).
		/// Other modes use DefaultDouble index 2 (step 1).
		/// </summary>
		private void SetIncrementButtons()
		{
			switch (Mode)
			{
				case ValuePickerMode.Time:
					DefaultIncrementButtonIndex = Context.ValuePickerConfig.DefaultIncrementButtonIndex ?? 2;
					IncrementButtons = Context.ValuePickerConfig.IncrementButtons ?? ValuePickerButtonSet.WorkHoursTime;
					break;

				case ValuePickerMode.Number:
					DefaultIncrementButtonIndex = Context.ValuePickerConfig.DefaultIncrementButtonIndex ?? 4;
					IncrementButtons = Context.ValuePickerConfig.IncrementButtons ?? ValuePickerButtonSet.DefaultLong;
					break;

				case ValuePickerMode.Double:
				default:
					DefaultIncrementButtonIndex = Context.ValuePickerConfig.DefaultIncrementButtonIndex ?? 2;
					IncrementButtons = Context.ValuePickerConfig.IncrementButtons ?? ValuePickerButtonSet.DefaultDouble;
					break;
			}

			IncrementValue = GetIncrementButtons()[DefaultIncrementButtonIndex].Value;
		}

		/// <summary>
		/// Builds a new list of label and step pairs on each call. In the time sets the steps are
		/// hours, so "0:15" is 0.25. Any set without its own case, DefaultLong among them, gets the
		/// 1000-to-1 list.
		/// </summary>
		public System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, double>> GetIncrementButtons()
		{
			switch (IncrementButtons)
			{
				case ValuePickerButtonSet.DefaultDouble:
					return new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, double>>() {
						new System.Collections.Generic.KeyValuePair<string, double>(NumberHelper.Format(10), 10),
						new System.Collections.Generic.KeyValuePair<string, double>(NumberHelper.Format(5), 5),
						new System.Collections.Generic.KeyValuePair<string, double>(NumberHelper.Format(1), 1),
						new System.Collections.Generic.KeyValuePair<string, double>(NumberHelper.Format(0.5), 0.5),
						new System.Collections.Generic.KeyValuePair<string, double>(NumberHelper.Format(0.1), 0.1)
					};
				case ValuePickerButtonSet.MaterialQuantity:
					return new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, double>>() {
						new System.Collections.Generic.KeyValuePair<string, double>("100", 100),
						new System.Collections.Generic.KeyValuePair<string, double>("50", 50),
						new System.Collections.Generic.KeyValuePair<string, double>("10", 10),
						new System.Collections.Generic.KeyValuePair<string, double>("5", 5),
						new System.Collections.Generic.KeyValuePair<string, double>("1", 1)
					};
				case ValuePickerButtonSet.WorkHoursTime:
					return new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, double>>() {
						new System.Collections.Generic.KeyValuePair<string, double>("8:00", 8),
						new System.Collections.Generic.KeyValuePair<string, double>("7:30", 7.5),
						new System.Collections.Generic.KeyValuePair<string, double>("1:00", 1),
						new System.Collections.Generic.KeyValuePair<string, double>("0:30", 0.5),
						new System.Collections.Generic.KeyValuePair<string, double>("0:15", 0.25)
					};
				case ValuePickerButtonSet.StartStopHoursTime:
					return new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, double>>() {
						new System.Collections.Generic.KeyValuePair<string, double>("8:00", 8),
						new System.Collections.Generic.KeyValuePair<string, double>("16:00", 16),
						new System.Collections.Generic.KeyValuePair<string, double>("1:00", 1),
						new System.Collections.Generic.KeyValuePair<string, double>("0:30", 0.5),
						new System.Collections.Generic.KeyValuePair<string, double>("0:15", 0.25)
					};
				case ValuePickerButtonSet.WorkHoursAmount:
					return new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, double>>() {
						new System.Collections.Generic.KeyValuePair<string, double>(NumberHelper.Format(8), 8),
						new System.Collections.Generic.KeyValuePair<string, double>(NumberHelper.Format(7.5), 7.5),
						new System.Collections.Generic.KeyValuePair<string, double>(NumberHelper.Format(1), 1),
						new System.Collections.Generic.KeyValuePair<string, double>(NumberHelper.Format(0.5), 0.5),
						new System.Collections.Generic.KeyValuePair<string, double>(NumberHelper.Format(0.25), 0.25)
					};
				default:
					return new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, double>>() {
						new System.Collections.Generic.KeyValuePair<string, double>("1000", 1000),
						new System.Collections.Generic.KeyValuePair<string, double>("100", 100),
						new System.Collections.Generic.KeyValuePair<string, double>("50", 50),
						new System.Collections.Generic.KeyValuePair<string, double>("10", 10),
						new System.Collections.Generic.KeyValuePair<string, double>("1", 1)
					};
			}
		}

		#endregion

		#region Helpers	

		/// <summary>
		/// Time mode formats packed minutes, so 730 becomes "7:30". For -30 the hours truncate to
		/// "0", so the sign comes from value and the result is "-0:30". Number truncates toward
		/// zero. Other modes format null as 0.
		/// </summary>
		private static string GetStringValue(ValuePickerMode mode, double? value, double valueForTime)
		{
			switch (mode)
			{
				case ValuePickerMode.Time:
					var hours = ((long)(valueForTime / 100.0)).ToString("0");
					var minutes = ((long)Math.Abs(valueForTime % 100.0)).ToString("00");
					return (value < 0 && hours == "0" ? "-" : string.Empty) + hours + ":" + minutes;
				case ValuePickerMode.Number:
					if (!value.HasValue)
					{
						return 0.ToString();
					}
					return ((long)value.Value).ToString();
				case ValuePickerMode.Double:
					return NumberHelper.Format(value.HasValue ? value : 0);
				default:
					return NumberHelper.Format(value.HasValue ? value : 0);
			}
		}

		/// <summary>
		/// Double and NumericWithUnits parse as a double, with unparseable text giving 0. The other
		/// modes parse through ParseLong.
		/// </summary>
		private void SetNumberFromString(string stringValue)
		{
			stringValue = stringValue ?? string.Empty;
			_setFromString = true;
			double outValue = Mode == ValuePickerMode.Double || Mode == ValuePickerMode.NumericWithUnits ? ParseDouble(stringValue) : ParseLong(stringValue);
			Value = outValue;
			_setFromString = false;
		}

		/// <summary>
		/// Keeps only the digits and negates when the text has "-" but no "+", so "-1,5" becomes
		/// -15. With no digits, or too many for a long, the failed TryParse leaves 0.
		/// </summary>
		private double ParseLong(string value)
		{
			value = value ?? string.Empty;
			var isNegative = value.Contains("-") && !value.Contains("+");
			long.TryParse(Regex.Replace(value, @"[^0-9]", ""), out var valueInLong);
			valueInLong *= (isNegative ? -1 : 1);
			return valueInLong;
		}

		private double ParseDouble(string value)
		{
			value = value ?? string.Empty;
			return NumberHelper.GetDouble(value).GetValueOrDefault();
		}

		/// <summary>
		/// Strips the text in the same way, so "7:30" becomes 730. A one-digit minute is read by
		/// position, so "1:5" becomes 15, which is 0:15.
		/// </summary>
		private void SetTimeFromString(string value)
		{
			value = value ?? string.Empty;
			var isNegative = value.Contains("-") && !value.Contains("+");
			long.TryParse(Regex.Replace(value, @"[^0-9]", ""), out var valueForTime);
			valueForTime *= (isNegative ? -1 : 1);
			_valueForTime = valueForTime;
		}

		/// <summary>
		/// Minutes of 60 or more carry into the hour: 730 → 7.5, and 790 → 7 + 1 + 0.5 = 8.5.
		/// </summary>
		private double GetValueFromTime(long value)
		{
			var minutes = value % 100 % 60;
			return (value / 100) + (int)((value % 100) / 60.0) + (minutes / 60.0);
		}

		/// <summary>
		/// Time mode packs the hours with rounded minutes: 7.75 → 700 + 45 = 745, and -0.5 → 0 - 30
		/// = -30. Other modes truncate toward zero.
		/// </summary>
		private long SetLongFromValue(double value)
		{
			if (IsInTimeMode)
			{
				var hours = (long)value * 100;
				var minutes = (long)System.Math.Round(value % 1 * 60);
				return hours + minutes;
			}
			return (long)value;
		}

		/// <summary>
		/// Example: 7:30 plus a step of 0.25 gives 7.75, which the Value setter repacks to 745 and
		/// shows as "7:45". Outside Time mode a null Value counts as 0.
		/// </summary>
		private Task AddValue()
		{
			// Time mode steps from the hour value derived from the packed minutes; Decrement
			// does the same.
			var valueToSet = IsInTimeMode ? GetValueFromTime(_valueForTime) : Value.GetValueOrDefault();
			Value = valueToSet + IncrementValue;
            return Task.CompletedTask;
        }

        /// <summary>
        /// The result is not clamped, so stepping past a bound only disables SetCommand through
        /// IsInRange.
        /// </summary>
        private Task SubstractValue()
        {
            var valueToSet = IsInTimeMode ? GetValueFromTime(_valueForTime) : Value.GetValueOrDefault();
            Value = valueToSet - IncrementValue;
            return Task.CompletedTask;
        }

        #endregion
    }
}
