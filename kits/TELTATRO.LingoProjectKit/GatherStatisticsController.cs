using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.XmlKit;
using TELTATRO.XliffKit;

namespace TELTATRO.LingoProjectKit {
	/// <summary>
	/// Counts the segments and words of the project's files to translate by how far they are: translated, matched in the
	/// translation memories (context, exact, fuzzy bands), repeated, without a match. The counts make an XHTML report:
	/// a summary table (id "summary") whose rows have the <see cref="StatisticsRow"/> ids, then one table per file.
	/// </summary>
	public class GatherStatisticsController : Controller {
		static readonly Regex smWord = new Regex(@"\w+");
		readonly LingoProject mProject;
		readonly ITranslationMemoryController mTM;

		/// <summary>A counter of project's files, looked up in tm (null: no look-ups).</summary>
		public GatherStatisticsController(LingoProject project, ITranslationMemoryController tm) {
			mProject = project;
			mTM = tm;
		}

		/// <summary>The report made by the last run, or null.</summary>
		public XmlDocument Report { get; private set; }

		/// <summary>The files counted, of those to translate (null: all the project's files).</summary>
		public IEnumerable<IUrl> GatheredFiles { get; set; }

		/// <summary>Counts the files and makes <see cref="Report"/>.</summary>
		public void Process() {
			DoThreadedJob(null);
		}

		/// <summary>Counts the files and makes <see cref="Report"/>.</summary>
		public override object DoThreadedJob(object argument) {
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<html><head><title>Statistics</title></head><body><h1>Statistics</h1></body></html>");
			XmlNode body = doc.DocumentElement.LastChild;
			int[,] total = new int[Rows.Length, 2];
			HashSet<string> seen = new HashSet<string>();
			List<KeyValuePair<IUrl, int[,]>> files = new List<KeyValuePair<IUrl, int[,]>>();
			foreach (IUrl url in GatheredFiles == null ? mProject.CollectFiles() : GatheredFiles.Where(mProject.CanTranslate)) {
				ExecContext.SetStatus(url.ToUIString());
				int[,] counts = CountFile(url, seen);
				for (int i = 0; i < Rows.Length; i++)
					for (int j = 0; j < 2; j++)
						total[i, j] += counts[i, j];
				files.Add(new KeyValuePair<IUrl, int[,]>(url, counts));
			}
			AddTable(body, "summary", total);
			foreach (KeyValuePair<IUrl, int[,]> file in files) {
				XmlElement div = (XmlElement)body.AddChild("div");
				div.SetAttribute("title", file.Key.ToRelative(mProject.BaseUrl).ToString());
				div.SetAttributeNode(doc.CreateAttribute("MadCap", "originalUrl", XmlDocumentWrapper.TorbeTraURI)).Value = file.Key.ToRelative(mProject.BaseUrl).ToString();
				div.AddChild("h2").InnerText = mProject.GetDisplayName(file.Key);
				AddTable(div, null, file.Value);
			}
			Report = doc;
			return doc;
		}

		static readonly StatisticsRow[] Rows = {
			StatisticsRow.AlreadyComplete, StatisticsRow.ContextTM, StatisticsRow.ExactMatch, StatisticsRow.HighFuzzy,
			StatisticsRow.MediumHighFuzzy, StatisticsRow.MediumFuzzy, StatisticsRow.LowFuzzy, StatisticsRow.Duplicate,
			StatisticsRow.NoMatch, StatisticsRow.Total
		};

		static readonly string[] Titles = {
			"Translated", "Context Match", "Exact Match", "95% - 99%", "85% - 94%", "75% - 84%", "50% - 74%", "Duplicates", "No Match", "Total"
		};

		/// <summary>The segment and word counts of each row for the file url; seen holds the texts met before.</summary>
		int[,] CountFile(IUrl url, HashSet<string> seen) {
			int[,] counts = new int[Rows.Length, 2];
			XliffFile xliff = XliffFile.TryGetXliff(url, mProject.SourceLanguage, mProject.Language);
			if (xliff == null)
				return counts;
			foreach (TranslationUnit unit in xliff.TranslationUnits) {
				IList<Segment> sources = unit.SegSource.Segments, targets = unit.SegTarget.Segments;
				if (sources.Count == 0)
					Count(counts, unit.SegSource.TokenizedString, unit.SegTarget.TokenizedString, seen);
				for (int i = 0; i < sources.Count; i++)
					Count(counts, sources[i].TokenizedString, i < targets.Count ? targets[i].TokenizedString : null, seen);
			}
			return counts;
		}

		void Count(int[,] counts, ITokenizedString source, ITokenizedString target, HashSet<string> seen) {
			if (source == null || string.IsNullOrWhiteSpace(source.DisplayString))
				return;
			int words = smWord.Matches(source.DisplayString).Count;
			int row = Classify(source, target, seen);
			counts[row, 0]++;
			counts[row, 1] += words;
			counts[Rows.Length - 1, 0]++;
			counts[Rows.Length - 1, 1] += words;
		}

		/// <summary>The row of a segment: translated already, else by its best memory match, else repeated or without a match.</summary>
		int Classify(ITokenizedString source, ITokenizedString target, HashSet<string> seen) {
			bool repeated = !seen.Add(source.ComparisonString);
			if (target != null && !target.IsEmpty)
				return 0;
			int rank = 0;
			if (mTM != null && mTM.TMConnections.Count > 0) {
				ITranslationSuggestion best = mTM.GetSuggestions(mProject.SourceLanguage, mProject.Language, source, string.Empty, string.Empty).FirstOrDefault();
				rank = best == null ? 0 : best.Rank;
			}
			if (rank > 100) return 1;
			if (rank == 100) return 2;
			if (rank >= 95) return 3;
			if (rank >= 85) return 4;
			if (rank >= 75) return 5;
			if (rank >= 50) return 6;
			return repeated ? 7 : 8;
		}

		/// <summary>Adds a table of the counts (rows with the StatisticsRow ids: segments, words, category) to parent.</summary>
		static void AddTable(XmlNode parent, string id, int[,] counts) {
			XmlElement table = (XmlElement)parent.AddChild("table");
			if (id != null)
				table.SetAttribute("id", id);
			XmlNode head = table.AddChild("thead").AddChild("tr");
			foreach (string title in new[] { "Segments", "Words", "Category" })
				head.AddChild("th").InnerText = title;
			XmlNode tbody = table.AddChild("tbody");
			for (int i = 0; i < Rows.Length; i++) {
				XmlElement tr = (XmlElement)tbody.AddChild("tr");
				tr.SetAttribute("id", Rows[i].ToString());
				tr.AddChild("td").InnerText = counts[i, 0].ToString();
				tr.AddChild("td").InnerText = counts[i, 1].ToString();
				tr.AddChild("td").InnerText = Titles[i];
			}
		}
	}
}
