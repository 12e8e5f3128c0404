/*
 * Provides the SQLite database path. When no database file exists yet, it first copies one bundled
 * in the app's assets into the app's database directory.
 */
using System.IO;
using NorbeVio.Dal.Interfaces.Base;
using Java.IO;
using static Android.App.Application;

[assembly: Xamarin.Forms.Dependency(typeof(NorbeVio.Droid.Dependency.SqLite))]
namespace NorbeVio.Droid.Dependency
{
    public class SqLite : ISqLitePerPlatform
    {
        private static readonly string DbPath;

        /// <summary>
        /// Runs once, on first use of the type; an existing file is never overwritten, so stored
        /// data survives later starts.
        /// </summary>
        static SqLite()
        {
            string sqliteFilename = "Handyman.sqlite";
            Java.IO.File databasePath = Context.GetDatabasePath(sqliteFilename);

            if (!System.IO.File.Exists(databasePath.Path))
            {
                // The database directory may not exist yet on a fresh install.
                Directory.CreateDirectory(databasePath.Parent);
                using (Stream assetDbStream = Context.Assets.Open(sqliteFilename))
                {
                    using (var assetDbFilestream = System.IO.File.Create(databasePath.Path))
                    {
                        assetDbStream.CopyTo(assetDbFilestream);
                    }
                }
            }

            // Cached, so GetDbFilePath returns this same path on every call.
            DbPath = databasePath.Path;
        }

        public string GetDbFilePath()
        {
            return DbPath;
        }
    }
}
