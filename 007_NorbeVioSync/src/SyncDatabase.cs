/*
 * Moves table contents between the local database and the sync server in both directions. For
 * sending, GetTable reads rows through the mapped model type and orders new installations so that
 * parents come before children. It then packs each non-zero field into a typed 64-bit property
 * value plus a per-record buffer of strings and blobs, which SendTable hands to the communication
 * layer. For receiving, RecieveTable first sets the shared _tableName from the table header, then
 * UpdateTableInDatabase writes normal and special records inside one transaction. Static helpers
 * cover the steps around a sync: unlocking and relocking rows, backing up and restoring order
 * tables, and clearing orders the server has accepted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core.Logging;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.DatabaseValidation;
using NorbeVio.Dal.Models;
using NorbeVio.Sync.BufferObjects.Database;
using NorbeVio.Sync.Enums;

namespace NorbeVio.Sync
{
  /// <summary>
  /// This class represents eHandyman table and database manager on both server and
  /// mobile device side.
  /// </summary>
  public class SyncDatabase
  {
    /// <summary>
    /// Raw property type codes. FieldTypeCevtI4 is compared directly against the short type code of
    /// special-record properties, while record conversion switches on the FieldType enum instead.
    /// </summary>
    public const int FieldTypeCevtI4 = 3;
    public const int FieldTypeCevtFiletime = 0x40;
    public const int FieldTypeCevtLpwstr = 0x1F;
    public const int FieldTypeCevtBlob = 0x41;
    public const int FieldTypeCevtBool = 0xb;
    public const int FieldTypeCevtR8 = 5;

    /// <summary>
    /// Byte size of one property entry in a received record. String and blob offsets on the wire
    /// count from the start of the property array, so numProps times this value is subtracted
    /// before indexing BlobsAndStrings.
    /// </summary>
    private const int SizeofCepropval = 16;
    private const int SizeofDbDbrecordinfo = 16;
    private const int SizeofDbDbaseinfo = 40;
    private const int SizeofSortorderspec = 8;

    private const int MaxSizeStrbolobsPerrecord = 1000000;
    /// <summary>
    /// Field ids that mark a special-record property as a key change or a delete. On the first
    /// property, any other id sets the key that a later key change renames.
    /// </summary>
    private const int SpecialrecordChangeKey = 10000;      // CEVT_I4
    private const int SpecialrecordDeleteRecord = 10001;   // CEVT_I4

    private const int MaxFieldsInTable = 200;
    /// <summary>
    /// Sent in place of a record id of -1 and turned back into -1 on receipt. Example: a row whose
    /// ordinal 0 field is -1 goes out with Id 0x01000001, and an incoming record with that Id is
    /// written with key -1.
    /// </summary>
    private const int DefaultCeoidReplacement = 0x01000001;
    /// <summary>
    /// Locks materials with a non-zero quantity that are either neither ordered nor planned, or
    /// already picked. It runs after Materiell is received, after server acceptance, and in
    /// LockMaterialsAndHours, which logs the same rows first.
    /// </summary>
    public const string QueryLockMaterial = "UPDATE Materiell SET Locked = 1 WHERE Antall <> 0 AND Locked = 0 AND ((BestiltAntall = 0 AND PlannedQuantity = 0) OR PlukkFerdig <> 0)";
    /// <summary>
    /// Locks every unlocked time row with a non-zero quantity. It is paired with the TidAnnet
    /// logging in LockMaterialsAndHours.
    /// </summary>
    public const string QueryLockTime = "UPDATE TidAnnet SET Locked = 1 WHERE Antall <> 0 AND Locked = 0";
    /// <summary>
    /// Run after Installation is received, so the next GetRecords for Installation, which selects
    /// only Changed = 1, does not pick up rows the server has just written.
    /// </summary>
    private const string QueryRemoveChangedFlagInstallation = "UPDATE Installation SET Changed = 0, PictureChanged = 0";
    private const string QueryRemoveChangedFlagEvent = "UPDATE OrderEvent SET RecordChanged = 0";
    /// <summary>
    /// Run after Grossist is received. It removes price list rows whose positive FR_Grossist no
    /// longer exists in Grossist; rows with FR_Grossist of 0 or below are kept.
    /// </summary>
    private const string QueryRemoveUnlinkedPrecelistRecords = "DELETE FROM Prisliste WHERE FR_Grossist > 0 AND FR_Grossist NOT IN(SELECT ID_Grossist FROM Grossist)";
    /// <summary>
    /// Run after EgetLager is received and empties Lagerendring completely.
    /// </summary>
    private const string QueryRemoveStoreMovements = "DELETE FROM Lagerendring";

    /// <summary>
    /// Lowest accepted server version, compared against Settings.Versjon split on '_'. A major
    /// below 7 is rejected, and so is major 7 with a minor below 8.
    /// </summary>
    private const int MinimumSyncServerVersion_Major = 7;
    private const int MinimumSyncServerVersion_Minor = 8;

    /// <summary>
    /// Read through GetSettingsRecord to decide whether installations are sent and whether timers
    /// are deleted together with an order.
    /// </summary>
    private NorbeVio.Bll.Interfaces.ISettingsManager _settingsManager;
    protected readonly ISharedPreferences _sharedPreferences;
    /// <summary>
    /// Fits string columns to their maximum length before reading, is passed to WriteString for
    /// each string, and reports whether a string field has length rules.
    /// </summary>
    private readonly NorbeVio.Bll.Interfaces.IDatabaseValidationManager _databaseValidationManager;

    /// <summary>
    /// SyncDatabase constructor
    /// </summary>
    /// <param name="tableName">Database name.</param>
    public SyncDatabase(string tableName, ISyncClientController client, NorbeVio.Bll.Interfaces.ISettingsManager settingsManager, NorbeVio.Bll.Interfaces.IDatabaseValidationManager databaseValidationManager, NorbeVio.Bll.SharedPreferences.ISharedPreferences sharedPreferences, SyncType syncType)
    {
      // A table name given here can be replaced later by GetTable or by a received header, so
      // every SQL statement uses whichever name was set last.
      this._tableName = tableName;
      this._client = client;
      _settingsManager = settingsManager;
      _databaseValidationManager = databaseValidationManager;
      _sharedPreferences = sharedPreferences;
      _syncType = syncType;
    }

    #region Class properties

    /// <summary>
    /// Read-only table name property.
    /// </summary>
    public string TableName
    {
      get
      {
        return this._tableName;
      }
    }

    #endregion: Class properties

    #region Public methods

    /// <summary>
    /// Sends data from database to communication layer of sync server.
    /// </summary>
    /// <param name="tableName">Database table to read.</param>
    /// <param name="tableType">Type of destination model object representing the table.</param>
    /// <param name="commLayer">Communication layer of sync server.</param>
    public void SendTable(string tableName, System.Type tableType, ISyncComLayer commLayer)
    {
      // All three arguments are checked before any database access.
      if (string.IsNullOrWhiteSpace(tableName))
        throw new ArgumentException("tableName");

      if (tableType == null)
        throw new ArgumentNullException("tableType");

      if (commLayer == null)
        throw new ArgumentNullException("commLayer");

      // GetTable also overwrites _tableName, and later receive operations on this instance depend
      // on that field.
      Table table = GetTable(tableName, tableType);

      commLayer.SendToServer(
          table,
          SyncCommands.CeDbGetDatabase);
    }

    /// <summary>
    /// Sends empty table to communication layer of sync server.
    /// </summary>
    /// <param name="tableName">Database table name.</param>
    /// <param name="commLayer">Communication layer of sync server.</param>
    public void SendEmptyTable(string tableName, ISyncComLayer commLayer)
    {
      // An empty table carries only a header. Its name gets the same three-character "ehm" prefix
      // that OnTableHeaderRecieved strips from incoming names.
      Table table = new Table();
      table.Header.Name = "ehm" + tableName;

      commLayer.SendToServer(
          table,
          SyncCommands.CeDbGetDatabase);
    }

    /// <summary>
    /// Gets table information and records from database.
    /// </summary>
    /// <param name="tableName">Database table name.</param>
    /// <param name="tableType">Type of destination model object representing the table.</param>
    /// <returns>Table object containing table records.</returns>
    public Table GetTable(string tableName, System.Type tableType)
    {
      if (string.IsNullOrWhiteSpace(tableName))
        throw new ArgumentException("tableName");

      if (tableType == null)
        throw new ArgumentNullException("tableType");

      // GetRecords chooses its filters by this name, so it must be set before the call.
      _tableName = tableName;

      var tableRecords = GetRecords(tableType);

      // The header name gets the same "ehm" prefix that SendEmptyTable uses.
      Table table = new Table
      {
        Header = { Name = "ehm" + tableName },
        Records = tableRecords
      };

      return table;
    }

    #region Private support methods for table retrieval

    /// <summary>
    /// Reads the mapped table for tableType, filtered for some table names, and turns each row that
    /// has at least one sync field into a TableRecord. Zero, false and empty values are left out of
    /// the record, so the receiver sees a missing property rather than a zero. Truncated fields and
    /// string fields without length rules are logged once per call, after all rows have been built.
    /// </summary>
    List<TableRecord> GetRecords(System.Type tableType)
    {
      List<TableRecord> tableRecords = new List<TableRecord>();

      string whereQuery = "";
      bool returnEmptyTable = false;

      // Installations are sent only when editing equipment is allowed, and then only rows flagged
      // Changed. Otherwise an empty list is returned without opening the database.
      if (_tableName.Equals("Installation", StringComparison.OrdinalIgnoreCase))
      {
        if (GetSettingsRecord().EditEquipmentRules_AllowEditEquipment)
        {
          whereQuery = " Changed = 1";
        }
        else
        {
          returnEmptyTable = true;
        }
      }
      else if (_tableName.Equals("EquipmentCommentLastSync", StringComparison.OrdinalIgnoreCase))
      {
        // Selects comments for every installation that has a new comment (negative id) or a
        // changed one.
        whereQuery = " FR_Installation IN (SELECT FR_Installation FROM EquipmentComment WHERE ID_EquipmentComment < 0 OR ChangeFlag > 0)";
      }

      if (returnEmptyTable)
      {
        return tableRecords;
      }

      List<FieldLengthValidationResult> fieldLengthTruncations = new List<FieldLengthValidationResult>();
      Dictionary<string, bool> validationRulesPerFieldProcessedTest = new Dictionary<string, bool>();
      using (var db = new Controller())
      {
        // Table mapping gets us the table name
        var map = db.Context.GetMapping(tableType);
        // Fields are cut to their maximum length in the database, using the same filter, before
        // the SELECT runs, so the rows read already fit. The returned results are logged further
        // down, and only those that affected rows.
        fieldLengthTruncations = _databaseValidationManager.FitDatabaseFieldsToMaxLength(map.TableName, whereQuery);

        // whereQuery begins with a space, so the result reads for example SELECT * FROM <table>
        // where  Changed = 1, with a double space that SQL ignores.
        var query = "SELECT * FROM " + map.TableName;
        if (!string.IsNullOrEmpty(whereQuery))
        {
          query += " where " + whereQuery;
        }
        var rows = db.Context.Query(map, query);

        if (_tableName.Equals("Installation", StringComparison.OrdinalIgnoreCase))
        {
          // Installations with FR_Installation of zero or more go first. The rest point at another
          // installation through a negative id and are emitted in rounds, so that a parent comes
          // before its children.
          var installations = rows.Cast<Installation>().ToList();
          var newRows = installations.Where(item => item.FR_Installation >= 0).ToList();
          installations.RemoveAll(item => item.FR_Installation >= 0);

          while (installations.Count > 0)
          {
            // Each round takes the rows whose parent is not among the rows still waiting. Example:
            // with A (ID -1, FR -5) and B (ID -2, FR -1), round one emits A because no waiting row
            // has ID -5, and round two emits B. If no row qualifies, as in a cycle, the rest are
            // appended unchanged and the loop ends.
            var newGroup = installations.Where(x => !installations.Any(y => y.ID_Installation == x.FR_Installation)).ToList();
            if (newGroup.Count == 0)
            {
              newRows.AddRange(installations);
              break;
            }
            newRows.AddRange(newGroup);
            installations.RemoveAll(x => newGroup.Contains(x));
          }

          rows = newRows.Cast<object>().ToList();
        }

        int recordsWithValues = 0;
        // A row that yields no sync fields for this sync type produces no record at all.
        foreach (object row in rows)
        {
          List<TableField> fields = DatabaseHelper.GetFields(row, _syncType);
          if (fields.Count > 0)
          {
            recordsWithValues++;
            TableRecord tableRecord = new TableRecord();

            // CeOID is first ordinal field index
            string idFieldName = DatabaseHelper.GetAllMappedFields(tableType).First(f => f.Ordinal == 0).Name;
            object idField = tableType.GetRuntimeProperty(idFieldName).GetValue(row, null);
            int ceOID = (idField != null && idField is int) ? (int)idField : 0;
            if (ceOID == -1)
            {
              ceOID = DefaultCeoidReplacement;
            }

            tableRecord.Info.Id = ceOID;
            // The holder collects the string and blob bytes for this record only. Its buffer
            // becomes BlobsAndStrings once every field has been written.
            using (var wbh = new TableRecord.TableRecordBlobsHolder())
            {
              for (int currIndex = 0; currIndex < fields.Count; ++currIndex)
              {
                TableField field = fields[currIndex];
                object value = tableType.GetRuntimeProperty(field.Name).GetValue(row, null);
                // The type is worked out from the field description, and the value is read through
                // reflection by property name.
                FieldType fieldType = DatabaseHelper.GetFieldType(field);
                TableRecordPropVal propVal = new TableRecordPropVal();
                // Type and ordinal identify the value on the wire; the receiver maps the ordinal
                // back to a column name.
                propVal.ProprId.FieldType = (short)fieldType;
                propVal.ProprId.FieldId = (short)field.Ordinal;
                bool nullField = false;

                switch (fieldType)
                {
                  case FieldType.FieldTypeCevtI4:
                  case FieldType.FieldTypeCevtBool:
                    // Booleans also go through Convert.ToInt32, so true is sent as 1 and false is
                    // dropped as a zero.
                    long longValue = Convert.ToInt32(value);
                    if (longValue == 0)
                    {
                      nullField = true;
                    }
                    else
                    {
                      propVal.Val = longValue;
                    }
                    break;
                  case FieldType.FieldTypeCevtR8:
                    // A double travels as its raw IEEE 754 bits in the 64-bit value, and the
                    // receiver restores it with Int64BitsToDouble. A value of 0.0 is dropped.
                    double dblValue = Convert.ToDouble(value);
                    if (dblValue == 0)
                    {
                      nullField = true;
                    }
                    else
                    {
                      propVal.Val = BitConverter.DoubleToInt64Bits(dblValue);
                    }
                    break;
                  case FieldType.FieldTypeCevtFiletime:
                    long dateValue = 0;
                    // A date may be stored as DateTime or as text, and either form is converted to
                    // a file time. A result of 0 drops the field.
                    if (value.GetType() == typeof(DateTime))
                    {
                      dateValue = Helper.GetFiletimeFromDateTime((DateTime)value);
                    }
                    else
                    {
                      dateValue = Helper.GetFiletimeFromString((string)value);
                    }

                    if (dateValue == 0)
                    {
                      nullField = true;
                    }
                    else
                    {
                      propVal.Val = dateValue;
                    }
                    break;
                  case FieldType.FieldTypeCevtLpwstr:
                    // A null or empty string is dropped rather than written to the buffer.
                    string strValue = (string)value;
                    if (string.IsNullOrEmpty(strValue))
                    {
                      nullField = true;
                    }
                    else
                    {
                      // The stored value is whatever WriteString returns for this string. The call
                      // also gets the table and field names, for the validation manager it is
                      // given.
                      propVal.Val = wbh.WriteString(strValue, map.TableName, field.Name, _databaseValidationManager);
                    }
                    break;
                  case FieldType.FieldTypeCevtBlob:
                    byte[] blobValue = (byte[])value;
                    if (blobValue == null || blobValue.Length == 0)
                    {
                      nullField = true;
                    }
                    else
                    {
                      // A blob packs its length into the first four bytes and the buffer offset
                      // from WriteBinary into the next four. Example on a little-endian machine: a
                      // 300-byte blob at offset 48 gives bytes 2C 01 00 00 30 00 00 00, which the
                      // receiver splits back with ToInt32 at 0 and at 4.
                      byte[] lenBytes = BitConverter.GetBytes(blobValue.Length);
                      byte[] offsetBytes = BitConverter.GetBytes((int)wbh.WriteBinary(blobValue));

                      byte[] combined = new byte[8];

                      Array.Copy(lenBytes, 0, combined, 0, 4);
                      Array.Copy(offsetBytes, 0, combined, 4, 4);
                      propVal.Val = BitConverter.ToInt64(combined, 0);
                    }
                    break;
                  default:
                    // An unknown type is dropped from the record instead of failing the row.
                    nullField = true;
                    break;
                }

                if (!nullField)
                {
                  tableRecord.Values.Add(propVal);
                }
                // Each string column is asked about length rules only once per call, keyed by
                // mapped name, however many rows there are.
                if (fieldType == FieldType.FieldTypeCevtLpwstr && !validationRulesPerFieldProcessedTest.ContainsKey(field.MappedName))
                {
                  bool validationRulesSpecifiedForField = _databaseValidationManager.AreFieldLengthValidationRulesSpecified(map.TableName, field.MappedName);
                  validationRulesPerFieldProcessedTest.Add(field.MappedName, validationRulesSpecifiedForField);
                }
              }

              // The buffer is taken before the holder is disposed at the end of the using block.
              tableRecord.BlobsAndStrings = wbh.GetBuffer();
            }
            tableRecords.Add(tableRecord);
          }
        }

        // Only rules that actually shortened at least one row are reported.
        fieldLengthTruncations = fieldLengthTruncations.Where(x => x.RowsAffected > 0).ToList();
        if (fieldLengthTruncations.Any())
        {
          // This means only 256 chars fits into sync's 16-bit protocol.
          string truncatedFieldNames = string.Join(",", fieldLengthTruncations.Select(x => x.Rule.DatabaseFieldName));
          Logger.Error("Sync cut too long fields " + map.TableName + " " + truncatedFieldNames);
        }

        // String fields of Settings are never reported as lacking validation rules.
        if (!map.TableName.Equals("Settings", StringComparison.OrdinalIgnoreCase))
        {
          IEnumerable<string> notProcessedOrderFieldTest = validationRulesPerFieldProcessedTest.Where(x => !x.Value).Select(x => x.Key).ToList();
          if (notProcessedOrderFieldTest.Any())
          {
            // Fields should match static sync fields and config file fields (reported by MirrorDatabaseAward).
            string fieldMissingValidationRules = string.Join(",", notProcessedOrderFieldTest);
            Logger.Error("Sync missed validation rules " + map.TableName + " " + fieldMissingValidationRules);
          }
        }
      }

      return tableRecords;
    }
    #endregion

    #endregion

    #region Private methods

    /// <summary>
    /// Writes one received table inside a single SQL transaction: optional full rewrite, then
    /// normal and special records in an order that depends on the table, a final progress message,
    /// and a follow-up query for some tables. On any exception the error is logged, a ROLLBACK is
    /// issued and the exception is rethrown. A table name with no model type only logs a warning
    /// and returns.
    /// </summary>
    private void UpdateTableInDatabase(Table table)
    {
      System.Type tableType = DatabaseHelper.GetTableType(_tableName);
      if (tableType == null)
      {
        Logger.Warning(string.Format("UpdateTableInDatabase error : Table name '{0}' was not found in database, skipping table.", _tableName));
        return;
      }
      List<TableField> mappedFields = DatabaseHelper.GetAllMappedFields(tableType);

      // The progress text uses the header description when there is one, and the table name
      // otherwise.
      string userNotificationMessagePre = string.IsNullOrEmpty(table.Header.Description) ?
        string.Format(NorbeVio.Resource.LocalizedStrings.SharedStrings.Sync_ReceivingTable, _tableName) :
        string.Format(NorbeVio.Resource.LocalizedStrings.SharedStrings.Sync_ReceivingTable, table.Header.Description);

      // The mapped name of the ordinal 0 field is the key column used by UPDATE, by record deletes
      // and by both special-record operations.
      string idFieldName = mappedFields.First(f => f.Ordinal == 0).MappedName;
      Controller db = null;
      using (db = new Controller())
      {
        try
        {
          // The transaction is opened with plain SQL, and the matching END TRANSACTION and
          // ROLLBACK are also plain SQL.
          db.Context.Execute("Begin transaction");

          // Rewrite table if needed
          if (table.Header.BRewrite > 0)
          {
            // BRewrite empties the table first, so the records that follow form its whole content.
            db.Context.Execute("Delete from " + _tableName);
          }

          // For these five tables, deletes go by parent key (see SpecialRecord_DeleteRecord), so
          // special records run first. Run afterwards, they would remove the child rows this
          // package has just written. Other tables apply key changes and deletes after the normal
          // records.
          if (_tableName.Equals("OrderContact", StringComparison.OrdinalIgnoreCase) ||
            _tableName.Equals("OrderEvent", StringComparison.OrdinalIgnoreCase) ||
            _tableName.Equals("OrderInstallation", StringComparison.OrdinalIgnoreCase) ||
            _tableName.Equals("MateriellInstalled", StringComparison.OrdinalIgnoreCase) ||
            _tableName.Equals("InstallationContract", StringComparison.OrdinalIgnoreCase))
          {
            UpdateTableInDatabaseProcessSpecialRecords(table, db, idFieldName);
            UpdateTableInDatabaseProcessNormalRecords(table, db, mappedFields, idFieldName, userNotificationMessagePre);
          }
          else
          {
            UpdateTableInDatabaseProcessNormalRecords(table, db, mappedFields, idFieldName, userNotificationMessagePre);
            UpdateTableInDatabaseProcessSpecialRecords(table, db, idFieldName);
          }

          int totalRecords = table.Header.NumRecords;
          // The record loop reports at every hundredth index starting from 0. This adds a final
          // total such as (250/250), but only for tables with more than 10 records.
          if (totalRecords > 10)
          {
            _client.NotificationMessage(userNotificationMessagePre + " (" +
              totalRecords.ToString() + "/" +
              totalRecords.ToString() + ")");
          }

          // The follow-up queries below run after END TRANSACTION, outside the transaction that
          // wrote the table.
          db.Context.Execute("END TRANSACTION");
          if (_tableName.Equals("Materiell", StringComparison.OrdinalIgnoreCase))
          {
            db.Context.Execute(QueryLockMaterial);
          }
          else if (_tableName.Equals("TidAnnet", StringComparison.OrdinalIgnoreCase))
          {
            db.Context.Execute(QueryLockTime);
          }
          else if (_tableName.Equals("Installation", StringComparison.OrdinalIgnoreCase))
          {
            db.Context.Execute(QueryRemoveChangedFlagInstallation);
          }
          else if (_tableName.Equals("OrderEvent", StringComparison.OrdinalIgnoreCase))
          {
            db.Context.Execute(QueryRemoveChangedFlagEvent);
          }
          else if (_tableName.Equals("Grossist", StringComparison.OrdinalIgnoreCase))
          {
            db.Context.Execute(QueryRemoveUnlinkedPrecelistRecords);
          }
          else if (_tableName.Equals("EgetLager", StringComparison.OrdinalIgnoreCase))
          {
            db.Context.Execute(QueryRemoveStoreMovements);
          }
        }
        catch (Exception ex)
        {
          Logger.Error("UpdateTableInDatabase error : ", ex);

          // The rollback is plain SQL, matching how the transaction was opened.
          db.Context.Execute("ROLLBACK");
          throw;
        }
      }
    }

    /// <summary>
    /// Turns each received record into a dictionary of column names and values, then runs REPLACE
    /// INTO when the key is 0 or the header asks for replacement, and UPDATE by key otherwise. Some
    /// tables get extra steps first. Timeliste rows are always inserted after deleting by LokalID.
    /// MateriellInstalled deletes a matching row, and Prisliste adds uppercase copies of its search
    /// columns.
    /// </summary>
    private void UpdateTableInDatabaseProcessNormalRecords(Table table, Controller controller, List<TableField> mappedFields, string idFieldName, string userNotification)
    {
      int totalRecords = table.Header.NumRecords;
      // NumRecords from the header, not the length of Records, bounds this loop.
      for (int recordIndex = 0; recordIndex < totalRecords; recordIndex++)
      {
        // Reports progress at record 0, 100, 200 and so on.
        if (totalRecords > 0 && recordIndex % 100 == 0)
        {
          _client.NotificationMessage(userNotification + " (" +
            recordIndex.ToString() + "/" +
            totalRecords.ToString() + ")");
        }
        var tableRecord = table.Records[recordIndex];
        // NumProps bounds the property loop and also sets how far string and blob offsets are
        // shifted.
        int numProps = tableRecord.Info.NumProps;
        int keyValue = tableRecord.Info.Id;

        // We need to invert default CeoId - SQLite Primary key (used to identify records) cannot equal 0.
        if (keyValue == DefaultCeoidReplacement)
        {
          keyValue = -1;
        }

        // Keys are uppercase so the lookups below ignore the case of mapped names, while ValuePair
        // keeps the mapped name for the SQL text.
        Dictionary<string, ValuePair> dict = new Dictionary<string, ValuePair>();
        // Holds the IdOrdre field value of Ordre records, which is used to spot an update aimed at
        // a different order than the record key.
        int realIdOrder = 0;
        for (int propIndex = 0; propIndex < numProps; propIndex++)
        {
          var propVal = tableRecord.Values[propIndex];
          FieldType fieldType = (FieldType)propVal.ProprId.FieldType;
          short currentFieldId = propVal.ProprId.FieldId;
          // The property ordinal is matched against mapped field ordinals, and properties with no
          // matching field are ignored.
          var fieldName = from mf in mappedFields where mf.Ordinal == currentFieldId select mf;
          string fieldNameString = fieldName.Count() > 0 ? fieldName.First().MappedName : null;

          // Field is not in the syncdb definition
          if (string.IsNullOrEmpty(fieldNameString))
            continue;

          object value = null;
          // The 64-bit value is split into bytes so that 32-bit values can be read from its first
          // four bytes.
          byte[] bytes = BitConverter.GetBytes(propVal.Val);

          switch (fieldType)
          {
            case NorbeVio.Sync.Enums.FieldType.FieldTypeCevtI4:
              int int32Val = BitConverter.ToInt32(bytes, 0);
              // Integers are bound as invariant-culture text; for example -15 becomes "-15".
              value = int32Val.ToString(System.Globalization.CultureInfo.InvariantCulture);

              if (_tableName.Equals("Ordre", StringComparison.OrdinalIgnoreCase) &&
                fieldNameString.Equals("IdOrdre", StringComparison.OrdinalIgnoreCase))
              {
                realIdOrder = int32Val;
              }

              break;
            case NorbeVio.Sync.Enums.FieldType.FieldTypeCevtBool:
              // Only the first byte decides the boolean, which is stored as 1 or 0.
              value = ((BitConverter.ToBoolean(bytes, 0) ? 1 : 0)).ToString(System.Globalization.CultureInfo.InvariantCulture);
              break;
            case NorbeVio.Sync.Enums.FieldType.FieldTypeCevtR8:
              value = (BitConverter.Int64BitsToDouble(propVal.Val)).ToString(System.Globalization.CultureInfo.InvariantCulture);
              break;
            case NorbeVio.Sync.Enums.FieldType.FieldTypeCevtFiletime:
              value = Helper.GetStringFromFileTime(propVal.Val);
              break;
            case NorbeVio.Sync.Enums.FieldType.FieldTypeCevtLpwstr:
              int int32ValStr = BitConverter.ToInt32(bytes, 0);
              // Example: with 4 properties the shift is 4 * 16 = 64, so a wire offset of 100 reads
              // the string starting at byte 36 of BlobsAndStrings.
              int32ValStr -= numProps * SizeofCepropval;

              value = Helper.StringFromByteArray(tableRecord.BlobsAndStrings, int32ValStr);
              break;
            case NorbeVio.Sync.Enums.FieldType.FieldTypeCevtBlob:
              int lenval = BitConverter.ToInt32(bytes, 0);
              // The length is in bytes 0 to 3 and the offset in bytes 4 to 7, the same layout
              // GetRecords uses when packing blobs. The offset is shifted like a string offset.
              int baseval = BitConverter.ToInt32(bytes, 4);
              baseval -= numProps * SizeofCepropval;

              value = tableRecord.BlobsAndStrings.Skip(baseval).Take(lenval).ToArray();
              break;
            default:
              // An unknown type code skips the property, so it is neither written nor bound.
              continue;
          }
          ValuePair vp = new ValuePair(fieldNameString, value);
          // A record carrying the same column twice makes Add throw, which rolls back the whole
          // table.
          dict.Add(fieldNameString.ToUpperInvariant(), vp);
        }

        // A record without properties changes nothing in the database.
        if (numProps > 0)
        {
          StringBuilder sb = new StringBuilder();

          if (string.Equals(_tableName, "Timeliste", StringComparison.OrdinalIgnoreCase))
          {
            // Insert work time as new, delete and insert
            keyValue = 0;

            // With keyValue forced to 0 the REPLACE branch runs. Any earlier row with the same
            // LokalID is deleted first, so the record lands as a fresh row.
            ValuePair valLocalId;
            if (dict.TryGetValue("LokalID".ToUpperInvariant(), out valLocalId)
              && valLocalId.FieldValue != null)
            {
              var cmd = controller.Context.CreateCommand("DELETE FROM Timeliste WHERE LokalID = @LokalID");
              cmd.Bind("@LokalID", valLocalId.FieldValue);
              cmd.ExecuteNonQuery();
            }

            ValuePair valAntall;
            if (dict.TryGetValue("Antall".ToUpperInvariant(), out valAntall)
              && valAntall.FieldValue != null)
            {
              string val = valAntall.FieldValue.ToString();
              // An Antall value with a decimal comma, such as "1,5", is rewritten to "1.5" before
              // binding.
              if (!string.IsNullOrEmpty(val) && val.Contains(","))
              {
                dict["Antall".ToUpperInvariant()].FieldValue = val.Replace(',', '.');
              }
            }
          }

          if (string.Equals(_tableName, "MateriellInstalled", StringComparison.OrdinalIgnoreCase))
          {
            // Missing or null columns are matched as empty strings in the delete below.
            string varenummer = string.Empty;
            string beskrivelse = string.Empty;
            string enhet = string.Empty;
            string frInstallation = string.Empty;


            ValuePair val;
            if (dict.TryGetValue("Varenummer".ToUpperInvariant(), out val)
              && val.FieldValue != null)
            {
              varenummer = (string)val.FieldValue;
            }

            if (dict.TryGetValue("Beskrivelse".ToUpperInvariant(), out val)
              && val.FieldValue != null)
            {
              beskrivelse = (string)val.FieldValue;
            }

            if (dict.TryGetValue("Enhet".ToUpperInvariant(), out val)
              && val.FieldValue != null)
            {
              enhet = (string)val.FieldValue;
            }

            if (dict.TryGetValue("FR_Installation".ToUpperInvariant(), out val)
              && val.FieldValue != null)
            {
              frInstallation = val.FieldValue.ToString();
            }

            varenummer = string.IsNullOrEmpty(varenummer) ? string.Empty : varenummer;
            beskrivelse = string.IsNullOrEmpty(beskrivelse) ? string.Empty : beskrivelse;
            enhet = string.IsNullOrEmpty(enhet) ? string.Empty : enhet;

            //  Clean up material, because existing record continues to exist if it is not overwritten
            const string sqlDeleteInstalled = "DELETE FROM MateriellInstalled WHERE Varenummer = @Varenummer AND Beskrivelse = @Beskrivelse AND Enhet = @Enhet AND FR_Installation = @FR_Installation;";

            // The delete matches on item number, description, unit and installation, so an
            // incoming row replaces the existing row with the same four values.
            var cmd = controller.Context.CreateCommand(sqlDeleteInstalled);
            cmd.Bind("@Varenummer", varenummer);
            cmd.Bind("@Beskrivelse", beskrivelse);
            cmd.Bind("@Enhet", enhet);
            cmd.Bind("@FR_Installation", frInstallation);
            cmd.ExecuteNonQuery();
          }

          // Replace...
          if (keyValue == 0 || table.Header.BReplaceRecords != 0)
          {
            // The table name goes into the statement text, while every column value is bound as a
            // parameter.
            sb.AppendFormat("REPLACE INTO {0} (", _tableName);

            if (string.Compare(_tableName, "Prisliste", StringComparison.OrdinalIgnoreCase) == 0)
            {
              // Precelist search is more effective by use of available upper strings, than by unavailable
              //  upper() method, which makes a building of index unavailable.

              ValuePair val;
              if (dict.TryGetValue("Varenummer".ToUpperInvariant(), out val) && val.FieldValue != null)
              {
                // The uppercase copies are stored as extra columns with quotes doubled; for
                // example ab'c becomes AB''C. They are bound as parameters like the other values.
                dict.Add("VarenummerUpper".ToUpperInvariant(), new ValuePair("VarenummerUpper", ((string)val.FieldValue).ToUpper().Replace("'", "''")));
              }

              if (dict.TryGetValue("Varenummer2".ToUpperInvariant(), out val) && val.FieldValue != null)
              {
                dict.Add("Varenummer2Upper".ToUpperInvariant(), new ValuePair("Varenummer2Upper", ((string)val.FieldValue).ToUpper().Replace("'", "''")));
              }

              if (dict.TryGetValue("Beskrivelse".ToUpperInvariant(), out val) && val.FieldValue != null)
              {
                dict.Add("BeskrivelseUpper".ToUpperInvariant(), new ValuePair("BeskrivelseUpper", ((string)val.FieldValue).ToUpper().Replace("'", "''")));
              }
            }


            // Columns with a null value are left out of both the column list and the values list.
            // Both loops walk the same dictionary in the same order, so names and parameters line
            // up.
            bool first = true;
            foreach (var kvp in dict)
            {
              if (kvp.Value.FieldValue != null)
              {
                if (!first)
                {
                  sb.Append(",");
                }
                else
                {
                  first = false;
                }

                sb.Append(kvp.Value.FieldName);
              }
            }
            // A new order gets DateFirstSyncToPDA set to the current date through the SQL function
            // date('now').
            if (keyValue == 0 && string.Compare(_tableName, "Ordre", StringComparison.OrdinalIgnoreCase) == 0)
            {
              sb.Append(",DateFirstSyncToPDA");
            }
            sb.Append(") values (");
            first = true;
            foreach (var kvp in dict)
            {
              if (kvp.Value.FieldValue != null)
              {
                if (!first)
                {
                  sb.Append(",");
                }
                else
                {
                  first = false;
                }

                sb.Append("@" + kvp.Value.FieldName);
              }
            }
            if (keyValue == 0 && string.Compare(_tableName, "Ordre", StringComparison.OrdinalIgnoreCase) == 0)
            {
              sb.Append(",date('now')");
            }
            sb.Append(");");
          }
          else
          {
            sb.AppendFormat("UPDATE {0} SET ", _tableName);
            bool first = true;
            foreach (var kvp in dict)
            {
              if (kvp.Value.FieldValue != null)
              {
                if (!first)
                {
                  sb.Append(",");
                }
                else
                {
                  first = false;
                }

                sb.AppendFormat("{0}={1}", kvp.Value.FieldName, "@" + kvp.Value.FieldName);
              }
            }
            string idFieldNameQuery = idFieldName;
            // If the IdOrdre field of an Ordre record differs from its record key, the row named
            // by IdOrdre is updated and the mismatch is logged. Example: key 120 with IdOrdre 125
            // gives UPDATE Ordre SET ... WHERE <key column>=125.
            if (realIdOrder > 0 && keyValue > 0 && realIdOrder != keyValue)
            {
              sb.AppendFormat(" WHERE {0}={1};", idFieldNameQuery, realIdOrder);
              Logger.Error(string.Format("Error : Updating incorrect order (duplicity issue) Updated order : {0}, Updated with : {1}", keyValue, realIdOrder));
            }
            else
            {
              sb.AppendFormat(" WHERE {0}={1};", idFieldNameQuery, keyValue);
            }
          }

          // Delete specified record
          if (table.Header.BReplaceRecords != 0 && keyValue != 0)
          {
            // With replacement on, the old row is deleted before the REPLACE built above runs, so
            // the new row takes its place entirely.
            string idFieldNameDelete = idFieldName;
            string sqlDelete = string.Format("Delete from {0} WHERE {1} = {2};",
              _tableName, idFieldNameDelete, keyValue);
            controller.Context.Execute(sqlDelete);
          }

          string sql = sb.ToString();
          // The statement is prepared only now, after the replacement delete has run.
          var cmd2 = controller.Context.CreateCommand(sql);

          // Only non-null values are bound, which matches the parameters written into the
          // statement.
          foreach (var kvp in dict)
          {
            if (kvp.Value.FieldValue != null)
              cmd2.Bind("@" + kvp.Value.FieldName, kvp.Value.FieldValue);
          }

          cmd2.ExecuteNonQuery();
        }
      }
    }

    /// <summary>
    /// Walks the properties of each special record in order while they are 32-bit integers; the
    /// first property of another type ends that record. The first property, when it is not a
    /// command, names the current key. A later change-key property renames that key, and a delete
    /// property removes the row its own value names. Example: (field 0, 55) followed by (10000, 77)
    /// renames key 55 to 77.
    /// </summary>
    private void UpdateTableInDatabaseProcessSpecialRecords(Table table, Controller controller, string idFieldName)
    {
      // Special records have to be processed after write and after key change.
      for (int specialIndex = 0; specialIndex < table.Header.NumSpecialRecords; specialIndex++)
      {
        TableRecord tableRecord = table.SpecialRecords[specialIndex];
        int numProps = tableRecord.Info.NumProps;
        int currentKey = 0;                  // Is changed in cycle

        for (int propIndex = 0; propIndex < numProps; ++propIndex)
        {
          TableRecordPropVal propValue = tableRecord.Values[propIndex];

          if (propValue.ProprId.FieldType != FieldTypeCevtI4)
            break;

          // The integer is read from the first four bytes of the 64-bit value.
          int intValue = BitConverter.ToInt32(BitConverter.GetBytes(propValue.Val), 0);

          // A delete takes its key from its own value, not from currentKey.
          if (propValue.ProprId.FieldId == SpecialrecordDeleteRecord)
          {
            SpecialRecord_DeleteRecord(controller, intValue, idFieldName);
          }
          else
            if (propValue.ProprId.FieldId == SpecialrecordChangeKey)
          {
            // currentKey stays 0 unless the first property set it, and an old key of 0 makes
            // ChangeKey do nothing.
            SpecialRecord_ChangeKey(controller, currentKey, intValue, idFieldName);
          }
          else
              if (propIndex == 0)
          {
            currentKey = intValue;
          }
        }
      }
    }

    #endregion

    #region Public methods called by CoreSync

    /// <summary>
    /// This method receives table and writes received data to the file system.
    /// </summary>
    /// <param name="buffer">Data received from the sync server.</param>
    public void RecieveTable(byte[] buffer)
    {
      // The header handler is attached only while the buffer is parsed, so _tableName and the
      // progress message come from this buffer's header before any record is written.
      Table tableBuf = new Table();
      tableBuf.OnHeaderRecieved += new HeaderRecievedDelegate(OnTableHeaderRecieved);
      tableBuf.FromBuffer(buffer);
      tableBuf.OnHeaderRecieved -= new HeaderRecievedDelegate(OnTableHeaderRecieved);

      NorbeVio.Core.Logging.Logger.Info("CeDbPutDatabase Start (" + (string.IsNullOrEmpty(_tableName) ? "" : _tableName) + ")");
      UpdateTableInDatabase(tableBuf);

      // When 'Settings' table is received, check if settings match minimal sync server version.
      try
      {
        // After Settings arrives, Versjon is read as major_minor. Example: "7_5" throws
        // SyncOldSyncServerException because 5 < 8, while "7_9" and "8_0" pass. Any other failure,
        // such as a missing value or a version without '_', is swallowed, so only the version
        // exception leaves this method.
        if (_tableName.Equals("Settings", StringComparison.OrdinalIgnoreCase))
        {
          _settingsManager = null;
          using (var controller = new Controller())
          {
            // The version is read from the table that was just written, through a new controller.
            string[] version = controller.Context.ExecuteScalar<string>("SELECT Versjon FROM Settings").Split('_');
            int serverVersion_Major = int.Parse(version[0]);
            int serverVersion_Minor = int.Parse(version[1]);
            if (serverVersion_Major < MinimumSyncServerVersion_Major || (serverVersion_Major == MinimumSyncServerVersion_Major && serverVersion_Minor < MinimumSyncServerVersion_Minor))
            {
              throw new SyncOldSyncServerException();
            }
          }
        }
      }
      catch (SyncOldSyncServerException)
      {
        throw;
      }
      catch { }
    }

    /// <summary>
    /// This method receives table and writes received data to the file system.
    /// </summary>
    /// <param name="table">Table received from the sync server.</param>
    public void RecieveTable(Table table)
    {
      // The header of an already parsed table is applied directly. This gives the same naming and
      // notification as the byte-buffer path, but without the server version check.
      OnTableHeaderRecieved(table.Header);
      UpdateTableInDatabase(table);
    }

    /// <summary>
    /// Callback method which is invoked when table header is recieved
    /// </summary>
    /// <param name="header">Table header</param>
    private void OnTableHeaderRecieved(TableHeader header)
    {
      //database name adjustmenets if necessary
      _tableName = header.Name.Substring(3);
      // The first three characters of the header name are dropped, matching the "ehm" prefix used
      // when sending. Any name containing Prisliste or SluttReg is then collapsed to that base
      // table; for example ehmPrisliste3 becomes Prisliste.
      if (_tableName.Contains("Prisliste"))
      {
        _tableName = "Prisliste";
      }
      if (_tableName.Contains("SluttReg"))
      {
        _tableName = "SluttReg";
      }

      //send package status to client
      string messageToSend = string.IsNullOrEmpty(header.Description) ?
        string.Format(NorbeVio.Resource.LocalizedStrings.SharedStrings.Sync_ReceivingTable, _tableName) :
        string.Format(NorbeVio.Resource.LocalizedStrings.SharedStrings.Sync_ReceivingTable, header.Description);

      // The same localized text format is used for the per-record progress messages sent later.
      _client.NotificationMessage(messageToSend);
    }

    /// <summary>
    /// Special record: Changes key in mobile database, used only in fusion of tables Ordre and Bestilling
    /// </summary>
    /// <param name="database">A reference to mobile database</param>
    /// <param name="oldKey">Old key</param>
    /// <param name="newKey">New key</param>
    /// <param name="idFieldName">The idfield name of the table</param>
    private void SpecialRecord_ChangeKey(Controller database, int oldKey, int newKey, string idFieldName)
    {
      // Invalid values!
      if (oldKey == 0 || newKey == 0)
        return;

      // The key in this table is renamed first. The order number lookup below reads the row by its
      // new key, so it depends on this update having run.
      string id = idFieldName;
      string sql = string.Format("UPDATE {0} SET {1} = {2} WHERE {3}={4}", _tableName,
          id, newKey.ToString(), id, oldKey.ToString());

      // Update key
      database.Context.Execute(sql);

      // Update referencing keys
      if (string.Compare(_tableName, "Ordre", StringComparison.OrdinalIgnoreCase) == 0)
      {
        // For Ordre, rows in Bestilling, the remembered last used order, and Timer and TimerEvent
        // rows all follow the new key.
        sql = string.Format("UPDATE Bestilling SET IdOrdre = {0} WHERE IdOrdre={1}", newKey, oldKey);
        database.Context.Execute(sql);

        if (_sharedPreferences.OrderListLastUsedOrderId == oldKey)
          _sharedPreferences.OrderListLastUsedOrderId = newKey;

        // The timer rows also get the order number of the renamed order, or an empty string when
        // none is found.
        string orderNumber = database.Context.ExecuteScalar<string>(string.Format("select Ordrenummer from Ordre where IdOrdre = {0}", newKey));
        database.Context.Execute("UPDATE Timer SET FR_Order = ?, OrdreNummer = ? WHERE FR_Order = ?", newKey, orderNumber ?? string.Empty, oldKey);
        database.Context.Execute("UPDATE TimerEvent SET FR_Order = ?, OrdreNummer = ? WHERE FR_Order = ?", newKey, orderNumber ?? string.Empty, oldKey);
      }
      else
          if (string.Compare(_tableName, "QuoteOrder", StringComparison.OrdinalIgnoreCase) == 0)
      {
        // For QuoteOrder, the remembered last used quote follows the new key.
        sql = string.Format("UPDATE SettingsLocal SET LastUsedQuote = {0} WHERE LastUsedQuote={1}", newKey, oldKey);
        database.Context.Execute(sql);
      }
    }

    /// <summary>
    /// Special record: Deletes record from table.
    /// </summary>
    /// <param name="database">A reference to mobile database.</param>
    /// <param name="key">Key of the record to be deleted.</param>
    /// <param name="idFieldName">The idfield name of the table</param>
    private void SpecialRecord_DeleteRecord(Controller database, int key, string idFieldName)
    {
      // Invalid value!
      if (key == 0)
        return;

      // id starts as the key and is the value every delete below uses; only the negative Ordre
      // case can change it.
      int id = key;

      //  Normal value specified by eHandyman server when creating a new order.
      //  When this happens, the order must be deleted without cascade delete.
      if (string.Compare(_tableName, "Ordre", StringComparison.OrdinalIgnoreCase) == 0 && key > 1073741824)
      {
        // Example: key 1073741824 + 500 removes the SluttReg and Materiell rows with OrdreNummer
        // 500, and leaves Ordre and the other related tables untouched.
        database.Context.Execute("DELETE FROM SluttReg WHERE OrdreNummer = " + (key - 1073741824).ToString());
        database.Context.Execute("DELETE FROM Materiell WHERE OrdreNummer = " + (key - 1073741824).ToString());
        return;
      }

      //  If deleted time id is not 0, it is not connected to an existing order.
      //  It was first synchronised to mobile, then due to order deletion response,
      //  cascade deletion is resend by the server server.
      //  When this happens, only the order is deleted, not the cascade.
      if (string.Compare(_tableName, "Ordre", StringComparison.OrdinalIgnoreCase) == 0 && key < 0)
      {
        // A separate controller counts orders that have this negative id and Hovedeier 0. Example:
        // key -42 with no such order sets id to 42, so the delete and cascade below target order
        // 42. Otherwise order -42 itself is removed.
        using (var controller = new Controller())
        {
          string sqlCount = string.Format("SELECT COUNT(*) FROM Ordre WHERE Hovedeier = 0 AND IdOrdre = {0}", key);
          long cntOrders = controller.Context.ExecuteScalar<long>(sqlCount);

          if (cntOrders <= 0)
          {
            id = Math.Abs(key);
          }
        }
      }

      string fieldNameKey = idFieldName;
      // For these child tables the key names the parent, so every row of that parent is removed
      // rather than a single row.
      if (string.Compare(_tableName, "OrderContact", StringComparison.OrdinalIgnoreCase) == 0)
      {
        fieldNameKey = "FR_ORDRE";
      }
      else if (string.Compare(_tableName, "OrderEvent", StringComparison.OrdinalIgnoreCase) == 0)
      {
        fieldNameKey = "FR_Order";
      }
      else if (string.Compare(_tableName, "OrderInstallation", StringComparison.OrdinalIgnoreCase) == 0)
      {
        fieldNameKey = "FR_Order";
      }
      else if (string.Compare(_tableName, "InstallationContract", StringComparison.OrdinalIgnoreCase) == 0)
      {
        fieldNameKey = "FR_Contract";
      }
      // The key column, or the parent column chosen above, goes into the statement text together
      // with the numeric id.
      string sql = string.Format("DELETE FROM {0} WHERE {1}={2}", _tableName, fieldNameKey, id);
      database.Context.Execute(sql);

      // Delete related items in table
      if (string.Compare(_tableName, "Ordre", StringComparison.OrdinalIgnoreCase) == 0)
      {
        database.Context.Execute("DELETE FROM Document WHERE FR_Ordre = " + id.ToString());
        database.Context.Execute("DELETE FROM SluttReg WHERE OrdreNummer = " + id.ToString());
        database.Context.Execute("DELETE FROM Materiell WHERE OrdreNummer = " + id.ToString());
        database.Context.Execute("DELETE FROM Beskrivelse WHERE OrdreNummer = " + id.ToString());
        database.Context.Execute("DELETE FROM TidAnnet WHERE OrdreNummer = " + id.ToString());
        database.Context.Execute("DELETE FROM OrderEvent WHERE FR_Order = " + id.ToString());

        // File rows are removed through OrderTask before OrderTask itself, because these
        // subqueries need the task rows to still exist.
        database.Context.Execute("DELETE FROM File WHERE FilePath IN (SELECT PictureFile FROM OrderTask WHERE FR_Ordre = " + id.ToString() + ")");
        database.Context.Execute("DELETE FROM File WHERE FilePath IN (SELECT TaskInstructionPictureFile FROM OrderTask WHERE FR_Ordre = " + id.ToString() + ")");
        database.Context.Execute("DELETE FROM OrderTask WHERE FR_Ordre = " + id.ToString());

        // Timeliste rows are removed only when the key came in negative, and then by the id, which
        // may have been converted above.
        if (key < 0)
        {
          database.Context.Execute("DELETE FROM Timeliste WHERE IdOrdre = " + id.ToString());
        }

        // Timer rows are kept when the settings say continuous timers are in use.
        if (!GetSettingsRecord().TmsAndContinuousTimersInUse)
        {
          database.Context.Execute("DELETE FROM Timer WHERE FR_Order = " + id.ToString());
        }
      }
      else if (string.Compare(_tableName, "QuoteOrder", StringComparison.OrdinalIgnoreCase) == 0)
      {
        database.Context.Execute("DELETE FROM QuoteOrderMaterial WHERE FR_QuoteOrder = " + id.ToString());
        database.Context.Execute("DELETE FROM Beskrivelse WHERE FR_QuoteOrder = " + id.ToString());
        database.Context.Execute("DELETE FROM QuoteOrderHoursAndCosts WHERE FR_QuoteOrder = " + id.ToString());

        // Files are removed through Document before Document itself, for the same reason as with
        // order tasks.
        database.Context.Execute("DELETE FROM File WHERE FilePath IN (SELECT FilePath FROM Document WHERE FR_QuoteOrder = " + id.ToString() + ")");
        database.Context.Execute("DELETE FROM Document WHERE FR_QuoteOrder = " + id.ToString());
      }
    }
    #endregion

    #region Static methods

    /// <summary>
    /// Deletes content from table.
    /// </summary>
    /// <param name="tableName">Table where data should be deleted.</param>
    public static void DeleteTable(string tableName)
    {
      using (var controller = new Controller())
      {
        // Every row of the named table is removed in one statement.
        controller.Context.Execute(string.Format("DELETE FROM {0}", tableName));

        // After Settings is emptied, one row of column defaults is inserted, so Settings still has
        // a row afterwards.
        if (tableName.Equals("Settings", StringComparison.OrdinalIgnoreCase))
        {
          controller.Context.Execute("INSERT INTO Settings DEFAULT VALUES");
        }
      }
    }

    /// <summary>
    /// Backup order tables after synchronisation is made on mobile phone. 
    /// After that, SyncDatabase fixes all wrong items.
    /// Tables are restored before the next synchronisation is made.
    /// NOTE : settings must not be saved-restored, because device ID changes on real mobile devices.
    /// </summary>
    public static void BackupOrderTables()
    {
      using (var controller = new Controller())
      {
        try
        {
          // All nine copies are made inside one transaction. A failure rolls back, logs the error
          // and rethrows it.
          controller.Context.BeginTransaction();

          Logger.Info("BackupOrderTables started");

          controller.Context.Execute("DROP TABLE IF EXISTS Ordre_syncbackup");
          // CREATE TABLE AS SELECT copies columns and rows; these copies are read back only by
          // RestoreOrderTables.
          controller.Context.Execute("CREATE TABLE Ordre_syncbackup AS SELECT * FROM Ordre");
          controller.Context.Execute("DROP TABLE IF EXISTS SluttReg_syncbackup");
          controller.Context.Execute("CREATE TABLE SluttReg_syncbackup AS SELECT * FROM SluttReg");
          controller.Context.Execute("DROP TABLE IF EXISTS Materiell_syncbackup");
          controller.Context.Execute("CREATE TABLE Materiell_syncbackup AS SELECT * FROM Materiell");

          controller.Context.Execute("DROP TABLE IF EXISTS TidAnnet_syncbackup");
          controller.Context.Execute("CREATE TABLE TidAnnet_syncbackup AS SELECT * FROM TidAnnet");

          controller.Context.Execute("DROP TABLE IF EXISTS Beskrivelse_syncbackup");
          controller.Context.Execute("CREATE TABLE Beskrivelse_syncbackup AS SELECT * FROM Beskrivelse");

          controller.Context.Execute("DROP TABLE IF EXISTS OrderEvent_syncbackup");
          controller.Context.Execute("CREATE TABLE OrderEvent_syncbackup AS SELECT * FROM OrderEvent");


          controller.Context.Execute("DROP TABLE IF EXISTS QuoteOrder_syncbackup");
          controller.Context.Execute("CREATE TABLE QuoteOrder_syncbackup AS SELECT * FROM QuoteOrder");

          controller.Context.Execute("DROP TABLE IF EXISTS QuoteOrderHoursAndCosts_syncbackup");
          controller.Context.Execute("CREATE TABLE QuoteOrderHoursAndCosts_syncbackup AS SELECT * FROM QuoteOrderHoursAndCosts");

          controller.Context.Execute("DROP TABLE IF EXISTS QuoteOrderMaterial_syncbackup");
          controller.Context.Execute("CREATE TABLE QuoteOrderMaterial_syncbackup AS SELECT * FROM QuoteOrderMaterial");

          Logger.Info("BackupOrderTables finished");

          controller.Context.Commit();
        }
        catch (Exception e)
        {
          controller.Context.Rollback();

          Logger.Error("BackupOrderTables error : ", e);
          throw e;
        }
      }
    }

    /// <summary>
    /// Restore order tables as made by BackupOrderTables.
    /// NOTE : settings must not be saved, because device ID changes on real mobile devices.
    /// </summary>
    public static void RestoreOrderTables()
    {
      using (var controller = new Controller())
      {
        try
        {
          Logger.Info("RestoreOrderTables started");

          // Each table is emptied and refilled from its backup with SELECT *. The backup must
          // therefore exist and have the same column count and order as the live table, or the
          // insert fails and all nine tables are rolled back.
          controller.Context.BeginTransaction();

          controller.Context.Execute("DELETE FROM Ordre");
          controller.Context.Execute("INSERT INTO Ordre SELECT * FROM Ordre_syncbackup");
          controller.Context.Execute("DELETE FROM SluttReg");
          controller.Context.Execute("INSERT INTO SluttReg SELECT * FROM SluttReg_syncbackup");
          controller.Context.Execute("DELETE FROM Materiell");
          controller.Context.Execute("INSERT INTO Materiell SELECT * FROM Materiell_syncbackup");

          controller.Context.Execute("DELETE FROM TidAnnet");
          controller.Context.Execute("INSERT INTO TidAnnet SELECT * FROM TidAnnet_syncbackup");

          controller.Context.Execute("DELETE FROM Beskrivelse");
          controller.Context.Execute("INSERT INTO Beskrivelse SELECT * FROM Beskrivelse_syncbackup");

          controller.Context.Execute("DELETE FROM OrderEvent");
          controller.Context.Execute("INSERT INTO OrderEvent SELECT * FROM OrderEvent_syncbackup");

          controller.Context.Execute("DELETE FROM QuoteOrder");
          controller.Context.Execute("INSERT INTO QuoteOrder SELECT * FROM QuoteOrder_syncbackup");

          controller.Context.Execute("DELETE FROM QuoteOrderHoursAndCosts");
          controller.Context.Execute("INSERT INTO QuoteOrderHoursAndCosts SELECT * FROM QuoteOrderHoursAndCosts_syncbackup");

          controller.Context.Execute("DELETE FROM QuoteOrderMaterial");
          controller.Context.Execute("INSERT INTO QuoteOrderMaterial SELECT * FROM QuoteOrderMaterial_syncbackup");

          Logger.Info("RestoreOrderTables finished");

          controller.Context.Commit();
        }
        catch (Exception e)
        {
          controller.Context.Rollback();

          Logger.Error("RestoreOrderTables error : ", e);
          throw e;
        }
      }
    }

    /// <summary>
    /// Change status from Received on PDA to Received on server.
    /// Orders are removed.
    /// Orders with status FinishedOnServer and Complained are flagged back to status Confirmed.
    /// </summary>
    public static void OrderTablesReceivedOnServer()
    {
      using (var controller = new Controller())
      {
        try
        {
          controller.Context.BeginTransaction();

          // Rows linked to orders in states 2, 4, 7 and 10 are deleted from each child table
          // before the orders themselves, because every subquery selects from Ordre.
          controller.Context.Execute("DELETE FROM Document WHERE FR_Ordre IN (SELECT IdOrdre FROM Ordre WHERE Tilstand = 2 OR Tilstand = 4 OR Tilstand = 7 OR Tilstand = 10)");
          controller.Context.Execute("DELETE FROM SluttReg WHERE Ordrenummer IN (SELECT IdOrdre FROM Ordre WHERE Tilstand = 2 OR Tilstand = 4 OR Tilstand = 7 OR Tilstand = 10)");
          controller.Context.Execute("DELETE FROM Materiell WHERE Ordrenummer IN (SELECT IdOrdre FROM Ordre WHERE Tilstand = 2 OR Tilstand = 4 OR Tilstand = 7 OR Tilstand = 10)");
          controller.Context.Execute("DELETE FROM TidAnnet WHERE Ordrenummer IN (SELECT IdOrdre FROM Ordre WHERE Tilstand = 2 OR Tilstand = 4 OR Tilstand = 7 OR Tilstand = 10)");
          controller.Context.Execute("DELETE FROM Beskrivelse WHERE Ordrenummer IN (SELECT IdOrdre FROM Ordre WHERE Tilstand = 2 OR Tilstand = 4 OR Tilstand = 7 OR Tilstand = 10)");
          controller.Context.Execute("DELETE FROM OrderEvent WHERE FR_Order IN (SELECT IdOrdre FROM Ordre WHERE Tilstand = 2 OR Tilstand = 4 OR Tilstand = 7 OR Tilstand = 10)");

          // Picture and instruction files are removed through OrderTask before the tasks are
          // deleted.
          controller.Context.Execute("DELETE FROM File WHERE FilePath IN (SELECT PictureFile FROM OrderTask WHERE FR_Ordre IN (SELECT IdOrdre FROM Ordre WHERE Tilstand = 2 OR Tilstand = 4 OR Tilstand = 7 OR Tilstand = 10))");
          controller.Context.Execute("DELETE FROM File WHERE FilePath IN (SELECT TaskInstructionPictureFile FROM OrderTask WHERE FR_Ordre IN (SELECT IdOrdre FROM Ordre WHERE Tilstand = 2 OR Tilstand = 4 OR Tilstand = 7 OR Tilstand = 10))");
          controller.Context.Execute("DELETE FROM OrderTask WHERE FR_Ordre IN (SELECT IdOrdre FROM Ordre WHERE Tilstand = 2 OR Tilstand = 4 OR Tilstand = 7 OR Tilstand = 10)");
          controller.Context.Execute("DELETE FROM Ordre WHERE Tilstand = 2 OR Tilstand = 4 OR Tilstand = 7 OR Tilstand = 10");

          // These reverse the moves from 5 to 6 and from 8 to 9 made by DbActionsBeforeSync.
          controller.Context.Execute("UPDATE Ordre SET Tilstand = 5 WHERE Tilstand = 6");
          controller.Context.Execute("UPDATE Ordre SET Tilstand = 8 WHERE Tilstand = 9");
          // Materials and hours are then locked with the same queries that run after those tables
          // are received.
          controller.Context.Execute(QueryLockMaterial);
          controller.Context.Execute(QueryLockTime);

          // Left for backwards compatiblity
          //  LocalFailedSyncLockedRecords is now deleted before each synchronisation.
          //  This makes unlocking of records if more synchronisations in a row fail.
          controller.Context.Execute("DELETE FROM LocalFailedSyncLockedRecords");
          // Endret is cleared only for rows with a positive id.
          controller.Context.Execute("UPDATE SluttReg SET Endret = 0 WHERE Endret = 1 AND ID_Sluttkontrollreg>0");

          controller.Context.Execute("DELETE FROM ServerDeletes");

          controller.Context.Commit();

          // BackupOrderTables runs after the commit, on its own controller, so the backup holds
          // the cleaned tables.
          BackupOrderTables();
        }
        catch (Exception e)
        {
          Logger.Error("OrderTablesReceivedOnServer error : ", e);

          // If the rollback itself fails, that failure is logged and the rollback exception is
          // thrown instead of the first one.
          try
          {
            controller.Context.Rollback();
          }
          catch (Exception e2)
          {
            Logger.Error("OrderTablesReceivedOnServer error transaction rollback : ", e2);
            throw;
          }
          throw;
        }
      }
    }

    /// <summary>
    /// This method sets Material and TidAnnet.Locked property to true to avoid data duplicity.
    /// It can be executed only if the synchronisation was finished successfully.
    /// The flag stays until record is updated on mobile, i.e. synchronised from the server.
    /// Records with negative key are not locked, becauce they are in process of synchronisation to the server.
    /// UPDATE : this is now done before each synchronisation. All rows are unlocked.
    ///          Reasoning : if synchronisation failed, the rows were locked and can never be synchronised.
    ///          In this way, records from failed synchronisation are again synchronised when the new synchronisation is started.
    /// UPDATE : resolved in 2.6 version, this is collision, so no checks.
    /// </summary>
    public static void LockMaterialsAndHours()
    {
      using (var controller = new Controller())
      {
        // The log is cleared first. Rows about to be locked are then recorded with AffectedTable 0
        // for Materiell and 1 for TidAnnet. Each INSERT must come before its lock query, because
        // both select Locked = 0. DbActionsBeforeSync reads this log to unlock the same rows.
        controller.Context.Execute("DELETE FROM LocalFailedSyncLockedRecords");
        controller.Context.Execute("INSERT INTO LocalFailedSyncLockedRecords (FR_LockedRecord, AffectedTable) SELECT IdMatr, 0 FROM Materiell WHERE Antall<> 0 AND Locked = 0 AND((BestiltAntall = 0 AND PlannedQuantity = 0) OR PlukkFerdig<> 0)");
        controller.Context.Execute(QueryLockMaterial);
        controller.Context.Execute("INSERT INTO LocalFailedSyncLockedRecords (FR_LockedRecord, AffectedTable) SELECT IdTid, 1 FROM TidAnnet WHERE Antall <> 0 AND Locked = 0");
        controller.Context.Execute(QueryLockTime);
      }
    }

    /// <summary>
    /// This method updates tables EgetLager so the status is ok after stocktaking.
    /// </summary>
    public static void UpdateStoreAfterStocktaking()
    {
      using (var controller = new Controller())
      {
        // SQL evaluates every right-hand side against the old row, so Beholdning takes the counted
        // amount before CountQuantity is zeroed. Example: CountQuantity 12 gives Beholdning 12,
        // CountQuantity 0 and IsCounted 0.
        controller.Context.Execute("UPDATE EgetLager SET IsCounted = 0, CountQuantity = 0, Beholdning = CountQuantity WHERE IsCounted = 1");
      }
    }

    /// <summary>
    /// This method executes queries specified in the resource file after the end of synchronisation.
    /// </summary>
    public static void AfterSyncQueries()
    {
      using (var controller = new Controller())
      {
        string q = Properties.Resources.AfterSyncQuery;
        // The resource text is split on every semicolon. Fragments that are empty once CRLF pairs
        // are removed are skipped, so a trailing semicolon adds no empty statement.
        string[] qs = q.Split(new string[] { ";" }, StringSplitOptions.None);
        foreach (string s in qs)
        {
          if (!string.IsNullOrEmpty(s.Replace("\r\n", "")))
          {
            controller.Context.Execute(s);
          }
        }
      }
    }

    /// <summary>
    /// Removes all items from locked log table (LocalFailedSyncLockedRecords),
    /// unlocks all materials (Materiell.Locked) and timers (TidAnnet.Locked).
    /// </summary>
    public static void DbActionsBeforeSync()
    {
      using (var controller = new Controller())
      {
        // Materials and time rows with a negative id, or recorded in the lock log, are unlocked.
        controller.Context.Execute("UPDATE Materiell SET Locked = 0 WHERE IdMatr < 0 OR IdMatr IN (SELECT FR_LockedRecord FROM LocalFailedSyncLockedRecords WHERE AffectedTable = 0)");
        controller.Context.Execute("UPDATE TidAnnet SET Locked = 0 WHERE IdTid < 0 OR IdTid IN (SELECT FR_LockedRecord FROM LocalFailedSyncLockedRecords WHERE AffectedTable = 1)");
        // OrdreTilstandBilag
        controller.Context.Execute("UPDATE Ordre SET Tilstand = 6 WHERE Tilstand = 5 AND IdOrdre IN (SELECT IdOrdre FROM Ordre LEFT JOIN Materiell ON Ordre.IdOrdre = Materiell.Ordrenummer WHERE Materiell.IdMatr < 0 OR Materiell.IdMatr IN (SELECT FR_LockedRecord FROM LocalFailedSyncLockedRecords WHERE AffectedTable = 0))");
        controller.Context.Execute("UPDATE Ordre SET Tilstand = 6 WHERE Tilstand = 5 AND IdOrdre IN (SELECT IdOrdre FROM Ordre LEFT JOIN TidAnnet ON Ordre.IdOrdre = TidAnnet.Ordrenummer WHERE TidAnnet.IdTid < 0 OR TidAnnet.IdTid IN (SELECT FR_LockedRecord FROM LocalFailedSyncLockedRecords WHERE AffectedTable = 1))");
        // Orders in state 5 that have such a material or time row move to 6, and orders in state 8
        // move to 9. OrderTablesReceivedOnServer moves them back.
        controller.Context.Execute("UPDATE Ordre SET Tilstand = 9 WHERE Tilstand = 8 AND IdOrdre IN (SELECT IdOrdre FROM Ordre LEFT JOIN Materiell ON Ordre.IdOrdre = Materiell.Ordrenummer WHERE Materiell.IdMatr < 0 OR Materiell.IdMatr IN (SELECT FR_LockedRecord FROM LocalFailedSyncLockedRecords WHERE AffectedTable = 0))");
        controller.Context.Execute("UPDATE Ordre SET Tilstand = 9 WHERE Tilstand = 8 AND IdOrdre IN (SELECT IdOrdre FROM Ordre LEFT JOIN TidAnnet ON Ordre.IdOrdre = TidAnnet.Ordrenummer WHERE TidAnnet.IdTid < 0 OR TidAnnet.IdTid IN (SELECT FR_LockedRecord FROM LocalFailedSyncLockedRecords WHERE AffectedTable = 1))");
      }
    }

    /// <summary>
    /// Sets each Finnes flag in Settings to whether the related table has any rows, stored as the
    /// result of the comparison, 1 or 0.
    /// </summary>
    public static void UpdateSettingsWhenSyncStarted()
    {
      using (var controller = new Controller())
      {
        controller.Context.Execute("UPDATE Settings SET FinnesBestillinger = ((SELECT COUNT(*) FROM SyncBestilling) > 0)");
        controller.Context.Execute("UPDATE Settings SET FinnesMottak = ((SELECT COUNT(*) FROM SyncMottak) > 0)");
        controller.Context.Execute("UPDATE Settings SET FinnesKunder = ((SELECT COUNT(*) FROM Kunde) > 0)");
        controller.Context.Execute("UPDATE Settings SET FinnesPriser = ((SELECT COUNT(*) FROM Prisliste) > 0) ");
        controller.Context.Execute("UPDATE Settings SET FinnesHovedlager = ((SELECT COUNT(*) FROM Hovedlager) > 0)");
      }
    }
    #endregion Static methods

    /// <summary>
    /// Used for the equipment edit rule when sending Installation and for the timer rule when
    /// deleting orders.
    /// </summary>
    private NorbeVio.Dal.Models.Settings GetSettingsRecord()
    {
      return _settingsManager.GetSettings();
    }

    /// <summary>
    /// Receives every progress message sent while a table is being received.
    /// </summary>
    private ISyncClientController _client;

    /// <summary>
    /// Passed to DatabaseHelper.GetFields to choose which fields of a row are sent.
    /// </summary>
    private SyncType _syncType;

    /// <summary>
    /// The table currently handled, shared by all instance methods. It is set by the constructor,
    /// by GetTable and by each received header.
    /// </summary>
    private string _tableName;

    #region SupportClasses

    /// <summary>
    /// This class is used as temporary storage object for fields and values of database table.
    /// </summary>
    private class ValuePair
    {
      /// <summary>
      /// FieldName keeps the mapped casing of the column for SQL text and parameter names.
      /// FieldValue can be replaced after creation, as Timeliste does with Antall.
      /// </summary>
      public ValuePair(string fieldName, object fieldValue)
      {
        FieldName = fieldName;
        FieldValue = fieldValue;
      }

      public string FieldName { get; set; }

      public object FieldValue { get; set; }
    }
    #endregion
  }
}
