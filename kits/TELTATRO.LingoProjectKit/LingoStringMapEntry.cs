using System.Xml;

using TELTATRO.XmlKit;

namespace TELTATRO.LingoProjectKit {
	/// <summary>
	/// An entry of a <see cref="LingoStringMap"/>: a &lt;trans-unit&gt; with its source, target and TorbeTra:diffStatus.
	/// </summary>
	public class LingoStringMapEntry {
		internal LingoStringMapEntry(XmlElement unit) {
			Element = unit;
		}

		internal XmlElement Element { get; private set; }

		internal string Source {
			get { return Text("source") ?? string.Empty; }
		}

		/// <summary>Whether the entry has a translation that differs from its source.</summary>
		public bool HasChanged {
			get {
				string target = Text("target");
				return !string.IsNullOrEmpty(target) && target != Source;
			}
		}

		/// <summary>How the entry differs from the previous version of the map.</summary>
		public XmlDiffStatus DiffStatus {
			get { return XmlNodeWrapper.GetDiffStatus(Element); }
			set { Element.SetTorbeTraAttributeString("diffStatus", value.ToString()); }
		}

		private string Text(string name) {
			XmlNode node = Element.LookupChild(name);
			return node == null ? null : node.InnerXml;
		}
	}
}
