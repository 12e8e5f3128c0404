/*
 * Builds an order-list row in code: an eight-column, nine-row grid bound to the item's data, whose
 * last column's width follows ShowContextMenu.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using NorbeVio.Converters;
using NorbeVio.Extensions;
using NorbeVio.Resource.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.OrderList
{
	public partial class OrderListItemTemplate : Grid
	{
		private Grid LayoutRoot;
		private SvgCachedImage ContextMenuButton;

		private void InitializeComponent()
		{
			LayoutRoot = this;

			var contextMenuWidthConverter = new BooleanSwitchConverter
			{
				TrueValue = GetStaticResource("ContextMenuButtonSize"),
				FalseValue = GetStaticResource("ContextMenuZeroSize")
			};
			var resources = new ResourceDictionary();
			resources.Add("ContextMenuWidthConverter", contextMenuWidthConverter);
			Resources = resources;

			var imageSourceConverter = (IValueConverter)GetStaticResource("ImageSourceConverter");

			AutomationId = "ListItem";
			Style = (Style)GetStaticResource("ListItemGridStyle");

			// Columns
			ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)GetStaticResource("GridPaddingColumnSize") });
			var firstColumn = new ColumnDefinition();
			firstColumn.SetBinding(ColumnDefinition.WidthProperty, new Binding("FirstColumnGridWidth"));
			ColumnDefinitions.Add(firstColumn);
			ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8) });
			ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
			ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(72) });
			ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(9) });
			var contextMenuColumn = new ColumnDefinition();
			contextMenuColumn.SetBinding(ColumnDefinition.WidthProperty,
				new Binding("ShowContextMenu", converter: contextMenuWidthConverter, source: this));
			ColumnDefinitions.Add(contextMenuColumn);

			// Rows
			RowDefinitions.Add(new RowDefinition { Height = (GridLength)GetStaticResource("GridPaddingRowSize") });
			RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			RowDefinitions.Add(new RowDefinition { Height = (GridLength)GetStaticResource("GridPaddingRowSize") });
			RowDefinitions.Add(new RowDefinition { Height = (GridLength)GetStaticResource("HorizontalSeparatorRowSize") });

			var itemTapGesture = new TapGestureRecognizer();
			itemTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ItemTappedCommand"));
			GestureRecognizers.Add(itemTapGesture);

			// Order status icon
			var statusImage = new SvgCachedImage();
			Grid.SetColumn(statusImage, 1);
			Grid.SetRow(statusImage, 1);
			Grid.SetRowSpan(statusImage, 6);
			statusImage.Style = (Style)GetStaticResource("SmallIconSizeStyle");
			statusImage.SetBinding(CachedImage.SourceProperty, new Binding("OrderStatusIcon", converter: imageSourceConverter));
			statusImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsOrderStatusVisible"));
			statusImage.Margin = (Thickness)GetStaticResource("SmallRightOffset");
			statusImage.VerticalOptions = LayoutOptions.Center;
			Children.Add(statusImage);

			// Header line
			var headerStack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Spacing = 0
			};
			Grid.SetRow(headerStack, 1);
			Grid.SetColumn(headerStack, 2);

			var orderTypeImage = new SvgCachedImage();
			orderTypeImage.Style = (Style)GetStaticResource("SmallIconSizeStyle");
			orderTypeImage.SetBinding(CachedImage.SourceProperty, new Binding("OrderTypeIcon", converter: imageSourceConverter));
			orderTypeImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsOrderTypeIconVisible"));
			orderTypeImage.Margin = (Thickness)GetStaticResource("SmallRightOffset");
			headerStack.Children.Add(orderTypeImage);

			var orderNameLabel = new Label();
			orderNameLabel.Style = (Style)GetStaticResource("SmallRegularFontLabelStyle");
			orderNameLabel.SetBinding(Label.FormattedTextProperty, new Binding("OrderName.Markup"));
			orderNameLabel.LineBreakMode = LineBreakMode.WordWrap;
			orderNameLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsOrderNameAndNumberVisible"));
			orderNameLabel.Margin = (Thickness)GetStaticResource("SmallRightOffset");
			headerStack.Children.Add(orderNameLabel);

			var priorityImage = new SvgCachedImage();
			priorityImage.Style = (Style)GetStaticResource("SmallIconSizeStyle");
			priorityImage.SetBinding(CachedImage.SourceProperty, new Binding("PriorityIcon", converter: imageSourceConverter));
			priorityImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPriorityIconVisible"));
			headerStack.Children.Add(priorityImage);

			var priorityLabel = new Label();
			priorityLabel.Style = (Style)GetStaticResource("SmallRegularFontLabelStyle");
			priorityLabel.SetBinding(Label.FormattedTextProperty, new Binding("PriorityText.Markup"));
			priorityLabel.LineBreakMode = LineBreakMode.WordWrap;
			priorityLabel.SetBinding(VisualElement.IsVisibleProperty,
				new Binding("PriorityText", converter: (IValueConverter)GetStaticResource("StringIsNotNullOrEmptyConverter")));
			priorityLabel.Margin = (Thickness)GetStaticResource("SmallRightOffset");
			headerStack.Children.Add(priorityLabel);

			var requisitionLabel = new Label();
			requisitionLabel.Style = (Style)GetStaticResource("SmallRegularFontLabelStyle");
			requisitionLabel.SetBinding(Label.FormattedTextProperty, new Binding("Requisition.Markup"));
			requisitionLabel.LineBreakMode = LineBreakMode.WordWrap;
			requisitionLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
			headerStack.Children.Add(requisitionLabel);

			var messagesImage = new SvgCachedImage();
			messagesImage.Style = (Style)GetStaticResource("SmallIconSizeStyle");
			messagesImage.Source = (ImageSource)new SvgSourceExtension { Source = ListItem.ListItemMessagesSmall }.ProvideValue(null);
			messagesImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsMessagesExist"));
			var messagesTapGesture = new TapGestureRecognizer();
			messagesTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("NoteMessageCommand"));
			messagesTapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Message"));
			messagesImage.GestureRecognizers.Add(messagesTapGesture);
			headerStack.Children.Add(messagesImage);

			Children.Add(headerStack);

			// Equipment
			var equipmentStack = new StackLayout { Orientation = StackOrientation.Horizontal };
			Grid.SetRow(equipmentStack, 2);
			Grid.SetColumn(equipmentStack, 2);
			equipmentStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEquipmentVisible"));

			var equipmentImage = new SvgCachedImage();
			equipmentImage.Style = (Style)GetStaticResource("SmallIconSizeStyle");
			equipmentImage.SetBinding(CachedImage.SourceProperty, new Binding("EquipmentIcon", converter: imageSourceConverter));
			equipmentStack.Children.Add(equipmentImage);

			var equipmentLabel = new Label();
			equipmentLabel.Style = (Style)GetStaticResource("SmallItalicFontLabelStyle");
			equipmentLabel.SetBinding(Label.FormattedTextProperty, new Binding("EquipmentName.Markup"));
			equipmentStack.Children.Add(equipmentLabel);

			Children.Add(equipmentStack);

			// Description
			var descriptionLabel = new Label();
			Grid.SetRow(descriptionLabel, 3);
			Grid.SetColumn(descriptionLabel, 2);
			descriptionLabel.Style = (Style)GetStaticResource("SmallItalicFontLabelStyle");
			descriptionLabel.SetBinding(Label.TextProperty, new Binding("Description"));
			descriptionLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDescriptionVisible"));
			Children.Add(descriptionLabel);

			// Customer
			var customerNameLabel = new Label();
			Grid.SetRow(customerNameLabel, 4);
			Grid.SetColumn(customerNameLabel, 2);
			customerNameLabel.Style = (Style)GetStaticResource("SmallMediumFontLabelStyle");
			customerNameLabel.SetBinding(Label.FormattedTextProperty, new Binding("CustomerName.Markup"));
			customerNameLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsCustomerNameVisible"));
			Children.Add(customerNameLabel);

			var customerAddressLabel = new Label();
			Grid.SetRow(customerAddressLabel, 5);
			Grid.SetColumn(customerAddressLabel, 2);
			customerAddressLabel.Style = (Style)GetStaticResource("SmallRegularFontLabelStyle");
			customerAddressLabel.VerticalTextAlignment = TextAlignment.Start;
			customerAddressLabel.LineBreakMode = LineBreakMode.WordWrap;
			customerAddressLabel.SetBinding(Label.FormattedTextProperty, new Binding("CustomerAddress.Markup"));
			Children.Add(customerAddressLabel);

			// Event info
			var eventStack = new StackLayout { Orientation = StackOrientation.Horizontal };
			Grid.SetRow(eventStack, 6);
			Grid.SetColumn(eventStack, 2);
			eventStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEventInfoVisible"));

			var eventStatusImage = new SvgCachedImage();
			eventStatusImage.Style = (Style)GetStaticResource("SmallIconSizeStyle");
			eventStatusImage.SetBinding(CachedImage.SourceProperty, new Binding("EventStatusIcon"));
			eventStack.Children.Add(eventStatusImage);

			var eventInfoLabel = new Label();
			eventInfoLabel.Style = (Style)GetStaticResource("SmallItalicFontLabelStyle");
			eventInfoLabel.SetBinding(Label.TextProperty, new Binding("EventInfo"));
			eventStack.Children.Add(eventInfoLabel);

			Children.Add(eventStack);

			var datesSeparator = new BoxView();
			Grid.SetColumn(datesSeparator, 4);
			Grid.SetRow(datesSeparator, 0);
			Grid.SetRowSpan(datesSeparator, 8);
			datesSeparator.Style = (Style)GetStaticResource("VerticalSeparator");
			Children.Add(datesSeparator);

			// Dates
			var datesStack = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				Spacing = 0
			};
			Grid.SetColumn(datesStack, 5);
			Grid.SetRow(datesStack, 1);
			Grid.SetRowSpan(datesStack, 6);
			datesStack.Margin = (Thickness)GetStaticResource("SmallLeftOffset");

			var startDateLabel = new Label();
			startDateLabel.Style = (Style)GetStaticResource("ExtraSmallRegularFontLabelStyle");
			startDateLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
			startDateLabel.SetBinding(Label.FormattedTextProperty, new Binding("StartDateString.Markup"));
			startDateLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("AreDatesVisible"));
			datesStack.Children.Add(startDateLabel);

			var startTimeLabel = new Label();
			startTimeLabel.Style = (Style)GetStaticResource("ExtraSmallRegularFontLabelStyle");
			startTimeLabel.HorizontalOptions = LayoutOptions.End;
			startTimeLabel.SetBinding(Label.FormattedTextProperty, new Binding("StartTimeString.Markup"));
			startTimeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("AreDatesVisible"));
			datesStack.Children.Add(startTimeLabel);

			datesStack.Children.Add(new BoxView
			{
				HeightRequest = 8,
				BackgroundColor = Color.Transparent
			});

			var endDateLabel = new Label();
			endDateLabel.Style = (Style)GetStaticResource("ExtraSmallRegularFontLabelStyle");
			endDateLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
			endDateLabel.SetBinding(Label.FormattedTextProperty, new Binding("EndDateString.Markup"));
			endDateLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("AreDatesVisible"));
			datesStack.Children.Add(endDateLabel);

			var endTimeLabel = new Label();
			endTimeLabel.Style = (Style)GetStaticResource("ExtraSmallRegularFontLabelStyle");
			endTimeLabel.HorizontalOptions = LayoutOptions.End;
			endTimeLabel.SetBinding(Label.FormattedTextProperty, new Binding("EndTimeString.Markup"));
			endTimeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("AreDatesVisible"));
			datesStack.Children.Add(endTimeLabel);

			Children.Add(datesStack);

			var contextMenuSeparator = new BoxView();
			Grid.SetColumn(contextMenuSeparator, 6);
			Grid.SetRow(contextMenuSeparator, 0);
			Grid.SetRowSpan(contextMenuSeparator, 9);
			contextMenuSeparator.Style = (Style)GetStaticResource("VerticalSeparator");
			contextMenuSeparator.Margin = (Thickness)GetStaticResource("SmallLeftOffset");
			Children.Add(contextMenuSeparator);

			// Context menu
			var contextMenuButton = new SvgCachedImage();
			ContextMenuButton = contextMenuButton;

			var contextMenuView = new ContentView { BackgroundColor = Color.Transparent };
			Grid.SetColumn(contextMenuView, 7);
			Grid.SetRow(contextMenuView, 0);
			Grid.SetRowSpan(contextMenuView, 7);
			var contextMenuTapGesture = new TapGestureRecognizer { CommandParameter = contextMenuButton };
			contextMenuTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ContextMenuCommand"));
			contextMenuView.GestureRecognizers.Add(contextMenuTapGesture);
			contextMenuButton.Style = (Style)GetStaticResource("ContextMenuImageStyle");
			contextMenuView.Content = contextMenuButton;
			Children.Add(contextMenuView);

			var horizontalSeparator = new BoxView();
			Grid.SetRow(horizontalSeparator, 7);
			Grid.SetColumn(horizontalSeparator, 0);
			Grid.SetColumnSpan(horizontalSeparator, 8);
			horizontalSeparator.Style = (Style)GetStaticResource("HorizontalSeparator");
			Children.Add(horizontalSeparator);
		}

		private static object GetStaticResource(string key)
		{
			// Reads application-wide resources, so Application.Current must exist before
			// InitializeComponent runs.
			return Application.Current.Resources[key];
		}
	}
}
