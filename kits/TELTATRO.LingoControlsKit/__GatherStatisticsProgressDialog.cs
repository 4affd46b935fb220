/*
 * Shows a progress dialog that computes project statistics through a GatherStatisticsController.
 * The constructors store the project, translation memory and optional file list. Do builds the
 * controller from them, shares the dialog's execution context, runs it, then logs completion and
 * shows a confirmation. Report stays null until Do has created the controller.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TELTATRO.LingoProjectKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using TELTATRO.XmlKit;
using System.Xml;

namespace TELTATRO.LingoControlsKit
{
  public class GatherStatisticsProgressDialog : GenerateDialog
  {
    protected GatherStatisticsController Controller { get; set; }

    public XmlDocument Report
    {
      get
      {
        return ((Controller == null) ? null : Controller.Report);
      }
    }

    protected IEnumerable<IUrl> FilesToExamine { get; set; }

    protected override string ReportTitle {
      get { return "Compute Statistics"; }
    }

    protected override string LogDescription {
      get {
        if (Project == null) {
          return "Calculated the current progress of the project";
        } else {
          return string.Format("Calculated the current progress of {0}", Project.SourceUrl.ToUIString());
        }
      }
    }

    /// <summary>
    /// Passes null for the file list.
    /// </summary>
    public GatherStatisticsProgressDialog(LingoProject p, ITranslationMemoryController tm) : this(p, tm, null) {}


    public GatherStatisticsProgressDialog(LingoProject p, ITranslationMemoryController tm, IEnumerable<IUrl>  files)
    {
      Project = p;
      TranslationMemory = tm;
      FilesToExamine = files;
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

    public override void Do() {
      GatherStatisticsController c = new GatherStatisticsController(Project, TranslationMemory);
      // The file list may be null, as passed by the two-argument constructor.
      c.GatheredFiles = FilesToExamine;
      // Shares the dialog's execution context with the controller.
      c.ExecContext = ExecContext;
      // Stored before Process runs so Report can reach the controller's result.
      Controller = c;
      Controller.Process();
      this.ExecContext.SetStatus("Done.");

      string completionString = "Finished calculating statistics.";
      this.ExecContext.LogStandard(completionString);
      // Logs the completion message and also shows it to the user for confirmation.
      UA.ConfirmOK(completionString);
    }
  }
}
