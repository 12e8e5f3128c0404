/*
 * Reads text lookup rows from three tables, txtOppgave, txtHva and txtHvor, each filtered on its
 * FR_TekstType column. It also reads the list of text types from TekstType. The three filtered
 * methods all map rows to DictionaryItem with one bound parameter, so they differ only in their
 * source table.
 */
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;
using System.Collections.Generic;

namespace NorbeVio.Dal.Repository
{
    public class DictionaryRepository : BaseRepositoryAsync<DictionaryItem>, IDictionaryRepository
    {
        public List<DictionaryItem> GetTaskDictionaryByTopic(int topicId)
        {
            return GetRows<DictionaryItem>("SELECT * FROM txtOppgave WHERE FR_TekstType = ?", new object[] { topicId });
        }

        public List<DictionaryItem> GetObjectDictionaryByTopic(int topicId)
        {
            return GetRows<DictionaryItem>("SELECT * FROM txtHva WHERE FR_TekstType = ?", new object[] { topicId });
        }

        public List<DictionaryItem> GetLocationDictionaryByTopic(int topicId)
        {
            return GetRows<DictionaryItem>("SELECT * FROM txtHvor WHERE FR_TekstType = ?", new object[] { topicId });
        }

        public List<DictionaryTypeInfo> GetDictionaryTypes()
        {
            // This one has no filter and returns every TekstType row, mapped to
            // DictionaryTypeInfo.
            return GetRows<DictionaryTypeInfo>("SELECT * FROM TekstType");
        }
    }
}
