namespace TELTATRO.CoreKit {
	/// <summary>A term of a termbase: a phrase in a language.</summary>
	public interface ITermbaseTerm {
		/// <summary>The language code.</summary>
		string Language { get; }

		/// <summary>The phrase.</summary>
		string Text { get; }

		/// <summary>An example of the phrase in use.</summary>
		string Context { get; }

		/// <summary>The part of speech's id, or null.</summary>
		int? PartOfSpeech { get; }

		/// <summary>The term type's id, or null.</summary>
		int? Type { get; }
	}
}
