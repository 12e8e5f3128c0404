/*
 * Builds one list row in code: an eight-row, seven-column grid of labels and SVG icons bound to
 * the row's binding context, with boolean paths showing or hiding each optional part. Resources
 * are looked up in the grid's own dictionary before the application's, so the local icon style is
 * added before any icon is created. Tapping the row or its right-hand column invokes bound
 * commands.
 */
using FFImageLoading.Svg.Forms;
using NorbeVio.Extensions;
using NorbeVio.Resource.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.HoursAndCostsList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HoursAndCostsListItemView : Grid
    {
        public HoursAndCostsListItemView()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            var smallIconStyle = new Style(typeof(SvgCachedImage))
            {
                BasedOn = (Style)this.GetStaticResource("SmallIconSizeStyle")
            };
            smallIconStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = this.GetStaticResource("SmallRightOffset") });
            this.Resources = new ResourceDictionary();
            this.Resources.Add("HCSmallIconStyle", smallIconStyle);

            this.Style = (Style)this.GetStaticResource("ListItemGridStyle");

            this.RowDefinitions.Add(new RowDefinition { Height = (GridLength)this.GetStaticResource("GridPaddingRowSize") });
            this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            this.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            this.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            this.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            this.RowDefinitions.Add(new RowDefinition { Height = (GridLength)this.GetStaticResource("GridPaddingRowSize") });
            this.RowDefinitions.Add(new RowDefinition { Height = (GridLength)this.GetStaticResource("HorizontalSeparatorRowSize") });

            this.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)this.GetStaticResource("GridPaddingColumnSize") });
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)this.GetStaticResource("ContextMenuButtonSize") });

            var itemTapGesture = new TapGestureRecognizer();
            itemTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "ItemTappedCommand");
            this.GestureRecognizers.Add(itemTapGesture);

            var lockIcon = this.CreateSmallIcon(ListItem.ListItemHCLock, "IsLockedIconVisible");
            Grid.SetColumn(lockIcon, 1);
            Grid.SetRow(lockIcon, 1);
            Grid.SetRowSpan(lockIcon, 6);
            lockIcon.VerticalOptions = LayoutOptions.CenterAndExpand;
            lockIcon.HorizontalOptions = LayoutOptions.CenterAndExpand;
            this.Children.Add(lockIcon);

            var moveFailedIcon = this.CreateSmallIcon(ListItem.ListItemChecklistHasMandatoryPoints, "IsMoveToOrderFailedVisible");
            Grid.SetColumn(moveFailedIcon, 1);
            Grid.SetRow(moveFailedIcon, 1);
            Grid.SetRowSpan(moveFailedIcon, 6);
            moveFailedIcon.VerticalOptions = LayoutOptions.CenterAndExpand;
            moveFailedIcon.HorizontalOptions = LayoutOptions.CenterAndExpand;
            this.Children.Add(moveFailedIcon);

            var dateRow = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
            Grid.SetColumn(dateRow, 2);
            Grid.SetRow(dateRow, 1);
            var dateLabel = this.CreateLabel("SmallRegularFontLabelStyle", "Date");
            dateLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
            dateRow.Children.Add(dateLabel);
            dateRow.Children.Add(this.CreateSmallIcon(ListItem.ListItemHCInfo, "IsInfoVisible"));
            dateRow.Children.Add(this.CreateSmallIcon(ListItem.ListItemHCExternalVoucher, "IsExternalVoucherVisible"));
            dateRow.Children.Add(this.CreateSmallIcon(ListItem.ListItemHCSigned, "IsSignedVisible"));
            dateRow.Children.Add(this.CreateSmallIcon(ListItem.ListItemHCTravellog, "IsTravelLogVisible"));
            dateRow.Children.Add(this.CreateSmallIcon(ListItem.ListItemHCSignable, "IsSignableVisible"));
            this.Children.Add(dateRow);

            var costRow = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
            Grid.SetColumn(costRow, 2);
            Grid.SetRow(costRow, 2);
            var costLabel = this.CreateLabel("SmallMediumFontLabelStyle", "Cost");
            costLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
            costRow.Children.Add(costLabel);
            var quantityLabel = this.CreateLabel("SmallMediumFontLabelStyle", "Quantity");
            quantityLabel.Margin = (Thickness)this.GetStaticResource("SmallRightOffset");
            quantityLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
            quantityLabel.LineBreakMode = LineBreakMode.WordWrap;
            costRow.Children.Add(quantityLabel);
            this.Children.Add(costRow);

            var incomeCategoryLabel = this.CreateLabel("SmallRegularFontLabelStyle", "IncomeCategory");
            Grid.SetColumn(incomeCategoryLabel, 2);
            Grid.SetRow(incomeCategoryLabel, 3);
            incomeCategoryLabel.SetBinding(VisualElement.IsVisibleProperty, "IsIncomeCategoryVisible");
            this.Children.Add(incomeCategoryLabel);

            var employeeRow = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
            Grid.SetColumn(employeeRow, 2);
            Grid.SetRow(employeeRow, 4);
            var employeeLabel = this.CreateLabel("SmallRegularFontLabelStyle", "Employee");
            employeeLabel.SetBinding(VisualElement.IsVisibleProperty, "IsEmployeeVisible");
            employeeLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
            employeeRow.Children.Add(employeeLabel);
            var rateLabel = this.CreateLabel("SmallRegularFontLabelStyle", "Rate");
            rateLabel.Margin = (Thickness)this.GetStaticResource("SmallRightOffset");
            rateLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
            rateLabel.LineBreakMode = LineBreakMode.WordWrap;
            rateLabel.SetBinding(VisualElement.IsVisibleProperty, "IsRateVisible");
            employeeRow.Children.Add(rateLabel);
            this.Children.Add(employeeRow);

            var equipmentLabel = this.CreateLabel("SmallRegularFontLabelStyle", "Equipment");
            Grid.SetColumn(equipmentLabel, 2);
            Grid.SetRow(equipmentLabel, 5);
            equipmentLabel.SetBinding(VisualElement.IsVisibleProperty, "IsEquipmentVisible");
            this.Children.Add(equipmentLabel);

            var timeInfoSeparator = new BoxView { Style = (Style)this.GetStaticResource("VerticalSeparator") };
            Grid.SetRow(timeInfoSeparator, 0);
            Grid.SetColumn(timeInfoSeparator, 3);
            Grid.SetRowSpan(timeInfoSeparator, 8);
            timeInfoSeparator.SetBinding(VisualElement.IsVisibleProperty, "IsTimeInfoVisible");
            this.Children.Add(timeInfoSeparator);

            var timeInfo = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetColumn(timeInfo, 4);
            Grid.SetRow(timeInfo, 1);
            Grid.SetRowSpan(timeInfo, 4);
            timeInfo.SetBinding(VisualElement.IsVisibleProperty, "IsTimeInfoVisible");
            timeInfo.Children.Add(new BoxView { WidthRequest = 4, BackgroundColor = Color.Transparent });
            var timeInfoIcon = new SvgCachedImage
            {
                Style = (Style)this.GetStaticResource("SmallIconSizeStyle"),
                VerticalOptions = LayoutOptions.Start,
                Source = CreateSvgSource(ListItem.ListItemHCTimeInfo)
            };
            timeInfo.Children.Add(timeInfoIcon);
            var timeLabels = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = (Thickness)this.GetStaticResource("SmallRightOffset"),
                Spacing = 0
            };
            var startDateLabel = this.CreateLabel("ExtraSmallRegularFontLabelStyle", "StartDate");
            startDateLabel.HorizontalTextAlignment = TextAlignment.End;
            startDateLabel.SetBinding(VisualElement.IsVisibleProperty, "IsStartDateVisible");
            timeLabels.Children.Add(startDateLabel);
            timeLabels.Children.Add(new BoxView { HeightRequest = 4, BackgroundColor = Color.Transparent });
            var finishDateLabel = this.CreateLabel("ExtraSmallRegularFontLabelStyle", "FinishDate");
            finishDateLabel.HorizontalTextAlignment = TextAlignment.End;
            finishDateLabel.SetBinding(VisualElement.IsVisibleProperty, "IsStopDateVisible");
            timeLabels.Children.Add(finishDateLabel);
            timeInfo.Children.Add(timeLabels);
            this.Children.Add(timeInfo);

            var contextMenuSeparator = new BoxView { Style = (Style)this.GetStaticResource("VerticalSeparator") };
            Grid.SetRow(contextMenuSeparator, 0);
            Grid.SetColumn(contextMenuSeparator, 5);
            Grid.SetRowSpan(contextMenuSeparator, 8);
            this.Children.Add(contextMenuSeparator);

            var contextMenuView = new ContentView { BackgroundColor = Color.Transparent };
            Grid.SetColumn(contextMenuView, 6);
            Grid.SetRow(contextMenuView, 0);
            Grid.SetRowSpan(contextMenuView, 8);
            ContextMenuButton = new SvgCachedImage { StyleId = "ContextMenuButton" };
            var contextMenuTapGesture = new TapGestureRecognizer { CommandParameter = ContextMenuButton };
            contextMenuTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "ContextMenuCommand");
            contextMenuView.GestureRecognizers.Add(contextMenuTapGesture);
            ContextMenuButton.Style = (Style)this.GetStaticResource("ContextMenuImageStyle");
            contextMenuView.Content = ContextMenuButton;
            this.Children.Add(contextMenuView);

            var bottomSeparator = new BoxView { Style = (Style)this.GetStaticResource("HorizontalSeparator") };
            Grid.SetRow(bottomSeparator, 7);
            Grid.SetColumn(bottomSeparator, 0);
            Grid.SetColumnSpan(bottomSeparator, 7);
            this.Children.Add(bottomSeparator);
        }

        private SvgCachedImage CreateSmallIcon(string source, string visibilityPath)
        {
            var icon = new SvgCachedImage
            {
                Style = (Style)this.GetStaticResource("HCSmallIconStyle"),
                Source = CreateSvgSource(source)
            };
            icon.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            return icon;
        }

        private Label CreateLabel(string styleKey, string textPath)
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, textPath);
            label.Style = (Style)this.GetStaticResource(styleKey);
            return label;
        }

        private static ImageSource CreateSvgSource(string source)
        {
            return (ImageSource)((IMarkupExtension)new SvgSourceExtension { Source = source }).ProvideValue(null);
        }

        private object GetStaticResource(string key)
        {
            // Local keys win, so HCSmallIconStyle resolves here. Any other key falls back to the
            // application dictionary, whose indexer throws when the key is absent.
            if (this.Resources != null && this.Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
