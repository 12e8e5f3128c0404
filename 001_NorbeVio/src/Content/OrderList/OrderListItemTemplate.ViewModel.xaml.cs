/*
 * Builds the display state for one order row from an OrderListItemModel, its parent
 * OrderListViewModel and the search info, and adds one bindable property to the row's Grid. The
 * constructor creates the date and address HighlightingStrings, then calls SetupProperties, which
 * fills icons, highlighted texts and the message command and ends by calling RefreshParts without
 * change notifications. RefreshParts rereads the parent's local settings on every call to
 * recompute visibility flags, address and dates, and can be called later with new search info to
 * raise notifications. Search text is applied to a field only when no search button is selected or
 * the selected button matches that field.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.Shared;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.Graphics;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TimerType = NorbeVio.Bll.Interfaces.TimerType;

namespace NorbeVio.Content.OrderList
{
	public partial class OrderListItemTemplate : Grid
	{
		/// <summary>
		/// Defaults to true and binds two-way unless a binding says otherwise.
		/// </summary>
		public static readonly BindableProperty ShowContextMenuProperty =
			BindableProperty.Create(nameof(ShowContextMenu), typeof(bool), typeof(OrderListItemTemplate), true, BindingMode.TwoWay);

	}

	public class OrderListItemTemplateViewModel : BaseListItemViewModel, IListItemWithKey
	{
		private readonly OrderListViewModel _parent;
		/// <summary>
		/// Kept from construction and used by SetupProperties; RefreshParts takes its own search
		/// info and does not replace this field, so order, customer and equipment highlights keep
		/// the original search text.
		/// </summary>
		private OrderListSearchInfo _searchInfo;

		public OrderListItemModel OrderListView { get; }
		public string OrderStatusIcon { get; set; }
		public string EquipmentIcon { get; set; }
		public string OrderTypeIcon { get; set; }
		public string PriorityIcon { get; set; }

		public int FirstColumnGridWidth { get; set; }
		public bool IsOrderNumberBlue { get; set; }
		public bool IsOrderStatusVisible { get; set; }
		public bool IsEquipmentVisible { get; set; }

		public HighlightingString EquipmentName { get; private set; }
		public string EquipmentNameForGrouping { get; set; }
		public HighlightingString OrderName { get; private set; }
		public bool IsOrderNameAndNumberVisible { get; set; }

		public int OrderId { get; set; }
		public bool IsMessagesExist { get; set; }
		public string Message { get; set; }
		public DateTime EndDate { get; set; }
		public DateTime StartDate { get; set; }

		public HighlightingString StartDateString { get; }
		public HighlightingString StartTimeString { get; }
		public HighlightingString EndDateString { get; }
		public HighlightingString EndTimeString { get; }
		public HighlightingString CustomerAddress { get; }
		public string PriorityRouteSequence { get; set; }
		public HighlightingString PriorityText { get; private set; }
		public HighlightingString Requisition { get; private set; }

		public string Description => OrderListView.OrderDescriptionLine;
		public bool IsDescriptionVisible { get; set; }
		public HighlightingString CustomerName { get; private set; }
		public bool IsCustomerNameVisible { get; set; }
		public bool IsOrderTypeIconVisible => !string.IsNullOrEmpty(OrderTypeIcon);
		/// <summary>
		/// The priority icon is hidden whenever the order has a nonzero route sequence, so the
		/// sequence text takes its place.
		/// </summary>
		public bool IsPriorityIconVisible => !string.IsNullOrEmpty(PriorityIcon) && OrderListView.RouteSequence == 0;
		public int Latitude => OrderListView.Latitude;
		public int Longitude => OrderListView.Longitude;

		public bool AreDatesVisible { get; set; }
		public CustomCommand<string> NoteMessageCommand { get; set; }

		/// <summary>
		/// Settings 0 and 2 map to low and high, 3 shows PriorityID when present, and any other
		/// value (including 1) falls back to normal.
		/// </summary>
		public string Priority
		{
			get
			{
				switch (OrderListView.PrioritySetting)
				{
					case 0:
						return SharedStrings.LowPriority;
					case 2:
						return SharedStrings.HighPriority;
					case 3:
						return !string.IsNullOrEmpty(OrderListView.PriorityID) ? OrderListView.PriorityID : SharedStrings.NormalPriority;
					default:
						return SharedStrings.NormalPriority;
				}
			}
		}

		public string StartDateForGroupings => GetDateStringForGroupings(StartDate);
		public string CustomerNameForGroupings => CustomerName?.Value;
		public string ReceivedDate => GetDateStringForGroupings(OrderListView.ReceivedDate);
		public bool HasUserSignature => OrderListView.SignatureDateUser != null;
		public bool HasCustomerSignature => OrderListView.SignatureDateCustomer != null;
		public bool HasNoSignatureReason => OrderListView.KundeSignaturNoneReason != CustomerSignatureType.NotApplicable;

		public bool IsFinished => OrderListView.IsFinished;

		/// <summary>
		/// Uses fixed formatting flags instead of the local settings that CalcAddress reads.
		/// </summary>
		public string WorkLocationFullAddress => TextFormatters.FormatAddress(WorkLocationAddress1, WorkPlace, WorkLocationStreetNumber, WorkLocationAddress2, WorkLocationAddress3, WorkLocationPostNr, WorkLocationPostOffice, WorkLocationAddress4, false, false, true, true);
		public string WorkLocationAddress4 => OrderListView.WorkLocationAddress4;
		public string WorkLocationPostOffice => OrderListView.WorkLocationTown;
		public string WorkLocationPostNr => OrderListView.WorkLocationPostalCode;
		public string WorkLocationAddress3 => OrderListView.WorkLocationAddress3;
		public string WorkLocationAddress2 => OrderListView.WorkLocationAddress2;
		public string WorkLocationStreetNumber => OrderListView.WorkLocationStreet;
		public string WorkPlace => OrderListView.WorkPlace;
		public string WorkLocationAddress1 => OrderListView.WorkLocationName;

		public int InstallationId { get; set; }
		public string Category { get; set; }
		public string Extra1Category { get; set; }
		public string Extra2Category { get; set; }
		public string MainOrder => OrderListView.MainOrder;
		/// <summary>
		/// Orders without a main order are grouped under the shared None label instead of an empty
		/// key.
		/// </summary>
		public string MainOrderForGrouping => !string.IsNullOrEmpty(OrderListView.MainOrder) ? OrderListView.MainOrder : SharedStrings.General_None;

		public bool IsEventInfoVisible => !string.IsNullOrEmpty(EventInfo);
		public string EventStatusIcon { get; set; }
		public string EventInfo { get; set; }

		public string FinishDateForSorting => GetDateStringForGroupings(EndDate);

		public DateTime PreSlackDate => OrderListView.PreSlackDate;
		public DateTime PostSlackDate => OrderListView.PostSlackDate;
		public string OrderNumber => OrderListView.OrderNumber;
		public bool RushOrder => OrderListView.RushOrder;
		public int PrioritySetting => OrderListView.PrioritySetting;

		public string SortOrderNumber => OrderListView.SortOrderNumber;
		public string SortOrderName => OrderListView.OrderName;
		public string SortCustomerName => OrderListView.CustomerName;
		public string SortAddress1 => OrderListView.SortAddress1;
		public string SortAddress2 => OrderListView.SortAddress2;
		/// <summary>
		/// Read only by GetOrderStatusIcon, so changing it takes effect only when SetupProperties
		/// runs again.
		/// </summary>
		public TimerType? TimerStatus { get; set; }

		public OrderListItemTemplateViewModel() : base(null)
        {
            
        }
		/// <summary>
		/// Hands the tap to the parent's ItemTappedCommand with this row as the argument; nothing
		/// happens if the parent has no command.
		/// </summary>
		protected override async Task ProcessTappedAsync()
		{
			if (_parent.ItemTappedCommand != null)
				await _parent.ItemTappedCommand.ExecuteAwaitable(this);
		}

		/// <summary>
		/// The HighlightingStrings must be created before SetupProperties, because RefreshParts
		/// calls SetValue on them instead of replacing them.
		/// </summary>
		public OrderListItemTemplateViewModel(OrderListViewModel parent, OrderListItemModel orderListView, OrderListSearchInfo searchInfo) : base(parent)
		{
			_parent = parent;
			OrderListView = orderListView;
			_searchInfo = searchInfo;

			StartDateString = new HighlightingString();
			StartTimeString = new HighlightingString();
			EndDateString = new HighlightingString();
			EndTimeString = new HighlightingString();
			CustomerAddress = new HighlightingString();

			SetupProperties();
		}

		public void RefreshParts(OrderListSearchInfo searchInfo, bool raisePropertyChanged = true)
		{
			var settingsLocal = _parent.GetSettingsLocal();

			IsOrderNameAndNumberVisible = settingsLocal.OrderListDisplayOrderNameAndNumber;
			// The address is highlighted only when no search button or the Address button is
			// selected.
			CustomerAddress.SetValue(CalcAddress(OrderListView), RestrictFilterTo(searchInfo, ListSearchFilterBarSelectedButton.Address), true);

			IsCustomerNameVisible = settingsLocal.OrderListDisplayCustomerName && !string.IsNullOrEmpty(OrderListView.CustomerName);

			IsDescriptionVisible = settingsLocal.OrderListDisplayDescription && !string.IsNullOrEmpty(OrderListView.OrderDescriptionLine);
			InstallationId = OrderListView.InstallationID;
			IsEquipmentVisible = OrderListView.InstallationID != 0 && settingsLocal.OrderListDisplayEquipment;

			// Start and end dates come from the slack dates or the regular dates, depending on the
			// local settings.
			StartDate = GetDateTime(OrderListView, true);
			// Passing null as the button means date and time strings are highlighted only when no
			// search button is selected at all.
			StartDateString.SetValue(DateHelper.GetDateStringWithOptionalYear(StartDate, false, true, true), RestrictFilterTo(searchInfo, null), true);
			StartTimeString.SetValue(StartDate.ToStringOrEmpty("t"), RestrictFilterTo(searchInfo, null), true);

			EndDate = GetDateTime(OrderListView, false);
			EndDateString.SetValue(DateHelper.GetDateStringWithOptionalYear(EndDate, false, true, true), RestrictFilterTo(searchInfo, null), true);
			EndTimeString.SetValue(EndDate.ToStringOrEmpty("t"), RestrictFilterTo(searchInfo, null), true);

			AreDatesVisible = settingsLocal.OrderListDisplayDates;

			// SetupProperties passes false because it runs inside the constructor; the four date
			// strings are notified only while dates are visible, so hidden dates update silently.
			if (raisePropertyChanged)
			{
				OnPropertyChanged(nameof(IsOrderNameAndNumberVisible));
				OnPropertyChanged(nameof(CustomerAddress));
				OnPropertyChanged(nameof(IsCustomerNameVisible));
				OnPropertyChanged(nameof(IsDescriptionVisible));
				OnPropertyChanged(nameof(IsEquipmentVisible));
				if (AreDatesVisible)
				{
					OnPropertyChanged(nameof(StartDateString));
					OnPropertyChanged(nameof(StartTimeString));
					OnPropertyChanged(nameof(EndDateString));
					OnPropertyChanged(nameof(EndTimeString));
				}
				OnPropertyChanged(nameof(AreDatesVisible));
			}
		}

		/// <summary>
		/// Assigns plain properties without change notifications, and calling it again rebuilds the
		/// equipment, priority, order, requisition and customer highlight objects.
		/// </summary>
		public void SetupProperties()
		{
			OrderStatusIcon = GetOrderStatusIcon();
			IsOrderStatusVisible = !string.IsNullOrEmpty(OrderStatusIcon);
			// Orders with no order number or a finished status show their number in blue.
			IsOrderNumberBlue = string.IsNullOrEmpty(OrderListView.OrderNumber)
				|| OrderListView.IsStatusFinished;
			EquipmentIcon = GetEquipmentIconIcon();
			EquipmentName = new HighlightingString(CalcEquipmentName(OrderListView, true), RestrictFilterTo(_searchInfo, ListSearchFilterBarSelectedButton.Equipment), true);
			EquipmentNameForGrouping = CalcEquipmentName(OrderListView, false);
			PriorityIcon = GetOrderPriorityIcon();
			PriorityText = new HighlightingString(GetPriorityText(), RestrictFilterTo(_searchInfo, ListSearchFilterBarSelectedButton.Order), true);
			OrderTypeIcon = GetOrderTypeIcon();
			OrderId = OrderListView.Id;

			// Without an order number the absolute Id is used, so Id -42 with order name "Pump
			// check" becomes "42 Pump check".
			var orderNumber = string.IsNullOrEmpty(OrderListView.OrderNumber) ? Math.Abs(OrderListView.Id).ToString() : OrderListView.OrderNumber;
			OrderName = new HighlightingString(orderNumber + " " + OrderListView.OrderName, RestrictFilterTo(_searchInfo, ListSearchFilterBarSelectedButton.Order), true);
			Requisition = new HighlightingString(OrderListView.Requisition, RestrictFilterTo(_searchInfo, ListSearchFilterBarSelectedButton.Order), true);
			CustomerName = new HighlightingString(OrderListView.CustomerName, RestrictFilterTo(_searchInfo, ListSearchFilterBarSelectedButton.Customer), true);
			// Unlike GetPriorityText, this falls back to the route sequence even when it is 0,
			// giving "0".
			PriorityRouteSequence = !string.IsNullOrEmpty(OrderListView.PriorityID) && OrderListView.PrioritySetting == 3
				? OrderListView.PriorityID
				: OrderListView.RouteSequence.ToString();

			// OrderListView.Message must not be null, because Trim is called on it directly.
			IsMessagesExist = !string.IsNullOrEmpty(OrderListView.Message.Trim());
			Message = OrderListView.Message.Trim();
			// Reserves a 24-unit column only when there is a status icon to show.
			FirstColumnGridWidth = string.IsNullOrEmpty(OrderStatusIcon) ? 0 : 24;

			// Empty or null messages are ignored instead of opening an empty note.
			NoteMessageCommand = new CustomCommand<string>(async message =>
			{
				if (!string.IsNullOrEmpty(message))
					await _parent.ShowNoteMessage(message);
			});

			RefreshParts(_searchInfo, false);
		}

		/// <summary>
		/// Checks in a fixed precedence: finished but not signed, finished, running timer (travel,
		/// work, break), rush, not active, and otherwise no icon.
		/// </summary>
		private string GetOrderStatusIcon()
		{
			if (OrderListView.FinishedNotSigned)
				return ListItem.ListItemFinishedNotSigned;
			if (OrderListView.IsStatusFinished)
				return ListItem.ListItemOrderStatusIsFinished;
            
			switch (TimerStatus)
			{
				case TimerType.Travel:
					return Forms.CarSedan;
				case TimerType.Work:
					return Forms.Stopwatch;
				case TimerType.Break:
					return Forms.Cup;
			}
			if (OrderListView.RushOrder)
				return ListItem.ListItemOrderStatusIsRush;
			if (!OrderListView.IsActive)
				return ListItem.ListItemOrderStatusIsNotRead;
			return string.Empty;
		}

		/// <summary>
		/// No installation gives no icon; a site gets the site icon; otherwise origin 0 is
		/// equipment, 1 is preinstalled, and any other origin gives no icon.
		/// </summary>
		private string GetEquipmentIconIcon()
		{
			if (OrderListView.InstallationID == 0)
				return string.Empty;

			if (OrderListView.InstallationEquipmentType == Dal.Enums.EquipmentType.Site)
				return ListItem.ListItemSiteSmall;

			switch (OrderListView.InstallationOrigin)
			{
				case 0:
					return ListItem.ListItemEquipmentSmall;
				case 1:
					return ListItem.ListItemEquipmentPreinstalledSmall;
			}

			return string.Empty;
		}

		/// <summary>
		/// Order types other than repair, installation and service get no icon, which makes
		/// IsOrderTypeIconVisible false.
		/// </summary>
		private string GetOrderTypeIcon()
		{
			switch (OrderListView.Type)
			{
				case OrderType.RepairOrder:
					return ListItem.ListItemRepairOrderSmall;
				case OrderType.Installation:
					return ListItem.ListItemInstallationOrderSmall;
				case OrderType.Service:
					return ListItem.ListItemServiceOrderSmall;
			}

			return string.Empty;
		}

		/// <summary>
		/// Only low (0) and high (2) have icons; settings 1 and 3 return empty.
		/// </summary>
		private string GetOrderPriorityIcon()
		{
			switch (OrderListView.PrioritySetting)
			{
				case 0:
					return ListItem.ListItemPriorityLowSmall;
				case 2:
					return ListItem.ListItemPriorityHighSmall;
			}

			return string.Empty;
		}

		/// <summary>
		/// Setting 3 with PriorityID "A" gives "A"; otherwise route sequence 5 gives "5", and 0
		/// gives an empty string.
		/// </summary>
		private string GetPriorityText()
		{
			if (OrderListView.PrioritySetting == 3 && !string.IsNullOrEmpty(OrderListView.PriorityID))
				return OrderListView.PriorityID;
			if (OrderListView.RouteSequence != 0)
				return OrderListView.RouteSequence.ToString();
			return string.Empty;
		}

		/// <summary>
		/// With DisplayEquipmentNumber on, an empty BackofficeId, InstallationID 17 and name "Pump"
		/// this gives "17 - Pump"; with no installation name the display text is empty, while the
		/// grouping text uses the shared None label.
		/// </summary>
		private string CalcEquipmentName(OrderListItemModel orderListView, bool emptyAllowed)
		{
			if (orderListView.InstallationName != null)
				return _parent.GetSettings().DisplayEquipmentNumber
					? $"{(string.IsNullOrEmpty(orderListView.BackofficeId) ? orderListView.InstallationID.ToString() : orderListView.BackofficeId)} - {orderListView.InstallationName}"
					: orderListView.InstallationName;
			return emptyAllowed ? string.Empty : SharedStrings.General_None;
		}

		/// <summary>
		/// Chooses between slack and regular dates from the local settings on each call, so a
		/// changed setting applies on the next RefreshParts.
		/// </summary>
		private DateTime GetDateTime(OrderListItemModel orderListView, bool isStartDate)
		{
			var settingsLocal = _parent.GetSettingsLocal();
			if (isStartDate)
				return settingsLocal.OrderListDisplaySlackDates ? orderListView.PreSlackDate : orderListView.StartDate;
			return settingsLocal.OrderListDisplaySlackDates ? orderListView.PostSlackDate : orderListView.FinishDate;
		}

		/// <summary>
		/// Whether the postal code comes first and whether workplace address and name are included
		/// are all taken from the current local settings.
		/// </summary>
		private string CalcAddress(OrderListItemModel orderListView)
		{
			var settingsLocal = _parent.GetSettingsLocal();

			return TextFormatters.FormatAddress(
				orderListView.WorkLocationName,
				orderListView.WorkLocationAddress,
				orderListView.WorkLocationStreet,
				orderListView.WorkLocationAddress2,
				orderListView.WorkLocationAddress3,
				orderListView.WorkLocationPostalCode,
				orderListView.WorkLocationTown,
				orderListView.WorkLocationAddress4,
				true,
				settingsLocal.VisPostnrForst,
				settingsLocal.OrderListDisplayWorkplaceAddress,
				settingsLocal.OrderListDisplayWorkplaceName);
		}

		/// <summary>
		/// Dates at DateTime.MinValue are grouped as having no date; other dates become a week
		/// label using the current culture's week rule and DateHelper's first day of week, and the
		/// year is appended only when it differs from the current year.
		/// </summary>
		private string GetDateStringForGroupings(DateTime date)
		{
			if (date == DateTime.MinValue)
				return SharedStrings.NoDate;

			var cultureInfo = CultureInfo.CurrentCulture;
			var weekOfYear = cultureInfo.Calendar.GetWeekOfYear(date, cultureInfo.DateTimeFormat.CalendarWeekRule, DateHelper.GetFirstDayOfWeek());
			return DateTime.Now.Year == date.Year
				? $"{SharedStrings.Week} {weekOfYear}"
				: $"{SharedStrings.Week} {weekOfYear} - {date.Year}";
		}

		/// <summary>
		/// With no button selected every field gets the search text; with Customer selected, a
		/// field restricted to Address gets null and is not highlighted, as are fields passed null.
		/// </summary>
		private static string RestrictFilterTo(OrderListSearchInfo searchInfo, ListSearchFilterBarSelectedButton? restrictToButton)
		{
			return searchInfo.SelectedSearchButton == null || searchInfo.SelectedSearchButton == restrictToButton
				? searchInfo.SearchText
				: null;
		}
		#region IListItemWithKey
		/// <summary>
		/// Uses OrderId, which SetupProperties copies from the model's Id.
		/// </summary>
		public int Key => OrderId;
		#endregion
	}
}
