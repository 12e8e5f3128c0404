/*
 * Dictionary items by topic in three kinds (task, object and location), plus the list of
 * dictionary types. The last-used dictionary id is read and stored per DictionaryType.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Enums;

namespace NorbeVio.Bll.Interfaces
{
    public interface IDictionaryManager
    {
        List<DictionaryItemModel> GetTaskDictionaryByTopic(int topicId);

        List<DictionaryItemModel> GetObjectDictionaryByTopic(int topicId);

        List<DictionaryItemModel> GetLocationDictionaryByTopic(int topicId);

        List<DictionaryTypeModel> GetDictionaryTypes();

        int GetLastUsedDictionaryIdByTopic(DictionaryType type);

        /// <summary>
        /// Stores the id for the given type; GetLastUsedDictionaryIdByTopic reads it back.
        /// </summary>
        void SaveLastUsedDictionaryTypeByTopic(DictionaryType type, int Id);
    }
}
