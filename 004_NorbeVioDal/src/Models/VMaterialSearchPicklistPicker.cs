/*
 * Reads MaterialSearchPicklistPickerView rows of Id, Name, an integer Mal, IdOrdre and Referanse,
 * and does not derive from VMaterialSearchBase.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [TableAttribute("MaterialSearchPicklistPickerView")]
    [SkipInit]
    public class VMaterialSearchPicklistPicker
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public int Mal { get; set; }

        public int IdOrdre { get; set; }

        public string Referanse { get; set; }
    }
}
