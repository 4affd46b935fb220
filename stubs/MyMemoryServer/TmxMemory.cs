// Stand-in for the MyMemory web service: the translation memory it answers from, read from a TMX file.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;

namespace MyMemoryServer {
	/// <summary>
	/// The translation units of a TMX file, looked up by similarity of their text. Tags (TMX inline elements; in a query,
	/// markup such as &lt;b&gt; or &lt;x&gt;c&lt;/x&gt; around one non-letter character) are left out of the comparison;
	/// a translation gets the query's tags in the places of its own, in order.
	/// </summary>
	class TmxMemory {
		const char Slot = '\0';
		const double Threshold = 0.5;
		static readonly Regex smQueryTag = new Regex(@"<(\w+)[^>]*>[^<\w\s]</\1>|<[^>]+>");
		static readonly Regex smSpaces = new Regex(@"\s+");
		static readonly string[] smCodeElements = { "bpt", "ept", "ph", "it", "ut" };
		readonly List<KeyValuePair<string, Dictionary<string, string>>> mUnits = new List<KeyValuePair<string, Dictionary<string, string>>>();

		/// <summary>A match: the unit's id, its source text, the translation, their languages and the similarity (0 to 1).</summary>
		public class Hit {
			public string Id, Segment, Translation, Source, Target;
			public double Score;
		}

		/// <summary>The memory of the TMX file at path: each unit's segments by language, tags as slots.</summary>
		public TmxMemory(string path) {
			XmlDocument doc = new XmlDocument();
			doc.Load(path);
			foreach (XmlElement tu in doc.GetElementsByTagName("tu")) {
				Dictionary<string, string> variants = new Dictionary<string, string>();
				foreach (XmlElement tuv in tu.GetElementsByTagName("tuv")) {
					XmlElement seg = tuv["seg"];
					string lang = tuv.GetAttribute("xml:lang");
					if (seg != null)
						variants[lang.Length > 0 ? lang : tuv.GetAttribute("lang")] = Text(seg);
				}
				mUnits.Add(new KeyValuePair<string, Dictionary<string, string>>(tu.HasAttribute("tuid") ? tu.GetAttribute("tuid") : (mUnits.Count + 1).ToString(), variants));
			}
		}

		/// <summary>The number of translation units.</summary>
		public int Count {
			get { return mUnits.Count; }
		}

		/// <summary>The units translating query from source into target language at least half alike, best first.</summary>
		public List<Hit> Lookup(string query, string source, string target) {
			List<string> tags = smQueryTag.Matches(query).Cast<Match>().Select(m => m.Value).ToList();
			string text = Plain(smQueryTag.Replace(query, Slot.ToString()));
			List<Hit> hits = new List<Hit>();
			foreach (KeyValuePair<string, Dictionary<string, string>> unit in mUnits) {
				KeyValuePair<string, string> from = unit.Value.FirstOrDefault(v => SameLanguage(v.Key, source));
				KeyValuePair<string, string> to = unit.Value.FirstOrDefault(v => SameLanguage(v.Key, target));
				if (from.Value == null || to.Value == null)
					continue;
				string segment = Plain(from.Value);
				double score = Similarity(text, segment);
				if (score >= Threshold)
					hits.Add(new Hit { Id = unit.Key, Segment = segment, Translation = FillSlots(to.Value, tags), Source = from.Key, Target = to.Key, Score = score });
			}
			return hits.OrderByDescending(h => h.Score).ToList();
		}

		// the segment's text with a slot for each tag
		static string Text(XmlNode node) {
			string text = "";
			foreach (XmlNode child in node.ChildNodes) {
				if (child is XmlText || child is XmlWhitespace || child is XmlSignificantWhitespace || child is XmlCDataSection)
					text += child.Value;
				else if (child is XmlElement)
					text += smCodeElements.Contains(child.LocalName) ? Slot.ToString() : Slot + Text(child) + Slot;
			}
			return text;
		}

		// the text without tags, its white space collapsed
		static string Plain(string text) {
			return smSpaces.Replace(text.Replace(Slot.ToString(), ""), " ").Trim();
		}

		// the translation with the query's tags in its slots (those left over at the end) and its white space collapsed
		static string FillSlots(string translation, List<string> tags) {
			int i = 0;
			string filled = smSpaces.Replace(Regex.Replace(translation, Slot.ToString(), m => i < tags.Count ? tags[i++] : ""), " ").Trim();
			return filled + string.Concat(tags.Skip(i));
		}

		static bool SameLanguage(string a, string b) {
			return string.Equals(a.Split('-', '_')[0], b.Split('-', '_')[0], StringComparison.OrdinalIgnoreCase);
		}

		// 1 less the edit distance over the longer length
		static double Similarity(string a, string b) {
			int longer = Math.Max(a.Length, b.Length);
			if (longer == 0)
				return 1;
			if (Math.Min(a.Length, b.Length) < Threshold * longer)
				return 0;
			int[] row = Enumerable.Range(0, b.Length + 1).ToArray();
			for (int i = 1; i <= a.Length; i++) {
				int diagonal = row[0];
				row[0] = i;
				for (int j = 1; j <= b.Length; j++) {
					int above = row[j];
					row[j] = Math.Min(Math.Min(row[j] + 1, row[j - 1] + 1), diagonal + (a[i - 1] == b[j - 1] ? 0 : 1));
					diagonal = above;
				}
			}
			return Math.Floor(100.0 * (longer - row[b.Length]) / longer) / 100;
		}
	}
}
