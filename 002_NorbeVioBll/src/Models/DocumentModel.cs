/*
 * Holds an editable document with its raw bytes and metadata. Assigning ContentData raises
 * ContentDataChanged so listeners can react. FileSize and HasFile are derived from the current
 * byte array.
 */
using System;
using System.Linq;
using NorbeVio.Dal.Enums;
using DocumentSyncOperation = NorbeVio.Dal.Enums.DocumentSyncOperation;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Converters;

namespace NorbeVio.Bll.Models
{
	public class DocumentModel
	{
		private byte[] _contentData;

		#region Constructor

		public DocumentModel()
		{

		}

		#endregion

		#region Methods

		public event Action ContentDataChanged;

		#endregion
		#region Properties

		public int Id { get; set; }
		public DocumentType Type { get; set; }
		public string Name { get; set; }
		public string Comment { get; set; }
		public DateTime Date { get; set; }
		public byte[] ContentData
		{
			get
			{
				return this._contentData;
			}
			set
			{
				// The event fires on every assignment, including null or the same array, but not
				// when bytes inside the array are changed in place.
				this._contentData = value;
				ContentDataChanged?.Invoke();
			}
		}
		public int FileSize { get { return ContentData?.Length ?? 0; } }
		public bool HasFile { get { return ContentData != null; } }
		public bool IsLocked { get; set; }
		public int OrderId { get; set; }
		public int ChecklistId { get; set; }
		public DocumentSyncOperation SyncOperation { get; set; }
		public int EmployeeId { get; set; }
		public int InstallationId { get; set; }
		public string Group1Value { get; set; }
		public string Group2Value { get; set; }
		public string Group3Value { get; set; }
		/// <summary>
		/// Takes the last backslash-separated part: "C:\a\b.pdf" gives "b.pdf". A null FilePath is
		/// treated as "" and yields "".
		/// </summary>
		public string StorageFileName { get { return (FilePath ?? "").Split(new[] { '\\' }).LastOrDefault(); } }
		public string OriginalFileExtension { get; set; }
		public string FilePath { get; set; }
		public int QuoteId { get; set; }

		#endregion
	}
}
