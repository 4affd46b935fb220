using System.Collections.Generic;
using System.Linq;
using TELTATRO.AppKit;
using TELTATRO.LingoEditorKit;
using TELTATRO.LingoMdiEditorApi;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.XliffKit;
using Xunit;

namespace TorbeTra.Tests.LingoEditors {
	/// <summary>
	/// Job L5, Confirm: the pane's handler gives the statuses that the editor's InsertTranslation returns to its AcceptTranslation.
	/// The segment grid is WPF, which Mono lacks, so the editor here gives those statuses and takes them without a grid.
	/// </summary>
	public class ConfirmTests {
		/// <summary>
		/// Stands in for the grid-backed editor: returns one fixed status and records whatever the
		/// pane hands back.
		/// </summary>
		private class GridlessEditor : LingoEditor {
			public readonly List<KeyValuePair<int, SegmentStatus>> Accepted = new List<KeyValuePair<int, SegmentStatus>>();

			public GridlessEditor()
				: base(null) {
			}

			public override IEnumerable<ITranslationSuggestion> Translations {
				get { return Enumerable.Empty<ITranslationSuggestion>(); }
			}

			protected override void LoadNodes() {
			}

			public override Dictionary<int, SegmentStatus> InsertTranslation(bool propagate) {
				// Segment 2 with Confirmed is arbitrary but fixed, so the assertion can show it
				// passed through the handler unchanged.
				return new Dictionary<int, SegmentStatus> { { 2, SegmentStatus.Confirmed } };
			}

			public override void AcceptTranslation(IEnumerable<KeyValuePair<int, SegmentStatus>> updated) {
				Accepted.AddRange(updated);
			}
		}

		private class Pane : BaseLingoEditorPaneView {
			public override BaseLingoGVPaneView SegmentTable { get; protected set; }

			public override void Init(LingoEditor ed) {
				Editor = ed;
			}

			public override IResponder GetFirstResponder() {
				return this;
			}
		}

		[Fact]
		public void ConfirmSetsTheConfirmedStatus() {
			using (var editor = new GridlessEditor())
			using (var pane = new Pane()) {
				// Init must set Editor before the command is invoked.
				pane.Init(editor);
				Assert.True(CommandRouter.TryInvoke(pane, pane, new EditInsertTranslationCommand()));
				// Order and count matter here: exactly one pair, with nothing added or dropped.
				Assert.Equal(new[] { new KeyValuePair<int, SegmentStatus>(2, SegmentStatus.Confirmed) }, editor.Accepted);
			}
		}
	}
}
