/*
 * Applies the project's translation memories to the whole project as a dialog job. Do asks whether
 * to use fuzzy matches, builds a ProjectSuggestionController and runs it on the dialog's
 * ExecContext. When the background thread finishes without failure, a summary of the replaced
 * segments and words can be confirmed. On first read, Report saves the controller's report
 * document to a temporary HTML file and caches its URL. SuggestFileProgressDialog reuses all of
 * this and replaces Do.
 */
using System;
using System.Windows.Forms;
using System.Xml;

using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using TELTATRO.XmlKit;
using TELTATRO.LingoProjectKit;

namespace TELTATRO.LingoControlsKit
{
	public class SuggestProjectProgressDialog
			   : GenerateDialog
	{
		/// <summary>
		/// This stays null until Report is first read with a controller present; after that it
		/// holds the saved temporary file.
		/// </summary>
		private IUrl		mReportUrl;

		public bool
		ShowConfirmation
				  { get; set; }

		public string
		ResultSummary
		{
			get
			{
				// Before Do has run there is no controller, so the summary is empty.
				if (Controller == null)
				{
					return (string.Empty);
				}

				return (string.Format("Applied {0} segments with {1} words from the translation memory", 
										Controller.ReplacedSegmentCount, Controller.ReplacedWordCount));
			}
		}

		public IUrl Report
		{
			get
			{
				//Warning: This is the *only* place where
				//mReportUrl should be assigned. *Do Not!*
				//do so in the constructor as it will be made
				//valid only in the tradition backgroundprocess
				//function of the controller classes.

				if (Controller == null)
				{
					return null;
				}

				// Once cached, the same file is returned even if a later Do replaces Controller.
				if (mReportUrl != null)
				{
					return mReportUrl;
				}

				XmlDocument	documentToSave = Controller.Report;

				//see Warning above

				mReportUrl = Url.GenerateTemporary("html");
				documentToSave.SaveAsXhtml(mReportUrl);
				return mReportUrl;
			}
		}

		protected ProjectSuggestionController Controller
				  { get; set; }

		protected override string ReportTitle { get { return "Leverage TM"; } }

		protected override string LogDescription
		{
			get
			{
				if (TranslationMemory == null)
				{
					return "Applied translation memory to the project";
				}
				return string.Format("Applied project translation memories");
			}
		}

		public
		SuggestProjectProgressDialog(LingoProject p)
		{	
			Project = p;
			ShowConfirmation = true;
		}

		protected override
		void OnBackgroundThreadFinished(EventArgs e)
		{
			base.OnBackgroundThreadFinished(e);

			// The summary is shown only when the job succeeded, Do created a controller and
			// ShowConfirmation is still true; it defaults to true in the constructor.
			if (!Failed && Controller != null && ShowConfirmation)
			{
				UA.ConfirmOK(ResultSummary);
			}
		}

		protected override
		bool OnControlClicked(Control c)
		{
			return base.OnControlClicked(c);
		}

		protected override
		void OnDialogInit(EventArgs	e)
		{
			base.OnDialogInit(e);
		}
		
		protected override
		void OnDialogVisible(EventArgs	e)
		{
			base.OnDialogVisible(e);
		}
		
		protected override
		void OnUpdateUI(Control	c)
		{
			base.OnUpdateUI(c);
		}

		public override
		void Do()
		{
			var answerYes = true;
			// At threshold 100 the user is not asked and onlyExactMatches is false. Below it,
			// answering No restricts the work to exact matches.
			if (TranslationMemory.AcceptFuzzyThreshold < 100)
			{
				answerYes = UA.ConfirmYesNo(string.Format("Do you want to apply fuzzy matches down to {0}%?\nNote: Application of fuzzy matches will be significantly slower on large projects", TranslationMemory.AcceptFuzzyThreshold), "Exact matches");
			}
			var onlyExactMatches = !answerYes;

			Controller = new ProjectSuggestionController(Project, TranslationMemory, onlyExactMatches);

			// The controller reports through the dialog's existing ExecContext; none is created
			// here.
			Controller.ExecContext = ExecContext;
			// do the actual work in here
			Controller.Process();

			ExecContext.SetStatus("Done.");
			ExecContext.LogStandard("Applied translation memories to the whole project.");
		}
	}

}
