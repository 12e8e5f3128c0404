/*
 * Holds a delivery note header with its item lines. The constructor starts Items as an empty list
 * so lines can be added at once. HasStoreNumber and HasOrderNumber are worked out on each read and
 * treat null or empty as missing, though whitespace counts as present.
 */
using NorbeVio.Bll.Enums;
using System;
using System.Collections.Generic;

namespace NorbeVio.Bll.Models
{
	public class DeliveryNoteModel
	{
		#region Constructor

		public DeliveryNoteModel()
		{
			this.Items = new List<DeliveryNoteItem>();
		}

		#endregion
		#region Properties

		public string StoreNumber { get; set; }
		public string OrderNumber { get; set; }
		public string SellerOrderNumber { get; set; }
		public string WholesalerReference { get; set; }
		public string WholesalerId { get; set; }
		public DateTime Date { get; set; }
		public List<DeliveryNoteItem> Items { get; set; }
		public bool FromPDA { get; set; }
		public bool HasStoreNumber { get { return !string.IsNullOrEmpty(this.StoreNumber); } }
		public bool HasOrderNumber { get { return !string.IsNullOrEmpty(this.OrderNumber); } }
		public DeliveryNoteType DeliveryNoteType { get; set; }

		#endregion
	}
}
