/*
 * Keeps a VMaterialSearchPicklist row, set once in the constructor, available unchanged through
 * the read-only Entity property.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Models.MaterialSearch;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Bll.Models
{
    public class Purchase
    {
        public VMaterialSearchPicklist Entity { get;  }

        public Purchase(VMaterialSearchPicklist entity)
        {
            Entity = entity;
        }
    }
}
