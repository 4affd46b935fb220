using System;
using System.Windows.Forms;
using TELTATRO.AppKit;

namespace TELTATRO.LingoDatabaseEditorKit {
	/// <summary>The "Entries" page of a database editor: hosts the editor that searches and lists the entries.</summary>
	public class SearchDialogPage : Dialog {
		/// <summary>The editor shown on the page.</summary>
		public Editor GridViewEditor { get; set; }

		/// <summary>Places the editor on the page, held by the editor showing the page.</summary>
		protected override void OnDialogInit(EventArgs e) {
			// The editor owns the entries list, so the page stays empty without one.
			base.OnDialogInit(e);
			if (GridViewEditor == null)
				return;
			// The parent is set before EnsureInit so initialisation sees the hosting editor. A
			// Form must not be top-level to be added as a child control.
			GridViewEditor.ParentEditor = FindCallerEditor();
			GridViewEditor.EnsureInit();
			GridViewEditor.TopLevel = false;
			GridViewEditor.FormBorderStyle = FormBorderStyle.None;
			GridViewEditor.Dock = DockStyle.Fill;
			Controls.Add(GridViewEditor);
			GridViewEditor.Show();
		}
	}
}
