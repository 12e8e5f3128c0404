using NorbeVio.Bll.Interfaces;
using NorbeVio.Sync.Enums;
using System.Threading.Tasks;

namespace NorbeVio.Sync.Interfaces
{
	/// <summary>
	/// Each request method returns a SyncResult describing how that exchange with the server ended.
	/// </summary>
	public interface ISyncManager
	{
		Task<SyncResult> StartSyncArticleRequest(string articleNumber, double quantity);
		Task<SyncResult> StartSyncActivateParticipant(int orderId, int employeeId, string additionalInfo);
		Task<SyncResult> StartSyncChangeTaskStatus(string taskMessageString);
		Task<SyncResult> StartSyncGetDocument(int documentId, int orderId);
		Task<SyncResult> GetInstallationPicture(int installationId);
		Task<SyncResult> FindCustomerAsync(string searchText);
		Task<SyncResult> GetCircuitList(int orderId);
		Task<SyncResult> VerifyOrderNumber(string orderNumber);
		Task<SyncResult> GetOrderIdBackoffice(int orderCategoryId, string customerBackofficeId);

		/// <summary>
		/// Update what the current sync type is and change sync settings if needed.
		/// </summary>
		/// <param name="syncType">Which type of sync to do</param>
		/// <param name="sjekkVarenummer">Only for article equipment history request</param>
		/// <param name="aktiverOrdre">For orderId</param>
		/// <param name="aktiverOrdreDeltager">For employeeId</param>
		void UpdateSyncSettings(SyncType syncType, string sjekkVarenummer, int aktiverOrdre, int aktiverOrdreDeltager);
		/// <summary>
		/// Tells whether a sync type runs in the foreground; several types are marked as background
		/// in their descriptions.
		/// </summary>
		bool IsForegroundSync(SyncType syncType);
		Task<SyncResult> GetEquipmentHistoryAsync(string sjekkVarenummer);
		Task<SyncResult> SendArticleQueryAsync(string syncMessage);
		Task<SyncResult> GetEquipmentMessages(string syncMessage);
		Task<SyncResult> UpdatePrices();
		Task TMSTimerChangedAsync();
		/// <summary>
		/// The mode flag selects which timer status is reported for the given order.
		/// </summary>
		Task<SyncResult> StartSyncTaskTimerStatus(int orderId, TaskTimerStatusFlag mode);
		Task<SyncResult> IsForcefullyLoggedOut();
	}
}
