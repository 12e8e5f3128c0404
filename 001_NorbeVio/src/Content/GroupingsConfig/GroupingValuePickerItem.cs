/*
 * A picker entry for a grouping value, showing its value and description and carrying the model
 * itself.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Controls.Form;

namespace NorbeVio.Content.GroupingsConfig
{
    public class GroupingValuePickerItem : PickerItemViewModel<GroupingValueModel>
    {
        public GroupingValuePickerItem(GroupingValueModel model) : base(model, model.Value, model.Description)
        {
        }
    }
}
