/*
 * Base picker item holding an id, an optional back-office id, a name and optional grouping text.
 * Its display name, which ToString also returns, puts the back-office id in front when one is
 * present. A factory builds an item from a PickerItemModel.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Content.SharedListItems
{
    public class ListItemPickerViewModelBase : ViewModelBase
    {
        public int Id { get; set; }
        public string BackofficeId { get; set; }
        public string Name { get; set; }
        public string GroupingText { get; set; }

        public virtual string DisplayName
        {
            get
            {
                // For example, back-office id "42" with name "Bolt" gives "42 - Bolt", while a
                // null or empty id gives just "Bolt".
                if (!string.IsNullOrEmpty(BackofficeId))
                    return BackofficeId + " - " + Name;

                return Name;
            }
        }

        public override string ToString()
        {
            return DisplayName;
        }

        public ListItemPickerViewModelBase(int id, string backofficeId, string name, string groupingText = null)
        {
            Id = id;
            BackofficeId =  backofficeId;
            Name = name;
            GroupingText = groupingText;
        }

        public static ListItemPickerViewModelBase FromPickerItemModel (PickerItemModel model)
        {
            // The model's Id is cast to int and no back-office id is passed, so DisplayName shows
            // Text alone.
            return new ListItemPickerViewModelBase((int)model.Id, null, model.Text); 
        }
    }
}
