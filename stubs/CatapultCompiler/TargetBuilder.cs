// Stand-in for Flare's target compiler (the real one ships with Flare and can't be had): it builds the topics of the
// project's master TOC (Project/TOCs/Master.fltoc, TocEntry Title/Link) into one plain document of the target's Type,
// "MsWord" (a .docx) or else PDF: each topic's title, then the text of its paragraphs. No layout, no images.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml;

namespace CatapultCompiler {
	/// <summary>Builds a Flare target.</summary>
	public static class TargetBuilder {
		static readonly string[] smBlocks = { "h1", "h2", "h3", "h4", "h5", "h6", "p", "li", "td", "th", "pre" };

		/// <summary>Builds the target file targetFile (Project/Targets/name.fltar) into outputFolder, logging each step.</summary>
		public static void Build(string targetFile, string outputFolder, Action<string> log) {
			string project = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(targetFile), "..", ".."));
			XmlDocument target = Load(targetFile);
			XmlDocument toc = Load(Path.Combine(project, "Project", "TOCs", "Master.fltoc"));
			List<string> lines = new List<string>();
			foreach (XmlElement entry in toc.GetElementsByTagName("TocEntry")) {
				string topic = Path.Combine(project, Uri.UnescapeDataString(entry.GetAttribute("Link").TrimStart('/')));
				log("Building " + topic);
				lines.Add(entry.GetAttribute("Title"));
				lines.AddRange(Load(topic).SelectNodes("//*").Cast<XmlElement>().Where(e => smBlocks.Contains(e.LocalName.ToLowerInvariant()))
					.Select(e => e.InnerText.Trim()).Where(s => s.Length > 0));
				lines.Add("");
			}
			Directory.CreateDirectory(outputFolder);
			string name = Path.GetFileNameWithoutExtension(targetFile);
			// Every Type other than MsWord gets a PDF here, whereas Flare builds each of its
			// target types into that type's own output format.
			if (target.DocumentElement.GetAttribute("Type") == "MsWord")
				WriteDocx(Path.Combine(outputFolder, name + ".docx"), lines);
			else
				WritePdf(Path.Combine(outputFolder, name + ".pdf"), lines);
			log("Built " + outputFolder);
		}

		static XmlDocument Load(string path) {
			XmlDocument doc = new XmlDocument { XmlResolver = null };
			using (XmlReader reader = XmlReader.Create(path, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }))
				doc.Load(reader);
			return doc;
		}

		static void WriteDocx(string path, List<string> lines) {
			const string w = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
			string body = string.Concat(lines.Select(l => "<w:p><w:r><w:t xml:space=\"preserve\">" + SecurityElement.Escape(l) + "</w:t></w:r></w:p>"));
			File.Delete(path);
			using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create)) {
				Add(zip, "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/></Types>");
				Add(zip, "_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/></Relationships>");
				Add(zip, "word/document.xml", "<w:document xmlns:w=\"" + w + "\"><w:body>" + body + "</w:body></w:document>");
			}
		}

		static void Add(ZipArchive zip, string name, string xml) {
			using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
				writer.Write("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" + xml);
		}

		/// <summary>A PDF of the lines (wrapped, 50 a page) in Helvetica; characters outside Windows-1252 become '?'.</summary>
		static void WritePdf(string path, List<string> lines) {
			List<string> wrapped = lines.SelectMany(l => Wrap(l, 90)).ToList();
			List<List<string>> pages = Enumerable.Range(0, Math.Max(1, (wrapped.Count + 49) / 50)).Select(i => wrapped.Skip(i * 50).Take(50).ToList()).ToList();
			List<string> objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", null, "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>" };
			List<string> kids = new List<string>();
			foreach (List<string> page in pages) {
				string text = "BT /F1 11 Tf 14 TL 56 790 Td " + string.Concat(page.Select(l => "(" + l.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") Tj T* ")) + "ET";
				objects.Add("<< /Length " + Encoding.GetEncoding(1252).GetByteCount(text) + " >>\nstream\n" + text + "\nendstream");
				objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (objects.Count) + " 0 R >>");
				kids.Add(objects.Count + " 0 R");
			}
			objects[1] = "<< /Type /Pages /Kids [" + string.Join(" ", kids) + "] /Count " + kids.Count + " >>";
			StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
			Encoding ansi = Encoding.GetEncoding(1252);
			List<int> offsets = new List<int>();
			for (int i = 0; i < objects.Count; i++) {
				offsets.Add(ansi.GetByteCount(pdf.ToString()));
				pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
			}
			int xref = ansi.GetByteCount(pdf.ToString());
			pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
			offsets.ForEach(o => pdf.Append(o.ToString("D10")).Append(" 00000 n \n"));
			pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
			File.WriteAllBytes(path, ansi.GetBytes(pdf.ToString()));
		}

		static IEnumerable<string> Wrap(string line, int width) {
			do {
				int cut = line.Length <= width ? line.Length : Math.Max(line.LastIndexOf(' ', width), width / 2);
				yield return line.Substring(0, cut);
				line = line.Substring(cut).TrimStart();
			} while (line.Length > 0);
		}
	}
}
