using System.Linq;
using TELTATRO.CoreKit;

namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>Writes all units of a translation memory to a TMX file.</summary>
	public class TMXExportController : Controller {
		readonly TranslationMemoryController mController;
		readonly IUrl mTmUrl;
		readonly IUrl mTmxUrl;

		/// <summary>Exports the memory tmUrl of controller to the TMX file tmxUrl.</summary>
		public TMXExportController(TranslationMemoryController controller, IUrl tmUrl, IUrl tmxUrl) {
			mController = controller;
			mTmUrl = tmUrl;
			mTmxUrl = tmxUrl;
		}

		/// <summary>
		/// Whether the file is a copy for a new version of the database: it keeps the memory's own unit properties
		/// (context, confirmation); a plain export writes standard TMX only.
		/// </summary>
		public bool IsDBUpdate { get; set; }

		/// <summary>Runs the export; throws when the memory cannot be opened.</summary>
		public override object DoThreadedJob(object argument) {
			ITranslationMemoryConnection c = mController[mTmUrl];
			if (c == null || !c.TryConnect(ExecContext))
				throw new System.ApplicationException("Could not open the translation memory " + TranslationMemoryController.DisplayString(mTmUrl));
			ExecContext.SetStatus("Reading the translation memory...");
			TMXFile file = c.DatabaseWrapper.Search(null, null, null, 0, 0);
			file.WriteProperties = IsDBUpdate;
			ExecContext.ThrowOnAborted();
			file.Save(mTmxUrl);
			int count = file.TranslationUnits.Count();
			ExecContext.LogStandard("Exported {0} translation units to {1}.", count, mTmxUrl.ToUIString());
			return count;
		}
	}
}
