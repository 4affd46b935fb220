using System;
using TELTATRO.AppKit;

namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>Runs a TMX import or export controller, titled after what it does.</summary>
	public class TMXThreadProgressDialog : ThreadProgressDialog {
		/// <summary>Sets the title from the controller.</summary>
		protected override void OnDialogInit(EventArgs e) {
			Text = Controller is TMXImportController ? "Importing TMX..." : "Exporting TMX...";
			base.OnDialogInit(e);
		}
	}
}
