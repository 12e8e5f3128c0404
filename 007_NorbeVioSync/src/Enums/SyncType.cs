namespace NorbeVio.Sync.Enums
{
	/// <summary>
	/// Numbers identify the sync kind; value 11 is not defined, so new kinds must not assume a
	/// contiguous range.
	/// </summary>
	public enum SyncType
	{
		/// <summary>
		/// Uses after timer
		/// </summary>
		Normal = 0,
		
		/// <summary>
		/// Manual syncing
		/// </summary>
		ActivateParticipant = 1,
		
		/// <summary>
		/// Manual syncing
		/// </summary>
		ActivateOrder = 2,

		/// <summary>
		/// Manual syncing, background
		/// </summary>
		ArticleQueryOrders = 3,

		/// <summary>
		/// Manual syncing
		/// </summary>
		ArticleQueryStores = 4,

		/// <summary>
		/// Manual syncing
		/// </summary>
		TaskStatusChanged = 5,
		
		/// <summary>
		/// Manual syncing, background
		/// </summary>
		TaskTimerStatus = 6,

		/// <summary>
		/// Manual Syncing
		/// </summary>
		TMSTimerChanged = 7,

		/// <summary>
		/// On-Demand
		/// </summary>
		KnownOrderVerification = 8,

		/// <summary>
		/// On-Demand
		/// </summary>
		KnownOrderAdd = 9,

		/// <summary>
		/// Sends a sync message to search for a customer.
		/// </summary>
		FindCustomer = 10,

		/// <summary>
		/// Sends a sync message to retrieve a document.
		/// </summary>
		GetDocument = 12,

		/// <summary>
		/// Sends a sync message to retrieve equipment history.
		/// </summary>
		GetEquipmentHistory = 13,

		/// <summary>
		/// Sends a sync message to retrieve Erp order number.
		/// </summary>
		GetErpOrderNumber = 14,

		/// <summary>
		/// Sends event status change message.
		/// </summary>
		EventStatusChange = 15,

		/// <summary>
		/// Retrieves status of event.
		/// </summary>
		EventGetStatus = 16,

		/// <summary>
		/// Requests the installation and circuit list for an order from
		/// the server.
		/// </summary>
		CircuitList = 17,

		/// <summary>
		/// Sync the temporary events to a new order id. Used for when
		/// we find an unknown order.
		/// </summary>
		AddEventsToNewOrder = 18,

		/// <summary>
		/// Requests price update to client database for pricing engine.
		/// </summary>
		GetPricingInfo = 19,

		/// <summary>
		/// Force log out.
		/// </summary>
		IsForcefullyLoggedOut = 20,

		/// <summary>
		/// Update comment on equipment.
		/// </summary>
		UpdateEquipmentComments = 21,

		/// <summary>
		/// Names the screens use for the full manual sync.
		/// </summary>
		TwoWay = Normal,
		Full = Normal,
		All = Normal,
		Manual = Normal,
		Partial = Normal,
		Synchronize = Normal,
		Upload = Normal,
		Outbound = Normal,
		NotifyCore = Normal,
		DataAndImages = Normal,
		AfterOrderReject = Normal,
		GetWorkConfiguration = Normal,
		Undefined = Normal,

		/// <summary>
		/// A normal sync started from stocktaking; SyncParameters sends it as Normal with the stocktaking flag.
		/// </summary>
		Stocktaking = 22,

		/// <summary>
		/// Sync after a free order is taken; the order id travels as AktiverOrdre.
		/// </summary>
		Up = ActivateOrder,

		/// <summary>
		/// Sync that fetches an order with a known number; the order id travels as AktiverOrdre.
		/// </summary>
		UpdateAndOpenOrder = KnownOrderAdd
	}
}
