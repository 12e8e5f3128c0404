/*
 * Bundles the inputs for accepting a delivery note as a receipt against an order and supplier: the
 * note itself, its type and name, and the grouping values. It also carries whether a need list
 * should be created, and under what name. All values are set once by the constructor and only read
 * afterwards.
 */
using NorbeVio.Bll.Enums;

namespace NorbeVio.Bll.Models
{
    public class AcceptReceiptModel
    {
        public AcceptReceiptModel(int connectionInfoId,
                                  string name,
                                  DeliveryNoteModel model,
                                  int orderId,
                                  int supplierId,
                                  string needListName,
                                  string reference,
                                  DeliveryNoteType deliveryNoteType,
                                  string grouping1,
                                  string grouping2,
                                  string grouping3,
                                  bool createNeedList)
        {
            // The connectionInfoId argument becomes SupplierConnectionId and name becomes
            // DeliveryNoteName; the other arguments keep their names as properties.
            SupplierConnectionId = connectionInfoId;
            DeliveryNoteName = name;
            Model = model;
            OrderId = orderId;
            SupplierId = supplierId;
            NeedListName = needListName;
            Reference = reference;
            DeliveryNoteType = deliveryNoteType;
            Grouping1 = grouping1;
            Grouping2 = grouping2;
            Grouping3 = grouping3;
            // When CreateNeedList is false, NeedListName is still stored unchanged.
            CreateNeedList = createNeedList;
        }
        public int SupplierConnectionId { get; }
        public string DeliveryNoteName { get; }
        public DeliveryNoteModel Model { get; }
        public int OrderId { get; }
        public int SupplierId { get; }
        public string NeedListName { get; }
        public string Reference { get; }
        public DeliveryNoteType DeliveryNoteType { get; }
        public string Grouping1 { get; }
        public string Grouping2 { get; }
        public string Grouping3 { get; }
        public bool CreateNeedList { get; }
    }
}
