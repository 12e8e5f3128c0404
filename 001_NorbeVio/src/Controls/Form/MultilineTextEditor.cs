/*
 * A Xamarin.Forms grid control that wraps a multiline Editor and exposes bindable properties for
 * label, text, length limit, selection, dictionary lookup and a side button. A static
 * property-changed callback trims Text to MaxLength. When the binding context changes and no
 * positive MaxLength is set, a dialog lists the parent chain and the bound-context chain. A tap
 * handler asks DictionarySupport for replacement text, and Editor focus is re-raised through
 * OnEditorFocused.
 */
using System;
using NorbeVio.Core.Enums;
using NorbeVio.Core.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Controls.Form
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MultilineTextEditor : Grid
	{
		public string Label
		{
			get => (string)GetValue(LabelProperty);
			set => SetValue(LabelProperty, value);
		}

		public string Placeholder
		{
			get => (string)GetValue(PlaceholderProperty);
			set => SetValue(PlaceholderProperty, value);
		}

		public string Text
		{
			get => (string)GetValue(TextProperty);
			set => SetValue(TextProperty, value);
		}

		public System.Windows.Input.ICommand TextChangedCommand
		{
			get => (System.Windows.Input.ICommand)GetValue(TextChangedCommandProperty);
			set => SetValue(TextChangedCommandProperty, value);
		}

		public int MaxLength
		{
			get => (int)GetValue(MaxLengthProperty);
			set => SetValue(MaxLengthProperty, value);
		}

		public bool IsInvalid
		{
			get => (bool)GetValue(IsInvalidProperty);
			set => SetValue(IsInvalidProperty, value);
		}

		public bool CanExpand
		{
			get => (bool)GetValue(CanExpandProperty);
			set => SetValue(CanExpandProperty, value);
		}

		public int SelectionStart
		{
			get => (int)GetValue(SelectionStartProperty);
			set => SetValue(SelectionStartProperty, value);
		}

		public int SelectionEnd
		{
			get => (int)GetValue(SelectionEndProperty);
			set => SetValue(SelectionEndProperty, value);
		}

		public IDictionarySupport DictionarySupport
		{
			get => (IDictionarySupport)GetValue(DictionarySupportProperty);
			set => SetValue(DictionarySupportProperty, value);
		}

		public DictionaryType DictionaryType
		{
			get => (DictionaryType)GetValue(DictionaryTypeProperty);
			set => SetValue(DictionaryTypeProperty, value);
		}

		public int MaxLines
		{
			get => (int)GetValue(MaxLinesProperty);
			set => SetValue(MaxLinesProperty, value);
		}

		public string ButtonIcon
		{
			get => (string)GetValue(ButtonIconProperty);
			set => SetValue(ButtonIconProperty, value);
		}

		public double ButtonIconWidth
		{
			get => (double)GetValue(ButtonIconWidthProperty);
			set => SetValue(ButtonIconWidthProperty, value);
		}

		public double ButtonIconHeight
		{
			get => (double)GetValue(ButtonIconHeightProperty);
			set => SetValue(ButtonIconHeightProperty, value);
		}

		public System.Windows.Input.ICommand ButtonCommand
		{
			get => (System.Windows.Input.ICommand)GetValue(ButtonCommandProperty);
			set => SetValue(ButtonCommandProperty, value);
		}

		public event EventHandler<FocusEventArgs> OnEditorFocused;

		public MultilineTextEditor()
		{
			InitializeComponent();

			// These handlers are attached after InitializeComponent, because the named Editor
			// element only exists once the XAML has loaded.
			BindingContextChanged += OnBindingContextChanged;
			Editor.Focused += Editor_Focused;
		}

		private void OnBindingContextChanged(object sender, EventArgs e)
		{
			// Zero or a negative value counts as unset. The check runs on every binding context
			// change, so the dialog can appear more than once.
			if (this.MaxLength <= 0)
			{
				var boundContexts = this.RetrieveBoundContextsChain();
				var boundContextsText = string.Join(Environment.NewLine, boundContexts);
				var parents = this.RetrieveParentsChain();
				var parentsText = string.Join(Environment.NewLine, parents);
				var dialogService = this.RetrieveDialog();

				// The message shows the parent chain, then a blank line, then the bound contexts.
				// The title uses the runtime type name, so a subclass reports its own name.
				dialogService.ShowMessage($"{parentsText}{Environment.NewLine}{Environment.NewLine}{boundContextsText}", $"Missing {this.GetType().Name} MaxLength", "OK");
			}
		}

		private static void OnTextOrMaxLengthChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var editor = (MultilineTextEditor)bindable;

			// Here too, a MaxLength of zero or less disables trimming. For example, a 14-character
			// text with MaxLength 10 becomes its first 10 characters.
			if (editor.MaxLength > 0 && !string.IsNullOrEmpty(editor.Text) && editor.Text.Length > editor.MaxLength)
			{
				editor.Text = editor.Text.Substring(0, editor.MaxLength);
			}
		}

		private async void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
		{
			// The current dictionary type, text and limit are passed to BuildText. A null result
			// leaves Text unchanged.
			var text = await this.DictionarySupport.BuildText(DictionaryType, Text, MaxLength);
			if (text != null)
			{
				Text = text;
			}
		}

		/// <summary>
		/// Focus is forwarded to the inner Editor instead of the grid.
		/// </summary>
		public void Focus()
		{
			Editor.Focus();
		}

		private void Editor_Focused(object sender, FocusEventArgs e)
		{
			// The sender passed on is the inner Editor, not this control.
			this.OnEditorFocused?.Invoke(sender, e);
		}
	}
}
