/*
 * Builds a multiline text editor in code as a grid with a title row and an editor row, plus
 * warning, dictionary and custom-button icons in trailing auto-width columns. Children bind back
 * to this control's own properties, and markup extensions are evaluated by hand through a service
 * provider built around each target element.
 */
using System;
using Xamarin.Forms;
using NorbeVio.Behaviors;
using NorbeVio.Converters;
using NorbeVio.Core.Enums;
using NorbeVio.Resource.Graphics;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;
using NorbeVio.Extensions;

namespace NorbeVio.Controls.Form
{
	public partial class MultilineTextEditor : Grid
	{
		private MultilineTextEditor Layout;
		private BorderlessEditor Editor;
		private SvgCachedImage DictionaryButton;

		private void InitializeComponent()
		{
			var numberToGridLengthConverter = new NumberToGridLengthConverter();
			Resources = new ResourceDictionary();
			Resources.Add("NumberToGridLengthConverter", numberToGridLengthConverter);

			Layout = this;
			Editor = new BorderlessEditor();
			DictionaryButton = new SvgCachedImage();

			RowSpacing = 0;
			ColumnSpacing = 0;
			MinimumHeightRequest = FindResource<double>("ControlHeight");
			Padding = FindResource<Thickness>("TextEditorPadding");
			Style = FindResource<Style>("FormGridStyle");

			var editorRow = new RowDefinition();
			editorRow.SetBinding(RowDefinition.HeightProperty, new Binding("Height", converter: numberToGridLengthConverter, source: Editor));
			RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			RowDefinitions.Add(editorRow);
			ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

			var titleLabel = new Label
			{
				TextColor = FindResource<Color>("GrayTextColor"),
				Margin = new Thickness(0, -3, 0, 0),
				Style = FindResource<Style>("ValueEditorTitleStyle"),
				FontSize = FindResource<double>("SmallFontSize")
			};
			Grid.SetRow(titleLabel, 0);
			Grid.SetColumn(titleLabel, 0);
			Grid.SetColumnSpan(titleLabel, 2);
			titleLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Label", source: this));
			titleLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Label", converter: FindResource<IValueConverter>("StringIsNotNullOrEmptyConverter"), source: this));
			Children.Add(titleLabel);

			Editor.SetBinding(BorderlessEditor.TextProperty, new Binding("Text", source: this));
			Editor.SetBinding(BorderlessEditor.PlaceholderProperty, new Binding("Placeholder", source: this));
			Editor.TextColor = FindResource<Color>("BaseTextColor");
			Editor.PlaceholderColor = FindResource<Color>("GrayTextColor");
			Editor.BackgroundColor = FindResource<Color>("WhiteBackgroundColor");
			Editor.VerticalOptions = LayoutOptions.Start;
			Editor.HorizontalOptions = LayoutOptions.FillAndExpand;
			Editor.FontSize = FindResource<double>("EditorFontSize");
			Editor.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEnabled", source: this));
			Editor.SetBinding(BorderlessEditor.MaxLinesProperty, new Binding("MaxLines", source: this));
			Editor.SetBinding(BorderlessEditor.CanExpandProperty, new Binding("CanExpand", source: this));
			Editor.SetBinding(BorderlessEditor.MaxLengthProperty, new Binding("MaxLength", source: this));
			Editor.SetBinding(BorderlessEditor.SelectionStartProperty, new Binding("SelectionStart", BindingMode.TwoWay, source: this));
			Editor.SetBinding(BorderlessEditor.SelectionEndProperty, new Binding("SelectionEnd", BindingMode.TwoWay, source: this));

			var textChangedBehavior = new EventToCommandBehavior();
			textChangedBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "TextChanged");
			textChangedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("TextChangedCommand", source: this));
			Editor.Behaviors.Add(textChangedBehavior);

			var disabledEditorTrigger = new DataTrigger(typeof(BorderlessEditor))
			{
				Binding = new Binding("IsEnabled", source: this),
				Value = "False"
			};
			disabledEditorTrigger.Setters.Add(new Setter { Property = BorderlessEditor.TextColorProperty, Value = FindResource<Color>("GrayTextColor") });
			Editor.Triggers.Add(disabledEditorTrigger);

			var editorLayout = new StackLayout();
			Grid.SetRow(editorLayout, 1);
			Grid.SetColumn(editorLayout, 0);
			editorLayout.Children.Add(Editor);
			Children.Add(editorLayout);

			var underline = new BoxView
			{
				HeightRequest = 1,
				Margin = new Thickness(0, 0, 0, -1),
				BackgroundColor = FindResource<Color>("GrayBackgroundColor"),
				VerticalOptions = LayoutOptions.End
			};
			Grid.SetRow(underline, 1);
			Grid.SetColumn(underline, 0);
			Grid.SetColumnSpan(underline, 2);
			underline.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEnabled", source: this));
			Children.Add(underline);

			var warningIcon = new SvgCachedImage();
			Grid.SetRow(warningIcon, 0);
			Grid.SetRowSpan(warningIcon, 2);
			Grid.SetColumn(warningIcon, 1);
			warningIcon.Source = ProvideSvgSource(warningIcon, NorbeVio.Resource.Graphics.Controls.ValidationWarning);
			warningIcon.Margin = new Thickness(16, 0, 0, 0);
			warningIcon.Style = FindResource<Style>("SmallIconSizeStyle");
			warningIcon.VerticalOptions = LayoutOptions.End;
			var warningVisibility = new NorbeVio.Extensions.MultiBinding
			{
				Converter = FindResource<NorbeVio.Extensions.IMultiValueConverter>("MultiBoolConverter")
			};
			warningVisibility.Bindings.Add(new Binding("IsInvalid", source: this));
			warningVisibility.Bindings.Add(new Binding("IsEnabled", source: this));
			warningIcon.SetBinding(VisualElement.IsVisibleProperty, ((IMarkupExtension<Binding>)warningVisibility).ProvideValue(CreateServiceProvider(warningIcon, VisualElement.IsVisibleProperty)));
			Children.Add(warningIcon);

			Grid.SetRow(DictionaryButton, 0);
			Grid.SetRowSpan(DictionaryButton, 2);
			Grid.SetColumn(DictionaryButton, 2);
			DictionaryButton.Style = FindResource<Style>("MediumIconSizeStyle");
			DictionaryButton.Source = ProvideSvgSource(DictionaryButton, NorbeVio.Resource.Graphics.Controls.Dictionary);
			DictionaryButton.Margin = new Thickness(16, 0, 0, 0);
			DictionaryButton.IsVisible = true;
			DictionaryButton.VerticalOptions = LayoutOptions.End;

			var noDictionaryTrigger = new DataTrigger(typeof(SvgCachedImage))
			{
				Binding = new Binding("DictionaryType", source: this),
				Value = DictionaryType.None
			};
			noDictionaryTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
			DictionaryButton.Triggers.Add(noDictionaryTrigger);

			var disabledButtonTrigger = new DataTrigger(typeof(SvgCachedImage))
			{
				Binding = new Binding("IsEnabled"),
				Value = "False"
			};
			disabledButtonTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
			DictionaryButton.Triggers.Add(disabledButtonTrigger);

			var dictionaryTap = new TapGestureRecognizer();
			dictionaryTap.Tapped += TapGestureRecognizer_OnTapped;
			DictionaryButton.GestureRecognizers.Add(dictionaryTap);
			Children.Add(DictionaryButton);

			var buttonIcon = new SvgCachedImage
			{
				VerticalOptions = LayoutOptions.Center,
				Aspect = Aspect.AspectFill
			};
			buttonIcon.SetBinding(VisualElement.HeightRequestProperty, new Binding("ButtonIconHeight", source: this));
			buttonIcon.SetBinding(VisualElement.WidthRequestProperty, new Binding("ButtonIconWidth", source: this));
			buttonIcon.SetBinding(SvgCachedImage.SourceProperty, new Binding("ButtonIcon", converter: FindResource<IValueConverter>("ImageSourceConverter"), source: this));

			var buttonTap = new TapGestureRecognizer();
			buttonTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ButtonCommand", source: this));

			var buttonView = new ContentView
			{
				Padding = new Thickness(16, 0, 0, 0),
				BackgroundColor = Color.Transparent,
				Content = buttonIcon
			};
			Grid.SetColumn(buttonView, 3);
			Grid.SetRow(buttonView, 0);
			Grid.SetRowSpan(buttonView, 2);
			buttonView.SetBinding(VisualElement.IsVisibleProperty, new Binding("ButtonIcon", converter: FindResource<IValueConverter>("StringIsNotNullOrEmptyConverter"), source: this));
			buttonView.GestureRecognizers.Add(buttonTap);
			Children.Add(buttonView);
		}

		private ImageSource ProvideSvgSource(BindableObject target, string source)
		{
			var extension = new SvgSourceExtension { Source = source };
			return (ImageSource)((IMarkupExtension)extension).ProvideValue(CreateServiceProvider(target, SvgCachedImage.SourceProperty));
		}

		private IServiceProvider CreateServiceProvider(BindableObject target, BindableProperty property)
		{
			var serviceProvider = new XamlServiceProvider();
			serviceProvider.Add(typeof(IProvideValueTarget), new SimpleValueTargetProvider(new object[] { target, this }, property, null));
			return serviceProvider;
		}

		private static T FindResource<T>(string key)
		{
			// A missing key yields default(T) instead of throwing, but a value of another type
			// throws on the cast.
			return Application.Current.Resources.TryGetValue(key, out var value) ? (T)value : default(T);
		}
	}
}
