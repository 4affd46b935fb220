/*
 * Merges a completed translation bundle back into the project as a dialog job. The constructor
 * builds a BundleMergerController for the finished bundle. Do gives it a new ExecContext shared
 * with the dialog, runs it and logs which bundle was merged.
 */
using System.Windows.Forms;

using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using TELTATRO.LingoMachineTranslationKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.XmlKit;
using TELTATRO.HtmlKit;

namespace TELTATRO.LingoControlsKit
{
	public class BundleMergerProgressDialog
			   : GenerateDialog
	{
		public BundleMergerController Merger
			   { get; protected set; }

		protected override string ReportTitle { get { return "Merging Completed Bundle"; } }

		protected override string LogDescription
		{
			get
			{
				// The generic text avoids reading CompletedBundle when no merger is set.
				if (Merger == null)
				{
					return "Merged completed translation bundle";
				}
				return string.Format("Merged completed translation bundle {0}",
									 Merger.CompletedBundle.ToUIString());
			}
		}

		public
		BundleMergerProgressDialog(LingoProject project, ITranslationMemoryController translationMemory,
													IUrl finishedBundle)
		{
			Project = project;
			Merger = new BundleMergerController(project, translationMemory, finishedBundle);
		}

		public
		override void Do()
		{
			// Assigning one ExecContext to both the dialog and the merger lets the status and log
			// lines after Process use the same context.
			Merger.ExecContext = ExecContext = new ExecContext(this);
			// do the actual work in here
			Merger.Process();

			ExecContext.SetStatus("Done.");
			ExecContext.LogStandard("Finished merging bundle: {0}", Merger.CompletedBundle.ToUIString());
		}
	}
}
