/*
 * Runs the client side of a synchronization session that the server drives by sending commands.
 * Run lets only one session proceed at a time through a static semaphore and calls Synchronize on
 * the thread pool. Synchronize connects through SyncCommunication, and ProcessServerCommands then
 * calls SyncCommunicationOnCommand for each server command. Each handler either answers through
 * the ISyncComLayer or applies server data to the local database and file table. Flags set by
 * SetClientTime, CeMessageBox and CeFinalMessage decide the result that Synchronize reports once
 * the command loop returns, and _fileTransfer carries a multi-part file across successive
 * CeCreateFile calls.
 */
using NorbeVio.Bll.Constants;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Services.Calendar;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Logging;
using NorbeVio.Core.Messaging;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Sync.BufferObjects;
using NorbeVio.Sync.BufferObjects.Database;
using NorbeVio.Sync.Enums;
using NorbeVio.Sync.Interfaces;
using SQLite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using File = NorbeVio.Dal.Models.File;

namespace NorbeVio.Sync
{
	public class SyncClient
	{
		/// <summary>
		/// Byte length of each fixed-width record that CeGetDirectoryContent writes for a file;
		/// every record is zero-padded to this size.
		/// </summary>
		public const int SizeofWin32FindData = 560;
		/// <summary>
		/// Static, so it is shared by every SyncClient in the process: only one Run at a time gets
		/// past WaitAsync, whichever instance started it.
		/// </summary>
		private static readonly SemaphoreSlim _mutexSync = new SemaphoreSlim(1);
		private SyncClientStatus _status;
		private FileTransfer _fileTransfer;
		/// <summary>
		/// Set to true by HandymanCeOrdreDatabasesReceived, and cleared by Run,
		/// HandymanCePutOrdreDatabases and the CeNothing restore; while it is true, a CeNothing
		/// command restores the order tables.
		/// </summary>
		private bool _backupValid;
		private SyncCommunication _syncCommunication;
		/// <summary>
		/// Written only by CeFinalMessage; Synchronize uses it to decide whether a transport-level
		/// Success is reported as success or downgraded to ServerError.
		/// </summary>
		private bool _syncSuccessFlagFromServer;
		private SyncType _syncType;
		/// <summary>
		/// Message text captured by CeMessageBox for query-type sync types; Synchronize puts it
		/// into the result text when the session succeeds.
		/// </summary>
		private string _serverMessage;
		private bool _startedFromStocktaking;
		/// <summary>
		/// Set by CeMessageBox when a logon-conflict dialog is answered with 0; CeFinalMessage then
		/// treats the session as successful whatever status value the server sends.
		/// </summary>
		private bool _syncClosedByMultipleDevicesMessage;
		/// <summary>
		/// Set by StopSync. Run checks it after acquiring the semaphore and Synchronize checks it
		/// after connecting; Run's finally resets it.
		/// </summary>
		private bool _syncCancelledByUser;
		/// <summary>
		/// Set by SetClientTime when the server signals support; from then on HandymanCeGetClient
		/// stores the chosen user's password encrypted.
		/// </summary>
		private bool _serverSupportsEncryptedPassword;
		/// <summary>
		/// Set by HandymanCeGetClient and later passed to the calendar clear step in
		/// CeFinalMessage.
		/// </summary>
		private bool _firstSyncForClient;
		private readonly ISettingsManager _settingsManager;
		private readonly IDocumentManager _documentManager;
		private readonly ISharedPreferences _sharedPreferences;
		private readonly ISyncManager _syncManager;
		private readonly ICalendarService _calendarService;
		private readonly IDatabaseValidationManager _databaseValidationManager;
		private readonly IMessenger _messenger;
		public SyncClient(ISharedPreferences sharedPreferences, ISyncManager syncManager, ISettingsManager settingsManager, IDocumentManager documentManager, ICalendarService calendarService, IDatabaseValidationManager databaseValidationManager, IMessenger messenger)
		{
			_sharedPreferences = sharedPreferences;
			_syncManager = syncManager;
			_status = new SyncClientStatus();
			_settingsManager = settingsManager;
			_documentManager = documentManager;
			_calendarService = calendarService;
			_databaseValidationManager = databaseValidationManager;
			_messenger = messenger;
		}

		public SyncClientStatus Status => _status;

		public bool IsStoreContentChanged { get; set; }

        /// <summary>
        /// True while a Run holds the process-wide semaphore, because its count drops from 1 to 0
        /// during a session.
        /// </summary>
        public static bool IsSyncRunning => _mutexSync.CurrentCount == 0;

        /// <summary>
        /// The user-cancel flag is set and any current connection is stopped. The semaphore is
        /// released only by Run's finally.
        /// </summary>
        public void StopSync()
		{
			_syncCancelledByUser = true;
			_syncCommunication?.Stop();
		}

		/// <summary>
		/// Resets the per-session state, waits for the semaphore, and runs Synchronize on the
		/// thread pool. Any exception thrown on the way becomes a LocalError result.
		/// sjekkVarenummer, aktiverOrdre and aktiverOrdreDeltager are passed unchanged to
		/// UpdateSyncSettings.
		/// </summary>
		public async Task<SyncResult> Run(SyncType syncType, string sjekkVarenummer, int aktiverOrdre, int aktiverOrdreDeltager, bool startedFromStocktaking)
		{
			SyncResult returnResult = null;
			_status.ResetCounters();
			_syncType = syncType;
			_backupValid = false;
			_syncSuccessFlagFromServer = false;
			_status.Running = true;
			_startedFromStocktaking = startedFromStocktaking;

			try
			{
				// Set before waiting, so a session queued behind another one already shows the
				// address and port it is going to connect to.
				_status.CurrentOperationText = string.Format(SharedStrings.NPS288_IDS_AND_SYNC_Connecting, _sharedPreferences.SyncIpAddress1 + ":" + _sharedPreferences.SyncPort1);
				await _mutexSync.WaitAsync().ConfigureAwait(false);
				// If StopSync was called while this call was waiting for the semaphore, no
				// connection is made and UserInterrupted is returned.
				if (!_syncCancelledByUser)
				{
					_syncManager.UpdateSyncSettings(syncType, sjekkVarenummer, aktiverOrdre, aktiverOrdreDeltager);
					// Synchronize blocks for the whole command loop, so it runs on a thread-pool
					// thread instead of the caller's context.
					returnResult = await Task.Run(() => Synchronize());
				}
				else
				{
					returnResult = new SyncResult(SyncResultEnum.UserInterrupted, "", "");
				}
			}
			catch (Exception e)
			{
				_status.CurrentOperationText = e.Message;
				returnResult = new SyncResult(SyncResultEnum.LocalError, "", e.Message);
			}
			finally
			{
				// This release pairs with the WaitAsync above, so the count cannot go above 1.
				_mutexSync.Release();
				// With the reference cleared, later StopSync, SuspendSyncThread and
				// ResumeSyncThread calls do nothing until the next session creates a connection.
				_syncCommunication = null;
				_syncCancelledByUser = false;
				_status.Running = false;

				if (_syncManager.IsForegroundSync(_syncType))
				{
					// Only foreground sync types record failure. Any code other than Success
					// counts as failed, including the ServerError that Synchronize sets when the
					// server reports failure.
					_sharedPreferences.SyncFailed = (returnResult.GetSyncResultCode() != SyncResultEnum.Success);
					// The failure-notification timer starts only when this sync failed and an
					// earlier successful sync exists (LastSynchronization is not MinValue);
					// otherwise the start is pushed to MaxValue.
					if (_sharedPreferences.SyncFailed && _sharedPreferences.LastSynchronization != DateTime.MinValue)
					{
						_sharedPreferences.SyncFailedNotificationTimeStart = DateTime.Now;
					}
					else
					{
						_sharedPreferences.SyncFailedNotificationTimeStart = DateTime.MaxValue;
					}
				}
			}

			return returnResult;
		}

		/// <summary>
		/// Works in two phases. A failure while connecting is reported as UserInterrupted if the
		/// connection was stopped, otherwise as ConnectionFailed, and the method returns early.
		/// After connecting, it runs the server's command loop and maps its result to status text.
		/// </summary>
		private SyncResult Synchronize()
		{
			SyncResult syncResult = null;
			_syncCommunication = new SyncCommunication(_status);

			try
			{
				Logger.Info("Synchronize Start, synctype : " + _syncType.ToString());

				// The handler is attached before any command processing, so every server command
				// reaches SyncCommunicationOnCommand; both exit paths detach it again.
				_syncCommunication.OnCommand += SyncCommunicationOnCommand;
				_syncCommunication.TryConnect(_sharedPreferences.SyncIpAddress1, _sharedPreferences.SyncPort1, _sharedPreferences.SyncIpAddress2, _sharedPreferences.SyncPort2);
			}
			catch (Exception exception)
			{
				// Stopped tells a StopSync during the connection attempt apart from a real
				// connection failure.
				if (_syncCommunication.Stopped)
				{
					syncResult = new SyncResult(SyncResultEnum.UserInterrupted, "", exception.Message);
					_status.OnSyncFinished(false, SharedStrings.Sync_InterruptedByUser);
				}
				else
				{
					syncResult = new SyncResult(SyncResultEnum.ConnectionFailed, "", exception.Message);
					_status.OnSyncFinished(false, SharedStrings.Sync_ConnectionFailed);
				}
				_syncCommunication.OnCommand -= SyncCommunicationOnCommand;
				return syncResult;
			}

			try
			{
				// Covers a StopSync that arrived while TryConnect was running, so the cancellation
				// takes effect before command processing starts.
				if (_syncCancelledByUser)
				{
					_syncCommunication.Stop();
				}

				syncResult = _syncCommunication.ProcessServerCommands();
				switch (syncResult.GetSyncResultCode())
				{
					case SyncResultEnum.Success:
                    {
						// LastSynchronization and the reminder flag change only when
						// CeFinalMessage recorded success from the server.
						if (_syncSuccessFlagFromServer)
						{
							_sharedPreferences.LastSynchronization = DateTime.Now;
							_sharedPreferences.ShowTimeReminderSyncAlarm = false;
						}

						_status.OnSyncFinished(_syncSuccessFlagFromServer, _syncSuccessFlagFromServer ? SharedStrings.Sync_SyncOK : SharedStrings.Sync_ErrorWhileSync);
                        if (!_syncSuccessFlagFromServer)
                        {
                            // For example, the command loop ends normally but CeFinalMessage read
                            // status 0: the result becomes ServerError and the status shows
                            // Sync_ErrorWhileSync.
                            syncResult.SetSyncResultCode(SyncResultEnum.ServerError);
                        }

                        if (!string.IsNullOrEmpty(_serverMessage))
						{
							syncResult.ResultText = _serverMessage;
						}
						break;
                    }

					// These codes show the result's own formatted error text. Any code not listed
					// in this switch gets no OnSyncFinished call here.
					case SyncResultEnum.UserInterrupted:
					case SyncResultEnum.ConnectionFailed:
					case SyncResultEnum.ServerError:
					case SyncResultEnum.OldSyncServer:
						_status.OnSyncFinished(false, syncResult.GetFormattedErrorText());
						break;
				}
			}
			catch (Exception exception)
			{
				_status.OnSyncFinished(false, SharedStrings.Sync_ErrorWhileSync);
				syncResult = new SyncResult(SyncResultEnum.LocalError, "", exception.Message);
			}
			finally
			{
				// Disconnect runs for every outcome of the command phase; the handler is detached
				// only after it.
				_syncCommunication.Disconnect();
				_status.Running = false;
			}

			_syncCommunication.OnCommand -= SyncCommunicationOnCommand;
			return syncResult;
		}

		/// <summary>
		/// Forwards to the current connection; does nothing when no session is active.
		/// </summary>
		public void SuspendSyncThread()
		{
			_syncCommunication?.Pause();
		}

		public void ResumeSyncThread()
		{
			_syncCommunication?.Resume();
		}

		/// <summary>
		/// Called by SyncCommunication once for each received command, on the sync thread. Commands
		/// not listed here are ignored.
		/// </summary>
		public void SyncCommunicationOnCommand(ISyncComLayer comLayer, SyncCommands command, byte[] commandData)
		{
			switch (command)
			{
				case SyncCommands.SendInitialData:
					SendInitialData(comLayer);
					break;
				case SyncCommands.CeDbGetDatabase:
					CeDbGetDatabase(comLayer, commandData);
					break;
				case SyncCommands.CeFinalMessage:
					CeFinalMessage(comLayer, commandData);
					break;
				case SyncCommands.CeDeleteDatabase:
					CeDeleteDatabase(comLayer, commandData);
					break;
				case SyncCommands.HandymanCeGetClient:
					HandymanCeGetClient(comLayer, commandData);
					break;
				case SyncCommands.CeSetClientTime:
					SetClientTime(comLayer, commandData);
					break;
				case SyncCommands.HandymanCeGetOrdreDatabases:
					HandymanCeGetOrdreDatabases(comLayer);
					break;
				case SyncCommands.CeDbPutDatabase:
					CeDbPutDatabase(comLayer, commandData);
					break;
				case SyncCommands.HandymanCePutOrdreDatabases:
					HandymanCePutOrdreDatabases(comLayer, commandData);
					break;
				case SyncCommands.HandymanCeOrdreDatabasesReceived:
					HandymanCeOrdreDatabasesReceived(comLayer, commandData);
					break;
				case SyncCommands.CeDeleteFile:
					CeDeleteFile(comLayer, commandData);
					break;
				case SyncCommands.CeCreateFile:
					CeCreateFile(comLayer, commandData);
					break;
				case SyncCommands.CeSendFile:
					CeSendFile(comLayer, commandData);
					break;
				case SyncCommands.CeGetDirectoryContent:
					CeGetDirectoryContent(comLayer, commandData);
					break;
				case SyncCommands.CeIsEverythingOk:
					CeIsEverythingOk(comLayer, commandData);
					break;
				case SyncCommands.CeMessageBox:
					CeMessageBox(comLayer, commandData);
					break;

				case SyncCommands.CeNothing: 
					{
						// The backup is valid only between HandymanCeOrdreDatabasesReceived and
						// the next HandymanCePutOrdreDatabases. A CeNothing inside that window
						// restores the order tables once and then clears the flag, so the restore
						// cannot repeat.
						if (_backupValid)
						{
							SyncDatabase.RestoreOrderTables();
							_backupValid = false;
						}
						break;
					}
			}
		}

		/// <summary>
		/// Sends the first message of the session. When no settings exist, it still sends a
		/// message, with customer number 0 and empty identifiers.
		/// </summary>
		private void SendInitialData(ISyncComLayer comLayer)
		{
			Logger.Info("SendInitialData Start");

			var settings = _settingsManager.GetSettings();

			int customerNumber = 0;
			string installationId = "";
			string employeeGuid = "";
			string installationGuid = "";

			if (settings != null)
			{
				customerNumber = settings.IdKl;
				installationId = settings.InstallasjonID;
				employeeGuid = settings.AnsattGUID;
				installationGuid = settings.InstallasjonsGUID;
			}

			// Runs before the message is built, so the local settings are updated before the
			// server sees the session start.
			SyncDatabase.UpdateSettingsWhenSyncStarted();
			var message = new InitialMessage(_sharedPreferences, Helper.GetFiletimeFromString(installationId), customerNumber, employeeGuid, installationGuid, _sharedPreferences.SyncPassword);
			comLayer.SendToServer(message, SyncCommands.CeInitialMessage);

			Logger.Info("sendInitialData End");
		}

		/// <summary>
		/// In foreground syncs, the payload is a sequence of user names. Names containing "--T-" or
		/// "--L-" are left out of the pick list and mark the session as a first sync. Background
		/// syncs skip the dialog and answer with user id 0.
		/// </summary>
		private void HandymanCeGetClient(ISyncComLayer comLayer, byte[] commandData)
		{
			Logger.Info("HandymanCeGetClient Start");

			HandymanUser client = null;
			_firstSyncForClient = true;
			if (_syncManager.IsForegroundSync(_syncType))
			{
				var users = new List<string>();

				var pos = 0;
				bool isFirstSync = false;
				while (pos < commandData.Length)
				{
					var userName = Helper.StringFromByteArray(commandData, pos);

					if (!userName.Contains("--T-") && !userName.Contains("--L-"))
					{
						users.Add(userName);
					}
					else
					{
						isFirstSync = true;
					}

					// Moves past the string and one separator position; for example, a 3-character
					// name moves pos from 0 to 4.
					pos += userName.Length + 1;
				}

				client = _status.DisplayPickUserDialog(users, isFirstSync);
				
				// A cancelled pick dialog still gets an answer: user id -1 with an empty password.
				if (client == null)
				{
					client = new HandymanUser(-1, string.Empty);
				}

				// The stored password is encrypted only if SetClientTime saw the server's support
				// signal earlier in this session.
				_sharedPreferences.SyncPassword = _serverSupportsEncryptedPassword ? EncryptionHelper.EncryptSyncPassword(client.Password, SharedConstants.EncryptSyncPasswordCodeKey) : client.Password;
			}
			else
			{
				client = new HandymanUser(0, string.Empty);
			}
			
			comLayer.SendToServer(client, SyncCommands.HandymanCeGetClient);

			Logger.Info("HandymanCeGetClient End");
		}

		/// <summary>
		/// Reads one Int32 status from the server. Values above 1000000 encode a required version,
		/// for example 2015003 gives major 2, revision 15, build 3, shown as "2.15.3", while a
		/// build of 0 shows only "2.15". Other values mean failure when 0 and success otherwise.
		/// The connection is closed even if processing throws.
		/// </summary>
		private void CeFinalMessage(ISyncComLayer comLayer, byte[] commandData)
		{
			try
			{
				Logger.Info("CeFinalMessage Start");

				using (var reader = new BinaryReader(new MemoryStream(commandData)))
				{
					string finalStatus = "";

					// Sync program version, one of the sync results or old version based on datetime.
					var lowVersion = reader.ReadInt32();
					if (lowVersion > 1000000)
					{
						Logger.Info("CeFinalMessage success > 1000000");

						var build = lowVersion % 1000;
						var revision = (lowVersion % 1000000) / 1000;
						var radi = lowVersion / 1000000;
						var v2 = radi + "." + revision;
						var v3 = radi + "." + revision + "." + build;

						// Update mobile app version difference message for the user
						if (build > 0)
						{
							finalStatus = string.Format(SharedStrings.Sync_WrongVersion2, v3);
						}
						else
						{
							finalStatus = string.Format(SharedStrings.Sync_WrongVersion, v2);
						}
					}
					else
					{
						Logger.Info("CeFinalMessage success = " + lowVersion);

						// A status of 0 still shows Sync_SyncOK when the session was closed
						// because of a logon-conflict dialog.
						finalStatus = lowVersion == 0 && !_syncClosedByMultipleDevicesMessage ? SharedStrings.Sync_ErrorWhileSync : SharedStrings.Sync_SyncOK;
					}

					// The post-sync work runs only for nonzero values below 1000000, negative
					// values included, which is the same test that sets _syncSuccessFlagFromServer
					// below.
					if (lowVersion != 0 && lowVersion < 1000000)
					{
						_status.CurrentOperationText = SharedStrings.Sync_UpdatingCustomerPricelistTables;

						if (_syncManager.IsForegroundSync(_syncType))
						{
							_sharedPreferences.IsForcefullyLoggedOut = false;
							_sharedPreferences.IsForcefullyLoggedOutWarningDisplayed = false;
							_sharedPreferences.DbUpgradeForceSyncAllData = false;

							SyncDatabase.AfterSyncQueries();
							// Not awaited: the temp-folder cleanup continues after this handler
							// returns, and its exceptions are not seen here.
							Task.Run(() =>
							{
								ClearDocumentsTempFolder();
							});
							
							if (_startedFromStocktaking)
							{
								SyncDatabase.UpdateStoreAfterStocktaking();
							}
							
							// Also not awaited. The calendar is refreshed only when permission is
							// granted, and always in the order initialize, clear, populate.
							Task.Run(async () =>
							{
								if (!await _calendarService.IsPermissionGrantedAsync())
								{
									return;
								}

								await _calendarService.InitializeCalendar();

								await _calendarService.ClearCalendarAsync(_firstSyncForClient);

								await _calendarService.PopulateCalendar();
							});
						}
					}

					// Status value 3 is the only value that marks store content as changed; it is
					// read before the multiple-devices override below.
					IsStoreContentChanged = lowVersion == 3;

					// Forces success for a session closed by a logon-conflict dialog. Example: a
					// status of 0 becomes 1, so the success flag is set. A version status above
					// 1000000 also becomes 1, but the wrong-version text already chosen stays.
					if (_syncClosedByMultipleDevicesMessage)
						lowVersion = 1;

					_status.CurrentOperationText = finalStatus;
					_syncSuccessFlagFromServer = lowVersion != 0 && lowVersion < 1000000;
				}
				Logger.Info("CeFinalMessage End");
			}
			finally
			{
				comLayer.Disconnect();
			}
		}

		/// <summary>
		/// The Int64 file time in the payload is only compared against the marker date; this code
		/// never applies it to the device clock. Any read failure, such as a payload shorter than 8
		/// bytes, is logged and swallowed so the session continues.
		/// </summary>
		private void SetClientTime(ISyncComLayer comLayer, byte[] commandData)
		{
			// SetClientTime is the first command after connecting.
			// Check if server does support new sync password encryption, if so force encryption
			try
			{
				Logger.Info("SetClientTime Start");

				using (var reader = new BinaryReader(new MemoryStream(commandData)))
				{
					long fileTime = reader.ReadInt64();
					if (Helper.GetDateFromFileTime(fileTime) == new DateTime(2000, 1, 1, 3, 33, 0))
					{
						// server sent a "fake" datetime. It indicates that we can use encrypted sync password
						_serverSupportsEncryptedPassword = true;
						// This check keeps a password that is already encrypted from being
						// encrypted a second time.
						if (!EncryptionHelper.IsSyncPasswordEncrypted(_sharedPreferences.SyncPassword))
						{
							_sharedPreferences.SyncPassword = EncryptionHelper.EncryptSyncPassword(_sharedPreferences.SyncPassword, SharedConstants.EncryptSyncPasswordCodeKey);
						}
					}

					Logger.Info("SetClientTime End");
				}
			}
			catch (Exception)
			{
				Logger.Info("SetClientTime failed");
			}
		}

		/// <summary>
		/// The payload starts with three Int32 values: the byte offset of the message string, a
		/// value that is skipped, and a buttons offset. A buttons offset above 0 means the server
		/// waits for an Int32 answer.
		/// </summary>
		private void CeMessageBox(ISyncComLayer comLayer, byte[] commandData)
		{
			var hasResponse = true;
			int response = 0;

			using (var reader = new BinaryReader(new MemoryStream(commandData)))
			{
				int messagePos = reader.ReadInt32();
				reader.ReadInt32();
				int buttonsPos = reader.ReadInt32();

				bool closeSyncOnDialogClose = false;

				var message = Helper.StringFromByteArray(commandData, messagePos);
				string warning = null;

				// In background syncs, a logon-conflict message ends handling at once: it answers
				// 1 when the sync type is IsForcefullyLoggedOut and 0 otherwise, and shows no
				// dialog.
				if (!_syncManager.IsForegroundSync(_syncType))
				{
					if (message.Contains("%OTHER_USER_LOGGED_ON%") || message.Contains("%FORCEFULLY_LOGGED_OFF%"))
					{
						// Auto sync was terminated by regular sync, send response and terminate sync
						if (buttonsPos > 0)
						{
							int buttonIndex = _syncType == SyncType.IsForcefullyLoggedOut ? 1 /* OK */ : 0 /* Cancel */;
							comLayer.SendToServer(BitConverter.GetBytes(buttonIndex), SyncCommands.CeMessageBox);
						}
						return;
					}
				}

				// For these query-type syncs the message is only stored, to become the result
				// text. No dialog is shown and no answer is sent.
				switch (_syncType)
				{
					case SyncType.ArticleQueryStores:
					case SyncType.KnownOrderVerification:
					case SyncType.FindCustomer:
					case SyncType.GetDocument:
					case SyncType.GetEquipmentHistory:
					case SyncType.GetErpOrderNumber:
					case SyncType.EventStatusChange:
					case SyncType.EventGetStatus:
					case SyncType.CircuitList:
                    case SyncType.GetPricingInfo:
					case SyncType.UpdateEquipmentComments:
                    {
						_serverMessage = message;
						return;
					}

					case SyncType.IsForcefullyLoggedOut:
					    // Only the exact text "ForcefullyLoggedOut", compared ignoring case, marks
					    // the user as logged out and notifies listeners; any other message is
					    // dropped for this sync type.
					    if (!string.IsNullOrEmpty(message) && string.Compare(message, "ForcefullyLoggedOut", StringComparison.OrdinalIgnoreCase) == 0)
					    {
						    _sharedPreferences.IsForcefullyLoggedOut = true;
						    _sharedPreferences.IsForcefullyLoggedOutWarningDisplayed = false;
						    _messenger.Send(new SyncFinishedMessage());
                        }
						return;
				}

				{
					// Known server codes are replaced by localized text, and "1" becomes an empty
					// message. Any text that matches none of these is shown unchanged.
					if (string.Equals(message, "1"))
					{
						message = "";
					}
					else if (string.Equals(message, "2"))
					{

						message = SharedStrings.Sync_NotEnoughLicences;
					}
					else if (string.Equals(message, "3"))
					{
						message = SharedStrings.Sync_InvalidPassword;
					}
					else if (string.Equals(message, "4"))
					{
						message = SharedStrings.Sync_FreeOrderUnavailable;
					}
					else if (string.Equals(message, "%HAM_HOURS_REJECTED%"))
					{
						message = SharedStrings.Sync_HcEntryRejectedInOffice;
					}
					else if (string.Equals(message, "%TIMER_RUNNING_ON_OTHER_DEVICE%"))
					{
						message = SharedStrings.Sync_TimerRunningOnOtherDevice;
					}
					else if (string.Equals(message, "%SYNC_FAILED_ON_OTHER_DEVICE%"))
					{
						message = SharedStrings.Sync_FailedOnOtherDevice;
					}
					else if (message.Contains("%OTHER_USER_LOGGED_ON%"))
					{
						// Both markers are stripped and any trailing " (" part is cut off; for
						// example "%OTHER_USER_LOGGED_ON%Ann (x)" gives "Ann". Because the test is
						// startPos > 0, a name that starts with " (" is left whole.
						var otherUserName = message.Replace("%OTHER_USER_LOGGED_ON%", "").Replace("%FORCEFULLY_LOGGED_OFF%", "");
						var startPos = otherUserName.IndexOf(" (");
						if (startPos > 0)
						{
							otherUserName = otherUserName.Substring(0, startPos);
						}
						message = string.Format(SharedStrings.Sync_LoggedOnOtherDevice, otherUserName);
						warning = SharedStrings.Sync_LoggedOnOtherDeviceWarning;
						closeSyncOnDialogClose = true;
					}
					else if (message.Contains("%FORCEFULLY_LOGGED_OFF%"))
					{
						// This case shows the multiple-devices report instead of the generic box.
						// The answer is 1 only in a foreground sync where the report returns true,
						// and 0 otherwise.
						hasResponse = false;
						response = (_syncManager.IsForegroundSync(_syncType) && _status.DisplayMultipleDevicesReport()) ? 1 : 0;
						closeSyncOnDialogClose = true;
					}

					// Display the message box
					if (hasResponse && _syncManager.IsForegroundSync(_syncType))
					{
						// The third argument tells the dialog whether the server expects a choice.
						response = _status.DisplayMessageBox(message, warning, buttonsPos > 0);
					}

					// send response back to server
					if (buttonsPos > 0)
						comLayer.SendToServer(BitConverter.GetBytes(response), SyncCommands.CeMessageBox);

					// An answer of 0 to either logon-conflict case marks the session as closed by
					// the multiple-devices message, which CeFinalMessage later turns into success.
					if ((response == 0) & closeSyncOnDialogClose)
						_syncClosedByMultipleDevicesMessage = true;
				}
			}
		}

		private void CeIsEverythingOk(ISyncComLayer comLayer, byte[] commandData)
		{
			_status.CurrentOperationText = SharedStrings.Sync_SendingConfirmation;
			// The acknowledgement carries an empty payload.
			comLayer.SendToServer(new byte[0], SyncCommands.CeIsEverythingOk);
			_status.CurrentOperationText = string.Format(SharedStrings.Sync_WaitingForServer, SharedStrings.Sync_SendingConfirmation);
		}

		/// <summary>
		/// Packs the listed order-related tables into one TablePack, in the order of the list.
		/// Names the schema does not know are logged and skipped, so the pack holds only tables
		/// that resolve to a type.
		/// </summary>
		private void HandymanCeGetOrdreDatabases(ISyncComLayer comLayer)
		{
			Logger.Info("HandymanCeGetOrdreDatabases Start");

			_status.NotificationMessage(SharedStrings.Sync_SendingOrderInfo);

			string[] names = { "Ordre", "SluttReg", "Beskrivelse", "TidAnnet", "Materiell", "Document", "ServerDeletes", "Timeliste", "SignedHours", "OrderTask", "OrderContact", "OrderEvent", "QuoteOrder", "QuoteOrderMaterial", "QuoteOrderHoursAndCosts" };

			// Runs before any table is read. LockMaterialsAndHours runs only after every table is
			// packed and before the pack is sent.
			SyncDatabase.DbActionsBeforeSync();

			var tablePack = new TablePack();
			foreach (var name in names)
			{
				var type = DatabaseHelper.GetTableType(name);
				
				if (type != null)
				{
					// Each table gets its own SyncDatabase instance.
					var syncDatabase = new SyncDatabase(name, _status, _settingsManager, _databaseValidationManager, _sharedPreferences, _syncType);
					tablePack.Tables.Add(syncDatabase.GetTable(name, type));
				}
				else
				{
                    Logger.Warning(String.Format("HandymanCeGetOrdreDatabases error : Table name '{0}' was not found in database, skipping table.", name));
                }
			}
			
			SyncDatabase.LockMaterialsAndHours();
			comLayer.SendToServer(tablePack, SyncCommands.HandymanCeGetOrdreDatabases);
			
			_status.NotificationMessage(string.Format(SharedStrings.Sync_WaitingForServer, SharedStrings.Sync_SendingOrderInfo));

			Logger.Info("HandymanCeGetOrdreDatabases End");
		}

		/// <summary>
		/// Applies each table in the received pack through a separate SyncDatabase created with an
		/// empty name. The name is taken from the table data by RecieveTable, which is why
		/// TableName is read afterwards.
		/// </summary>
		private void HandymanCePutOrdreDatabases(ISyncComLayer comLayer, byte[] commandData)
		{
			_status.CurrentOperationText = SharedStrings.Sync_ReceivingOrderInfo;
			Logger.Info("HandymanCePutOrdreDatabases Start");

			var tablePack = new TablePack();
			tablePack.FromBuffer(commandData);
			foreach (var table in tablePack.Tables)
			{
				var syncDatabase = new SyncDatabase(string.Empty, _status, _settingsManager, _databaseValidationManager, _sharedPreferences, _syncType);
				syncDatabase.RecieveTable(table);

				AddChangedTable(syncDatabase.TableName);
			}

			_status.CurrentOperationText = string.Format(SharedStrings.Sync_WaitingForServer, SharedStrings.Sync_ReceivingOrderInfo);
			// Tables received from the server replace the backup, so a later CeNothing will not
			// restore the older copies.
			_backupValid = false;

			Logger.Info("HandymanCePutOrdreDatabases End");
		}

		/// <summary>
		/// The payload holds two consecutive strings. The first, after RemoveEhm, is the table name
		/// used for lookup and sending; the second is the name shown in the status text. The second
		/// string's offset uses the length of the raw first string.
		/// </summary>
		private void CeDbGetDatabase(ISyncComLayer comLayer, byte[] commandData)
		{
			var tableH = Helper.StringFromByteArray(commandData, 0);
			var table = Helper.RemoveEhm(tableH);
			var tableName = Helper.StringFromByteArray(commandData, tableH.Length + 1);

			Logger.Info("CeDbGetDatabase Start (" + table + ")");

			var currentOperation = string.Format(SharedStrings.Sync_SendingTable, tableName);
			_status.NotificationMessage(currentOperation);

			var syncDatabase = new SyncDatabase(table, _status, _settingsManager, _databaseValidationManager, _sharedPreferences, _syncType);
			var type = DatabaseHelper.GetTableType(table);
			if (type != null)
			{
				syncDatabase.SendTable(table, type, comLayer);
			}
			else
			{
                // An unknown table is still answered, with an empty table structure, so the server
                // gets a reply in both branches.
                Logger.Warning(String.Format("CeDbGetDatabase error : Table name '{0}' was not found in database, sending just fake Table structure with 0 records.", table));
				syncDatabase.SendEmptyTable(table, comLayer);
			}

			_status.NotificationMessage(string.Format(SharedStrings.Sync_WaitingForServer, currentOperation));

			Logger.Info("CeDbGetDatabase End");
		}

		/// <summary>
		/// The table name comes out of the received data, so it is read only after RecieveTable.
		/// </summary>
		private void CeDbPutDatabase(ISyncComLayer comLayer, byte[] commandData)
		{
			var syncDatabase = new SyncDatabase("", _status, _settingsManager, _databaseValidationManager, _sharedPreferences, _syncType);

			syncDatabase.RecieveTable(commandData);

			AddChangedTable(syncDatabase.TableName);

			Logger.Info("CeDbPutDatabase End");
		}

		private void CeDeleteDatabase(ISyncComLayer comLayer, byte[] commandData)
		{
			var deleteDatabase = new CommandDeleteDatabase();
			deleteDatabase.FromBuffer(commandData);
			deleteDatabase.TableName = Helper.RemoveEhm(deleteDatabase.TableName);

			Logger.Info(string.Format("CeDeleteDatabase Start ({0})", deleteDatabase.TableName));

			// Only names listed in DatabaseHelper.TableNames are deleted; other names are only
			// logged.
			if (DatabaseHelper.TableNames.Contains(deleteDatabase.TableName))
			{
				var currentOperation = string.Format(SharedStrings.Sync_DeletingTable, deleteDatabase.TableDescription);
				_status.CurrentOperationText = currentOperation;
				SyncDatabase.DeleteTable(deleteDatabase.TableName);
				AddChangedTable(deleteDatabase.TableName);
				_status.CurrentOperationText = string.Format(SharedStrings.Sync_WaitingForServer, currentOperation);
			}

			Logger.Info("CeDeleteDatabase End");
		}

		private void HandymanCeOrdreDatabasesReceived(ISyncComLayer comLayer, byte[] commandData)
		{
			Logger.Info("HandymanCeOrdreDatabasesReceived Start");

			_status.CurrentOperationText = SharedStrings.Sync_ReceivedOrderTables;

			SyncDatabase.OrderTablesReceivedOnServer();
			_backupValid = true;

			_status.CurrentOperationText = string.Format(SharedStrings.Sync_WaitingForServer, SharedStrings.Sync_ReceivedOrderTables);

			Logger.Info("HandymanCeOrdreDatabasesReceived End");
		}

		private void AddChangedTable(string tableName)
		{
		}

		/// <summary>
		/// Removes every File row whose path matches the received name used as a LIKE pattern. No
		/// reply is sent.
		/// </summary>
		private void CeDeleteFile(ISyncComLayer comLayer, byte[] commandData)
		{
			var fileName = Helper.StringFromByteArray(commandData, 0);
			var currentOperation = string.Format(SharedStrings.Sync_DeletingFile, fileName);
			_status.CurrentOperationText = currentOperation;

			using (var controller = new Controller())
			{
				controller.Context.Execute("DELETE From File WHERE FilePath LIKE ?", fileName);
			}
			
			_status.CurrentOperationText = string.Format(SharedStrings.Sync_WaitingForServer, currentOperation);
		}

		/// <summary>
		/// Reassembles files that arrive in parts. A name ending in ".part1", or one with no
		/// ".part" marker after its first character, starts a new transfer. A name ending in
		/// "_end", or a single-part name, writes the file. Example: "a.txt.part1" then
		/// "a.txt.part2_end" stores one row named "a.txt", using the file time of the first part.
		/// </summary>
		private void CeCreateFile(ISyncComLayer comLayer, byte[] commandData)
		{
			var filePart = new FilePartTransfer();
			filePart.FromBuffer(commandData);

			int partMarkerPos = filePart.FileName.LastIndexOf(".part");
			if (filePart.FileName.EndsWith(".part1") || partMarkerPos <= 0)
			{
				_fileTransfer = new FileTransfer();
				if (partMarkerPos <= 0)
					_fileTransfer.FileName = filePart.FileName;
				else
					_fileTransfer.FileName = filePart.FileName.Substring(0, partMarkerPos);

				_fileTransfer.FileTime = filePart.FileTime;
			}
			// Later parts rely on the _fileTransfer created by an earlier call in the same
			// session.
			_fileTransfer.AddFilePart(filePart);

			var currentOperation = string.Format(SharedStrings.Sync_ReceivingFile, filePart.FileName);
			_status.CurrentOperationText = currentOperation;

			// if file transfer is completed, save file to filesystem
			if (filePart.FileName.EndsWith("_end", StringComparison.OrdinalIgnoreCase) || partMarkerPos <= 0)
			{
				using (var controller = new Controller())
				{
					var content = _fileTransfer.GetContent();

					// The reassembled content is written as a new row, with its size taken from
					// the content length.
					var command = controller.Context.CreateCommand(
						"Insert into file (FilePath, Content, LastWriteTime, Size) values (@filePath,@content,@lastWriteTime,@size)");
					command.Bind("@filePath", _fileTransfer.FileName);
					command.Bind("@content", content);
					command.Bind("@lastWriteTime", _fileTransfer.FileTime);
					command.Bind("@size", content.Length);
					command.ExecuteNonQuery();
				}
			}

			_status.CurrentOperationText = string.Format(SharedStrings.Sync_WaitingForServer, currentOperation);
		}

		/// <summary>
		/// Reads three Int64 header fields, of which only the layout is used, then the file name.
		/// It sends the content of the first File row whose path contains that name, or an empty
		/// payload when there is no match or the content is null.
		/// </summary>
		private void CeSendFile(ISyncComLayer comLayer, byte[] commandData)
		{
			using (var reader = new BinaryReader(new MemoryStream(commandData)))
			{
				var fileTime = reader.ReadInt64();
				var fileSize = reader.ReadInt64();
				var fileAttributes = reader.ReadInt64();
				var fileName = Helper.StringFromBinaryReader(reader);
				var currentOperation = string.Format(SharedStrings.Sync_SendingFile, fileName);
				_status.CurrentOperationText = currentOperation;

				using (var controller = new Controller())
				{
					// Get file from db
					var file = controller.Context.Table<File>().FirstOrDefault(f => f.FilePath.Contains(fileName));
					if (file?.Content != null)
					{
						comLayer.SendToServer(file.Content.ToArray(), SyncCommands.CeSendFile);
					}
					else
					{
						comLayer.SendToServer(new byte[0], SyncCommands.CeSendFile);
					}
				}
				
				_status.CurrentOperationText = string.Format(SharedStrings.Sync_WaitingForServer, currentOperation);
			}
		}

		/// <summary>
		/// The payload is a list of folder patterns, and any "\*.*" suffix is removed from each.
		/// Every File row whose path contains the folder adds one fixed-size record: an Int32 0,
		/// the file time three times, three Int32 fields, then the part of the name after the last
		/// backslash in UTF-16. All records go back as one reply, which is empty when nothing
		/// matches.
		/// </summary>
		private void CeGetDirectoryContent(ISyncComLayer comLayer, byte[] commandData)
		{
			Logger.Info("CeGetDirectoryContent Start");

			_status.CurrentOperationText = SharedStrings.Sync_SendingFolderContent;

			using (var reader = new BinaryReader(new MemoryStream(commandData)))
			{
				using (var writer = new BinaryWriter(new MemoryStream()))
				{
					while (reader.BaseStream.Position < reader.BaseStream.Length)
					{
						string folder = Helper.StringFromBinaryReader(reader);

						byte[] buffer = new byte[SizeofWin32FindData];

						folder = folder.Replace("\\*.*", "");

						Logger.Info("CeGetDirectoryContent folder : " + folder);
						
						using (var controller = new Controller())
						{
							foreach (var file in controller.Context.Table<File>().Where(f => f.FilePath.Contains(folder)))
							{
								// The buffer is reused for every file, so it is cleared first;
								// otherwise a shorter name would keep the tail of the previous,
								// longer one.
								Array.Clear(buffer, 0, buffer.Length);
								using (var writer2 = new BinaryWriter(new MemoryStream(buffer)))
								{
									writer2.Write(0);
									var fileTime = Helper.GetFiletimeFromString(file.LastWriteTime);
									writer2.Write(fileTime);
									writer2.Write(fileTime);
									writer2.Write(fileTime);
									writer2.Write(0);
									writer2.Write(100);
									writer2.Write(0);
									var filename = file.FilePath;
									int lastSlashPos = filename.LastIndexOf(@"\");
									if (lastSlashPos > -1)
									{
										filename = filename.Substring(lastSlashPos + 1);
									}
									var nameBuffer = Encoding.Unicode.GetBytes(filename);
									writer2.Write(nameBuffer);
									writer.Write(buffer);
								}
							}
						}
					}

					comLayer.SendToServer(((MemoryStream)writer.BaseStream).ToArray(), SyncCommands.CeGetDirectoryContent);
				}
			}
			
			_status.CurrentOperationText = string.Format(SharedStrings.Sync_WaitingForServer, SharedStrings.Sync_SendingFolderContent);
		}

		/// <summary>
		/// Clears the documents temp folder at most once per period of more than 6 days. For
		/// example, a last clear 7 days ago passes the test, while exactly 6 days ago does not.
		/// </summary>
		private void ClearDocumentsTempFolder()
		{
			var lastClear = _sharedPreferences.LastClearDocumentsTempFolderDateTime;

			if ((DateTime.Now - _sharedPreferences.LastClearDocumentsTempFolderDateTime).TotalDays > 6)
			{
				_documentManager.ClearDocumentsTempFolder();
				_sharedPreferences.LastClearDocumentsTempFolderDateTime = DateTime.Now;
			}
		}
	}
}
