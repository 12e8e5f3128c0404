/*
 * Builds and runs schema upgrades for the local database from numbered SQL scripts embedded as a
 * zip resource. ReadQueriesFromScriptFiles walks the scripts in version order and keeps only those
 * newer than the stored database version. It splits each one into single statements and reports
 * through an out flag whether a price list rebuild is involved. ExecuteQueries then runs the
 * collected list through the repository. Both steps can set the shared DbUpgradeForceSyncAllData
 * preference, which is the state passed on after an upgrade.
 */
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Reflection;

#pragma warning disable S112 // General exceptions should never be thrown
#pragma warning disable S1066 // Mergeable if statements should be combined
#pragma warning disable S3776 // Cognitive Complexity of methods should not be too high
#pragma warning disable S101 // Types should be named in PascalCase
#pragma warning disable S1075 // URIs should not be hardcoded
#pragma warning disable S4487 // Unread "private" fields should be removed

namespace NorbeVio.Bll.Managers
{
	public class DatabaseUpgradeManager
	{
		/// <summary>
		/// Row count above which copying PRISLISTEOLD back into PRISLISTE is left out of the script
		/// list and reported as a price list upgrade instead.
		/// </summary>
		private const int MaxRecordsForPricelistUpdate = 50000;

		private readonly DatabaseUpgradeRepository _databaseUpgradeRepository;
		private readonly ISharedPreferences _sharedPreferences;
		private readonly Dal.Interfaces.IPrislisteRepository _prislisteRepository;

		public DatabaseUpgradeManager()
		{
			_databaseUpgradeRepository = new DatabaseUpgradeRepository();
			_sharedPreferences = new SharedPreferencesSettingsPlugin();
			_prislisteRepository = new PrislisteRepository();
		}

		/// <summary>
		/// Entry names must look like "Script_&lt;number&gt;.txt", e.g. "Script_12.txt" gives 12;
		/// any other name makes int.Parse throw, which aborts the whole read.
		/// </summary>
		private int GetScriptVersion(string scriptName)
		{
			return int.Parse(scriptName.Replace("Script_", "").Replace(".txt", ""));
		}

		/// <summary>
		/// Returns statements in script order, then file order. The pricelistUpgrade flag tells the
		/// caller a price list rebuild was met, and the INSERT-from-PRISLISTEOLD copy may be
		/// missing from the result.
		/// </summary>
		public List<string> ReadQueriesFromScriptFiles(Action<double> updateProgressbar, double progressWeight, out bool pricelistUpgrade)
		{
			var scripts = new List<string>();

			pricelistUpgrade = false;

			var databaseVersion = DatabaseUpgradeRepository.GetDatabaseVersion();
			int applicationVersion = DatabaseUpgradeRepository.GetApplicationVersion();

			using (ZipArchive archive = new ZipArchive(typeof(Controller).GetTypeInfo().Assembly.GetManifestResourceStream("NorbeVio.Dal.Resources.DatabaseUpgrade.zip")))
			{
				// The progress weight is shared equally among all entries, and each entry reports
				// its share even when its script is skipped, so the total reported equals
				// progressWeight.
				var progressWeightPart = progressWeight / archive.Entries.Count;

				// Sorting by the parsed number, not the entry name, keeps "Script_10" after
				// "Script_9".
				foreach (ZipArchiveEntry zipArchiveEntry in (from x in archive.Entries
															 orderby GetScriptVersion(x.FullName)
															 select x).ToList())
				{
					int scriptVersion = GetScriptVersion(zipArchiveEntry.FullName);

					updateProgressbar(progressWeightPart);

					if (scriptVersion > databaseVersion)
					{
						var fileContent = new System.IO.StreamReader(zipArchiveEntry.Open()).ReadToEnd();
						// Comment lines are dropped only when "--" is at the very start of the
						// line; an indented comment or a trailing comment stays in the text.
						var queryLines = fileContent.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Where(line => !line.StartsWith("--"));
						queryLines = queryLines.Where(line => !string.IsNullOrWhiteSpace(line));
						// Splits on every ";" with no regard to quotes, so a semicolon inside a
						// string literal would split a statement.
						var queries = string.Join(Environment.NewLine, queryLines).Split(new string[] { ";" }, StringSplitOptions.None);

						foreach (var queryString in queries)
						{
							var query = queryString.Replace("\r", " ").Replace("\n", " ");
							if (!string.IsNullOrWhiteSpace(query))
							{
								var addQuery = true;
								// Any table creation or change forces a full data sync afterwards.
								if (query.ToUpperInvariant().Contains("ALTER TABLE") || query.ToUpperInvariant().Contains("CREATE TABLE"))
								{
									_sharedPreferences.DbUpgradeForceSyncAllData = true;
								}

								// && binds tighter than ||, so the INSERT copy only counts when
								// the current table holds more than 50000 rows. DROP TABLE
								// PRISLISTE counts on its own. Count() is only queried when the
								// INSERT text matches.
								if (query.ToUpperInvariant().Contains("INSERT INTO PRISLISTE SELECT * FROM PRISLISTEOLD") && _prislisteRepository.Count() > MaxRecordsForPricelistUpdate
									|| query.Trim().ToUpperInvariant().Equals("DROP TABLE PRISLISTE"))
								{
									pricelistUpgrade = true;

									// Only the large INSERT copy is omitted; a matching DROP TABLE
									// statement is still added.
									if (query.ToUpperInvariant().Contains("INSERT INTO PRISLISTE SELECT * FROM PRISLISTEOLD"))
									{
										addQuery = false;
									}
								}

								if (addQuery)
								{
									// Adds the original statement text, with its line breaks, not
									// the flattened copy used for matching.
									scripts.Add(queryString);
								}
							}
						}
					}
				}
			}

			return scripts;
		}

		/// <summary>
		/// Sets the full-sync preference only when the repository reports success; on false nothing
		/// is changed.
		/// </summary>
		public bool ExecuteQueries(List<string> queriesToExecute, Action<double> updateProgressbar, double progressWeight)
		{
			if (_databaseUpgradeRepository.ExecuteQueries(queriesToExecute, updateProgressbar, progressWeight))
			{
				_sharedPreferences.DbUpgradeForceSyncAllData = true;
				return true;
			}

			return false;
		}

		/// <summary>
		/// True when the stored database version is lower than the application's version, e.g. 41
		/// against 42.
		/// </summary>
		public static bool DatabaseUpgradeRequired()
		{
			var databaseVersion = DatabaseUpgradeRepository.GetDatabaseVersion();
			int applicationVersion = DatabaseUpgradeRepository.GetApplicationVersion();

			return databaseVersion < applicationVersion;
		}
	}
}
