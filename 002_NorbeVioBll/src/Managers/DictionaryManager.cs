/*
 * Turns dictionary repository rows into business-layer models, and reads and stores a last-used
 * text-type id for each DictionaryType on the first local settings record. The topic lookups and
 * GetDictionaryTypes each project repository rows through a model constructor into a list. The
 * last-used getter and setter keep the same type-to-field mapping in two switch statements, so a
 * new DictionaryType needs a case in both.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Interfaces;
using System.Linq;
using NorbeVio.Core.Enums;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Managers
{
    public class DictionaryManager : IDictionaryManager
    {
        private readonly IDictionaryRepository _dictionaryRepository;
        private readonly ISettingsLocalRepository _settingsLocalRepository;

        public DictionaryManager(IDictionaryRepository dictionaryRepository, ISettingsLocalRepository settingsLocalRepository)
        {
            _dictionaryRepository = dictionaryRepository;
            _settingsLocalRepository = settingsLocalRepository;
        }

        /// <summary>
        /// Each task row becomes a DictionaryItemModel through its constructor, and ToList runs the
        /// projection right away, so the caller gets a finished list.
        /// </summary>
        public List<DictionaryItemModel> GetTaskDictionaryByTopic(int topicId)
        {
            return _dictionaryRepository.GetTaskDictionaryByTopic(topicId).Select(task =>
            {
                return new DictionaryItemModel(task);
            }).ToList();
        }

        /// <summary>
        /// Same projection as the task lookup, here over object rows; the location lookup below
        /// repeats it.
        /// </summary>
        public List<DictionaryItemModel> GetObjectDictionaryByTopic(int topicId)
        {
            return _dictionaryRepository.GetObjectDictionaryByTopic(topicId).Select(subObject =>
            {
                return new DictionaryItemModel(subObject);
            }).ToList();
        }

        public List<DictionaryItemModel> GetLocationDictionaryByTopic(int topicId)
        {
            return _dictionaryRepository.GetLocationDictionaryByTopic(topicId).Select(location =>
            {
                return new DictionaryItemModel(location);
            }).ToList();
        }

        /// <summary>
        /// Unlike the lookups above, this takes no topic and maps every row the repository returns.
        /// </summary>
        public List<DictionaryTypeModel> GetDictionaryTypes()
        {
            return _dictionaryRepository.GetDictionaryTypes().Select(type =>
            {
                return new DictionaryTypeModel(type);
            }).ToList();
        }

        /// <summary>
        /// Only the matching case queries the settings record, and each reads one field from it; a
        /// type without a case falls through to return 0. The record is dereferenced directly, so
        /// this expects FirstOrDefault to return one.
        /// </summary>
        public int GetLastUsedDictionaryIdByTopic(DictionaryType type)
        {
            switch (type)
            {
                case DictionaryType.General:
                    return _settingsLocalRepository.FirstOrDefault().SistTekstType;
                case DictionaryType.Message:
                    return _settingsLocalRepository.FirstOrDefault().SistTekstTypeMelding;
                case DictionaryType.Material:
                    return _settingsLocalRepository.FirstOrDefault().SistTekstTypeMatr;
                case DictionaryType.HoursAndCosts:
                    return _settingsLocalRepository.FirstOrDefault().SistTekstTypeLonn;
                case DictionaryType.CheckList:
                    return _settingsLocalRepository.FirstOrDefault().SistTekstTypeSams;
                case DictionaryType.OrderName:
                    return _settingsLocalRepository.FirstOrDefault().LastTextTypeOrderName;
                case DictionaryType.CustomerDescription:
                    return _settingsLocalRepository.FirstOrDefault().LastTextTypeCustomerDescription;
                default:
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Loads the settings record once, sets the single field that matches the type, then writes
        /// the record back. A type without a case still reaches Update, with the record unchanged.
        /// The value stored here is what GetLastUsedDictionaryIdByTopic later returns for the same
        /// type.
        /// </summary>
        public void SaveLastUsedDictionaryTypeByTopic(DictionaryType type, int Id)
        {
            var cs = _settingsLocalRepository.FirstOrDefault();
            switch (type)
            {
                case DictionaryType.General:
                    cs.SistTekstType = Id;
                    break;
                case DictionaryType.Message:
                    cs.SistTekstTypeMelding = Id;
                    break;
                case DictionaryType.Material:
                    cs.SistTekstTypeMatr = Id;
                    break;
                case DictionaryType.HoursAndCosts:
                    cs.SistTekstTypeLonn = Id;
                    break;
                case DictionaryType.CheckList:
                    cs.SistTekstTypeSams = Id;
                    break;
                case DictionaryType.OrderName:
                    cs.LastTextTypeOrderName = Id;
                    break;
                case DictionaryType.CustomerDescription:
                    cs.LastTextTypeCustomerDescription = Id;
                    break;
                default:
                    break;
            }

            _settingsLocalRepository.Update(cs);
        }
    }
}
