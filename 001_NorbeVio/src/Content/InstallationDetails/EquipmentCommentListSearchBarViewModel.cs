/*
 * Search bar view model that adds nothing to SearchBarViewModelBase.
 */
using NorbeVio.Content.Shared;

namespace NorbeVio.Content.InstallationDetails
{
    public class EquipmentCommentListSearchBarViewModel : SearchBarViewModelBase
    {
    }
}
