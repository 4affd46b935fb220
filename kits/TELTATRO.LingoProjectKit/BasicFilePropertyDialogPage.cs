using System.Drawing;
using System.Windows.Forms;

using TELTATRO.AppKit;

namespace TELTATRO.LingoProjectKit {
	/// <summary>
	/// The "Basic" page of a file's properties: its name and path (prop/name, prop/path), read from the dialog's property holder.
	/// </summary>
	public class BasicFilePropertyDialogPage : Dialog {
		/// <summary>The page with its two read-only fields.</summary>
		public BasicFilePropertyDialogPage() {
			Text = "Basic";
			ClientSize = new Size(400, 120);
			AddField("Name", "sync_prop_name", 12);
			AddField("Path", "sync_prop_path", 60);
		}

		private void AddField(string label, string name, int top) {
			Controls.Add(new Label { Text = label, Location = new Point(12, top), AutoSize = true });
			Controls.Add(new TextBox {
				Name = name, ReadOnly = true, Location = new Point(12, top + 18), Width = 376,
				Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right
			});
		}
	}
}
