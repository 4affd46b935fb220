using System.Collections.Generic;
using System.Linq;
using TELTATRO.CoreKit;

namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>
	/// Stores the units of a TMX file in a translation memory: a pair for each target variant, unless the memory has it.
	/// Units read from a memory (ID set) are updated, and <see cref="UnitsToRemove"/> deleted.
	/// </summary>
	public class TMXImportController : Controller {
		const int UnitsPerStep = 500;
		readonly IUrl mTmxUrl;
		readonly IUrl mTmUrl;
		readonly TranslationMemoryController mController;
		TMXFile mFile;
		ILingoTranslationMemoryDatabaseWrapper mDatabaseWrapper;

		/// <summary>Imports the TMX file tmxUrl into the memory tmUrl of controller.</summary>
		public TMXImportController(IUrl tmxUrl, IUrl tmUrl, TranslationMemoryController controller) {
			mTmxUrl = tmxUrl;
			mTmUrl = tmUrl;
			mController = controller;
			LogProgress = true;
		}

		/// <summary>Stores the units of file in the memory tmUrl, opened as databaseWrapper.</summary>
		public TMXImportController(TMXFile file, IUrl tmUrl, ILingoTranslationMemoryDatabaseWrapper databaseWrapper) {
			mFile = file;
			mTmUrl = tmUrl;
			mDatabaseWrapper = databaseWrapper;
			LogProgress = true;
		}

		/// <summary>Units read from the memory to delete from it.</summary>
		public List<TranslationUnit> UnitsToRemove { get; set; }

		/// <summary>Whether progress and the result are logged.</summary>
		public bool LogProgress { get; set; }

		/// <summary>How many units were stored.</summary>
		public int ImportedCount { get; private set; }

		/// <summary>Runs the import.</summary>
		public override object DoThreadedJob(object argument) {
			Import();
			return ImportedCount;
		}

		/// <summary>Stores the units; throws when the memory cannot be opened.</summary>
		public void Import() {
			if (mFile == null)
				mFile = TMXFile.Load(mTmxUrl);
			if (mDatabaseWrapper == null) {
				ITranslationMemoryConnection c = mController[mTmUrl];
				if (c == null || !c.TryConnect(ExecContext))
					throw new System.ApplicationException("Could not open the translation memory " + TranslationMemoryController.DisplayString(mTmUrl));
				mDatabaseWrapper = c.DatabaseWrapper;
			}
			List<TranslationUnit> units = mFile.TranslationUnits.ToList();
			if (UnitsToRemove != null)
				mDatabaseWrapper.Store(Enumerable.Empty<TranslationUnit>(), UnitsToRemove);
			ImportedCount = 0;
			for (int done = 0; done < units.Count; done += UnitsPerStep) {
				ExecContext.ThrowOnAborted();
				if (LogProgress)
					ExecContext.SetStatus(string.Format("Importing unit {0} of {1}...", done + 1, units.Count));
				ImportedCount += mDatabaseWrapper.Store(units.Skip(done).Take(UnitsPerStep), null);
			}
			if (LogProgress)
				ExecContext.LogStandard("Imported {0} of {1} translation units into {2}.", ImportedCount, units.Count, TranslationMemoryController.DisplayString(mTmUrl));
		}
	}
}
