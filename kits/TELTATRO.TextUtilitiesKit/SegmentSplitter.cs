using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;

using TELTATRO.CoreKit;

namespace TELTATRO.TextUtilitiesKit {
	/// <summary>
	/// Splits text into segments by the SRX rules for a language. The rules are read once and shared:
	/// from the user's documents:LingoSRX/SegmentationRules.srx, else from the factory resources:Misc/SegmentationRules.srx.
	/// </summary>
	public class SegmentSplitter {
		private static readonly object smLock = new object();
		private static SegmentationRules smSharedRules;

		private readonly List<KeyValuePair<Regex, bool>> mRules = new List<KeyValuePair<Regex, bool>>();

		/// <summary>A splitter with the shared rules that the SRX language maps give for language (such as "en-US").</summary>
		public SegmentSplitter(string language) {
			foreach (LanguageRule languageRule in RulesFor(SharedRules, language ?? string.Empty)) {
				foreach (rule r in languageRule.Rules ?? new rule[0]) {
					try {
						mRules.Add(new KeyValuePair<Regex, bool>(new Regex("(?<=" + Pattern(r.beforebreak) + ")(?=" + Pattern(r.afterbreak) + ")"), r.@break == ruleBreak.yes));
					} catch (ArgumentException) {
						// not a .NET regular expression: the rule is left out
					}
				}
			}
		}

		/// <summary>Forgets the shared rules, so that splitters created later read the rules files again (after the rules were edited).</summary>
		public static void ClearSharedRules() {
			lock (smLock) {
				smSharedRules = null;
			}
		}

		/// <summary>The segments of text: it breaks at each position where the first rule matching there is a break rule. The segments joined give text.</summary>
		public List<string> Split(string text) {
			Dictionary<int, bool> decisions = new Dictionary<int, bool>();
			foreach (KeyValuePair<Regex, bool> r in mRules) {
				foreach (Match m in r.Key.Matches(text)) {
					if (m.Index > 0 && m.Index < text.Length && !decisions.ContainsKey(m.Index))
						decisions[m.Index] = r.Value;
				}
			}
			List<string> segments = new List<string>();
			int start = 0;
			foreach (int position in decisions.Where(d => d.Value).Select(d => d.Key).OrderBy(p => p)) {
				segments.Add(text.Substring(start, position - start));
				start = position;
			}
			segments.Add(text.Substring(start));
			return segments;
		}

		private static SegmentationRules SharedRules {
			get {
				lock (smLock) {
					if (smSharedRules == null)
						smSharedRules = Load(new Url("documents:LingoSRX/SegmentationRules.srx")) ?? Load(new Url("resources:Misc/SegmentationRules.srx")) ?? new SegmentationRules();
					return smSharedRules;
				}
			}
		}

		private static SegmentationRules Load(Url url) {
			if (!url.DoesFileExist()) return null;
			try {
				using (XmlReader reader = XmlReader.Create(url.ToFileSystemPath(), new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null })) {
					return (SegmentationRules)new XmlSerializer(typeof(SegmentationRules)).Deserialize(reader);
				}
			} catch (InvalidOperationException) {
				return null;
			}
		}

		// the language rules of the language maps whose pattern matches language: all of them in order when cascading, else the first
		private static IEnumerable<LanguageRule> RulesFor(SegmentationRules rules, string language) {
			if (rules.Body == null || rules.Body.maprules == null || rules.Body.languagerules == null) yield break;
			bool cascade = rules.Header != null && rules.Header.Cascade == "yes";
			foreach (LanguageMap map in rules.Body.maprules) {
				if (!Regex.IsMatch(language, "^(?:" + map.LanguagePattern + ")$", RegexOptions.IgnoreCase)) continue;
				LanguageRule languageRule = rules.Body.languagerules.FirstOrDefault(lr => lr.LanguageRuleName == map.LanguageRuleName);
				if (languageRule != null) yield return languageRule;
				if (!cascade) yield break;
			}
		}

		private static string Pattern(beforebreak b) {
			return b == null ? string.Empty : string.Concat(b.Text);
		}

		private static string Pattern(afterbreak a) {
			return a == null ? string.Empty : string.Concat(a.Text);
		}
	}
}
