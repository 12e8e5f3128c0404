/*
 * Holds one process-wide SQLite connection and serializes access to it with a static lock. The
 * static constructor opens the connection the first time the type is used. Start opens the
 * connection, registers custom lower/upper functions and a change hook, and initializes validation
 * rules; Stop closes the connection. Each Controller instance takes the lock in its constructor
 * and releases it in Dispose, so holding an instance, as in a using block, gives exclusive use of
 * Context.
 */
using NorbeVio.Core.Messaging;
using NorbeVio.Dal.Interfaces.Base;
using SQLite;
using SQLitePCL;
using System;
using System.Threading;
using Xamarin.Forms;

namespace NorbeVio.Dal.Core
{
    public class Controller : IDisposable
    {
        private static SQLiteConnection _connection;
        private static readonly object Lock = new object();
        private SQLiteAsyncConnection _asyncContext;
        private bool _disposed;

        public static bool IsRunning => _connection != null;

        /// <summary>
        /// Static initializers run before the static constructor, so this path is already set when
        /// Start runs.
        /// </summary>
        public static string SqliteFilePath { get; } = DependencyService.Get<ISqLitePerPlatform>().GetDbFilePath();

        static Controller()
        {
            Start();
        }

        public static void Start()
        {
            Monitor.Enter(Lock);
            _connection = new SQLiteConnection(SqliteFilePath, false);
            // Replaces SQLite's built-in lower and upper on the shared connection only.
            raw.sqlite3_create_function(_connection.Handle, "lower", 1, null, CustomSqliteFunctions.CustomLower);
            raw.sqlite3_create_function(_connection.Handle, "upper", 1, null, CustomSqliteFunctions.CustomUpper);
            raw.sqlite3_update_hook(_connection.Handle, new strdelegate_update(DatabaseChangesListener.OnDatabaseChanged), null);
            DatabaseValidationRules.Initialize();
            Monitor.Exit(Lock);
        }

        public static void Stop()
        {
            Monitor.Enter(Lock);
            if (_connection != null)
            {
                _connection.Close();
                _connection.Dispose();
                _connection = null;
            }
            Monitor.Exit(Lock);
        }

        public Controller()
        {
            Monitor.Enter(Lock);
        }

        /// <summary>
        /// Opens a separate connection to the same file, created lazily for each instance; the
        /// functions and the hook registered in Start are not on it.
        /// </summary>
        public SQLiteAsyncConnection AsyncContext => _asyncContext ?? (_asyncContext = new SQLiteAsyncConnection(SqliteFilePath, false));

        public SQLiteConnection Context => _connection;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the explicit Dispose path releases the lock, and Monitor.Exit must run on the same
        /// thread that entered in the constructor.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    Monitor.Exit(Lock);
                }
                _disposed = true;
            }
        }

        ~Controller()
        {
            Dispose(false);
        }
    }
}
