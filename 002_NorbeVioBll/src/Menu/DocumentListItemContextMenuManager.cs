/*
 * Builds the set of hidden entries for a document's context menu from the document model in
 * DocumentItemMenuParameters. It derives a few states (locked, quote, quote without order,
 * order-specific checklist, has a local file, already deleted) and maps each combination onto the
 * edit, print, report, delete, remove and get entries. The document type narrows several entries
 * further. Department personal documents then have every action hidden on top of the earlier
 * rules.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Enums;

namespace NorbeVio.Bll.Menu
{
    public class DocumentListItemContextMenuManager : AMenuManager
    {
        private readonly IOrderManager _orderManager;
        private readonly IChecklistManager _checklistManager;

        public DocumentListItemContextMenuManager(ISettingsManager settings, IOrderManager orderManager, 
            IChecklistManager checklistManager) : base(settings)
        {
            _orderManager = orderManager;
            _checklistManager = checklistManager;
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            var parameters = (DocumentItemMenuParameters) menuParams;
            var hiddenMenuItems = new HashSet<MenuItemModelId>();
            var model = parameters.Model;
            
            // Locked counts only for documents not tied to a quote order. With IsLocked true and
            // QuoteOrderId 7, the document is not treated as locked here.
            var isLockedDocument = model.IsLocked && model.QuoteOrderId == 0;
            // A document with OrderId 0 is treated as belonging to a quote.
            var isQuote = model.OrderId == 0;
            var isQuoteWithoutOrder = isQuote && model.QuoteOrderId == 0;
            // The path's extension decides this, so a checklist is recognised by file name alone.
            var isOrderSpecificChecklist = IsOrderSpecificChecklist(model.Path);
            
            // Delete is hidden for locked documents, order-specific checklists, quotes without an
            // order, and equipment sketches.
            var hideDeleteMenuItem = (isLockedDocument || isOrderSpecificChecklist) || isQuoteWithoutOrder ||
                                model.Type == DocumentType.EquipmentSketch;
            
            if(isLockedDocument || isQuoteWithoutOrder)
            {
                hiddenMenuItems.Add(MenuItemModelId.DocumentListItemEditProperties);
                hiddenMenuItems.Add(MenuItemModelId.DocumentListItemEditContent);
            }

            // Edit content is offered for sketches only. The set absorbs the repeat when the
            // branch above has already added it.
            if (model.Type != DocumentType.Sketch)
            {
                hiddenMenuItems.Add(MenuItemModelId.DocumentListItemEditContent);
            }

            // A positive FileSize marks a file that is present locally. Print needs that file and
            // a picture type.
            var hasFile = model.FileSize > 0;
            if (hasFile == false || model.Type != DocumentType.Picture)
            {
                hiddenMenuItems.Add(MenuItemModelId.DocumentListItemPrint);
            }

            // The report reads a circuit list's content, so it is offered for circuit lists with a
            // local file only.
            if (hasFile == false || model.Type != DocumentType.CircuitList)
            {
                hiddenMenuItems.Add(MenuItemModelId.CircuitListList_Report);
            }

            if (hideDeleteMenuItem)
            {
                hiddenMenuItems.Add(MenuItemModelId.DocumentListItemDelete);
            }

            // A negative Id marks a document whose deletion is already recorded.
            var isAlreadyDeletedDocument = model.Id < 0;
            // Removing the local file needs a file, a live document, a view outside history mode,
            // a non-quote document, and a type other than equipment sketch.
            var hideRemoveFileMenuItem = (hasFile == false || isAlreadyDeletedDocument || parameters.IsHistoryMode)
                                         || isQuote || model.Type == DocumentType.EquipmentSketch;

            if (hideRemoveFileMenuItem)
            {
                hiddenMenuItems.Add(MenuItemModelId.DocumentListItemRemove);
            }

            // Get downloads a missing file, so it is hidden once a file is present and never
            // offered for equipment sketches.
            var hideGetMenuItem = hasFile || model.Type == DocumentType.EquipmentSketch;
            if (hideGetMenuItem)
            {
                hiddenMenuItems.Add(MenuItemModelId.DocumentListItemGet);
            }

            // Personal department documents allow none of the entries handled above, whatever the
            // earlier checks decided.
            if (model.IsDepartmentPersonalDocument)
            {
                hiddenMenuItems.Add(MenuItemModelId.DocumentListItemEditContent);
                hiddenMenuItems.Add(MenuItemModelId.DocumentListItemEditProperties);

                hiddenMenuItems.Add(MenuItemModelId.DocumentListItemDelete);
                hiddenMenuItems.Add(MenuItemModelId.DocumentListItemPrint);
                hiddenMenuItems.Add(MenuItemModelId.CircuitListList_Report);
                hiddenMenuItems.Add(MenuItemModelId.DocumentListItemRemove);
                hiddenMenuItems.Add(MenuItemModelId.DocumentListItemGet);
            }


            return hiddenMenuItems.Distinct().ToArray();
        }

        /// <summary>
        /// Returns false for a null path or a null extension. Otherwise it does a case-insensitive
        /// substring test on the extension: "List.CHK" gives ".chk" and returns true, and ".chkx"
        /// also matches.
        /// </summary>
        private bool IsOrderSpecificChecklist(string filePath)
        {
            if (filePath == null)
            {
                return false;
            }

            var fileExtension = Path.GetExtension(filePath);
            if (fileExtension == null)
            {
                return false;
            }

            return fileExtension.ToLowerInvariant().Contains("chk");
        }
    }
}
