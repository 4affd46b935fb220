using System;
using System.Collections.Generic;
using TELTATRO.CoreKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.TextUtilitiesKit;

namespace TELTATRO.AppKit {
	/// <summary>The translation memories of a project, looked up, searched and uploaded to together.</summary>
	public interface ITranslationMemoryController : IDisposable {
		/// <summary>The memories.</summary>
		List<ITranslationMemoryConnection> TMConnections { get; }

		/// <summary>The lowest match score put into a segment without asking.</summary>
		int AcceptFuzzyThreshold { get; set; }

		/// <summary>The lowest match score suggested.</summary>
		int SuggestionThreshold { get; set; }

		/// <summary>The url of the first memory as text, or null.</summary>
		string ServerName { get; }

		/// <summary>Whether url is one of the memories.</summary>
		bool ContainsConnection(IUrl url);

		/// <summary>The language pairs of the memory at url.</summary>
		IEnumerable<LanguagePair> GetLanguagePairs(IUrl url);

		/// <summary>The matches of segment (in its context) scoring at least <see cref="SuggestionThreshold"/> in all memories, best first.</summary>
		IList<ITranslationSuggestion> GetSuggestions(string sourceLanguage, string targetLanguage, ITokenizedString segment, string preContext, string postContext);

		/// <summary>The units of all memories whose source (or target) contains text.</summary>
		IList<ITranslationSuggestion> Concordance(string text, string sourceLanguage, string targetLanguage, bool searchSource);

		/// <summary>Uploads translation to its memory (TMSourceUrl), else to each writable memory, as mode allows; the outcome in the last one.</summary>
		IUploadInfo Upload(string sourceLanguage, string targetLanguage, ITranslationSuggestion translation, OverwriteMode mode);

		/// <summary>Deletes the units with the source and target of the translations from the memory at url.</summary>
		void Delete(IEnumerable<ITranslationSuggestion> translations, IUrl url);
	}
}
