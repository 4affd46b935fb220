/*
 * Applies translation memory to a single file. It reuses SuggestProjectProgressDialog's
 * confirmation, result summary and report handling and replaces only the log text and Do. Do
 * builds a FileSuggestionController for the file given to the constructor. That controller is
 * stored in the inherited Controller property, so it must derive from ProjectSuggestionController.
 */
using System;
using System.Windows.Forms;

using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using TELTATRO.XmlKit;
using TELTATRO.LingoProjectKit;

namespace TELTATRO.LingoControlsKit
{
	public class SuggestFileProgressDialog
			   : SuggestProjectProgressDialog
	{
		/// <summary>
		/// This is the single file passed to the controller; it is set once in the constructor.
		/// </summary>
		private IUrl mTheFile;

		protected override string LogDescription
		{
			get
			{
				if (TranslationMemory == null)
				{
					return "Applied translation memory to the file";
				}
				return string.Format("Applied translation memories");
			}
		}

		public
		SuggestFileProgressDialog(LingoProject p, IUrl theFile) : base(p)
		{
			mTheFile = theFile;
		}

		protected override
		void OnBackgroundThreadFinished(EventArgs e)
		{
			base.OnBackgroundThreadFinished(e);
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
			// At threshold 100 no question is asked and onlyExactMatches ends up false. Below 100,
			// answering No makes it true; for example, threshold 90 with No gives exact matches
			// only.
			var answerYes = true;
			if (TranslationMemory.AcceptFuzzyThreshold < 100)
			{
				answerYes = UA.ConfirmYesNo(string.Format("Do you want to apply fuzzy matches down to {0}%?\nNote: Application of fuzzy matches will be significantly slower on large files", this.TranslationMemory.AcceptFuzzyThreshold), "Exact matches");
			}
			var onlyExactMatches = !answerYes;

			// Storing the controller in the inherited property lets the base class's
			// ResultSummary, Report and completion confirmation read its results.
			Controller = new FileSuggestionController(Project, TranslationMemory, onlyExactMatches, mTheFile);

			Controller.ExecContext = ExecContext;
			// do the actual work in here
			Controller.Process();

			ExecContext.SetStatus("Done.");
			ExecContext.LogStandard("Applied translation memories to the file.");
		}
	}
}
