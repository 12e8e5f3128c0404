/*
 * Reads OrderContactsView keyed by ID_OrderContact; each row ties a contact to FR_Ordre and
 * FR_Kunde, with ContactType as an integer and CustomerName alongside.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [TableAttribute("OrderContactsView")]
    [SkipInit]
    public class VOrderContacts
    {
        [PrimaryKey]
        public int ID_OrderContact { get; set; }

        public int FR_Ordre { get; set; }

        public string Name { get; set; }

        public string Email { get; set; }

        public string Telephone { get; set; }

        public string Mobile { get; set; }

        public string Comment { get; set; }

        public string Role { get; set; }

        public int FR_Kunde { get; set; }

        public int ContactType { get; set; }

        public string CustomerName { get; set; }
    }
}
