/*
 * Builds a responder chain by hand: a pane view inside a document editor, whose parent is an MDI
 * editor that holds one responder controller. It then checks routing through CommandRouter, the
 * update pass that sets a tool item's Enabled and Checked, accelerators and menu shortcuts, and
 * undo and redo of an operation with one change. The test responders count what reaches them, so
 * the assertions can tell which one ran a command.
 */
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.LingoMdiEditorApi;
using Xunit;

namespace TorbeTra.Tests.AppKit {
	/// <summary>
	/// The responder chain (pane view, editor, MDI editor, its controllers), the update pass,
	/// accelerators and menu shortcuts, and undo and redo of an operation.
	/// </summary>
	public class CommandRoutingTests {
		private class TagPaneView : PaneView {
			public int Retrieved;
			public bool TagEnabled = true;

			/// <summary>
			/// Only EditRetrieveTagCommand is claimed. During the update pass it reports its state
			/// and counts nothing; during a real run it counts the call.
			/// </summary>
			public override bool OnCommand(CommandContext cc) {
				if (!(cc.Command is EditRetrieveTagCommand))
					return false;
				if (cc.InUpdate) {
					cc.Enabled = TagEnabled;
					cc.Checked = Retrieved > 0;
				} else {
					Retrieved++;
				}
				return true;
			}
		}

		private class MelneRelController : IResponderController {
			public int Runs;

			/// <summary>
			/// Only NavigateMelneRelCommand is claimed, and only real runs are counted, not update
			/// passes.
			/// </summary>
			public bool OnCommand(CommandContext cc) {
				if (!(cc.Command is NavigateMelneRelCommand))
					return false;
				if (!cc.InUpdate)
					Runs++;
				return true;
			}
		}

		private class DocumentEditor : Editor {
			public string Text2 = "source";

			/// <summary>
			/// This adds the retrieve tag command's accelerator, which Ctrl+N triggers in the test
			/// below.
			/// </summary>
			protected override void BuildAcceleratorTable() {
				base.BuildAcceleratorTable();
				AddAccelerator(new EditRetrieveTagCommand());
			}

			/// <summary>
			/// The table is rebuilt on every press, and ProcessCmdKey gets an empty message. The
			/// return value tells whether the key was handled.
			/// </summary>
			public bool Press(Keys keys) {
				BuildAcceleratorTable();
				Message msg = new Message();
				return ProcessCmdKey(ref msg, keys);
			}
		}

		private class SetTextChange : Change {
			private readonly DocumentEditor mEditor;
			private readonly string mNew;
			private string mOld;

			public SetTextChange(DocumentEditor editor, string text) {
				mEditor = editor;
				mNew = text;
			}

			/// <summary>
			/// The old text is read before the new one is set, so Undo puts back the value from the
			/// last Do.
			/// </summary>
			public override void Do() {
				mOld = mEditor.Text2;
				mEditor.Text2 = mNew;
			}

			public override void Undo() {
				mEditor.Text2 = mOld;
			}
		}

		/// <summary>
		/// The view sits in the document's Controls and the document's ParentEditor is the MDI
		/// editor, which gives the route view, document, MDI editor, controller.
		/// </summary>
		private static TagPaneView MakeChain(out DocumentEditor document, out MelneRelController controller) {
			var mdi = new MdiEditor();
			controller = new MelneRelController();
			mdi.ResponderControllers.Add(controller);
			document = new DocumentEditor { ParentEditor = mdi };
			var view = new TagPaneView();
			document.Controls.Add(view);
			return view;
		}

		[Fact]
		public void CommandReachesTheFirstResponderOnTheChainThatHandlesIt() {
			DocumentEditor document;
			MelneRelController controller;
			TagPaneView view = MakeChain(out document, out controller);

			Assert.True(CommandRouter.TryInvoke(view, view, new EditRetrieveTagCommand()));
			// No one below the MDI editor claims this command, so it reaches the controller.
			Assert.True(CommandRouter.TryInvoke(view, view, new NavigateMelneRelCommand()));
			// No responder on the chain claims this command, so TryInvoke reports false.
			Assert.False(CommandRouter.TryInvoke(view, view, new EditCopySourceCommand()));

			Assert.Equal(1, view.Retrieved);
			Assert.Equal(1, controller.Runs);
		}

		[Fact]
		public void UpdatePassSetsEnabledAndChecked() {
			DocumentEditor document;
			MelneRelController controller;
			TagPaneView view = MakeChain(out document, out controller);
			var strip = new ToolStrip();
			// AddTo returns the new tool item, which the test casts to ToolStripButton.
			var item = (ToolStripButton)new EditRetrieveTagCommand().AddTo(view, strip);

			view.TagEnabled = false;
			CommandRouter.UpdateUI(strip);
			Assert.False(item.Enabled);
			Assert.False(item.Checked);

			view.TagEnabled = true;
			// Retrieved above zero makes the view report Checked during the update pass.
			view.Retrieved = 1;
			CommandRouter.UpdateUI(strip);
			Assert.True(item.Enabled);
			Assert.True(item.Checked);
		}

		[Fact]
		public void AcceleratorRunsItsCommandAlongTheChain() {
			DocumentEditor document;
			MelneRelController controller;
			TagPaneView view = MakeChain(out document, out controller);
			document.ActiveControl = view;

			Assert.True(document.Press(Keys.Control | Keys.N));
			// No accelerator is bound to Ctrl+F12, so the press is not handled and Retrieved stays
			// at 1.
			Assert.False(document.Press(Keys.Control | Keys.F12));
			Assert.Equal(1, view.Retrieved);
		}

		[Fact]
		public void MenuShortcutRunsItsCommandAlongTheChain() {
			DocumentEditor document;
			MelneRelController controller;
			MakeChain(out document, out controller);
			var menu = new ToolStripMenuItem("Edit");
			document.MainMenuStrip = new MenuStrip();
			document.MainMenuStrip.Items.Add(menu);
			new EditUndoCommand().AddTo(document, menu);
			Operation operation = document.StartOperation("Set text");
			operation.AddChange(new SetTextChange(document, "target"));
			operation.Run();

			// Ctrl+Z reaches undo through the menu item, not through an accelerator, and the
			// second press finds nothing left to undo.
			Assert.True(document.Press(Keys.Control | Keys.Z));
			Assert.Equal("source", document.Text2);
			Assert.False(document.Press(Keys.Control | Keys.Z));
		}

		[Fact]
		public void UndoAndRedoOfAnOperation() {
			DocumentEditor document;
			MelneRelController controller;
			MakeChain(out document, out controller);
			Operation operation = document.StartOperation("Set text");
			operation.AddChange(new SetTextChange(document, "target"));
			operation.Run();
			Assert.Equal("target", document.Text2);
			// After one operation has run, Modified reads 1.
			Assert.Equal(1, document.Modified);

			Assert.True(CommandRouter.TryInvoke(document, document, new EditUndoCommand()));
			Assert.Equal("source", document.Text2);
			// The only operation was undone, so nothing is left on the undo side.
			Assert.False(document.OperationManager.CanUndo);

			Assert.True(CommandRouter.TryInvoke(document, document, new EditRedoCommand()));
			Assert.Equal("target", document.Text2);
			Assert.False(document.OperationManager.CanRedo);
		}
	}
}
