/*
 * Machine-translates the whole project with a single MT provider as a dialog job. Do refuses to
 * run when more than one provider wrapper is configured. Otherwise it runs a ProjectMTController
 * on the dialog's ExecContext. Once the background thread finishes without failure, and if
 * ShowConfirmation is set, the user sees the segment and word counts that were replaced.
 */
using System;
using System.Windows.Forms;

using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.LingoMachineTranslationKit;

namespace TELTATRO.LingoControlsKit
{
	public class ProjectMTDialog : GenerateDialog
	{
		public bool ShowConfirmation { get; set; }

		public string ResultSummary
		{
			// The summary is empty until Do has created a controller. With 12 segments and 150
			// words it reads "Machine translate 12 segments with 150 words".
			get { return Controller == null ? string.Empty : string.Format("Machine translate {0} segments with {1} words", Controller.ReplacedSegmentCount, Controller.ReplacedWordCount); }
		}

		protected ProjectMTController Controller { get; set; }

		protected override string ReportTitle { get { return "Machine Translate"; } }

		protected override string LogDescription { get { return "Machine translated the project"; } }

		public ProjectMTDialog(LingoProject p)
		{
			Project = p;
			this.ShowConfirmation = true;
		}

		protected override void OnBackgroundThreadFinished(EventArgs e)
		{
			base.OnBackgroundThreadFinished(e);

			// When Do returned early over multiple providers, Controller stays null, so no summary
			// is shown.
			if (!Failed && Controller != null && ShowConfirmation)
			{
				UA.ConfirmOK(ResultSummary);
			}
		}

		protected override bool OnControlClicked(Control c)
		{
			return base.OnControlClicked(c);
		}

		protected override void OnDialogInit(EventArgs e)
		{
			base.OnDialogInit(e);
		}

		protected override void OnDialogVisible(EventArgs e)
		{
			base.OnDialogVisible(e);
		}

		protected override void OnUpdateUI(Control c)
		{
			base.OnUpdateUI(c);
		}

		public override void Do()
		{
			// Only counts above one are rejected; with zero wrappers, Do goes on to build the
			// controller.
			if (MTController.Wrappers.Count > 1)
			{
				UA.ReportException("Only one MT provider can be selected when machine translating a project. Please change project MT settings to only use one provider.");
				return;
			}

			Controller = new ProjectMTController(Project, MTController);
			// This uses the dialog's existing ExecContext rather than creating a new one as the
			// bundle dialogs do.
			Controller.ExecContext = ExecContext;
			Controller.Process();

			ExecContext.SetStatus("Done.");
			ExecContext.LogStandard("Machine translated the whole project.");
		}
	}
}
