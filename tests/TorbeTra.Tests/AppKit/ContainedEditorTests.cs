/*
 * Checks what happens when an editor's Init throws while the main window opens it. The exception
 * must reach the caller, the editor must be disposed and not kept among the contained editors, and
 * a second open must fail the same way.
 */
using System;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using Xunit;

namespace TorbeTra.Tests.AppKit {
	/// <summary>An editor that fails to build its window (the WPF segment grid, under Mono) is not kept by the main window.</summary>
	public class ContainedEditorTests {
		private class BrokenEditor : Editor {
			public override void Init() {
				throw new TypeLoadException("BaseLingoGVPaneView");
			}
		}

		/// <summary>
		/// Once added to the main window's responder controllers, this loader hands out a
		/// BrokenEditor. Made keeps the last editor it returned so the test can check that editor
		/// was disposed.
		/// </summary>
		private class BrokenEditorLoader : IEditorLoader, IResponderController {
			public Editor Made;

			public Editor CreateEditor(IUrl url) {
				return Made = new BrokenEditor();
			}

			public bool OnCommand(CommandContext cc) {
				return false;
			}
		}

		[Fact]
		public void EditorWhoseInitThrowsIsNotLeftAmongTheContainedEditors() {
			using (var mdi = new MdiEditor()) {
				var loader = new BrokenEditorLoader();
				mdi.ResponderControllers.Add(loader);
				IUrl url = new Url("/tmp/a.htm.xlf");

				Assert.Throws<TypeLoadException>(() => mdi.OpenContainedEditor(url));
				Assert.Empty(mdi.ContainedEditors);
				Assert.True(loader.Made.IsDisposed);
				Assert.Throws<TypeLoadException>(() => mdi.OpenContainedEditor(url));
				Assert.Empty(mdi.ContainedEditors);
			}
		}
	}
}
