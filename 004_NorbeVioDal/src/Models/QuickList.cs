/*
 * Maps a named quick list to a table whose integer key the database assigns on insert. The
 * constructor turns a null Name into an empty string, and Name is declared 255 characters wide.
 */
using NorbeVio.Dal.Interfaces.Base;
using SQLite;

namespace NorbeVio.Dal.Models
{
    public class QuickList : ISetDefaultValuesWhenNull
    {
        public QuickList()
        {
            SetDefaultValuesWhenNull();
        }

        public void SetDefaultValuesWhenNull()
        {
            if (Name == null)
            {
                Name = string.Empty;
            }
        }

        [PrimaryKey, AutoIncrement]
        public int ID_QuickList
        {
            get;
            set;
        }

        [MaxLength(255)]
        public string Name
        {
            get;
            set;
        }
    }
}
