/*
 * Stands in for IDeliveryNoteManager and forwards GenerateNeedListName, GetDeliveryNotes and
 * AcceptReceipt unchanged to the instance in _lazy.Value from the ContainerObjectWrapper base,
 * which receives the factory given to the constructor. GetDeliveryNotes hands back that instance's
 * task without awaiting it.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Services.SupplierRemote;
using NorbeVio.Core.Composition;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NorbeVio.Bll.Managers
{
    public class DeliveryNoteManagerWrapper : ContainerObjectWrapper<IDeliveryNoteManager>, IDeliveryNoteManager
    {
        public DeliveryNoteManagerWrapper(Func<IDeliveryNoteManager> factory) : base(factory) { }

        public string GenerateNeedListName(bool isDeparmentStore)
        {
            return _lazy.Value.GenerateNeedListName(isDeparmentStore);
        }

        public Task<ICollection<DeliveryNoteRef>> GetDeliveryNotes(int connectionInfoId)
        {
            return _lazy.Value.GetDeliveryNotes(connectionInfoId);
        }

        public bool AcceptReceipt(AcceptReceiptModel acceptReceiptModel)
        {
            return _lazy.Value.AcceptReceipt(acceptReceiptModel);
        }
    }
}
