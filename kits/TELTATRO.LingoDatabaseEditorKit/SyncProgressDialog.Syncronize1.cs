using System.Collections.Generic;
using System.Linq;
using TELTATRO.CoreKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;

namespace TELTATRO.LingoDatabaseEditorKit {
	public partial class SyncProgressDialog {
		/// <summary>
		/// Makes the translation memory of DatabaseWrapper and the one at RemoteDatabase hold the same units of the language
		/// pair: each gets the units of the other that it lacks.
		/// </summary>
		protected void Syncronize1() {
			// Both sides are read before either one is written, so units copied one way are not
			// copied back. The null filter and zero arguments read every unit of the pair.
			var local = (ILingoTranslationMemoryDatabaseWrapper)DatabaseWrapper;
			using (TranslationMemoryConnection remote = LingoTranslationMemoryController.CreateConnection(new Url(RemoteDatabase), false)) {
				remote.Connect(ExecContext);
				SetStatus(0, "Reading " + RemoteDatabase);
				List<TranslationUnit> theirs = remote.DatabaseWrapper.Search(null, LeftLanguage, RightLanguage, 0, 0).TranslationUnits.ToList();
				SetStatus(0, "Reading the local translation memory");
				List<TranslationUnit> ours = local.Search(null, LeftLanguage, RightLanguage, 0, 0).TranslationUnits.ToList();
				if (CheckAborted())
					return;
				SetProgress(1, 3);
				SetStatus(0, "Copying to " + RemoteDatabase);
				// IDs belong to the database the units were read from, so they are zeroed before
				// the units are stored in the other one.
				ours.ForEach(u => u.ID = 0);
				int sent = remote.DatabaseWrapper.Store(ours, null);
				if (CheckAborted())
					return;
				SetProgress(2, 3);
				SetStatus(0, "Copying from " + RemoteDatabase);
				theirs.ForEach(u => u.ID = 0);
				int received = local.Store(theirs, null);
				SetProgress(3, 3);
				Log("Output", string.Format("{0} units copied to {1}, {2} units copied from it.", sent, RemoteDatabase, received));
			}
		}
	}
}
