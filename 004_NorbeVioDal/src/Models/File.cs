/*
 * Maps a stored file to SQLite, keyed by its path. It holds the file's bytes, its size, a finished
 * marker, and two write times kept as text with DateTime views. The constructor sets null strings
 * to empty and a null Content to an empty byte array.
 */
namespace NorbeVio.Dal.Models
{
    using System;

    using Core;

    using Dal.Interfaces.Base;

    using SQLite;

    public class File : ISetDefaultValuesWhenNull
    {
        #region Constructors

        public File()
        {
            SetDefaultValuesWhenNull();
        }

        #endregion

        public void SetDefaultValuesWhenNull()
        {
            if (FilePath == null) FilePath = string.Empty;
            if (LastWriteTime == null) LastWriteTime = string.Empty;
            if (OfflineDocument_WriteTime == null) OfflineDocument_WriteTime = string.Empty;
            if (Content == null) Content = new byte[] { };
        }

        /// <summary>
        /// The path string is the key, so there is one row per path, and inserting an existing path
        /// fails the primary-key constraint.
        /// </summary>
        [PrimaryKey]
        public String FilePath { get; set; }

        public Byte[] Content { get; set; }
        public String LastWriteTime { get; set; }
        /// <summary>
        /// Size is set separately from Content, and nothing here keeps it equal to Content.Length.
        /// </summary>
        public Int32 Size { get; set; }
        public Int32 Finished { get; set; }
        public String OfflineDocument_WriteTime { get; set; }

        #region Extended fields

        [Ignore]
        public DateTime LastWriteTimeDt
        {
            get
            {
                return DateHelper.ConvertToSqlDate(LastWriteTime);
            }
            set
            {
                LastWriteTime = DateHelper.ConvertToSqlDateText(value);
            }
        }

        [Ignore]
        public DateTime OfflineDocumentWriteTimeDt
        {
            get
            {
                return DateHelper.ConvertToSqlDate(OfflineDocument_WriteTime);
            }
            set
            {
                OfflineDocument_WriteTime = DateHelper.ConvertToSqlDateText(value);
            }
        }

        #endregion
    }
}
