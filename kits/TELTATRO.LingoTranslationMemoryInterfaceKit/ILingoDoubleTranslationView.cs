using TELTATRO.TextUtilitiesKit;

namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>A view of source and translation pairs, of which one is selected: read, changed and moved through.</summary>
	public interface ILingoDoubleTranslationView {
		/// <summary>The source language of the selected pair.</summary>
		string SourceLanguage { get; set; }

		/// <summary>The target language of the selected pair.</summary>
		string TargetLanguage { get; set; }

		/// <summary>The selection of the source of the selected pair.</summary>
		object GetSelectedSourceSelection();

		/// <summary>The source of the selected pair, or null.</summary>
		ITokenizedString GetSelectedSourceText();

		/// <summary>The selection of the translation of the selected pair.</summary>
		object GetSelectedTranslatedSelection();

		/// <summary>The translation of the selected pair, or null.</summary>
		ITokenizedString GetSelectedTranslatedText();

		/// <summary>Sets the translation at selection.</summary>
		void SetSelectedTranslatedText(ITokenizedString translation, object selection, bool propagate);

		/// <summary>Sets the source at selection.</summary>
		void SetSelectedSourceText(ITokenizedString corrected, object selection, bool propagate);

		/// <summary>Selects the next pair.</summary>
		void MoveNext();

		/// <summary>Selects the previous pair.</summary>
		void MovePrevious();
	}
}
