/*
 * Loads and saves a GroupingsConfigSetModel and supplies the header text and three grouping
 * labels. It also reports whether the configuration is locked and whether editing lists is forced
 * off.
 */
using NorbeVio.Bll.Models;

namespace NorbeVio.Content.GroupingsConfig
{
    public interface IGroupingsConfigAdapter
    {
        GroupingsConfigSetModel LoadModel();
        void SaveModel(GroupingsConfigSetModel model);
        string PreferableHeader { get; }
        string PreferableGrouping1Label { get; }
        string PreferableGrouping2Label { get; }
        string PreferableGrouping3Label { get; }
        bool IsLocked { get; }
        bool ForceDisablingEditLists { get; }
    }
}
