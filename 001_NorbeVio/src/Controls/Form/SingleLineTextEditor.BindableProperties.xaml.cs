/*
 * Declares the bindable properties that configure a single-line text editor from XAML or bindings:
 * label and placeholder text, the entered text, several commands, a length limit, password and
 * invalid flags, dictionary settings, a leading icon and an optional button. Each is a static
 * BindableProperty registered with its name, value type, owner type, default value and binding
 * mode. Only the icon source reacts to a new value, by calling back into the control instance.
 */
using NorbeVio.Core.Enums;
using System.Windows.Input;
using Xamarin.Forms;

namespace NorbeVio.Controls.Form
{
	/// <summary>
	/// Used to Show Single Line editor Control in App
	/// </summary>
	public partial class SingleLineTextEditor : ContentView
	{
		#region Bindable Property Inits
		public static readonly BindableProperty LabelProperty = BindableProperty.Create(nameof(Label), typeof(string),
			typeof(SingleLineTextEditor), null, BindingMode.OneWay);

		public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string),
			typeof(SingleLineTextEditor), null, BindingMode.OneWay);

		/// <summary>
		/// Two-way, so text the user types is pushed back to the bound source; every other property
		/// here flows only from source to control.
		/// </summary>
		public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string),
			typeof(SingleLineTextEditor), null, BindingMode.TwoWay);

		public static readonly BindableProperty TextChangedCommandProperty = BindableProperty.Create(nameof(TextChangedCommand), typeof(ICommand),
			typeof(SingleLineTextEditor), null, BindingMode.OneWay);

		public static BindableProperty EnterKeyCommandProperty = BindableProperty.Create(nameof(EnterKeyCommand),
			typeof(ICommand), typeof(SearchEntryBox), null, BindingMode.OneWay);

		/// <summary>
		/// No binding mode is passed, so the default one-way mode applies; 0 is the value the
		/// control holds when nothing is bound.
		/// </summary>
		public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(nameof(MaxLength), typeof(int),
			typeof(SingleLineTextEditor), 0);

		public static readonly BindableProperty IsPasswordProperty = BindableProperty.Create(nameof(IsPassword), typeof(bool),
			typeof(SingleLineTextEditor), false, BindingMode.OneWay);

		public static readonly BindableProperty IsInvalidProperty = BindableProperty.Create(nameof(IsInvalid), typeof(bool),
			typeof(SingleLineTextEditor), false, BindingMode.OneWay);

		public static readonly BindableProperty DictionarySupportProperty = BindableProperty.Create(nameof(DictionarySupport), typeof(IDictionarySupport),
			typeof(SingleLineTextEditor), default(IDictionarySupport), BindingMode.OneWay);

		/// <summary>
		/// When nothing is bound, the control starts with DictionaryType.None.
		/// </summary>
		public static readonly BindableProperty DictionaryTypeProperty = BindableProperty.Create(nameof(DictionaryType), typeof(DictionaryType),
			typeof(SingleLineTextEditor), DictionaryType.None, BindingMode.OneWay);

		public static readonly BindableProperty IconSourceProperty = BindableProperty.Create(nameof(IconSource),
			typeof(string), typeof(SingleLineTextEditor), null, BindingMode.OneWay, null, (bindable, value, newValue) =>
			{
				// The change callback is static, so the bindable object is cast back to the editor
				// to reach its instance method; it runs each time the value changes.
				var control = (SingleLineTextEditor)bindable;
				control.OnIconSourceChanged();
			});

		public static readonly BindableProperty HasButtonProperty = BindableProperty.Create(nameof(HasButton), typeof(bool),
			typeof(SingleLineTextEditor), false, BindingMode.OneWay);

		public static readonly BindableProperty ButtonIconSourceProperty = BindableProperty.Create(nameof(ButtonIconSource),
			typeof(string), typeof(SingleLineTextEditor), null, BindingMode.OneWay);

		public static readonly BindableProperty ButtonCommandProperty = BindableProperty.Create(nameof(ButtonCommand),
			typeof(ICommand), typeof(SingleLineTextEditor), null, BindingMode.OneWay);
		#endregion
	}
}
