using NorbeVio.Dal.Core;
using System;
using System.Collections.Generic;

namespace NorbeVio.Dal.Repository
{
    public class DatabaseUpgradeRepository
    {
        /// <summary>
        /// ExecuteQueries writes this value into user_version once every query has run, and
        /// GetApplicationVersion returns it unchanged.
        /// </summary>
        private const int ApplicationVersionForDatabaseUpgrade = 20900;

        public static int GetDatabaseVersion()
        {
            using (var controller = new Controller())
            {
                return controller.Context.ExecuteScalar<int>("PRAGMA user_version");
            }
        }

        public static void SetDatabaseVersion(int version)
        {
            using (var controller = new Controller())
            {
                controller.Context.Execute(string.Format("PRAGMA user_version = {0}", version));
            }
        }

        public static int GetApplicationVersion()
        {
            return ApplicationVersionForDatabaseUpgrade;
        }

        /// <summary>
        /// Returns true when at least one CREATE INDEX statement failed and was rerun. A null list
        /// returns false and runs nothing.
        /// </summary>
        public bool ExecuteQueries(List<string> queriesToExecute, Action<double> updateProgressbar, double progressWeight)
        {
            var indexExisted = false;

            if (queriesToExecute == null)
            {
                return indexExisted;
            }

            // Each query adds an equal share of progressWeight; for example, a weight of 30 over 3
            // queries reports 10 per query. With an empty list the loop never runs and nothing is
            // reported, yet the version is still written.
            var calculatedProgress = progressWeight / queriesToExecute.Count;

            using (var controller = new Controller())
            {
                try
                {
                    controller.Context.Execute("Begin transaction");

                    foreach (var query in queriesToExecute)
                    {
                        try
                        {
                            controller.Context.Execute(query);
                        }
                        catch (Exception ex)
                        {
                            // Only index creation gets the retry path, and the test ignores case
                            // because the query is uppercased first.
                            if (query.ToUpperInvariant().Contains("CREATE INDEX"))
                            {
                                // SQLite schema is (almost) an append-only file. This means that even over the upgrades, 
                                // we can have a lot of garbage lying around in the form of indexes that were constructed but are no longer used. 
                                // This causes index creation as part of the upgrade to fail.
                                // Delete all records from the indexed table before retrying.
                                indexExisted = true;

                                // extract table name
                                var indexNameStartPos = query.ToUpperInvariant().IndexOf(" ON ", 0, StringComparison.InvariantCultureIgnoreCase) + 4;
                                // The table name runs from just after " ON " to the next space, so
                                // "CREATE INDEX ix ON Ordre (IdOrdre)" yields "Ordre". For ASCII
                                // text the uppercase copy keeps the same positions, so the
                                // substring can be cut from the original query.
                                var indexNameEndPos = query.ToUpperInvariant().IndexOf(" ", indexNameStartPos, StringComparison.InvariantCultureIgnoreCase);
                                var indexName = query.Substring(indexNameStartPos, indexNameEndPos - indexNameStartPos);

                                controller.Context.Execute("DELETE FROM " + indexName);
                                // If this second attempt also throws, the exception reaches the
                                // outer catch and the whole batch is rolled back.
                                controller.Context.Execute(query);
                            }
                            else
                            {
                                throw ex;
                            }
                        }

                        // Update progress bar
                        updateProgressbar.Invoke(calculatedProgress);
                    }

                    SetDatabaseVersion(GetApplicationVersion());

                    controller.Context.Execute("END TRANSACTION");
                }
                catch (Exception ex)
                {
                    // Undoes every statement run since Begin transaction, including the ones that
                    // succeeded, before the error is passed on.
                    controller.Context.Execute("ROLLBACK");
                    throw ex;
                }
            }

            return indexExisted;
        }
    }
}
