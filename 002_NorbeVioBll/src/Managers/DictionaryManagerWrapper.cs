/*
 * Implements IDictionaryManager by passing each call with its arguments unchanged to the instance
 * from _lazy.Value, which the base class holds. The factory given to the constructor goes straight
 * to that base, so this class holds no state or logic of its own.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;

namespace NorbeVio.Bll.Managers
{
    public class DictionaryManagerWrapper : ContainerObjectWrapper<IDictionaryManager>, IDictionaryManager
    {
        public List<DictionaryItemModel> GetTaskDictionaryByTopic(int topicId)
        {
            return _lazy.Value.GetTaskDictionaryByTopic(topicId);
        }

        public List<DictionaryItemModel> GetObjectDictionaryByTopic(int topicId)
        {
            return _lazy.Value.GetObjectDictionaryByTopic(topicId);
        }

        public List<DictionaryItemModel> GetLocationDictionaryByTopic(int topicId)
        {
            return _lazy.Value.GetLocationDictionaryByTopic(topicId);
        }

        public List<DictionaryTypeModel> GetDictionaryTypes()
        {
            return _lazy.Value.GetDictionaryTypes();
        }

        public int GetLastUsedDictionaryIdByTopic(Core.Enums.DictionaryType type)
        {
            return _lazy.Value.GetLastUsedDictionaryIdByTopic(type);
        }

        public void SaveLastUsedDictionaryTypeByTopic(Core.Enums.DictionaryType type, int Id)
        {
            _lazy.Value.SaveLastUsedDictionaryTypeByTopic(type, Id);
        }

        /// <summary>
        /// The factory is passed to the base constructor unchanged, and every member above reaches
        /// the manager only through _lazy.Value.
        /// </summary>
        public DictionaryManagerWrapper(Func<IDictionaryManager> factory) : base(factory)
        {
        }
    }
}
