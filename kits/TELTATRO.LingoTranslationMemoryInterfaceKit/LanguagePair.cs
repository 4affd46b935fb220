namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>The source and target language of translation units.</summary>
	public class LanguagePair {
		/// <summary>The pair of the two codes.</summary>
		public LanguagePair(string sourceLanguage, string targetLanguage) {
			SourceLanguage = new TMLanguage(sourceLanguage);
			TargetLanguage = new TMLanguage(targetLanguage);
		}

		/// <summary>The language translated from.</summary>
		public TMLanguage SourceLanguage { get; }

		/// <summary>The language translated into.</summary>
		public TMLanguage TargetLanguage { get; }

		/// <summary>Whether obj is a pair of the same languages.</summary>
		public override bool Equals(object obj) {
			LanguagePair p = obj as LanguagePair;
			return p != null && p.SourceLanguage.Equals(SourceLanguage) && p.TargetLanguage.Equals(TargetLanguage);
		}

		/// <inheritdoc/>
		public override int GetHashCode() {
			return SourceLanguage.GetHashCode() * 31 + TargetLanguage.GetHashCode();
		}

		/// <summary>The pair as shown to the user, e.g. "en-US > de-DE".</summary>
		public override string ToString() {
			return SourceLanguage + " > " + TargetLanguage;
		}
	}
}
