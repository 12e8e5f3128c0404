/*
 * DictionaryItem repository, sync and async. It lists task, object and location items by topic id
 * and returns a list of dictionary types.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;
using System.Collections.Generic;

namespace NorbeVio.Dal.Interfaces
{
    public interface IDictionaryRepository : IBaseRepository<DictionaryItem>, IBaseRepositoryAsync<DictionaryItem>
    {
        List<DictionaryItem> GetTaskDictionaryByTopic(int topicId);
        List<DictionaryItem> GetObjectDictionaryByTopic(int topicId);
        List<DictionaryItem> GetLocationDictionaryByTopic(int topicId);
        List<DictionaryTypeInfo> GetDictionaryTypes();
    }
}
