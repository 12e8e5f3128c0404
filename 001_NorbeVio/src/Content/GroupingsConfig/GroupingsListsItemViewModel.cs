/*
 * Wraps one GroupingValueModel as a list row, exposing its value and description and passing the
 * menu support to the base list item.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Content.Shared;

namespace NorbeVio.Content.GroupingsConfig
{
    public class GroupingsListsItemViewModel : BaseListItemViewModel
    {
        public GroupingValueModel Model { get; }

        public string Value => Model.Value;
        public string Description => Model.Description;

        public GroupingsListsItemViewModel(IListItemMenuSupport menuSupport, GroupingValueModel model) : base(menuSupport)
        {
            Model = model;
        }
    }
}
