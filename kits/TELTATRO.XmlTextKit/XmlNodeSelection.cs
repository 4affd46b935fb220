using TELTATRO.SpellCheckKit;

namespace TELTATRO.XmlTextKit {
	/// <summary>The selection of a <see cref="BoxView"/>: its main range, in boxes and as a document path.</summary>
	public class XmlNodeSelection {
		internal XmlNodeSelection(BoxRange range, Box block, XmlNodePath from, SpellError spellError) {
			PrimaryBoxRange = range;
			PrimaryBlockBox = block;
			PrimaryNormalizedFromPath = from;
			PrimarySpellError = spellError;
		}

		/// <summary>The selected range, or null when nothing can be selected.</summary>
		public BoxRange PrimaryBoxRange { get; private set; }

		/// <summary>The block holding the caret, or null.</summary>
		public Box PrimaryBlockBox { get; private set; }

		/// <summary>The start of the selection as a path; its <see cref="XmlNodePath.Last"/> is the offset in the start box's node.</summary>
		public XmlNodePath PrimaryNormalizedFromPath { get; private set; }

		/// <summary>The misspelled word at the caret, or null.</summary>
		public SpellError PrimarySpellError { get; private set; }
	}
}
