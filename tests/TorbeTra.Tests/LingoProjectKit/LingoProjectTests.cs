/*
 * Writes a small project into a temporary folder, with HTML files under Source and Target and a
 * hand-written .liprj that names a server memory. The test then loads it with LingoProject.Create,
 * adds two files, marks one as completed and saves. A second load checks the languages, file
 * order, statuses, segment count and memory connection. A third load shows that clearing
 * ProjectTMController and saving leaves the project with no memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TELTATRO.CoreKit;
using TELTATRO.LingoProjectKit;
using Xunit;

namespace TorbeTra.Tests.LingoProjectKit {
	/// <summary>
	/// A .liprj made from small source files saves and reloads with its languages, files, statuses and memories.
	/// </summary>
	public class LingoProjectTests : IDisposable {
		/// <summary>
		/// mFolder is the .liprjf project folder itself, one level inside a GUID-named temp folder,
		/// and Dispose removes that parent as a whole.
		/// </summary>
		private readonly string mFolder = Path.Combine(Path.GetTempPath(), "prj-" + Guid.NewGuid().ToString("N"), "Manual.liprjf");

		public void Dispose() {
			Directory.Delete(Path.GetDirectoryName(mFolder), true);
		}

		[Fact]
		public void ProjectKeepsLanguagesFilesAndStatusesAcrossReload() {
			foreach (string folder in new[] { "Source", "Target", "Data" })
				Directory.CreateDirectory(Path.Combine(mFolder, folder));
			File.WriteAllText(Path.Combine(mFolder, "Source", "a.htm"), "<html><body><p>One.</p></body></html>");
			File.WriteAllText(Path.Combine(mFolder, "Target", "a.htm"), "<html><body><p>One.</p></body></html>");
			File.WriteAllText(Path.Combine(mFolder, "Target", "b.htm"), "<html><body><p>Two. Three.</p></body></html>");
			string liprj = Path.Combine(mFolder, "Manual.liprj");
			// The file names only a.htm as a project file, plus one server connection; b.htm sits
			// only under Target until AddFiles adds it.
			File.WriteAllText(liprj, "<?xml version=\"1.0\" encoding=\"utf-8\"?><LingoProject xml:lang=\"de-DE\" SourceLanguage=\"en-US\" FileFormatVersion=\"8\">"
				+ "<ProjectFile Source=\"Source/a.htm\" Target=\"Target/a.htm\"/>"
				+ "<TMConnection Connection=\"lingo://127.0.0.1/memory\" ReadOnly=\"False\" Type=\"Server\"/></LingoProject>");
			IUrl a = new Url(Path.Combine(mFolder, "Target", "a.htm"));
			IUrl b = new Url(Path.Combine(mFolder, "Target", "b.htm"));

			LingoProject project = LingoProject.Create(new Url(liprj));
			// Both target files are added against the project's source folder with the values 1
			// and 2, and CollectFiles later returns them in the order a, b.
			project.AddFiles(project.SourceFolder, new Dictionary<IUrl, int> { { a, 1 }, { b, 2 } }, null);
			project.SetTranslationStatus(b, FileTranslationStatus.Completed);
			project.Save();
			// The project is disposed before the same .liprj is opened again, so the second Create
			// reads what Save wrote.
			project.Dispose();

			LingoProject reloaded = LingoProject.Create(new Url(liprj));
			Assert.Equal("de-DE", reloaded.Language);
			Assert.Equal("en-US", reloaded.SourceLanguage);
			Assert.Equal(new[] { a, b }, reloaded.CollectFiles());
			Assert.Equal(new Url(Path.Combine(mFolder, "Source", "a.htm")), reloaded.SourceProjectFiles[0]);
			Assert.Same(FileTranslationStatus.Completed, reloaded.GetTranslationStatus(b));
			Assert.Same(FileTranslationStatus.Untranslated, reloaded.GetTranslationStatus(a));
			// b.htm has one paragraph holding two sentences, and it counts as 2 segments.
			Assert.Equal(2, reloaded.LookupSegmentCount(b));
			Assert.Equal("lingo://127.0.0.1/memory", reloaded.ProjectTMController.TMConnections.Single().ConnectionUrl.ToString());

			// Choose Translation Memory with nothing ticked: the project has no memory once it is opened again
			reloaded.ProjectTMController = null;
			reloaded.Save();
			reloaded.Dispose();
			reloaded = LingoProject.Create(new Url(liprj));
			// ProjectTMController is not null after the reload even though null was assigned; it
			// just holds no connections.
			Assert.Empty(reloaded.ProjectTMController.TMConnections);
			reloaded.Dispose();
		}
	}
}
