#pragma warning disable 1591

namespace NorbeVio.Controls.Form.ItemPicker {
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ListItemView : global::Xamarin.Forms.Grid {

    public static Xamarin.Forms.BindableProperty LabelPathProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: "LabelPath",
            returnType: typeof(string),
            declaringType: typeof(ListItemView),
            defaultValue: string.Empty,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            coerceValue: (bindable, value) => ((ListItemView)bindable).EvaluateLabelPathChange((string)value));

    public static Xamarin.Forms.BindableProperty DescriptionPathProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: "DescriptionPath",
            returnType: typeof(string),
            declaringType: typeof(ListItemView),
            defaultValue: string.Empty,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            coerceValue: (bindable, value) => ((ListItemView)bindable).EvaluateDescriptionPathChange((string)value));

    public static Xamarin.Forms.BindableProperty IconPathProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: "IconPath",
            returnType: typeof(string),
            declaringType: typeof(ListItemView),
            defaultValue: string.Empty,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            coerceValue: (bindable, value) => ((ListItemView)bindable).EvaluateIconPathChange((string)value));

    public static Xamarin.Forms.BindableProperty SearchTextProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: "SearchText",
            returnType: typeof(string),
            declaringType: typeof(ListItemView),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            coerceValue: (bindable, value) => ((ListItemView)bindable).EvaluateSearchTextChange((string)value));

        public string LabelPath {
            get {
                return ((string)(this.GetValue(LabelPathProperty)));
            }
            set {
                this.SetValue(LabelPathProperty, value);
            }
        }
        
        public string DescriptionPath {
            get {
                return ((string)(this.GetValue(DescriptionPathProperty)));
            }
            set {
                this.SetValue(DescriptionPathProperty, value);
            }
        }
        
        public string IconPath {
            get {
                return ((string)(this.GetValue(IconPathProperty)));
            }
            set {
                this.SetValue(IconPathProperty, value);
            }
        }
        
        public string SearchText {
            get {
                return ((string)(this.GetValue(SearchTextProperty)));
            }
            set {
                this.SetValue(SearchTextProperty, value);
            }
        }

        readonly global::NorbeVio.Converters.StringHighlightingConverter _highlightConverter = new global::NorbeVio.Converters.StringHighlightingConverter();

        global::NorbeVio.Core.Helpers.ThrottleHelper _refreshThrottleHelper = new global::NorbeVio.Core.Helpers.ThrottleHelper();

        string _lastUsedSearchText = string.Empty;

        public ListItemView()
        {
            InitializeComponent();
        }

        object EvaluateLabelPathChange(string propertyName)
        {
            if (!string.IsNullOrEmpty(propertyName))
            {
                LabelField.SetBinding(Xamarin.Forms.Label.FormattedTextProperty, new Xamarin.Forms.Binding(propertyName, Xamarin.Forms.BindingMode.Default, _highlightConverter, _lastUsedSearchText));
            }

            return propertyName;
        }

        object EvaluateDescriptionPathChange(string propertyName)
        {
            if (!string.IsNullOrEmpty(propertyName))
            {
                DescriptionField.SetBinding(Xamarin.Forms.Label.FormattedTextProperty, new Xamarin.Forms.Binding(propertyName, Xamarin.Forms.BindingMode.Default, _highlightConverter, _lastUsedSearchText));
            }

            return propertyName;
        }

        object EvaluateIconPathChange(string propertyName)
        {
            if (!string.IsNullOrEmpty(propertyName))
            {
                IconField.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Xamarin.Forms.Binding(propertyName, Xamarin.Forms.BindingMode.Default, new NorbeVio.Converters.CustomSvgConverter()));
            }

            return propertyName;
        }

        object EvaluateSearchTextChange(string value)
        {
            value = value ?? string.Empty;

            _refreshThrottleHelper.Throttle(task =>
            {
                if (!string.Equals(value, _lastUsedSearchText, System.StringComparison.OrdinalIgnoreCase))
                {
                    _lastUsedSearchText = value;

                    NorbeVio.Core.Helpers.ThreadHelper.BeginInvokeOnMainThread(() =>
                    {
                        if (!string.IsNullOrEmpty(this.LabelPath))
                        {
                            var labelWatch = NorbeVio.Core.Helpers.StopWatchHelper.Start();

                            LabelField.SetBinding(Xamarin.Forms.Label.FormattedTextProperty, new Xamarin.Forms.Binding(this.LabelPath, Xamarin.Forms.BindingMode.Default, _highlightConverter, value));

                            NorbeVio.Core.Helpers.StopWatchHelper.Stop(labelWatch, "LabelField.SetBinding", true);
                        }

                        if (!string.IsNullOrEmpty(this.DescriptionPath))
                        {
                            DescriptionField.SetBinding(Xamarin.Forms.Label.FormattedTextProperty, new Xamarin.Forms.Binding(this.DescriptionPath, Xamarin.Forms.BindingMode.Default, _highlightConverter, value));
                        }
                    });
                }
            }, 500);

            return value;
        }
    }
}

#pragma warning restore 1591
