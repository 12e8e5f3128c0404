/*
 * Describes one mapped column: property name, column name, column type, object type and ordinal.
 * The first constructor takes these from an SQLite table-mapping column. IsPk is set by neither
 * constructor and stays false until assigned.
 */
using System;

namespace NorbeVio.Sync
{
    public class TableField
    {
        #region Constructors

        public TableField(SQLite.TableMapping.Column metaDataMember, Type obType, int ordinal)
            : this(metaDataMember.PropertyName, metaDataMember.Name, metaDataMember.ColumnType, obType, ordinal)
        {

        }

        public TableField(string name, string mappedName, Type dbType, Type type, int ordinal)
        {
            Name = name;
            MappedName = mappedName;
            DbType = dbType;
            Type = type;
            Ordinal = ordinal;
        }

        #endregion

        #region PublicProperties

        public string Name { get; set; }

        public string MappedName { get; set; }

        public Type DbType { get; set; }

        public Type Type { get; set; }

        public int Ordinal { get; set; }

        public bool IsPk { get; set; }

        #endregion
    }
}
