/*
 * Treats two picker items as equal when their Id, Text and Value all match, and hashes those same
 * three fields so that equal items share a hash.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Models;

namespace NorbeVio.Controls.Form.ItemPicker.Comparers
{
    public class PickerItemEqualityComparer : IEqualityComparer<PickerItemModel>
    {
        public bool Equals(PickerItemModel leftItem, PickerItemModel rightItem)
        {
            return leftItem.Id == rightItem.Id
                && leftItem.Text == rightItem.Text
                && leftItem.Value == rightItem.Value;

        }

        public int GetHashCode(PickerItemModel itemModel)
        {
            // Joins Id, Text and the Value's hash, using 0 when Value is null, into one string and
            // hashes that string.
            var key = itemModel.Id.ToString() + itemModel.Text + (itemModel.Value?.GetHashCode() ?? 0);

            return key.GetHashCode();
        }
    }
}
