/*
 * Builds one row of a document list from one of three sources: an order document view row, a file
 * found on disk, or a history document. ItemType records which source was used. The view row
 * supplies its document type directly; the other two derive it from the file extension through
 * DocumentManager.GetDocumentTypeByFileExtension. Fields a source lacks keep their defaults, such
 * as Date on history items and Comment on file items.
 */
using NorbeVio.Bll.Managers;
using NorbeVio.Dal;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using static NorbeVio.Dal.XmlModels.EquipmentHistory.DocumentListHistoryModel;
using System;
using System.IO;

namespace NorbeVio.Bll.Models
{
	public class DocumentListItemModel
	{
		public int Id { get; }
		public DocumentType Type { get; }
		public string Name { get; }
		public string Path { get; }
		public int FileSize { get; }
		public string Comment { get; }
		public DateTime Date { get; }
		public bool IsLocked { get; set; }
		public int ChecklistId { get; }
		public int OrderId { get; }
		public int QuoteOrderId { get; }
		public int EmployeeId { get; }
		public string ChecklistDisplayName { get; }
		public bool IsDepartmentPersonalDocument { get; set; }
		public DocumentListItemModelType ItemType { get; set; }

		public DocumentListItemModel(VDocumentList documentList)
		{
			this.ItemType = DocumentListItemModelType.OrderDocument;

			Id = documentList.IdDocument;
			Type = documentList.DocType;
			Name = documentList.Name;
			// Convert.ToInt32 throws if the stored size does not fit in an int.
			FileSize = Convert.ToInt32(documentList.FileSize);
			Comment = documentList.Comment;
			Date = documentList.DocDateTime;
			ChecklistId = documentList.FR_Sluttkontroll;
			OrderId = documentList.FR_Ordre;
			QuoteOrderId = documentList.FR_QuoteOrder;
			EmployeeId = documentList.FR_Ansatt;
			ChecklistDisplayName = documentList.ChecklistDisplayName;
			Path = documentList.FilePath;
		}

		public DocumentListItemModel(global::NorbeVio.Dal.Models.File file)
		{
			this.ItemType = DocumentListItemModelType.PersonalDocument;

			// File-based entries carry no document id and no checklist link, so both stay 0.
			Id = 0;
			Path = file.FilePath;
			// Takes the text after the last backslash: "C:\docs\plan.pdf" gives "plan.pdf". With
			// no backslash, LastIndexOf returns -1 and the whole path is kept.
			Name = Path.Substring(Path.LastIndexOf('\\') + 1);
			FileSize = Convert.ToInt32(file.Size);
			Date = file.LastWriteTimeDt;
			ChecklistId = 0;

			// GetExtension keeps the leading dot, so "PLAN.PDF" becomes ".pdf" for the lookup.
			var extension = System.IO.Path.GetExtension(Path).ToLower();
			Type = DocumentManager.GetDocumentTypeByFileExtension(extension);
			IsDepartmentPersonalDocument = true;
		}

		public DocumentListItemModel(HistoryDocument historyDocument)
		{
			this.ItemType = DocumentListItemModelType.HistoricalDocument;

			Id = historyDocument.DocumentID;
			Name = historyDocument.Name;
			// A dot is prefixed so the lookup gets the same ".ext" form that GetExtension yields
			// for files.
			Type = DocumentManager.GetDocumentTypeByFileExtension("." + historyDocument.FileExtension);
			Comment = historyDocument.Description;
			FileSize = historyDocument.FileSize;
			Path = historyDocument.FilePath;
		}
	}
}
