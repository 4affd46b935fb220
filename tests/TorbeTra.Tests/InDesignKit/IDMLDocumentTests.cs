/*
 * Builds small IDML packages in a per-test temporary folder and checks how IDMLDocument reads and
 * unpacks them. MakePackage zips (entry name, text) pairs into doc.idml, and the Story and Frame
 * helpers produce the story and spread XML those entries hold. One test checks the string order,
 * the extraction folder and the left-to-right frame order. The other checks that an entry whose
 * name climbs out with "../" is not written outside the extraction target.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using TELTATRO.CoreKit;
using TELTATRO.InDesignKit;
using Xunit;

namespace TorbeTra.Tests.InDesignKit {
	/// <summary>
	/// Job K1: an IDML package is unzipped safely and its stories are read in order.
	/// </summary>
	public class IDMLDocumentTests : IDisposable {
		private const string PackagingNs = "http://ns.adobe.com/AdobeInDesign/idml/1.0/packaging";
		/// <summary>
		/// xUnit creates a new class instance for each test, so each test gets its own folder;
		/// Dispose deletes it recursively.
		/// </summary>
		private readonly string mFolder = Path.Combine(Path.GetTempPath(), "idml-" + Guid.NewGuid().ToString("N"));

		public IDMLDocumentTests() {
			Directory.CreateDirectory(mFolder);
		}

		public void Dispose() {
			Directory.Delete(mFolder, true);
		}

		private string MakePackage(params Tuple<string, string>[] entries) {
			string path = Path.Combine(mFolder, "doc.idml");
			// The package path is fixed, so a test can build only one package.
			using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create)) {
				foreach (var entry in entries) {
					using (var writer = new StreamWriter(zip.CreateEntry(entry.Item1).Open(), Encoding.UTF8)) {
						writer.Write(entry.Item2);
					}
				}
			}
			return path;
		}

		private static Tuple<string, string> Story(string id, params string[] contents) {
			var sb = new StringBuilder();
			// Each content is followed by a Br element, so "First", "Second" become two Content
			// runs in one character range.
			sb.Append("<idPkg:Story xmlns:idPkg=\"" + PackagingNs + "\"><Story Self=\"" + id + "\"><ParagraphStyleRange><CharacterStyleRange>");
			foreach (string content in contents) {
				sb.Append("<Content>" + content + "</Content><Br/>");
			}
			sb.Append("</CharacterStyleRange></ParagraphStyleRange></Story></idPkg:Story>");
			// The entry name matches the src form used in designmap.xml, so a story is found by
			// its id.
			return Tuple.Create("Stories/Story_" + id + ".xml", sb.ToString());
		}

		private static string Frame(string id, string story, string anchor) {
			// The single Anchor holds "x y"; tests compare frames by these coordinates.
			return "<TextFrame Self=\"" + id + "\" ParentStory=\"" + story + "\"><Properties><PathGeometry><GeometryPathType PathOpen=\"false\"><PathPointArray>"
				+ "<PathPointType Anchor=\"" + anchor + "\"/></PathPointArray></GeometryPathType></PathGeometry></Properties></TextFrame>";
		}

		[Fact]
		public void ReadsStoriesInDesignmapOrder() {
			// The designmap lists u2 before u1. In the spread, t2 (u2) at x 5 and t1 (u1) at x
			// 10.5 share y 20, so u2 also reads first: First, Second, Third, Fourth.
			string designmap = "<?xml version=\"1.0\"?><Document xmlns:idPkg=\"" + PackagingNs + "\" DOMVersion=\"7.0\">"
				+ "<idPkg:Spread src=\"Spreads/Spread_s1.xml\"/>"
				+ "<idPkg:Story src=\"Stories/Story_u2.xml\"/><idPkg:Story src=\"Stories/Story_u1.xml\"/></Document>";
			string spread = "<idPkg:Spread xmlns:idPkg=\"" + PackagingNs + "\"><Spread Self=\"s1\">"
				+ Frame("t1", "u1", "10.5 20") + Frame("t2", "u2", "5 20")
				+ "</Spread></idPkg:Spread>";
			string package = MakePackage(
				Tuple.Create("designmap.xml", designmap),
				Tuple.Create("Spreads/Spread_s1.xml", spread),
				Story("u1", "Third", "Fourth"),
				Story("u2", "First", "Second"));

			var document = new IDMLDocument(new Url(package));

			Assert.Equal(new[] { "First", "Second", "Third", "Fourth" }, document.OrderedTranslatableStrings);
			// Opening the package unpacks it beside itself into "doc", the package name without
			// its extension.
			Assert.True(File.Exists(Path.Combine(mFolder, "doc", "Stories", "Story_u1.xml")));
			// frames on the same top edge are read left to right
			var frames = new IDMLSpread(new Url(Path.Combine(mFolder, "doc", "Spreads", "Spread_s1.xml"))).TextFrameObjects;
			Assert.Equal(new[] { "u2", "u1" }, frames.ConvertAll(f => f.ParentStory));
		}

		[Fact]
		public void ExtractContentKeepsEntriesInsideTheTarget() {
			string package = MakePackage(
				Tuple.Create("designmap.xml", "<Document/>"),
				Tuple.Create("../escaped.txt", "outside"));
			string target = Path.Combine(mFolder, "out");

			new IDMLDocument().ExtractContent(new Url(package), new Url(target));

			Assert.True(File.Exists(Path.Combine(target, "designmap.xml")));
			Assert.False(File.Exists(Path.Combine(mFolder, "escaped.txt")));
		}
	}
}
