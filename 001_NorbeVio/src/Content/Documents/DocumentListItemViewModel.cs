/*
 * Wraps one document list model for display in a list owned by DocumentsListViewModel. It passes
 * model fields through and derives display values from them: availability, checklist name, date
 * and size text, and context menu visibility. The thumbnail loads lazily on the first read of
 * Thumbnail, and only for available pictures. Its source depends on the item type: the document
 * manager for order documents, a historical lookup that uses the parent's EquipmentId, or the file
 * manager by path for personal documents. Taps are forwarded to the parent's ItemTappedCommand
 * with this item as the parameter.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Converters;
using NorbeVio.Dal.Enums;
using NorbeVio.Content.Documents.Providers;

namespace NorbeVio.Content.Documents
{
    public class DocumentListItemViewModel : BaseListItemViewModel
    {
        readonly DocumentsListViewModel _parent;
        private readonly IDocumentManager _documentManager;
        private readonly IFileManager _fileManager;
        private ImageSource _Thumbnail;

        public DocumentListItemModel Model { get; }

        /// <summary>
        /// Both managers are optional; when the one an item type needs is null, no thumbnail is
        /// produced. The icon is picked once here from Model.Type and is not refreshed if the model
        /// changes.
        /// </summary>
        public DocumentListItemViewModel(DocumentsListViewModel parent, DocumentListItemModel model, IDocumentManager documentManager = null, IFileManager fileManager = null)
            : base(parent)
        {
            Model = model;
            _documentManager = documentManager;
            _fileManager = fileManager;

            _parent = parent;

            Icon = DocumentTypeIconProvider.GetIcon(Model.Type);
        }

        public string Icon { get; set; }

        public int Id => Model.Id;

        public string Name => Model.Name;

        /// <summary>
        /// Szabad-e a megtekintés
        /// </summary>
        public bool IsAvailable => FileSize != 0;

        public bool IsLocked => Model.IsLocked;

        public string Comment => Model.Comment;

        public bool HasComment => !string.IsNullOrEmpty(Comment);

        public bool LinkedToCheckList => Model.ChecklistId != 0;

        /// <summary>
        /// Returns null when no checklist is linked (ChecklistId is 0), and the shared Unknown text
        /// when one is linked but its display name is empty.
        /// </summary>
        public string CheckListName
        {
            get
            {
                if (LinkedToCheckList)
                {
                    if (!string.IsNullOrEmpty(Model?.ChecklistDisplayName))
                    {
                        return Model?.ChecklistDisplayName;
                    }
                    else
                    {
                        return SharedStrings.Unknown;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The bottom info row needs both a checklist link and a comment; either alone keeps it
        /// hidden.
        /// </summary>
        public bool BottomInfoVisible => LinkedToCheckList && HasComment;

        public DateTime DateAsDateTime => Model.Date;

        public string DateText => Model.Date.GetDateStringWithOptionalYear(useEmptyForToday: false, shortMonthNMae: true, addWeekDay: false);


        public int FileSize => Model.FileSize;

        public string FileSizeText => GetFileSizeText();

        /// <summary>
        /// Department personal documents get no context menu.
        /// </summary>
        public bool IsContextMenuVisible => !Model.IsDepartmentPersonalDocument;

        /// <summary>
        /// Reading a null thumbnail triggers a load; if no branch yields an image, it stays null
        /// and every later read tries again.
        /// </summary>
        public ImageSource Thumbnail
        {
            get
            {
                if (_Thumbnail == null)
                {
                    GetThumbnail();
                }
                return _Thumbnail;
            }
            private set => SetField(ref _Thumbnail, value);
        }

        public DocumentType Type => Model.Type;

        private void GetThumbnail()
        {
            // csak képeknél kérjük le a background image-t

            if (!IsAvailable || Model.Type != DocumentType.Picture)
            {
                return;
            }

            // Stays null unless exactly one of the item-type branches below matches with its
            // required dependency present.
            ImageSource thumbnail = null;

            if (Model.ItemType == DocumentListItemModelType.OrderDocument && _documentManager != null)
            {
                var document = _documentManager.GetDocument(Model.Id);
                // The factory wraps the byte array in a new MemoryStream each time the image
                // source opens it, so the image can be loaded more than once.
                thumbnail = ImageSource.FromStream(() => new System.IO.MemoryStream(document.ContentData));
            }
            else if (Model.ItemType == DocumentListItemModelType.HistoricalDocument && _documentManager != null && _parent is DocumentsListViewModelOrder)
            {
                // Munkalap eszköz dokumentum történet

                var ordersListViewModel = _parent as DocumentsListViewModelOrder;

                // Historical documents are looked up together with the equipment id, which only
                // the order-type parent provides, so this branch requires that parent type.
                var document = _documentManager.GetHistoricalDocument(Model.Id, ordersListViewModel.EquipmentId);
                thumbnail = ImageSource.FromStream(() => new System.IO.MemoryStream(document.ContentData));
            }
            else if (Model.ItemType == DocumentListItemModelType.PersonalDocument && Model.Path != null && _fileManager != null)
            {
                var localFile = _fileManager.GetFileByPath(Model.Path);

                thumbnail = ImageSource.FromStream(() => new System.IO.MemoryStream(localFile.Content));
            }

            // Assigns only on success, so a failed lookup never overwrites the field with null.
            if (thumbnail != null)
            {
                Thumbnail = thumbnail;
            }
        }

        /// <summary>
        /// Below 1024 the size is shown in bytes, for example 1023 gives "1023" plus the bytes
        /// label. Otherwise integer division truncates, so 1536 gives 1 and 2047 also gives 1
        /// kilobyte.
        /// </summary>
        private string GetFileSizeText()
        {
            if (FileSize < 1024)
            {
                return $"{FileSize} {SharedStrings.DocumentsList_SizeBytes}";
            }
            else
            {
                int sizeKB = FileSize / 1024; // Csak egész részét tudjuk megjeleníteni
                return $"{sizeKB} {SharedStrings.DocumentsList_SizeKilobytes}";
            }
        }

        /// <summary>
        /// Does nothing when the parent has no tap command assigned.
        /// </summary>
        protected override async Task ProcessTappedAsync()
        {
            if (_parent.ItemTappedCommand != null)
            {
                await _parent.ItemTappedCommand.ExecuteAwaitable(this);
            }
        }
    }
}
