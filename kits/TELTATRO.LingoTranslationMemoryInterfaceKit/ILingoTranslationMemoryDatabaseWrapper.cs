using System.Collections.Generic;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.TextUtilitiesKit;

namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>The database of a translation memory: its units, searched, matched, uploaded to and edited.</summary>
	public interface ILingoTranslationMemoryDatabaseWrapper : IDatabaseWrapper {
		/// <summary>
		/// The units whose source or target matches the wildcard filter (null: all), in the language pair (null: any),
		/// from offset, at most count of them (0: all).
		/// </summary>
		TMXFile Search(string filter, string sourceLanguage, string targetLanguage, int offset, int count);

		/// <summary>The language pairs of the units.</summary>
		IEnumerable<LanguagePair> GetLanguagePairs();

		/// <summary>The units matching segment by at least threshold percent, as suggestions from tmUrl, best first.</summary>
		IList<ITranslationSuggestion> Lookup(string sourceLanguage, string targetLanguage, ITokenizedString segment, string preContext, string postContext, int threshold, IUrl tmUrl);

		/// <summary>The units whose source (or target) contains text, without regard to case, as suggestions from tmUrl.</summary>
		IList<ITranslationSuggestion> Concordance(string text, string sourceLanguage, string targetLanguage, bool searchSource, IUrl tmUrl);

		/// <summary>Stores translation as mode allows.</summary>
		IUploadInfo Upload(string sourceLanguage, string targetLanguage, ITranslationSuggestion translation, OverwriteMode mode);

		/// <summary>Deletes the units with the source and target of the translations; returns how many.</summary>
		int Delete(IEnumerable<ITranslationSuggestion> translations);

		/// <summary>
		/// Deletes the removed units, updates the stored units (ID set) and adds the others (a pair for each target variant,
		/// unless the memory has it); returns how many units were added or updated.
		/// </summary>
		int Store(IEnumerable<TranslationUnit> units, IEnumerable<TranslationUnit> removed);
	}
}
