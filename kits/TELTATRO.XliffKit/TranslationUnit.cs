using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml;

using TELTATRO.TextUtilitiesKit;
using TELTATRO.XmlKit;

namespace TELTATRO.XliffKit {
	/// <summary>
	/// An XLIFF 1.2 trans-unit: its source and target (with their sentence segments), status and notes.
	/// The status is kept in the target's state attribute and, exactly, in TorbeTra:status and TorbeTra:match.
	/// </summary>
	public class TranslationUnit {
		// by status value: the name written, the XLIFF state written
		private static readonly string[] smStatusNames = { "NotStarted", "Suggestion", "FuzzyMatch", "ExactMatch", "ContextMatch", "Edit", "Repetition", "Translated", "Confirmed" };
		private static readonly string[] smStates = { "needs-translation", "needs-review-translation", "needs-review-translation", "translated", "translated", "translated", "needs-review-translation", "translated", "final" };

		private static readonly Regex smInlineElementRegex = new Regex(@"<(bpt|ept|ph)\b[^>]*>&lt;(/?(?:g|x|bx|ex|mrk)\b.*?)&gt;</\1>");

		private readonly XmlElement mElement;

		internal TranslationUnit(XmlElement element, int number) {
			mElement = element;
			Number = number;
			Source = Load(Child("source"), Child("seg-source"), true);
			XmlElement target = Child("target");
			Target = Load(target, target, false);
			List<XmlElement> notes = Children("note").ToList();
			Source.Comment = Notes(notes.Where(n => n.GetAttribute("annotates") != "target"));
			Target.Comment = Notes(notes.Where(n => n.GetAttribute("annotates") == "target"));
		}

		#region Properties

		/// <summary>The id attribute.</summary>
		public string ID {
			get { return mElement.GetAttribute("id"); }
		}

		/// <summary>The restype attribute (for generated units "x-" and the element or attribute name), or "".</summary>
		public string Restype {
			get { return mElement.GetAttribute("restype"); }
		}

		// the 1-based position in the file, the segments' TUID
		internal int Number { get; }

		/// <summary>The source text.</summary>
		public Segment Source { get; private set; }

		/// <summary>The target text.</summary>
		public Segment Target { get; private set; }

		/// <summary>The source with its sentence segments (seg-source): the same segment as Source.</summary>
		public Segment SegSource {
			get { return Source; }
		}

		/// <summary>The target with its sentence segments: the same segment as Target.</summary>
		public Segment SegTarget {
			get { return Target; }
		}

		/// <summary>The whole target as native markup.</summary>
		public string Translation {
			get { return Target.OutputContent; }
		}

		#endregion

		#region Methods

		internal static TargetState StateOf(SegmentStatus status) {
			string state = smStates[(int)status];
			return state == "needs-translation" ? TargetState.NotStarted : state.StartsWith("needs") ? TargetState.InProgress : TargetState.Completed;
		}

		internal void ReplaceSide(Segment side, Segment container) {
			if (Source == side) Source = container;
			if (Target == side) Target = container;
		}

		/// <summary>Writes source, seg-source and target (with status) back into the trans-unit element.</summary>
		internal void Write() {
			XmlElement source = Child("source") ?? Insert("source", null);
			source.InnerXml = ToXliff(Source);
			XmlElement segSource = Child("seg-source");
			if (Source.Segments.Count == 0) {
				if (segSource != null) mElement.RemoveChild(segSource);
			} else {
				WriteSegments(segSource ?? Insert("seg-source", source), Source, false);
			}
			XmlElement target = Child("target");
			if (target == null && Target.Segments.Count == 0 && Target.TokenizedString.IsEmpty && Target.Status == SegmentStatus.NotStarted) return;
			target = target ?? Insert("target", Child("seg-source") ?? source);
			if (Target.Segments.Count == 0) {
				target.InnerXml = ToXliff(Target);
			} else {
				WriteSegments(target, Target, true);
			}
			target.SetAttribute("state", smStates[(int)Target.Status]);
			WriteStatus(target, Target);
		}

		private Segment Load(XmlElement whole, XmlElement segmented, bool isSource) {
			List<XmlElement> marks = segmented == null ? new List<XmlElement>() : segmented.ChildNodes.OfType<XmlElement>().Where(IsSegmentMark).ToList();
			Segment segment = new Segment(this, isSource, marks.Count > 0 || whole == null ? TokenizedString.Empty : TokenizedString.CreateFromXliff(whole.InnerXml));
			if (!isSource && whole != null) ReadStatus(whole, segment, null);
			Segment last = null;
			string pending = string.Empty;
			foreach (XmlNode node in marks.Count == 0 ? Enumerable.Empty<XmlNode>() : segmented.ChildNodes.Cast<XmlNode>()) {
				XmlElement mark = node as XmlElement;
				if (mark != null && IsSegmentMark(mark)) {
					last = new Segment(this, isSource, TokenizedString.CreateFromXliff(pending + mark.InnerXml));
					if (!isSource) ReadStatus(mark, last, segment);
					segment.Add(last);
					pending = string.Empty;
				} else if (last != null) {
					last.TokenizedString = last.TokenizedString.Append(TokenizedString.CreateFromXliff(node.OuterXml));
				} else {
					pending += node.OuterXml;
				}
			}
			return segment;
		}

		// XLIFF inline markup; tags that stand for XLIFF's own inline elements (g, x, bx, ex, mrk) are written as those elements
		private static string ToXliff(Segment segment) {
			return smInlineElementRegex.Replace(segment.TokenizedString.XliffString, m => "<" + WebUtility.HtmlDecode(m.Groups[2].Value) + ">");
		}

		private static bool IsSegmentMark(XmlElement e) {
			return e.LocalName == "mrk" && e.GetAttribute("mtype") == "seg";
		}

		private void WriteSegments(XmlElement parent, Segment segment, bool withStatus) {
			parent.InnerXml = string.Empty;
			for (int i = 0; i < segment.Segments.Count; i++) {
				XmlElement mark = (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement("mrk", mElement.NamespaceURI));
				mark.SetAttribute("mtype", "seg");
				mark.SetAttribute("mid", (i + 1).ToString(CultureInfo.InvariantCulture));
				mark.InnerXml = ToXliff(segment.Segments[i]);
				if (withStatus) WriteStatus(mark, segment.Segments[i]);
			}
		}

		private static void WriteStatus(XmlElement e, Segment segment) {
			e.SetTorbeTraAttributeString("status", smStatusNames[(int)segment.Status]);
			if (segment.MatchPercent > 0) {
				e.SetTorbeTraAttributeString("match", segment.MatchPercent.ToString(CultureInfo.InvariantCulture));
			} else {
				e.RemoveAttribute("match", XmlDocumentWrapper.TorbeTraURI);
			}
		}

		// TorbeTra:status if there, else from the XLIFF state (and state-qualifier), else (a sentence segment) its target's
		private static void ReadStatus(XmlElement e, Segment segment, Segment target) {
			SegmentStatus status;
			if (target != null && e.GetTorbeTraAttributeString("status", null) == null) {
				segment.Status = target.Status;
				segment.MatchPercent = target.MatchPercent;
				return;
			}
			if (!Enum.TryParse(e.GetTorbeTraAttributeString("status", null), out status)) {
				switch (e.GetAttribute("state")) {
					case "final":
					case "signed-off":
						status = SegmentStatus.Confirmed;
						break;
					case "translated":
						status = e.GetAttribute("state-qualifier") == "exact-match" ? SegmentStatus.ExactMatch : SegmentStatus.Translated;
						break;
					case "needs-review-translation":
					case "needs-review-l10n":
					case "needs-review-adaptation":
						status = SegmentStatus.FuzzyMatch;
						break;
					default:
						status = SegmentStatus.NotStarted;
						break;
				}
			}
			segment.Status = status;
			double match;
			if (double.TryParse(e.GetTorbeTraAttributeString("match", null), NumberStyles.Float, CultureInfo.InvariantCulture, out match)) segment.MatchPercent = match;
		}

		private static string Notes(IEnumerable<XmlElement> notes) {
			string text = string.Join(Environment.NewLine, notes.Select(n => n.InnerText));
			return text.Length == 0 ? null : text;
		}

		private IEnumerable<XmlElement> Children(string localName) {
			return mElement.ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == localName);
		}

		private XmlElement Child(string localName) {
			return Children(localName).FirstOrDefault();
		}

		// a new child element placed after the given one (or first)
		private XmlElement Insert(string localName, XmlElement after) {
			XmlElement e = mElement.OwnerDocument.CreateElement(localName, mElement.NamespaceURI);
			return (XmlElement)(after == null ? mElement.PrependChild(e) : mElement.InsertAfter(e, after));
		}

		#endregion
	}
}
