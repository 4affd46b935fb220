using System.Collections.Generic;
using System.Linq;

namespace TELTATRO.LingoEditorKit
{
	/// <summary>
	/// The formatting an inline tag pair (such as &lt;b&gt; or &lt;span style="color:red"&gt;) gives its text, with what it
	/// inherits from the pairs around it; its ID is the tag's ID.
	/// </summary>
	public class InlineWYSIWYGTagStyle
	{
		private readonly List<InlineWYSIWYGTags> mTags = new List<InlineWYSIWYGTags>();
		private readonly Dictionary<InlineWYSIWYGTags, string> mValues = new Dictionary<InlineWYSIWYGTags, string>();
		private readonly List<InlineWYSIWYGTagStyle> mParents;

		/// <summary>The style of tag id inside parents (outermost first), adding own formatting (a value for colours and size, else null).</summary>
		public InlineWYSIWYGTagStyle(int id, IEnumerable<InlineWYSIWYGTagStyle> parents, IEnumerable<KeyValuePair<InlineWYSIWYGTags, string>> own)
		{
			ID = id;
			// Parents are applied outermost first and own formatting last, so the innermost value
			// wins: a red parent with a blue own colour gives blue.
			mParents = parents.ToList();
			foreach (InlineWYSIWYGTagStyle parent in mParents)
				for (int i = 0; i < parent.Count; i++)
					Apply(parent.AppliedTag(i), parent.AppliedValue(parent.AppliedTag(i)));
			foreach (KeyValuePair<InlineWYSIWYGTags, string> pair in own)
				Apply(pair.Key, pair.Value);
		}

		/// <summary>The ID of the tag pair.</summary>
		public int ID { get; private set; }

		/// <summary>The number of formattings applied.</summary>
		public int Count
		{
			get { return mTags.Count; }
		}

		/// <summary>The number of enclosing styles.</summary>
		public int ParentCount
		{
			get { return mParents.Count; }
		}

		/// <summary>The formatting at index.</summary>
		public InlineWYSIWYGTags AppliedTag(int index)
		{
			return mTags[index];
		}

		/// <summary>The value of a colour (#RRGGBB or a name) or of the font size; null for the others.</summary>
		public string AppliedValue(InlineWYSIWYGTags tag)
		{
			string value;
			return mValues.TryGetValue(tag, out value) ? value : null;
		}

		/// <summary>All formattings applied.</summary>
		public List<InlineWYSIWYGTags> AllAppliedTags()
		{
			// A copy, so callers cannot change this style's formatting.
			return new List<InlineWYSIWYGTags>(mTags);
		}

		/// <summary>The enclosing style at index (outermost first).</summary>
		public InlineWYSIWYGTagStyle GetParent(int index)
		{
			return mParents[index];
		}

		/// <summary>
		/// Superscript and subscript exclude each other, the later one winning. mTags holds each
		/// formatting once, and a null value keeps any inherited value.
		/// </summary>
		private void Apply(InlineWYSIWYGTags tag, string value)
		{
			if (tag == InlineWYSIWYGTags.Superscript)
				mTags.Remove(InlineWYSIWYGTags.Subscript);
			else if (tag == InlineWYSIWYGTags.Subscript)
				mTags.Remove(InlineWYSIWYGTags.Superscript);
			if (!mTags.Contains(tag))
				mTags.Add(tag);
			if (value != null)
				mValues[tag] = value;
		}
	}
}
