using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.XliffKit;
using TELTATRO.XmlKit;

namespace TELTATRO.LingoProjectKit {
	/// <summary>
	/// Applies the translation memories to the project's files: each empty target (each sentence of a divided unit) gets
	/// the best match, if it is exact (or, unless <see cref="OnlyExactMatches"/>, at least the accept threshold), with
	/// the match status. <see cref="Report"/> lists the segments filled per file.
	/// </summary>
	public class ProjectSuggestionController : Controller {
		static readonly Regex smWord = new Regex(@"\w+");

		/// <summary>An applier of tm to project's files.</summary>
		public ProjectSuggestionController(LingoProject project, ITranslationMemoryController tm, bool onlyExactMatches) {
			Project = project;
			TranslationMemory = tm;
			OnlyExactMatches = onlyExactMatches;
		}

		/// <summary>The project.</summary>
		public LingoProject Project { get; private set; }
		/// <summary>The memories looked up.</summary>
		public ITranslationMemoryController TranslationMemory { get; private set; }
		/// <summary>Whether only 100% (and context) matches are put in.</summary>
		public bool OnlyExactMatches { get; set; }
		/// <summary>The files processed (null before a run: all files to translate).</summary>
		public IEnumerable<IUrl> GatheredFiles { get; set; }
		/// <summary>The number of segments filled by the last run.</summary>
		public int ReplacedSegmentCount { get; private set; }
		/// <summary>The number of source words of those segments.</summary>
		public int ReplacedWordCount { get; private set; }
		/// <summary>The XHTML report of the last run: a table of the segments and words filled per file.</summary>
		public XmlDocument Report { get; private set; }

		/// <summary>Fills the targets of <see cref="GatheredFiles"/> and saves the files changed.</summary>
		public virtual void Process() {
			ReplacedSegmentCount = ReplacedWordCount = 0;
			if (GatheredFiles == null)
				GatheredFiles = Project.CollectFiles();
			Report = new XmlDocument();
			Report.LoadXml("<html><head><title>Leverage TM</title></head><body><h1>Leverage TM</h1><table id=\"summary\"><thead><tr><th>File</th><th>Segments</th><th>Words</th></tr></thead><tbody/></table></body></html>");
			XmlNode tbody = Report.DocumentElement.LookupDecendant("tbody");
			foreach (IUrl url in GatheredFiles.Where(Project.CanTranslate).ToList()) {
				ExecContext.ThrowOnAborted();
				ExecContext.SetStatus(url.ToUIString());
				XliffFile xliff = XliffFile.TryGetXliff(url, Project.SourceLanguage, Project.Language);
				if (xliff == null)
					continue;
				int segments = ReplacedSegmentCount, words = ReplacedWordCount;
				List<ITokenizedString> texts = xliff.TranslationUnits.SelectMany(u => u.Source.Segments.Count == 0 ? new[] { u.Source.TokenizedString } : u.Source.Segments.Select(s => s.TokenizedString)).ToList();
				int k = 0;
				foreach (TranslationUnit unit in xliff.TranslationUnits) {
					IList<Segment> sources = unit.Source.Segments;
					int n = System.Math.Max(1, sources.Count);
					if (unit.Target.TokenizedString.IsEmpty)
						Fill(unit, texts, k);
					k += n;
				}
				if (ReplacedSegmentCount == segments)
					continue;
				xliff.Save();
				if (Project.GetTranslationStatus(url) == FileTranslationStatus.Untranslated)
					Project.SetTranslationStatus(url, FileTranslationStatus.InProgress);
				XmlNode tr = tbody.AddChild("tr");
				tr.AddChild("td").InnerText = Project.GetDisplayName(url);
				tr.AddChild("td").InnerText = (ReplacedSegmentCount - segments).ToString();
				tr.AddChild("td").InnerText = (ReplacedWordCount - words).ToString();
			}
			ExecContext.LogStandard("Applied {0} segments with {1} words from the translation memory.", ReplacedSegmentCount, ReplacedWordCount);
		}

		// fills unit's empty target from the matches of its source (sentence by sentence when divided); texts[k] is its first source text
		void Fill(TranslationUnit unit, List<ITokenizedString> texts, int k) {
			int n = System.Math.Max(1, unit.Source.Segments.Count);
			ITokenizedString[] parts = new ITokenizedString[n];
			ITranslationSuggestion[] matches = new ITranslationSuggestion[n];
			for (int i = 0; i < n; i++) {
				ITokenizedString source = texts[k + i];
				matches[i] = Lookup(source, k + i > 0 ? texts[k + i - 1].DisplayString : "", k + i + 1 < texts.Count ? texts[k + i + 1].DisplayString : "");
				parts[i] = matches[i] == null ? TokenizedString.Empty : source.ApplyTokensTo(matches[i].TargetSegment);
				if (n > 1 && matches[i] != null) {
					string display = source.DisplayString;
					string trailing = display.Substring(display.TrimEnd().Length);
					if (trailing.Length > 0 && parts[i].DisplayString.TrimEnd().Length == parts[i].DisplayString.Length)
						parts[i] = parts[i].Append(new TokenizedString(trailing));
				}
			}
			if (matches.All(m => m == null))
				return;
			ITokenizedString all = TokenizedString.Empty;
			foreach (ITokenizedString part in parts)
				all.Append(part);
			unit.Target.TokenizedString = all;
			Segment current = unit.Target;
			List<Segment> segments = new List<Segment> { current };
			for (int i = 0; i < n - 1; i++) {
				current = current.Split(parts[i].ComparisonString.Length);
				segments.Add(current);
			}
			SegmentStatus lowest = SegmentStatus.ContextMatch;
			for (int i = 0; i < n; i++) {
				if (matches[i] == null) {
					lowest = SegmentStatus.NotStarted;
					continue;
				}
				SegmentStatus status = matches[i].Rank > 100 ? SegmentStatus.ContextMatch : matches[i].Rank == 100 ? SegmentStatus.ExactMatch : SegmentStatus.FuzzyMatch;
				segments[i].Status = status;
				segments[i].MatchPercent = matches[i].Rank;
				if (status < lowest)
					lowest = status;
				ReplacedSegmentCount++;
				ReplacedWordCount += smWord.Matches(texts[k + i].DisplayString).Count;
			}
			unit.Target.Status = lowest;
		}

		// the best match of source that may be put in, or null
		ITranslationSuggestion Lookup(ITokenizedString source, string preContext, string postContext) {
			if (TranslationMemory == null || source.DisplayString.Trim().Length == 0)
				return null;
			ITranslationSuggestion best = TranslationMemory.GetSuggestions(Project.SourceLanguage, Project.Language, source, preContext, postContext).FirstOrDefault();
			int threshold = OnlyExactMatches ? 100 : TranslationMemory.AcceptFuzzyThreshold;
			return best != null && best.Rank >= threshold ? best : null;
		}
	}
}
