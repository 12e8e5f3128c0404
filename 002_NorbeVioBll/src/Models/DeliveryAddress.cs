/*
 * Models a delivery address with value equality over its five fields. It also produces a display
 * string, falling back to a localized label when no address text results.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Resource.LocalizedStrings;
using System;

namespace NorbeVio.Bll.Models
{
	public class DeliveryAddress : IEquatable<DeliveryAddress>
	{
		#region Methods

		public string Address { get; set; }
		public string StreetNumber { get; set; }
		public string Address2 { get; set; }
		public string PostalCode { get; set; }
		public string Town { get; set; }

		/// <summary>
		/// Compares with string ==, so matching is case-sensitive and two null fields count as
		/// equal.
		/// </summary>
		public bool Equals(DeliveryAddress other)
			{
				if (other == null)
				{
				return false;
				}
				if (Address == other.Address && StreetNumber == other.StreetNumber && Address2 == other.Address2 &&
					PostalCode == other.PostalCode && Town == other.Town)
				{
				return true;
			}
			return false;
		}

		public override string ToString()
		{
			string deliveryAddress = TextFormatters.FormatAddress(null, Address, StreetNumber, Address2, null, PostalCode, Town, null, false, false, true, false);

			// Output that is only whitespace also takes the label.
			if (string.IsNullOrWhiteSpace(deliveryAddress))
				{
				deliveryAddress = SharedStrings.PurchaseOrderSendDelivery_DeliveryAddress_Label;
			}
			return deliveryAddress;
		}

		#endregion
	}
}
