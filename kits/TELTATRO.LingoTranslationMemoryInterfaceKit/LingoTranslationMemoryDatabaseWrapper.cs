/*
 * Stores and retrieves translation units in one TranslationUnits table, on an SQLite file or a
 * PostgreSQL database reached through a connection factory. Every public operation except Drop,
 * Connect and Dispose goes through Run, which takes the lock, opens the connection and table on
 * first use, and wraps database errors in SqlKitException. Queries are assembled from lists of
 * WHERE conditions, with parameters named @p0, @p1… by Add, and executed through Command, which
 * also enlists the transaction that Store has open. Lookup, Concordance and Upload fetch candidate
 * rows by SQL and then score or compare them in memory on the tokenized strings.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.SqlKit;
using TELTATRO.TextUtilitiesKit;

namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>
	/// A translation memory database: the TranslationUnits table of an SQLite file (a local memory) or of a PostgreSQL database
	/// (a server memory), through ADO.NET. A row is a pair: the languages, the source and target as TMX markup and as plain text
	/// (searched), the context it was translated in, and whether a translator confirmed it. Calls are serialised.
	/// </summary>
	public class LingoTranslationMemoryDatabaseWrapper : ILingoTranslationMemoryDatabaseWrapper {
		/// <summary>
		/// The most rows Lookup fetches for in-memory scoring; the closest matches may lie beyond
		/// it when many rows share a word.
		/// </summary>
		const int MaxCandidates = 200;
		/// <summary>
		/// The most rows Concordance returns, the shortest texts first.
		/// </summary>
		const int MaxConcordances = 100;
		/// <summary>
		/// Query reads the result columns by position, so this order must match the indexes it uses
		/// (0 Id … 7 Confirmed).
		/// </summary>
		const string Columns = "Id, SourceLanguage, TargetLanguage, Source, Target, PreContext, PostContext, Confirmed";
		/// <summary>
		/// Called on each Connect that finds no open connection, including a reconnect after
		/// Dispose.
		/// </summary>
		readonly Func<DbConnection> mCreateConnection;
		/// <summary>
		/// Chooses the SQL dialect: the Id column type in Connect and how Insert gets the new Id.
		/// </summary>
		readonly bool mIsServer;
		/// <summary>
		/// Guards mConnection and mTransaction; Run, Connect and Dispose all take it, and Connect
		/// inside Run re-enters it on the same thread.
		/// </summary>
		readonly object mLock = new object();
		/// <summary>
		/// Null until Connect succeeds and again after Dispose or a failed open.
		/// </summary>
		DbConnection mConnection;
		/// <summary>
		/// Set only for the duration of Store, so that every command Store runs belongs to one
		/// transaction.
		/// </summary>
		DbTransaction mTransaction;

		/// <summary>The memory in the database createConnection reaches: PostgreSQL when isServer, else SQLite.</summary>
		public LingoTranslationMemoryDatabaseWrapper(Func<DbConnection> createConnection, bool isServer) {
			mCreateConnection = createConnection;
			mIsServer = isServer;
		}

		/// <summary>Removes the memory at connectionUrl: a server database named databaseName, or a local file.</summary>
		public static void Drop(string connectionUrl, string databaseName) {
			// A lingo: url names a server database; anything else is treated as a local file path,
			// and a missing file is skipped.
			IUrl url = new Url(connectionUrl);
			if (LingoTranslationMemoryController.IsServerUrl(url)) {
				var c = new LingoTranslationMemoryConnection(url);
				// The login comes from the url, but the database dropped is the one named by
				// databaseName.
				SqlHelpers.DropDatabase(c.ServerName, databaseName, c.Username, c.Password);
			} else if (url.DoesFileExist()) {
				File.Delete(url.ToFileSystemPath());
			}
		}

		#region IDatabaseWrapper

		/// <inheritdoc/>
		public ExecContext ExecContext { get; set; }

		/// <inheritdoc/>
		public bool ComputeFullCount { get; set; }

		/// <inheritdoc/>
		public int LastFullCount { get; private set; }

		/// <summary>Opens the database and makes its table when it has none.</summary>
		public void Connect() {
			lock (mLock) {
				// Already open: repeated calls, including the one in every Run, do nothing.
				if (mConnection != null)
					return;
				mConnection = mCreateConnection();
				try {
					mConnection.Open();
					// Id must be generated by the database, SERIAL on PostgreSQL and AUTOINCREMENT
					// on SQLite, because Insert reads it back.
					Execute("CREATE TABLE IF NOT EXISTS TranslationUnits (Id " + (mIsServer ? "SERIAL PRIMARY KEY" : "INTEGER PRIMARY KEY AUTOINCREMENT")
						+ ", SourceLanguage TEXT NOT NULL, TargetLanguage TEXT NOT NULL, Source TEXT NOT NULL, SourceText TEXT NOT NULL"
						+ ", Target TEXT NOT NULL, TargetText TEXT NOT NULL, PreContext TEXT NOT NULL, PostContext TEXT NOT NULL, Confirmed INTEGER NOT NULL)");
					// Speeds up the SourceText equality tests that Lookup and Upload use.
					Execute("CREATE INDEX IF NOT EXISTS TranslationUnitsSourceText ON TranslationUnits (SourceText)");
				} catch (DbException e) {
					// The failed connection is dropped so that the next call starts over with a
					// fresh one.
					mConnection.Dispose();
					mConnection = null;
					throw new SqlKitException("The translation memory database could not be opened: " + e.Message, e);
				}
			}
		}

		/// <summary>The units matching the wildcard filter, as a TMX document.</summary>
		public XmlDocument Search(string filter) {
			// No language filter and a count of 0, so no LIMIT: every matching unit is returned.
			return Search(filter, null, null, 0, 0).Document;
		}

		/// <summary>Closes the database.</summary>
		public void Dispose() {
			lock (mLock) {
				if (mConnection != null)
					mConnection.Dispose();
				// A later Run reopens the database through Connect.
				mConnection = null;
			}
		}

		#endregion
		#region ILingoTranslationMemoryDatabaseWrapper

		/// <inheritdoc/>
		public TMXFile Search(string filter, string sourceLanguage, string targetLanguage, int offset, int count) {
			return Run(() => {
				var where = new List<string>();
				var args = new List<object>();
				AddLanguages(where, args, sourceLanguage, targetLanguage);
				// An empty filter or "*" adds no text condition; otherwise the lowered wildcard
				// pattern is turned into a LIKE pattern with backslash as its escape and matched
				// against both plain texts.
				if (!string.IsNullOrEmpty(filter) && filter != "*") {
					string p = Add(args, SqlHelpers.TranslateVBLikePattern(filter.ToLowerInvariant(), '\\'));
					where.Add("(lower(SourceText) LIKE " + p + " ESCAPE '\\' OR lower(TargetText) LIKE " + p + " ESCAPE '\\')");
				}
				string condition = where.Count == 0 ? "" : " WHERE " + string.Join(" AND ", where);
				// ORDER BY Id keeps pages stable; with count 20 and offset 40 the query returns
				// rows 41 to 60.
				List<TranslationUnit> units = Query("SELECT " + Columns + " FROM TranslationUnits" + condition + " ORDER BY Id"
					+ (count > 0 ? " LIMIT " + count + " OFFSET " + offset : ""), args.ToArray());
				for (int i = 0; i < units.Count; i++)
					units[i].Index = offset + i + 1;
				// The full count reruns the same condition and parameters without LIMIT; without
				// ComputeFullCount it is only the size of this page.
				LastFullCount = ComputeFullCount ? Convert.ToInt32(Scalar("SELECT COUNT(*) FROM TranslationUnits" + condition, args.ToArray())) : units.Count;
				return new TMXFile { TranslationUnits = units };
			});
		}

		/// <inheritdoc/>
		public IEnumerable<LanguagePair> GetLanguagePairs() {
			return Run(() => {
				var pairs = new List<LanguagePair>();
				using (DbCommand cmd = Command("SELECT DISTINCT SourceLanguage, TargetLanguage FROM TranslationUnits ORDER BY SourceLanguage, TargetLanguage"))
				using (DbDataReader r = cmd.ExecuteReader())
					while (r.Read())
						pairs.Add(new LanguagePair(r.GetString(0), r.GetString(1)));
				// A second pass through LanguagePair.Equals merges pairs whose TMLanguage values
				// compare equal though their stored strings differ.
				return pairs.Distinct().ToList();
			});
		}

		/// <summary>
		/// The units whose source is within threshold of segment (by length, sharing a word of it), scored by the edit distance
		/// between the texts (each tag one character): 100 for the same text and tags, 101 when the context is the same too.
		/// </summary>
		public IList<ITranslationSuggestion> Lookup(string sourceLanguage, string targetLanguage, ITokenizedString segment, string preContext, string postContext, int threshold, IUrl tmUrl) {
			string text = segment.DisplayString;
			string key = segment.ComparisonString;
			List<TranslationUnit> units = Run(() => {
				var where = new List<string>();
				var args = new List<object>();
				AddLanguages(where, args, sourceLanguage, targetLanguage);
				string exact = "SourceText = " + Add(args, text);
				var alternatives = new List<string> { exact };
				// Candidates are rows with the exact text or containing one of the four longest
				// distinct lowercased words; a segment with no word characters finds exact matches
				// only.
				foreach (string word in Regex.Matches(text.ToLowerInvariant(), @"\w+").Cast<Match>().Select(m => m.Value).Distinct().OrderByDescending(w => w.Length).Take(4))
					alternatives.Add("lower(SourceText) LIKE " + Add(args, "%" + EscapeLike(word) + "%") + " ESCAPE '\\'");
				where.Add("(" + string.Join(" OR ", alternatives) + ")");
				// Rows too short or too long to reach the threshold are skipped; for 40 characters
				// and threshold 80 the length must lie between 32 and 51.
				if (threshold > 0) {
					where.Add("length(SourceText) >= " + Add(args, text.Length * threshold / 100));
					where.Add("length(SourceText) <= " + Add(args, text.Length * 100 / threshold + 1));
				}
				// Exact matches sort first so the candidate cap never drops them.
				return Query("SELECT " + Columns + " FROM TranslationUnits WHERE " + string.Join(" AND ", where)
					+ " ORDER BY CASE WHEN " + exact + " THEN 0 ELSE 1 END, Id LIMIT " + MaxCandidates, args.ToArray());
			});
			var result = new List<ITranslationSuggestion>();
			foreach (TranslationUnit u in units) {
				ITokenizedString source = u[0].TokenizedString;
				int rank;
				// Equality is tested on ComparisonString, so the database's exact text match is
				// re-checked with tags counted.
				if (source.ComparisonString == key)
					rank = u.Context == (preContext ?? "") && u.PostContext == (postContext ?? "") && (preContext + postContext).Length > 0 ? 101 : 100;
				else
					rank = Math.Min(99, (int)TextSimilarity.Percent(key, source.ComparisonString));
				if (rank >= threshold)
					result.Add(new TranslationSuggestion(0, source, u[1].TokenizedString, u.Context, u.PostContext, rank, tmUrl));
			}
			// OrderByDescending is stable, so equal ranks keep the query's order.
			return result.OrderByDescending(s => s.Rank).ToList();
		}

		/// <summary>The units whose source (or target) contains text, shortest first, ranked by the share of their text that text is.</summary>
		public IList<ITranslationSuggestion> Concordance(string text, string sourceLanguage, string targetLanguage, bool searchSource, IUrl tmUrl) {
			string column = searchSource ? "SourceText" : "TargetText";
			List<TranslationUnit> units = Run(() => {
				var where = new List<string>();
				var args = new List<object>();
				AddLanguages(where, args, sourceLanguage, targetLanguage);
				where.Add("lower(" + column + ") LIKE " + Add(args, "%" + EscapeLike(text.ToLowerInvariant()) + "%") + " ESCAPE '\\'");
				return Query("SELECT " + Columns + " FROM TranslationUnits WHERE " + string.Join(" AND ", where)
					+ " ORDER BY length(" + column + "), Id LIMIT " + MaxConcordances, args.ToArray());
			});
			// Rank is the percentage of the unit's text that the search text covers: "cat" in a
			// 12-character text gives 100*3/12 = 25.
			return units.Select(u => (ITranslationSuggestion)new TranslationSuggestion(0, u[0].TokenizedString, u[1].TokenizedString, u.Context, u.PostContext,
				100 * text.Length / Math.Max(text.Length, u[searchSource ? 0 : 1].TokenizedString.DisplayString.Length), tmUrl)).ToList();
		}

		/// <summary>
		/// Adds translation unless the memory has it (RejectedDuplicateKey). When the memory has another translation of the source,
		/// mode decides: Always replaces it (and drops further ones), UpdateIfUnconfirmed replaces an unconfirmed one,
		/// DontOverwriteTranslationsAndReviews adds the new one beside it, Never keeps it (ExactMatchConflict).
		/// </summary>
		public IUploadInfo Upload(string sourceLanguage, string targetLanguage, ITranslationSuggestion translation, OverwriteMode mode) {
			ITokenizedString source = translation.SourceSegment;
			ITokenizedString target = translation.TargetSegment;
			return Run(() => {
				var where = new List<string>();
				var args = new List<object>();
				AddLanguages(where, args, sourceLanguage, targetLanguage);
				where.Add("SourceText = " + Add(args, source.DisplayString));
				// SQL narrows by plain text; the filter then requires the same ComparisonString,
				// so the same words with other tags count as a different source.
				List<TranslationUnit> same = Query("SELECT " + Columns + " FROM TranslationUnits WHERE " + string.Join(" AND ", where) + " ORDER BY Id", args.ToArray())
					.Where(u => u[0].TokenizedString.ComparisonString == source.ComparisonString).ToList();
				TranslationUnit match = same.FirstOrDefault(u => u[1].TokenizedString.ComparisonString == target.ComparisonString);
				if (match != null)
					return new UploadInfo(UploadStatus.RejectedDuplicateKey, match[1].TokenizedString);
				// DontOverwriteTranslationsAndReviews always adds a new confirmed row beside
				// existing ones.
				if (same.Count == 0 || mode == OverwriteMode.DontOverwriteTranslationsAndReviews) {
					Insert(sourceLanguage, targetLanguage, source, target, translation.PreContext, translation.PostContext, true);
					return new UploadInfo(UploadStatus.Uploaded, null);
				}
				// The oldest row (lowest Id) is the one compared and replaced.
				TranslationUnit old = same[0];
				if (mode == OverwriteMode.Never || (mode == OverwriteMode.UpdateIfUnconfirmed && old.Confirmed))
					return new UploadInfo(UploadStatus.ExactMatchConflict, old[1].TokenizedString);
				Execute("UPDATE TranslationUnits SET Target = @p0, TargetText = @p1, PreContext = @p2, PostContext = @p3, Confirmed = 1 WHERE Id = @p4",
					target.TmxString, target.DisplayString, translation.PreContext ?? "", translation.PostContext ?? "", old.ID);
				// UpdateIfUnconfirmed reaches here only for an unconfirmed old row, and leaves
				// further rows of the same source in place.
				if (mode == OverwriteMode.UpdateIfUnconfirmed)
					return new UploadInfo(UploadStatus.SegmentUpdated, old[1].TokenizedString);
				// Any remaining mode deletes the other rows of this source, leaving one
				// translation.
				foreach (TranslationUnit other in same.Skip(1))
					Execute("DELETE FROM TranslationUnits WHERE Id = @p0", other.ID);
				return new UploadInfo(UploadStatus.Replaced, old[1].TokenizedString);
			});
		}

		/// <inheritdoc/>
		public int Delete(IEnumerable<ITranslationSuggestion> translations) {
			// Returns the total rows deleted; one suggestion can remove several rows with the same
			// texts in any languages.
			return Run(() => translations.Sum(t => Execute("DELETE FROM TranslationUnits WHERE SourceText = @p0 AND TargetText = @p1",
				t.SourceSegment.DisplayString, t.TargetSegment.DisplayString)));
		}

		/// <inheritdoc/>
		public int Store(IEnumerable<TranslationUnit> units, IEnumerable<TranslationUnit> removed) {
			return Run(() => {
				// Stored in the field so that Command attaches it to every statement below; the
				// lock from Run is held throughout.
				mTransaction = mConnection.BeginTransaction();
				try {
					int stored = 0;
					// Removals run first, and units never saved (ID 0 or less) are skipped; a null
					// list removes nothing.
					foreach (TranslationUnit u in removed ?? Enumerable.Empty<TranslationUnit>())
						if (u.ID > 0)
							Execute("DELETE FROM TranslationUnits WHERE Id = @p0", u.ID);
					foreach (TranslationUnit u in units) {
						// Variant 0 is the source and each further variant a target, so a unit
						// with three variants yields two rows.
						for (int i = 1; i < u.Count; i++) {
							string sl = u[0].Language ?? "", tl = u[i].Language ?? "";
							ITokenizedString source = u[0].TokenizedString, target = u[i].TokenizedString;
							// Only the first target updates the existing row in place; its
							// contexts and Confirmed are kept.
							if (i == 1 && u.ID > 0) {
								stored += Execute("UPDATE TranslationUnits SET SourceLanguage = @p0, TargetLanguage = @p1, Source = @p2, SourceText = @p3, Target = @p4, TargetText = @p5 WHERE Id = @p6",
									sl, tl, source.TmxString, source.DisplayString, target.TmxString, target.DisplayString, u.ID);
							} else if (Convert.ToInt32(Scalar("SELECT COUNT(*) FROM TranslationUnits WHERE lower(SourceLanguage) = @p0 AND lower(TargetLanguage) = @p1 AND Source = @p2 AND Target = @p3",
								sl.ToLowerInvariant(), tl.ToLowerInvariant(), source.TmxString, target.TmxString)) == 0) {
								// Other pairs are inserted unless a row with the same languages
								// (ignoring case) and the same markup exists.
								int id = Insert(sl, tl, source, target, u.Context, u.PostContext, u.Confirmed);
								if (i == 1)
									u.ID = id;
								stored++;
							}
						}
					}
					mTransaction.Commit();
					return stored;
				} catch {
					// Any failure undoes every change in this call, and the exception is rethrown.
					mTransaction.Rollback();
					throw;
				} finally {
					mTransaction.Dispose();
					// Cleared so commands after Store run outside the finished transaction.
					mTransaction = null;
				}
			});
		}

		#endregion
		#region SQL

		T Run<T>(Func<T> job) {
			lock (mLock) {
				// Opens the database on first use, so callers need not call Connect themselves.
				Connect();
				try {
					return job();
				} catch (DbException e) {
					// Only database errors are wrapped; other exceptions pass through unchanged.
					throw new SqlKitException("The translation memory database failed: " + e.Message, e);
				}
			}
		}

		int Insert(string sourceLanguage, string targetLanguage, ITokenizedString source, ITokenizedString target, string preContext, string postContext, bool confirmed) {
			// The insert and the Id read are one command: RETURNING on PostgreSQL,
			// last_insert_rowid() on SQLite.
			object id = Scalar("INSERT INTO TranslationUnits (SourceLanguage, TargetLanguage, Source, SourceText, Target, TargetText, PreContext, PostContext, Confirmed)"
				+ " VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)" + (mIsServer ? " RETURNING Id" : "; SELECT last_insert_rowid()"), sourceLanguage ?? "", targetLanguage ?? "",
				source.TmxString, source.DisplayString, target.TmxString, target.DisplayString, preContext ?? "", postContext ?? "", confirmed ? 1 : 0);
			return Convert.ToInt32(id);
		}

		static void AddLanguages(List<string> where, List<object> args, string sourceLanguage, string targetLanguage) {
			// A null language adds no condition; a given one is compared lowercased on both sides,
			// so "EN-us" matches "en-US".
			if (sourceLanguage != null)
				where.Add("lower(SourceLanguage) = " + Add(args, sourceLanguage.ToLowerInvariant()));
			if (targetLanguage != null)
				where.Add("lower(TargetLanguage) = " + Add(args, targetLanguage.ToLowerInvariant()));
		}

		static string Add(List<object> args, object value) {
			// The placeholder number is the value's position in args, which is how Command names
			// its parameters: the third value is @p2.
			args.Add(value);
			return "@p" + (args.Count - 1);
		}

		static string EscapeLike(string text) {
			// Backslash is doubled first, otherwise the escapes added for % and _ would be doubled
			// too: "50%_x" becomes "50\%\_x".
			return text.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_");
		}

		DbCommand Command(string sql, params object[] args) {
			DbCommand cmd = mConnection.CreateCommand();
			// Null outside Store, so the command then runs without a transaction.
			cmd.Transaction = mTransaction;
			cmd.CommandText = sql;
			for (int i = 0; i < args.Length; i++) {
				DbParameter p = cmd.CreateParameter();
				// Parameters are bound by position as @p0, @p1…, matching the placeholders from
				// Add or written in the SQL.
				p.ParameterName = "@p" + i;
				// A null value becomes DBNull.Value, as ADO.NET requires for SQL NULL.
				p.Value = args[i] ?? DBNull.Value;
				cmd.Parameters.Add(p);
			}
			return cmd;
		}

		int Execute(string sql, params object[] args) {
			using (DbCommand cmd = Command(sql, args))
				return cmd.ExecuteNonQuery();
		}

		object Scalar(string sql, params object[] args) {
			using (DbCommand cmd = Command(sql, args))
				return cmd.ExecuteScalar();
		}

		List<TranslationUnit> Query(string sql, params object[] args) {
			var units = new List<TranslationUnit>();
			using (DbCommand cmd = Command(sql, args))
			using (DbDataReader r = cmd.ExecuteReader()) {
				while (r.Read()) {
					// Id and Confirmed go through Convert because the provider may return them as
					// different integer types; any nonzero Confirmed counts as true.
					var u = new TranslationUnit { ID = Convert.ToInt32(r[0]), Context = r.GetString(5), PostContext = r.GetString(6), Confirmed = Convert.ToInt32(r[7]) != 0 };
					// Variant 0 is the source, rebuilt from its stored TMX markup; variant 1 below
					// is the target.
					u.Add(new TranslationUnitVariant(r.GetString(1), TokenizedString.CreateFromTmx(r.GetString(3))));
					u.Add(new TranslationUnitVariant(r.GetString(2), TokenizedString.CreateFromTmx(r.GetString(4))));
					units.Add(u);
				}
			}
			return units;
		}


		#endregion
	}
}
