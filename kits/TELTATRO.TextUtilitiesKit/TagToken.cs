using System;
using System.Text.RegularExpressions;

namespace TELTATRO.TextUtilitiesKit {
	/// <summary>
	/// An inline tag: its native code, kind, number and place in the text.
	/// Two tokens are equal when they have the same number, kind and native code.
	/// </summary>
	[Serializable]
	public class TagToken : ISubTagToken, IComparable {
		private static readonly Regex smNameRegex = new Regex(@"^</?([^\s/>!?]+)", RegexOptions.Compiled);

		/// <summary>Creates a tag whose marker is at location, standing for the native code content.</summary>
		public TagToken(int location, string content, TagType type, int id) {
			Location = location;
			Content = content ?? string.Empty;
			Type = type;
			ID = id;
		}

		#region Properties

		/// <summary>The tag number; the two tags of a pair share it.</summary>
		public int ID { get; internal set; }

		/// <summary>The kind of tag.</summary>
		public TagType Type { get; }

		/// <summary>The native code the tag stands for.</summary>
		public string Content { get; }

		/// <summary>The XLIFF ctype (or TMX type), or null.</summary>
		public string Ctype { get; internal set; }

		/// <summary>The index of the marker in the comparison string.</summary>
		public int Location { get; set; }

		/// <summary>The element name of the native code, or "".</summary>
		public string Name {
			get { return NameOf(Content); }
		}

		/// <summary>The marker character for the tag's kind.</summary>
		public string Marker {
			get { return TagHelpers.MarkerFor(Type); }
		}

		/// <summary>The tag as XLIFF 1.2 inline markup.</summary>
		public string Xliff {
			get { return Markup(false); }
		}

		internal string Tmx {
			get { return Markup(true); }
		}

		#endregion

		#region Methods

		/// <summary>Creates the closing tag ("&lt;/name&gt;") that pairs with token.</summary>
		public static ITagToken CreateBalancedToken(ITagToken token) {
			return new TagToken(token.Location, "</" + token.Name + ">", TagType.Closing, token.ID);
		}

		/// <summary>Whether other is the opening or closing tag with the same number.</summary>
		public bool IsPartnerOf(ITagToken other) {
			return other != null && other.ID == ID &&
				((Type == TagType.Opening && other.Type == TagType.Closing) || (Type == TagType.Closing && other.Type == TagType.Opening));
		}

		/// <summary>A copy of the tag.</summary>
		public object Clone() {
			return MemberwiseClone();
		}

		/// <summary>Orders tags by number, then kind, then location.</summary>
		public int CompareTo(object obj) {
			ITagToken other = (ITagToken)obj;
			int result = ID.CompareTo(other.ID);
			if (result == 0) result = Type.CompareTo(other.Type);
			return result != 0 ? result : Location.CompareTo(other.Location);
		}

		/// <summary>Whether obj is a tag with the same number, kind and native code.</summary>
		public override bool Equals(object obj) {
			ITagToken other = obj as ITagToken;
			return other != null && other.ID == ID && other.Type == Type && other.Content == Content;
		}

		/// <summary>A hash of number, kind and native code.</summary>
		public override int GetHashCode() {
			return (ID * 31 + (int)Type) * 31 + Content.GetHashCode();
		}

		internal static string NameOf(string content) {
			Match m = smNameRegex.Match(content);
			return m.Success ? m.Groups[1].Value : string.Empty;
		}

		private string Markup(bool tmx) {
			bool paired = Type == TagType.Opening || Type == TagType.Closing;
			string attributes = string.Format(" {0}=\"{1}\"", tmx ? (paired ? "i" : "x") : "id", ID);
			string name;
			switch (Type) {
				case TagType.Opening: name = "bpt"; break;
				case TagType.Closing: name = "ept"; break;
				case TagType.ForceStart:
					name = "it";
					attributes += tmx ? " pos=\"begin\"" : " pos=\"open\"";
					break;
				case TagType.Isolated:
					name = "it";
					attributes += tmx ? " pos=\"end\"" : " pos=\"close\"";
					break;
				default: name = "ph"; break;
			}
			if (Ctype != null && Type != TagType.Closing)
				attributes += string.Format(" {0}=\"{1}\"", tmx ? "type" : "ctype", TagHelpers.EscapeAttribute(Ctype));
			return "<" + name + attributes + ">" + TagHelpers.Escape(Content) + "</" + name + ">";
		}

		#endregion
	}
}
