/*
 * Represents one delivery note reference as a row in a list and passes taps on to the owning
 * list's item-tapped command, with the row itself as the argument.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Services.SupplierRemote;
using NorbeVio.Core;

namespace NorbeVio.Content.DeliveryNote
{
    /// <inheritdoc />
    public class DeliveryNoteListItemViewModel : BaseListItemViewModel
    {
        private readonly DeliveryNoteListViewModel _parent;

        /// <summary>
        ///   Delivery note reference provided for this item.
        /// </summary>
        public DeliveryNoteRef Item { get; }

        /// <summary>
        /// Null when no reference was given, rather than throwing.
        /// </summary>
        public string Name => Item?.Name;

        public DeliveryNoteListItemViewModel(DeliveryNoteListViewModel parent, DeliveryNoteRef item) : base(parent)
        {
            _parent = parent;
            Item = item;
        }

        protected override async Task ProcessTappedAsync()
        {
            // When the parent has no command set, a tap does nothing.
            if (_parent.ItemTappedCommand != null)
            {
                await _parent.ItemTappedCommand.ExecuteAwaitable(this);
            }
        }
    }
}
