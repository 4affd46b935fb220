/*
 * Holds the project's memory connections and spreads each request over them. Open connects a
 * memory on first use through TryConnect and the shared ExecContext, so a memory that cannot be
 * opened is skipped rather than thrown. Gather runs one lookup per memory and merges what it
 * returns, logging through Log any memory that throws so the others still answer. GetSuggestions
 * ranks that merged list and cuts it down. Upload and Delete go only to the memory a suggestion or
 * url names, or, for uploads without one, to every memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.TextUtilitiesKit;

namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>
	/// The translation memories of a project: each is opened when first needed; lookups and searches gather the results of all,
	/// uploads go to the writable ones. The thresholds start from the settings TM/AcceptFuzzyThreshold and TM/SuggestionThreshold.
	/// </summary>
	public class TranslationMemoryController : ITranslationMemoryController {
		/// <summary>
		/// The cap applies after merging all memories, not to each memory.
		/// </summary>
		const int MaxSuggestions = 10;

		/// <summary>A controller without memories.</summary>
		public TranslationMemoryController() {
			AcceptFuzzyThreshold = Registry.Shared.GetInt("TM/AcceptFuzzyThreshold", 100);
			SuggestionThreshold = Registry.Shared.GetInt("TM/SuggestionThreshold", 70);
		}

		/// <inheritdoc/>
		public List<ITranslationMemoryConnection> TMConnections { get; } = new List<ITranslationMemoryConnection>();

		/// <inheritdoc/>
		public int AcceptFuzzyThreshold { get; set; }

		/// <inheritdoc/>
		public int SuggestionThreshold { get; set; }

		/// <summary>What the memories report to; null: nowhere.</summary>
		public ExecContext ExecContext { get; set; }

		/// <inheritdoc/>
		public string ServerName {
			// This is the first connection's whole url, not just a host; it is null when there are
			// no connections.
			get { return TMConnections.Count == 0 ? null : TMConnections[0].ConnectionUrl.ToString(); }
		}

		/// <summary>The memory at url, or null.</summary>
		public ITranslationMemoryConnection this[IUrl url] {
			// Null for an unknown url; ContainsConnection, GetLanguagePairs and Delete rely on
			// that null.
			get { return TMConnections.FirstOrDefault(c => c.ConnectionUrl.Equals(url)); }
		}

		/// <summary>The memory at url as the user sees it: a file's name, or "database on server" (without the login).</summary>
		public static string DisplayString(IUrl url) {
			if (url == null)
				return "none";
			if (!LingoTranslationMemoryController.IsServerUrl(url))
				return url.IsLocalFile ? url.GetFileName() : url.ToString();
			// This connection is built only to split the url into database and server names; it is
			// never opened, so no login appears.
			var c = new LingoTranslationMemoryConnection(url);
			return c.DatabaseName + " on " + c.ServerName;
		}

		/// <inheritdoc/>
		public bool ContainsConnection(IUrl url) {
			return this[url] != null;
		}

		/// <inheritdoc/>
		public IEnumerable<LanguagePair> GetLanguagePairs(IUrl url) {
			ILingoTranslationMemoryDatabaseWrapper w = Open(this[url]);
			return w == null ? Enumerable.Empty<LanguagePair>() : w.GetLanguagePairs();
		}

		/// <inheritdoc/>
		public IList<ITranslationSuggestion> GetSuggestions(string sourceLanguage, string targetLanguage, ITokenizedString segment, string preContext, string postContext) {
			if (segment == null || segment.IsEmpty)
				return new List<ITranslationSuggestion>();
			// Gather has already skipped memories that failed to open, so Open here returns a
			// connected wrapper. Example: memories giving 8 and 6 matches merge to 14, are sorted
			// by Rank, and the best 10 are kept.
			return Gather(c => Open(c).Lookup(sourceLanguage, targetLanguage, segment, preContext, postContext, SuggestionThreshold, c.ConnectionUrl))
				.OrderByDescending(s => s.Rank).Take(MaxSuggestions).ToList();
		}

		/// <inheritdoc/>
		public IList<ITranslationSuggestion> Concordance(string text, string sourceLanguage, string targetLanguage, bool searchSource) {
			if (string.IsNullOrEmpty(text))
				return new List<ITranslationSuggestion>();
			return Gather(c => Open(c).Concordance(text, sourceLanguage, targetLanguage, searchSource, c.ConnectionUrl)).ToList();
		}

		/// <inheritdoc/>
		public IUploadInfo Upload(string sourceLanguage, string targetLanguage, ITranslationSuggestion translation, OverwriteMode mode) {
			// info holds the last memory's outcome and uploaded the last wrapper result. Example:
			// a writable memory followed by a read-only one returns the writable one's result, not
			// Declined. All read-only gives Declined; no matching memory gives Failed.
			IUploadInfo info = new UploadInfo(UploadStatus.Failed, null);
			IUploadInfo uploaded = null;
			foreach (ITranslationMemoryConnection c in TMConnections.Where(c => translation.TMSourceUrl == null || c.ConnectionUrl.Equals(translation.TMSourceUrl)).ToList()) {
				if (c.IsReadOnly) {
					info = new UploadInfo(UploadStatus.Declined, null);
					continue;
				}
				ILingoTranslationMemoryDatabaseWrapper w = Open(c);
				try {
					info = w == null ? new UploadInfo(UploadStatus.Failed, null) : (uploaded = w.Upload(sourceLanguage, targetLanguage, translation, mode));
				} catch (Exception e) {
					Log(c, e);
					info = new UploadInfo(UploadStatus.Failed, null);
				}
			}
			return uploaded ?? info;
		}

		/// <inheritdoc/>
		public void Delete(IEnumerable<ITranslationSuggestion> translations, IUrl url) {
			ILingoTranslationMemoryDatabaseWrapper w = Open(this[url]);
			if (w != null)
				w.Delete(translations);
		}

		/// <summary>Closes the memories.</summary>
		public void Dispose() {
			foreach (IDisposable c in TMConnections.OfType<IDisposable>())
				c.Dispose();
		}

		ILingoTranslationMemoryDatabaseWrapper Open(ITranslationMemoryConnection c) {
			// For TranslationMemoryConnection, Connect returns early once the wrapper exists, so
			// repeated calls do not reconnect.
			return c != null && c.TryConnect(ExecContext) ? c.DatabaseWrapper : null;
		}

		IEnumerable<ITranslationSuggestion> Gather(Func<ITranslationMemoryConnection, IEnumerable<ITranslationSuggestion>> find) {
			var all = new List<ITranslationSuggestion>();
			// The loop walks a copy of the list, so changes to TMConnections during a lookup do
			// not break it.
			foreach (ITranslationMemoryConnection c in TMConnections.ToList()) {
				if (Open(c) == null)
					continue;
				try {
					all.AddRange(find(c));
				} catch (Exception e) {
					// A failing memory only loses its own results.
					Log(c, e);
				}
			}
			return all;
		}

		void Log(ITranslationMemoryConnection c, Exception e) {
			if (ExecContext != null)
				ExecContext.LogException("The translation memory {0} failed: {1}", DisplayString(c.ConnectionUrl), e.Message);
		}
	}
}
