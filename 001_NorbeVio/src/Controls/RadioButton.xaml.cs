/*
 * A radio-button control on a StackLayout that exposes bindable text, icon, checked, enabled and
 * tap-command properties. Changing IsChecked or IsEnabled recomputes Icon from four image
 * resources. The constructor installs a tap command that only sets IsChecked to true while the
 * control is enabled.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RadioButton : StackLayout
	{
		public static readonly BindableProperty TextProperty = BindableProperty.Create(
		propertyName: nameof(Text),
		returnType: typeof(string),
		declaringType: typeof(RadioButton),
		propertyChanged: null);

		/// <summary>
		/// Starts at the enabled-off image, which matches the IsChecked false and IsEnabled true
		/// defaults. A value set directly stays until IsChecked or IsEnabled changes.
		/// </summary>
		public static readonly BindableProperty IconProperty = BindableProperty.Create(
			propertyName: nameof(Icon),
			returnType: typeof(string),
			declaringType: typeof(RadioButton),
			defaultValue: Resource.Graphics.Controls.RadioOffEnabled,
			defaultValueCreator: null,
			propertyChanged: null);

		public static readonly BindableProperty CustomIconProperty = BindableProperty.Create(
			propertyName: nameof(CustomIcon),
			returnType: typeof(string),
			declaringType: typeof(RadioButton),
			propertyChanged: null);

		/// <summary>
		/// Two-way by default, so a tap's check flows back to a bound source. The callback runs
		/// only on a real change, so setting true while already checked leaves the icon alone.
		/// </summary>
		public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(
			propertyName: nameof(IsChecked),
			returnType: typeof(bool),
			declaringType: typeof(RadioButton),
			defaultValue: false,
			defaultBindingMode: BindingMode.TwoWay,
			propertyChanged: (bindable, value, newValue) =>
			{
				((RadioButton)bindable).UpdateIcon();
			});

		public static readonly BindableProperty IsEnabledProperty =
			BindableProperty.Create(
				propertyName: nameof(IsEnabled),
				returnType: typeof(bool),
				declaringType: typeof(RadioButton),
				defaultValue: true,
				propertyChanged: (bindable, value, newValue) =>
				{
					((RadioButton)bindable).UpdateIcon();
				});

		/// <summary>
		/// The null default is replaced in the constructor; a later binding or assignment replaces
		/// that command in turn.
		/// </summary>
		public static readonly BindableProperty TapCommandProperty = BindableProperty.Create(
			propertyName: nameof(TapCommand),
			returnType: typeof(ICommand),
			declaringType: typeof(RadioButton),
			defaultValue: null,
			propertyChanged: null);

		public string Text
		{
			get => (string)GetValue(TextProperty);
			set { SetValue(TextProperty, value); }
		}

		public string Icon
		{
			get => (string)GetValue(IconProperty);
			set { SetValue(IconProperty, value); }
		}

		public string CustomIcon
		{
			get => (string)GetValue(CustomIconProperty);
			set { SetValue(CustomIconProperty, value); }
		}

		public bool IsChecked
		{
			get => (bool)GetValue(IsCheckedProperty);
			set
			{
				SetValue(IsCheckedProperty, value);
			}
		}

		public bool IsEnabled
		{
			get => (bool)GetValue(IsEnabledProperty);
			set { SetValue(IsEnabledProperty, value); }
		}

		public ICommand TapCommand
		{
			get => (ICommand)GetValue(TapCommandProperty);
			set { SetValue(TapCommandProperty, value); }
		}

		public RadioButton()
		{
			InitializeComponent();

			// The action never clears IsChecked, so unchecking has to come through the binding.
			// The second delegate makes the command executable only while IsEnabled is true.
			TapCommand = new CustomCommand(() =>
			{
				IsChecked = true;
				return Task.CompletedTask;
			}, () => IsEnabled);
		}

		/// <summary>
		/// Picks one of four images from the two flags. For example, IsEnabled false with IsChecked
		/// true gives RadioOnDisabled.
		/// </summary>
		void UpdateIcon()
		{
			if (IsEnabled)
			{
				Icon = IsChecked ?
					Resource.Graphics.Controls.RadioOnEnabled :
					Resource.Graphics.Controls.RadioOffEnabled;
			}
			else
			{
				Icon = IsChecked ?
					Resource.Graphics.Controls.RadioOnDisabled :
					Resource.Graphics.Controls.RadioOffDisabled;
			}
		}
	}
}
