/*
 * Builds a three-row align project in a fresh temporary folder, opens its source segment file in a
 * bare MDI host, and drives the pane's grid through the command router. Each step selects cells
 * and invokes a command with Run, then reads the grid back with Rows as one string of
 * Source=Target pairs. AssertUndone checks that undo gives the earlier rows and redo the changed
 * ones, then undoes once more, so the next step starts again from the earlier rows. Dispose closes
 * the host and deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TELTATRO.AlignFileEditorKit;
using TELTATRO.AlignMdiEditorApi;
using TELTATRO.AlignProjectKit;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoMdiEditorApi;
using Xunit;

namespace TorbeTra.Tests.Align {
	/// <summary>
	/// The segment changes of the align editor, each undone: swap, shift, join, add and remove a blank cell; then save.
	/// </summary>
	public class AlignSegmentChangeTests : IDisposable {
		/// <summary>
		/// Project is set in the constructor before Init and OpenContainedEditor run, so both
		/// overrides see the loaded project.
		/// </summary>
		private class Host : MdiEditor {
			public AlignProject Project;

			protected override Editor NewContainedEditor(IUrl url) {
				return new AlignFileEditor(Project);
			}

			public override IProject GetCurrentProject() {
				return Project;
			}
		}

		/// <summary>
		/// The "N" format gives 32 hex digits without dashes, so each test instance writes to its
		/// own folder.
		/// </summary>
		private readonly string mFolder = Path.Combine(Path.GetTempPath(), "align-" + Guid.NewGuid().ToString("N"));
		private readonly Host mHost = new Host();
		private readonly DataGridView mGrid;

		public AlignSegmentChangeTests() {
			Directory.CreateDirectory(Path.Combine(mFolder, "Source"));
			Directory.CreateDirectory(Path.Combine(mFolder, "Target"));
			// The German list is written out of order: rows 1 and 2 start mismatched, and the
			// source "Good morning. " keeps a trailing space that becomes the separator when two
			// source cells are joined.
			File.WriteAllText(Path.Combine(mFolder, "Source", "a_1.htm.liseg"), "<SegmentList xml:lang=\"en-US\" Category=\"Source\">"
				+ "<Segment>Hello.</Segment><Segment>Good morning. </Segment><Segment>How are you?</Segment></SegmentList>");
			File.WriteAllText(Path.Combine(mFolder, "Target", "a_2.htm.liseg"), "<SegmentList xml:lang=\"de-DE\" Category=\"Target\">"
				+ "<Segment>Hallo.</Segment><Segment>Wie geht es?</Segment><Segment>Guten Morgen.</Segment></SegmentList>");
			// The map's Count of 3 on each side matches the three segments written to each list.
			File.WriteAllText(Path.Combine(mFolder, "P.lialign"), "<AlignProject SourceLanguage=\"en-US\" xml:lang=\"de-DE\" Source=\"Source/\" Target=\"Target/\"><FileMap>"
				+ "<Map Type=\"htm\"><Source Url=\"a_1.htm.liseg\" Count=\"3\"/><Target Url=\"a_2.htm.liseg\" Count=\"3\"/></Map></FileMap></AlignProject>");
			mHost.Project = new AlignProject();
			mHost.Project.Load(new Url(Path.Combine(mFolder, "P.lialign")));
			mHost.Init();
			mHost.OpenContainedEditor(new Url(Path.Combine(mFolder, "Source", "a_1.htm.liseg")));
			// Single throws unless exactly one AlignFileEditor is open and its body holds exactly
			// one AlignPaneView.
			mGrid = mHost.ContainedEditors.OfType<AlignFileEditor>().Single().EditorBody.Controls.OfType<AlignPaneView>().Single().GridView;
		}

		public void Dispose() {
			mHost.Dispose();
			Directory.Delete(mFolder, true);
		}

		/// <summary>
		/// For the start state this gives "Hello.=Hallo.|Good morning. =Wie geht es?|How are
		/// you?=Guten Morgen."; an empty cell shows as nothing beside "=", so a fully blank row
		/// reads "=".
		/// </summary>
		private string Rows() {
			return string.Join("|", mGrid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Source"].Value + "=" + r.Cells["Target"].Value));
		}

		/// <summary>
		/// The first listed cell becomes the current cell, and ClearSelection follows, so only the
		/// listed cells end up selected. The command must report that it was handled.
		/// </summary>
		private void Run(Command command, params Tuple<string, int>[] cells) {
			mGrid.CurrentCell = mGrid[cells[0].Item1, cells[0].Item2];
			mGrid.ClearSelection();
			foreach (var cell in cells)
				mGrid[cell.Item1, cell.Item2].Selected = true;
			Assert.True(CommandRouter.TryInvoke(mGrid, mGrid, command));
		}

		private void AssertUndone(string before, string after) {
			Assert.True(CommandRouter.TryInvoke(mGrid, mGrid, new EditUndoCommand()));
			Assert.Equal(before, Rows());
			Assert.True(CommandRouter.TryInvoke(mGrid, mGrid, new EditRedoCommand()));
			Assert.Equal(after, Rows());
			Assert.True(CommandRouter.TryInvoke(mGrid, mGrid, new EditUndoCommand()));
		}

		[Fact]
		public void SwapShiftJoinAndBlanksWithUndo() {
			string start = Rows();
			Assert.Equal("Hello.=Hallo.|Good morning. =Wie geht es?|How are you?=Guten Morgen.", start);

			// Swapping target rows 1 and 2 puts each German sentence beside its English one.
			Run(new EditAlignSwapCellsCommand(), Tuple.Create("Target", 1), Tuple.Create("Target", 2));
			Assert.Equal("Hello.=Hallo.|Good morning. =Guten Morgen.|How are you?=Wie geht es?", Rows());
			AssertUndone(start, "Hello.=Hallo.|Good morning. =Guten Morgen.|How are you?=Wie geht es?");

			// Starting again from the start rows, shifting "Wie geht es?" down one row exchanges
			// it with "Guten Morgen.", giving the same rows as the swap, and the selection moves
			// with it to row 2.
			Run(new EditAlignShiftDownCommand(), Tuple.Create("Target", 1));
			Assert.Equal("Hello.=Hallo.|Good morning. =Guten Morgen.|How are you?=Wie geht es?", Rows());
			Assert.True(mGrid["Target", 2].Selected);
			AssertUndone(start, "Hello.=Hallo.|Good morning. =Guten Morgen.|How are you?=Wie geht es?");

			// With target row 0 selected, the add inserts a row that is blank on both sides after
			// row 0, so the grid has four rows.
			Run(new EditAddCellCommand(), Tuple.Create("Target", 0));
			string blank = Rows();
			Assert.Equal("Hello.=Hallo.|=|Good morning. =Wie geht es?|How are you?=Guten Morgen.", blank);
			AssertUndone(start, blank);
			// AssertUndone leaves the blank row undone, so it is redone here before it is removed.
			Assert.True(CommandRouter.TryInvoke(mGrid, mGrid, new EditRedoCommand()));
			Run(new EditRemoveCellCommand(), Tuple.Create("Source", 1), Tuple.Create("Target", 1));
			Assert.Equal(start, Rows());
			AssertUndone(blank, start);
			// After AssertUndone the removal is undone and the blank row is back; this extra undo
			// takes back the add, which returns the grid to the start rows.
			Assert.True(CommandRouter.TryInvoke(mGrid, mGrid, new EditUndoCommand()));
			Assert.Equal(start, Rows());

			// Joining source rows 1 and 2 appends "How are you?" to "Good morning. " and leaves
			// source row 2 blank, while target row 2 keeps "Guten Morgen.".
			Run(new EditJoinSegmentsCommand(), Tuple.Create("Source", 1), Tuple.Create("Source", 2));
			Assert.Equal("Hello.=Hallo.|Good morning. How are you?=Wie geht es?|=Guten Morgen.", Rows());
			AssertUndone(start, "Hello.=Hallo.|Good morning. How are you?=Wie geht es?|=Guten Morgen.");
		}

		[Fact]
		public void SavedSegmentFilesKeepTheAlignment() {
			Run(new EditAlignSwapCellsCommand(), Tuple.Create("Target", 1), Tuple.Create("Target", 2));
			Assert.True(CommandRouter.TryInvoke(mGrid, mGrid, new FileSaveCommand()));

			// The saved target file is read back on its own, apart from the editor, so the order
			// checked is the order written to disk.
			var target = new AlignSegmentFile(new Url(Path.Combine(mFolder, "Target", "a_2.htm.liseg")));
			Assert.Equal(new[] { "Hallo.", "Guten Morgen.", "Wie geht es?" }, Enumerable.Range(0, target.Count).Select(i => target[i].DisplayString));
		}
	}
}
