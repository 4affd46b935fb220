using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.FileBrowserApi {
	/// <summary>
	/// A node for a plain file or folder: opened, expanded or shown in the file manager from its context menu.
	/// </summary>
	public class GenericFileBrowserNode : FileBrowserNode {
		/// <summary>Open (with) for a file, expand and the file manager for a folder; then properties.</summary>
		protected override void BuildContextMenu(ContextMenuStrip ms) {
			if (IsLeaf) {
				new ViewOpenSelectionCommand().AddTo(FileBrowser, ms);
				AddOpenWithMenu(ms);
			} else {
				new TreeToggleExpandCommand().AddTo(FileBrowser, ms);
				new TreeToggleExpandDeepCommand().AddTo(FileBrowser, ms);
				new EditOpenWindowsExplorerCommand().AddTo(FileBrowser, ms);
			}
			Command.AddSeparatorTo(ms);
			new EditPropertiesCommand().AddTo(FileBrowser, ms);
		}

		/// <summary>Adds an "Open With" submenu: the program's text editor and the desktop's default program.</summary>
		protected void AddOpenWithMenu(ContextMenuStrip ms) {
			ToolStripMenuItem menu = new ToolStripMenuItem("Open &With");
			Url text = Url.ToUrl();
			text.OpenAs = "text";
			FileOpenThisFileCommand open = new FileOpenThisFileCommand(text);
			open.Caption = "Text Editor";
			open.AddTo(FileBrowser, menu);
			menu.DropDownItems.Add("Default Program", null, delegate { UA.TrySendFile("default", Url); });
			ms.Items.Add(menu);
		}
	}
}
