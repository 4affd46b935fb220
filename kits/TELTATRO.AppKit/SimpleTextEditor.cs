using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit {
	/// <summary>
	/// An editor showing a file as plain text, saved as typed.
	/// </summary>
	public class SimpleTextEditor : Editor {
		/// <summary>An empty text editor.</summary>
		public SimpleTextEditor() {
			CanSave = true;
			TextBox = new TextBox();
			TextBox.Multiline = true;
			TextBox.AcceptsReturn = true;
			TextBox.AcceptsTab = true;
			TextBox.WordWrap = false;
			TextBox.ScrollBars = ScrollBars.Both;
			TextBox.Font = new Font(FontFamily.GenericMonospace, 10f);
			TextBox.Dock = DockStyle.Fill;
			TextBox.TextChanged += delegate { Modified++; };
		}

		/// <summary>The text box holding the file's text.</summary>
		public TextBox TextBox { get; private set; }

		/// <summary>Builds the window around the text box.</summary>
		public override void Init() {
			base.Init();
			if (EditorBody != null)
				EditorBody.Controls.Add(TextBox);
		}

		/// <summary>Reads the file's text.</summary>
		protected override void Open1(IUrl url) {
			TextBox.Text = File.ReadAllText(url.ToFileSystemPath());
		}

		/// <summary>The text as UTF-8.</summary>
		public override MemoryStream SaveToMemory(IUrl url) {
			return new MemoryStream(new UTF8Encoding(false).GetBytes(TextBox.Text));
		}
	}
}
