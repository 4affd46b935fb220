using System.Collections.Generic;
using System.Linq;
using System.Xml;

using TELTATRO.CoreKit;
using TELTATRO.XmlKit;

namespace TELTATRO.LingoProjectKit {
	/// <summary>
	/// A list of strings to translate kept as an XLIFF file (index keywords, concepts, a file's segments),
	/// each &lt;trans-unit&gt; an entry marked with how it differs from the previous version.
	/// </summary>
	public class LingoStringMap : LingoFile {
		private const string XliffUri = "urn:oasis:names:tc:xliff:document:1.2";
		private readonly List<LingoStringMapEntry> mEntries = new List<LingoStringMapEntry>();

		/// <summary>An empty map.</summary>
		public LingoStringMap() {
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<xliff version=\"1.2\" xmlns=\"" + XliffUri + "\"><file original=\"\" datatype=\"plaintext\"><body/></file></xliff>");
			Document = doc;
		}

		/// <summary>The entries.</summary>
		public IList<LingoStringMapEntry> Entries {
			get { return mEntries; }
		}

		/// <summary>The number of entries.</summary>
		public int Count {
			get { return mEntries.Count; }
		}

		/// <summary>Reads the entries.</summary>
		protected override void Cache() {
			base.Cache();
			mEntries.Clear();
			foreach (XmlElement unit in Document.GetElementsByTagName("trans-unit", XliffUri))
				mEntries.Add(new LingoStringMapEntry(unit));
		}

		/// <summary>Saves the map to url (which becomes its <see cref="LingoFile.SourceUrl"/>).</summary>
		public void SaveTo(IUrl url) {
			SourceUrl = url;
			Save();
		}

		/// <summary>Takes in the entries of updated: those with a source this map has become Unmodified,
		/// the others are added as Inserted.</summary>
		public void MergeMap(LingoStringMap updated) {
			Dictionary<string, LingoStringMapEntry> bySource = new Dictionary<string, LingoStringMapEntry>();
			foreach (LingoStringMapEntry entry in mEntries)
				if (!bySource.ContainsKey(entry.Source))
					bySource[entry.Source] = entry;
			HashSet<string> ids = new HashSet<string>(mEntries.Select(e => e.Element.GetAttribute("id")));
			XmlNode body = Document.GetElementsByTagName("body", XliffUri)[0];
			foreach (LingoStringMapEntry entry in updated.Entries) {
				LingoStringMapEntry found;
				if (bySource.TryGetValue(entry.Source, out found)) {
					found.DiffStatus = XmlDiffStatus.Unmodified;
					continue;
				}
				XmlElement unit = (XmlElement)body.AppendChildWithClone(entry.Element);
				for (int n = ids.Count + 1; ids.Contains(unit.GetAttribute("id")); n++)
					unit.SetAttribute("id", n.ToString());
				ids.Add(unit.GetAttribute("id"));
				LingoStringMapEntry added = new LingoStringMapEntry(unit) { DiffStatus = XmlDiffStatus.Inserted };
				mEntries.Add(added);
				bySource[added.Source] = added;
			}
		}
	}
}
