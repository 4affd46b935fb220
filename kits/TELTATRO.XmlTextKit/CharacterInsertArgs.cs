using System;

namespace TELTATRO.XmlTextKit {
	/// <summary>The character the user chose in a <see cref="CharacterMapDialog"/>.</summary>
	public class CharacterInsertArgs : EventArgs {
		internal CharacterInsertArgs(string charValue) {
			CharValue = charValue;
		}

		/// <summary>The character, as a string.</summary>
		public string CharValue { get; private set; }
	}
}
