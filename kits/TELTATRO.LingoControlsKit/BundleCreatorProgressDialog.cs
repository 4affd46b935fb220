/*
 * Creates a translation bundle for third-party translators as a dialog job. The constructor builds
 * a BundleCreatorController for the project and translation memory. Do hands it the chosen files
 * and the user's choice between exact and fuzzy matching, then runs it. Afterwards it logs the
 * bundle URL, saves the project and exposes the target URLs of the gathered files.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using TELTATRO.LingoMachineTranslationKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.XmlKit;

namespace TELTATRO.LingoControlsKit
{
	public class BundleCreatorProgressDialog
			   : GenerateDialog
	{
		public BundleCreatorController Bundler
			   { get; protected set; }

		public IEnumerable< IUrl > FilesToBundle
			   { get; set; }
		
		public IEnumerable< IUrl > BundledFiles
			   { get; protected set; }

		protected override string ReportTitle { get { return "Bundle Creation"; } }

		protected override string LogDescription
		{
			get
			{
				// The generic text keeps LogDescription usable before a project is set, because
				// the formatted text reads Project.NewBundleUrl.
				if (Project == null)
				{
					return "Bundled project for third-party translation";
				}
				return string.Format("Bundled project for third-party translation to {0}",
									 Project.NewBundleUrl.ToUIString());
			}
		}

		public
		BundleCreatorProgressDialog(LingoProject project, ITranslationMemoryController translationMemory)
		{
			Project = project;
			Bundler = new BundleCreatorController(project, translationMemory);
		}

		public
		override void Do()
		{
			// When FilesToBundle is null, the controller keeps whatever GatheredFiles it already
			// has.
			if (FilesToBundle != null)
			{
				Bundler.GatheredFiles = FilesToBundle;
			}
			bool onlyExactMatches = true;
			// The fuzzy question is asked only when there is a TM controller with at least one
			// connection and a threshold below 100. Otherwise the bundle uses exact matches only.
			// For example, at threshold 85 the user is asked about matches down to 85%, and
			// answering No keeps onlyExactMatches true.
			if ((Project.ProjectTMController != null) &&
				(Project.ProjectTMController.TMConnections.Count > 0) &&
				(Project.ProjectTMController.AcceptFuzzyThreshold < 100))
			{
				bool answerYes = UA.ConfirmYesNo(string.Format("Do you want to apply fuzzy matches down to {0}%?\nNote: Application of fuzzy matches will be significantly slower on large projects",
									Project.ProjectTMController.AcceptFuzzyThreshold),
									"Exact matches");
				onlyExactMatches = !answerYes;
			}

			Bundler.OnlyExactMatches = onlyExactMatches;

			// The dialog and the controller share one new ExecContext, so the status and log calls
			// below go to the same context the controller used.
			Bundler.ExecContext = ExecContext = new ExecContext(this);
			// do the actual work in here
			Bundler.Process();

			ExecContext.SetStatus("Done.");
			ExecContext.LogStandard("Finished bundle: {0}", Project.NewBundleUrl.ToUIString());

			Project.Save();
			// This LINQ query is deferred, so each enumeration maps the controller's current
			// GatheredFiles through Project.GetTargetUrl.
			BundledFiles = from u in Bundler.GatheredFiles
								select (Project.GetTargetUrl(u));
		}
	}

}
