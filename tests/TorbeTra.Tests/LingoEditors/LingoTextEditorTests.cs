using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using App.Lingo;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoEditorKit;
using TELTATRO.LingoMdiEditorApi;
using TELTATRO.LingoMdiEditorKit;
using Xunit;

namespace TorbeTra.Tests.LingoEditors {
	/// <summary>
	/// Job L20, fix malformed XML: a source file that is not well-formed opens as text in LingoTextEditor
	/// (View > Open Selection as "fixxml"); it is not copied to the target while still malformed, and once fixed
	/// and saved it goes to the target folder in the target language.
	/// </summary>
	[Collection("Runs alone")]
	public class LingoTextEditorTests : IDisposable {
		private readonly string mFolder = Path.Combine(Path.GetTempPath(), "fixxml-" + Guid.NewGuid().ToString("N"), "P.liprjf");

		public void Dispose() {
			// Deletes the GUID parent of the .liprjf folder, so nothing from this run is left
			// behind.
			Directory.Delete(Path.GetDirectoryName(mFolder), true);
		}

		// answers the message boxes the editors show (the file is fixed; close the project and its documents)
		private void OnTick(object sender, EventArgs e) {
			// The last visible modal form is taken as the dialog now waiting for an answer.
			Form dialog = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
			if (dialog == null)
				return;
			Button[] buttons = dialog.Controls.OfType<Button>().ToArray();
			(buttons.FirstOrDefault(b => b.Text.Replace("&", "") == "Yes") ?? buttons.First()).PerformClick();
		}

		[Fact]
		public void MalformedSourceIsFixedAndCopiedToTarget() {
			foreach (string folder in new[] { "Source", "Target", "Data" })
				Directory.CreateDirectory(Path.Combine(mFolder, folder));
			string source = Path.Combine(mFolder, "Source", "t.xml");
			string target = Path.Combine(mFolder, "Target", "t.xml");
			// The unclosed <p> makes the source file malformed.
			File.WriteAllText(source, "<topic xml:lang=\"en-US\"><p>One.</topic>");
			string liprj = Path.Combine(mFolder, "P.liprj");
			File.WriteAllText(liprj, "<?xml version=\"1.0\" encoding=\"utf-8\"?><LingoProject xml:lang=\"de-DE\" SourceLanguage=\"en-US\" FileFormatVersion=\"8\">"
				+ "<ProjectFile Source=\"Source/t.xml\" Target=\"Target/t.xml\"/></LingoProject>");

			new LingoApplication().StartUpShared();
			// A WinForms timer ticks through the message loop, which a modal dialog keeps running,
			// so OnTick can answer dialogs while an editor call blocks.
			using (var timer = new Timer { Interval = 100 })
			using (var editor = new LingoMdiEditor()) {
				timer.Tick += OnTick;
				// Started before Init so that any step that shows a dialog is answered.
				timer.Start();
				editor.Init();
				Assert.True(editor.OpenContainedEditor(new Url(liprj)));
				Assert.True(CommandRouter.TryInvoke(editor, editor, new ViewOpenSelectionCommand(), new Url(source) { OpenAs = "fixxml" }));
				LingoTextEditor fix = editor.ContainedEditors.OfType<LingoTextEditor>().Single();
				Assert.Equal("<topic xml:lang=\"en-US\"><p>One.</topic>", fix.TextBox.Text);

				// While the source is malformed the copy is refused and no target file appears.
				Assert.False(CommandRouter.TryInvoke(fix, fix, new FileCopyCorrectedToTargetCommand()));
				Assert.False(File.Exists(target));

				fix.TextBox.Text = "<topic xml:lang=\"en-US\"><p>One.</p></topic>";
				// Saving the corrected text also writes the target, with xml:lang taken from the
				// project's language (de-DE), not the source's.
				Assert.True(CommandRouter.TryInvoke(fix, fix, new FileSaveCommand()));

				Assert.Equal("<topic xml:lang=\"en-US\"><p>One.</p></topic>", File.ReadAllText(source));
				var doc = new XmlDocument();
				doc.Load(target);
				Assert.Equal("de-DE", doc.DocumentElement.GetAttribute("xml:lang"));
				Assert.Equal("One.", doc.SelectSingleNode("/topic/p").InnerText);
				Assert.True(editor.CloseCurrentProject());
			}
		}
	}
}
