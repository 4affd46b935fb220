using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using TELTATRO.CoreKit;
using TELTATRO.XmlKit;

namespace TELTATRO.DitaKit {
	/// <summary>
	/// A DITA map, with the maps and topics it reaches through href and conref links.
	/// </summary>
	public class DitamapDitaXmlFile {
		private const string DitaExtensionList = "ditamap;dita;xml";

		private IUrl mUrl;
		private XmlDocument mDocument;

		/// <summary>Where links that can't be followed are reported; may be null.</summary>
		public ExecContext ExecContext { get; set; }

		/// <summary>Reads the map at url, ignoring its DOCTYPE.</summary>
		public void LoadWithoutDocType(IUrl url) {
			XmlDocument doc = new XmlDocument();
			doc.LoadWithoutDocType(url);
			mUrl = url;
			mDocument = doc;
		}

		/// <summary>The map, then the DITA files its links reach (directly or through other maps and topics), each once.</summary>
		public IEnumerable<IUrl> ReachableFiles {
			get {
				HashSet<IUrl> seen = new HashSet<IUrl> { mUrl };
				Queue<KeyValuePair<IUrl, XmlDocument>> todo = new Queue<KeyValuePair<IUrl, XmlDocument>>();
				todo.Enqueue(new KeyValuePair<IUrl, XmlDocument>(mUrl, mDocument));
				while (todo.Count > 0) {
					KeyValuePair<IUrl, XmlDocument> file = todo.Dequeue();
					yield return file.Key;
					foreach (XmlAttribute link in file.Value.SelectNodes("//@href[not(../@scope='external')] | //@conref")) {
						string path = link.Value.Split('#')[0];
						if (path.Length == 0 || path.IndexOf(':') >= 0) continue;
						IUrl target = new Url(file.Key.ToFolder(), path);
						if (!target.HasExtensionIn(DitaExtensionList) || !seen.Add(target)) continue;
						XmlDocument doc = Read(target);
						if (doc != null) todo.Enqueue(new KeyValuePair<IUrl, XmlDocument>(target, doc));
					}
				}
			}
		}

		// the DITA file at url, or null (reported) when it is missing or not XML
		private XmlDocument Read(IUrl url) {
			XmlDocument doc = new XmlDocument();
			try {
				doc.LoadWithoutDocType(url);
				return doc;
			} catch (Exception e) when (e is XmlException || e is IOException) {
				if (ExecContext != null) ExecContext.LogException("{0}: {1}", url.ToUIString(), e.Message);
				return null;
			}
		}
	}
}
