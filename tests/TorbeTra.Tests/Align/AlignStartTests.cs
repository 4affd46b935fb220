using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Align;
using TELTATRO.AlignFileMapKit;
using TELTATRO.AlignMdiEditorKit;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using Xunit;

namespace TorbeTra.Tests.Align {
	/// <summary>
	/// Job A1 from Align's start: the main window's title and menus, and a .lialign opened into the file map.
	/// </summary>
	public class AlignStartTests : IDisposable {
		private readonly string mFolder = Path.Combine(Path.GetTempPath(), "alignstart-" + Guid.NewGuid().ToString("N"));

		public void Dispose() {
			Directory.Delete(mFolder, true);
		}

		[Fact]
		public void MainWindowHasItsMenusAndOpensAProject() {
			Directory.CreateDirectory(Path.Combine(mFolder, "Source"));
			Directory.CreateDirectory(Path.Combine(mFolder, "Target"));
			File.WriteAllText(Path.Combine(mFolder, "Source", "a_1.htm.liseg"), "<SegmentList xml:lang=\"en-US\" Category=\"Source\"><Segment>Hello.</Segment></SegmentList>");
			File.WriteAllText(Path.Combine(mFolder, "Target", "a_2.htm.liseg"), "<SegmentList xml:lang=\"de-DE\" Category=\"Target\"><Segment>Hallo.</Segment></SegmentList>");
			string lialign = Path.Combine(mFolder, "P.lialign");
			File.WriteAllText(lialign, "<AlignProject SourceLanguage=\"en-US\" xml:lang=\"de-DE\" Source=\"Source/\" Target=\"Target/\"><FileMap>"
				+ "<Map Type=\"htm\"><Source Url=\"a_1.htm.liseg\" Count=\"1\"/><Target Url=\"a_2.htm.liseg\" Count=\"1\"/></Map></FileMap></AlignProject>");

			new AlignApplication().StartUpShared();
			using (var editor = new AlignMdiEditor()) {
				editor.Init();

				Assert.Equal("TorbeTra Align", editor.Text);
				Assert.Equal(new[] { "File", "Edit", "Translate", "View", "Tools", "Window", "Help" },
					editor.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text.Replace("&", "")));

				Assert.True(editor.OpenContainedEditor(new Url(lialign)));
				var map = (AlignFileMapEditor)editor.FindPaneView("FileMapPane");
				((IUIUpdateConsumer)map).InitiateUpdate();
				DataGridView grid = map.EditorBody.Controls.OfType<AlignMapPaneView>().Single().GridView;
				Assert.Equal(1, grid.RowCount);
				Assert.Equal(1, grid["SourceCount", 0].Value);
				editor.CloseCurrentProject();
			}
		}
	}
}
