using System;

namespace TELTATRO.TextUtilitiesKit {
	/// <summary>
	/// An inline tag of a tokenized string; its place in the text is held by a marker character.
	/// </summary>
	public interface ITagToken : ICloneable {
		/// <summary>The tag number; the two tags of a pair share it.</summary>
		int ID { get; }

		/// <summary>The kind of tag.</summary>
		TagType Type { get; }

		/// <summary>The element name of the native code ("b", "MadCap:xref"), or "".</summary>
		string Name { get; }

		/// <summary>The native code the tag stands for, such as "&lt;b&gt;".</summary>
		string Content { get; }

		/// <summary>The XLIFF ctype (or TMX type) of the tag, or null.</summary>
		string Ctype { get; }

		/// <summary>The index of the tag's marker in the comparison string.</summary>
		int Location { get; set; }

		/// <summary>The marker character that stands for the tag in the comparison string.</summary>
		string Marker { get; }

		/// <summary>Whether other is the opening or closing tag that pairs with this one.</summary>
		bool IsPartnerOf(ITagToken other);
	}
}
