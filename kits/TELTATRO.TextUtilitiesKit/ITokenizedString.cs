using System;
using System.Collections.Generic;

namespace TELTATRO.TextUtilitiesKit {
	/// <summary>
	/// A segment's text as text and inline tags: each tag stands in the text as one marker character.
	/// </summary>
	public interface ITokenizedString : ICloneable {
		/// <summary>The tags, in the order of their markers.</summary>
		IList<ITagToken> Tags { get; }

		/// <summary>The text without the tags.</summary>
		string DisplayString { get; }

		/// <summary>The text with a marker character (see <see cref="TagHelpers"/>) for each tag.</summary>
		string ComparisonString { get; }

		/// <summary>The content as XLIFF 1.2 inline markup (escaped text, bpt/ept/ph/it).</summary>
		string XliffString { get; }

		/// <summary>The content as TMX 1.4 inline markup (escaped text, bpt/ept/ph/it).</summary>
		string TmxString { get; }

		/// <summary>Whether there is neither text nor a tag.</summary>
		bool IsEmpty { get; }

		/// <summary>Whether every opening tag is closed by its partner, properly nested.</summary>
		bool IsWellFormed { get; }

		/// <summary>The length of the comparison string (each tag counts one).</summary>
		int Length { get; }

		/// <summary>A copy without leading and trailing white space.</summary>
		ITokenizedString Trim();

		/// <summary>Appends other's text and tags (renumbered if a tag of the same number and kind is here) to this string; returns this string.</summary>
		ITokenizedString Append(ITokenizedString other);

		/// <summary>Replaces each occurrence of oldText in the text by newText, keeping the tags within it.</summary>
		void ReplaceText(string oldText, string newText);

		/// <summary>A copy of other whose tags are replaced by this string's matching tags (same number and kind, else same position).</summary>
		ITokenizedString ApplyTokensTo(ITokenizedString other);

		/// <summary>Whether other has the same tags (number and kind), in any order.</summary>
		bool MatchesTagsWith(ITokenizedString other);
	}
}
