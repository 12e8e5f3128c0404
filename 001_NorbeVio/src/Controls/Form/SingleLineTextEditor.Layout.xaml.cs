/*
 * Builds the single-line editor's visual tree in code: a two-row, five-column grid holding an
 * icon, the text entry, a title, an underline, a validation warning, a dictionary button and an
 * action button. Nearly all children bind to this control's own properties. When the title is
 * hidden, converters move the entry and underline from row 1 to row 0, spanning both rows. Styles
 * and colours come from the application resources, which must be loaded before this runs.
 */
using System;
using System.Collections.Generic;
using FFImageLoading.Svg.Forms;
using NorbeVio.Behaviors;
using NorbeVio.Bll.Managers;
using NorbeVio.Converters;
using NorbeVio.Core.Enums;
using NorbeVio.Core.Extensions;
using NorbeVio.Extensions;
using NorbeVio.Services;
using Microsoft.AppCenter.Crashes;
using Syncfusion.SfSchedule.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using Page = Xamarin.Forms.Page;
using Entry = Xamarin.Forms.Entry;
using VisualElement = Xamarin.Forms.VisualElement;
using Application = Xamarin.Forms.Application;
using CachedImage = FFImageLoading.Forms.CachedImage;

namespace NorbeVio.Controls.Form {
    /// <summary>
    /// Class for editor with one line.
    /// </summary>
    public partial class SingleLineTextEditor : ContentView {
        private SingleLineTextEditor Layout;
        private BorderlessEntry Editor;
        private Label TitleLabel;
        private SvgCachedImage DictionaryButton;

        private void InitializeComponent() {
            Layout = this;

            var editorRowConverter = new BooleanSwitchConverter {
                TrueValue = "1",
                FalseValue = "0"
            };
            var editorRowSpanConverter = new BooleanSwitchConverter {
                TrueValue = "1",
                FalseValue = "2"
            };

            HeightRequest = Resource<double>("ControlHeight");
            BackgroundColor = Resource<Color>("WhiteBackgroundColor");
            Padding = new Thickness(16d, 0d);

            var grid = new Grid {
                Style = Resource<Style>("FormGridStyle"),
                RowSpacing = 0d,
                ColumnSpacing = 0d,
                VerticalOptions = LayoutOptions.Center
            };
            grid.Resources = new ResourceDictionary {
                { "EditorRowConverter", editorRowConverter },
                { "EditorRowSpanConverter", editorRowSpanConverter }
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            TitleLabel = new Label();
            Editor = new BorderlessEntry();
            DictionaryButton = new SvgCachedImage();

            // Leading icon
            var iconImage = new SvgCachedImage {
                Margin = new Thickness(0d, 0d, 8d, 0d),
                Style = Resource<Style>("MediumIconSizeStyle"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(iconImage, 0);
            Grid.SetRowSpan(iconImage, 2);
            Grid.SetColumn(iconImage, 0);
            iconImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasIconSource", source: this));
            iconImage.SetBinding(CachedImage.SourceProperty,
                new Binding("IconSource", converter: Resource<IValueConverter>("ImageSourceConverter"), source: this));
            grid.Children.Add(iconImage);

            // Text entry
            Editor.SetBinding(Grid.RowProperty, new Binding("IsVisible", converter: editorRowConverter, source: TitleLabel));
            Editor.SetBinding(Grid.RowSpanProperty, new Binding("IsVisible", converter: editorRowSpanConverter, source: TitleLabel));
            Grid.SetColumn(Editor, 1);
            Editor.SetBinding(Entry.TextProperty, new Binding("Text", source: this));
            Editor.SetBinding(Entry.PlaceholderProperty, new Binding("Placeholder", source: this));
            Editor.SetBinding(Entry.IsPasswordProperty, new Binding("IsPassword", source: this));
            Editor.TextColor = Resource<Color>("BaseTextColor");
            Editor.PlaceholderColor = Resource<Color>("GrayTextColor");
            Editor.FontSize = Resource<double>("EditorFontSize");
            Editor.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEnabled", source: this));
            Editor.SetBinding(InputView.MaxLengthProperty, new Binding("MaxLength", source: this));
            Editor.VerticalOptions = LayoutOptions.Center;
            Editor.SetBinding(Entry.ReturnCommandProperty, new Binding("EnterKeyCommand", source: this));

            var textChangedBehavior = new EventToCommandBehavior();
            textChangedBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "TextChanged");
            textChangedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("TextChangedCommand", source: this));
            Editor.Behaviors.Add(textChangedBehavior);

            var disabledTrigger = new DataTrigger(typeof(BorderlessEntry)) {
                Binding = new Binding("IsEnabled", source: this),
                Value = false
            };
            disabledTrigger.Setters.Add(new Setter {
                Property = Entry.TextColorProperty,
                Value = Resource<Color>("GrayTextColor")
            });
            Editor.Triggers.Add(disabledTrigger);
            grid.Children.Add(Editor);

            // Title
            Grid.SetRow(TitleLabel, 0);
            Grid.SetColumn(TitleLabel, 1);
            Grid.SetColumnSpan(TitleLabel, 2);
            TitleLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Label", source: this));
            TitleLabel.TextColor = Resource<Color>("GrayTextColor");
            TitleLabel.Style = Resource<Style>("ValueEditorTitleStyle");
            TitleLabel.FontSize = Resource<double>("SmallFontSize");
            TitleLabel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Label", converter: Resource<IValueConverter>("StringIsNotNullOrEmptyConverter"), source: this));
            grid.Children.Add(TitleLabel);

            // Underline
            var underline = new BoxView {
                HeightRequest = 1d,
                Margin = new Thickness(0d),
                BackgroundColor = Resource<Color>("GrayBackgroundColor"),
                VerticalOptions = LayoutOptions.End
            };
            underline.SetBinding(Grid.RowProperty, new Binding("IsVisible", converter: editorRowConverter, source: TitleLabel));
            underline.SetBinding(Grid.RowSpanProperty, new Binding("IsVisible", converter: editorRowSpanConverter, source: TitleLabel));
            Grid.SetColumn(underline, 1);
            Grid.SetColumnSpan(underline, 2);
            underline.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEnabled", source: this));
            grid.Children.Add(underline);

            // Validation warning
            var warningImage = new SvgCachedImage();
            Grid.SetRow(warningImage, 0);
            Grid.SetRowSpan(warningImage, 2);
            Grid.SetColumn(warningImage, 2);
            warningImage.Source = SvgSource(NorbeVio.Resource.Graphics.Controls.ValidationWarning, warningImage);
            warningImage.Margin = new Thickness(16d, 0d, 0d, 0d);
            warningImage.Style = Resource<Style>("SmallIconSizeStyle");
            warningImage.VerticalOptions = LayoutOptions.Center;
            var warningVisibility = new NorbeVio.Extensions.MultiBinding {
                Converter = Resource<NorbeVio.Extensions.IMultiValueConverter>("MultiBoolConverter")
            };
            warningVisibility.Bindings.Add(new Binding("IsInvalid", source: this));
            warningVisibility.Bindings.Add(new Binding("IsEnabled", source: this));
            Binding warningBinding = ((IMarkupExtension<Binding>)warningVisibility)
                .ProvideValue(new ValueTargetProvider(warningImage, VisualElement.IsVisibleProperty));
            warningImage.SetBinding(VisualElement.IsVisibleProperty, warningBinding);
            grid.Children.Add(warningImage);

            // Dictionary button
            Grid.SetRow(DictionaryButton, 0);
            Grid.SetRowSpan(DictionaryButton, 2);
            Grid.SetColumn(DictionaryButton, 3);
            DictionaryButton.Style = Resource<Style>("MediumIconSizeStyle");
            DictionaryButton.Source = SvgSource(NorbeVio.Resource.Graphics.Controls.Dictionary, DictionaryButton);
            DictionaryButton.Margin = new Thickness(16d, 0d, 0d, 0d);
            DictionaryButton.VerticalOptions = LayoutOptions.Center;
            var noDictionaryTrigger = new DataTrigger(typeof(SvgCachedImage)) {
                Binding = new Binding("DictionaryType", source: this),
                Value = DictionaryType.None
            };
            noDictionaryTrigger.Setters.Add(new Setter {
                Property = VisualElement.IsVisibleProperty,
                Value = false
            });
            DictionaryButton.Triggers.Add(noDictionaryTrigger);
            var dictionaryTap = new TapGestureRecognizer();
            dictionaryTap.Tapped += OnDictionaryButtonTapped;
            DictionaryButton.GestureRecognizers.Add(dictionaryTap);
            grid.Children.Add(DictionaryButton);

            // Action button
            var actionButton = new SvgCachedImage();
            Grid.SetRow(actionButton, 0);
            Grid.SetRowSpan(actionButton, 2);
            Grid.SetColumn(actionButton, 4);
            actionButton.Style = Resource<Style>("MediumIconSizeStyle");
            actionButton.SetBinding(CachedImage.SourceProperty,
                new Binding("ButtonIconSource", converter: Resource<IValueConverter>("ImageSourceConverter"), source: this));
            actionButton.Margin = new Thickness(16d, 0d, 0d, 0d);
            actionButton.VerticalOptions = LayoutOptions.Center;
            actionButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasButton", source: this));
            var actionTap = new TapGestureRecognizer();
            actionTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ButtonCommand", source: this));
            actionButton.GestureRecognizers.Add(actionTap);
            grid.Children.Add(actionButton);

            Content = grid;
        }

        /// <summary>
        /// A resource of the wrong type fails here with a cast exception.
        /// </summary>
        private static T Resource<T>(string key) {
            return (T)Application.Current.Resources[key];
        }

        private static ImageSource SvgSource(string source, BindableObject target) {
            var extension = new SvgSourceExtension { Source = source };
            return (ImageSource)((IMarkupExtension)extension)
                .ProvideValue(new ValueTargetProvider(target, CachedImage.SourceProperty));
        }

        /// <summary>
        /// Gives markup extensions their target object and property, and returns null for any other
        /// service.
        /// </summary>
        private sealed class ValueTargetProvider : IServiceProvider, IProvideValueTarget {
            public ValueTargetProvider(object targetObject, object targetProperty) {
                TargetObject = targetObject;
                TargetProperty = targetProperty;
            }

            public object TargetObject { get; }

            public object TargetProperty { get; }

            public object GetService(Type serviceType) {
                return serviceType == typeof(IProvideValueTarget) ? this : null;
            }
        }
    }
}
