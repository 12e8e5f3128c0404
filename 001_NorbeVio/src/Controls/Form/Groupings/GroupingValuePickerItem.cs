/*
 * Picker entry that passes the grouping value model, its value and its description to the picker
 * base.
 */
namespace NorbeVio.Controls.Form.Groupings
{
    public class GroupingValuePickerItem : PickerItemViewModel<GroupingValueModel>
    {
        public GroupingValuePickerItem(GroupingValueModel model) : base(model, model.Value, model.Description)
        {

        }
    }
}
